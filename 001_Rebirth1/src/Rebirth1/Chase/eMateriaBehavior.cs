namespace Rebirth1.Chase
{
	/// <summary>
	/// マテリアの挙動
	/// </summary>
	public enum eMateriaBehavior
	{
		/// <summary>
		/// How a materia moves once it has spawned.
		/// </summary>
		Single,
		FollowPlayer,
		AimTarget,
	};
}
