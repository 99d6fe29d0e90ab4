namespace Rebirth1.Common
{
	/// <summary>
	/// 	着信種類
	/// </summary>
	public enum eLineKind
	{
		/// <summary>
		/// ONE is set to 0 explicitly, so TWO is 1.
		/// </summary>
		ONE = 0,				//単独着信
		TWO,					//２人同時着信
	};
}
