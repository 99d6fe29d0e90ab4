namespace Rebirth1.Chase
{
	/**
	 * @brief マテリアの発生位置の種類。
	 */
	public enum eMateriaStartPoint
	{
		/// <summary>
		/// Where a materia first appears.
		/// </summary>
		Player,						/**< プレイヤー */
		Fix,						/**< 固定ポイント */
		NearestEnemyFromPlayer,		/**< プレイヤーに近い敵 */
		NearestEnemyFromPoint,		/**< 固定ポイントに近い敵 */
		Comet,
	}
}
