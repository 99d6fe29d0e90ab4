namespace Rebirth1.Custom
{
	/// <summary>
	/// 	ソートタイプ
	/// </summary>
	public enum eMateriaParam
	{
		Level,			//レベル
		Rarity,			//レア度
		Cost,			//消費マテリアストック
		/// <summary>
		/// Max counts the sort keys and is not a key.
		/// </summary>
		Max,
	}
}
