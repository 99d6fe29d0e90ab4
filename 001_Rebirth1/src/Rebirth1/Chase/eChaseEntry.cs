namespace Rebirth1.Chase
{
	/**
	 * @brief 追跡タイマーのエントリーポイント
	 */
	public enum eChaseEntry
	{
		None,			/**< エントリーポイントなし */
		MissionStart,		/**< ミッション開始 */
		PlayerAttack,		/**< プレイヤー攻撃 */
		EnemyAttack,		/**< 敵の攻撃 */
		Continue_HP0,		/**< プレイヤーのHPが0で、コンティニューコマンドに移行 */
		Continue_Fail,		/**< コンティニュー開始後、ミッション継続に失敗 */
		/// <summary>
		/// Continue has the value 4, the same as Continue_HP0, so the two compare equal.
		/// </summary>
		Continue = 4,
	}
}
