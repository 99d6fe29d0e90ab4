namespace Rebirth1.Duel
{
	/**
	 * @brief 演出区分
	 */
	public enum eDemoLabel
	{
		/// <summary>
		/// Values start at 0 and follow this list, so any data indexed by them needs the same
		/// order.
		/// </summary>
		mission_start_player = 0,	/**< ミッション開始前　プレイヤー */
		mission_start_enemy,		/**< ミッション開始前　エネミー */
		duel_defeat_player,			/**< 自分が倒された */
		duel_defeat_enemy,			/**< 敵を倒した */
		mission_clear,				/**< ミッションクリア */
		mission_clear_loop,			/**< ミッションクリア後のループ */
		duel_escape_player,			/**< 自分の逃げ演出 */
		duel_escape_enemy,			/**< 敵の逃げ演出 */
		duel_lose,					/**< ミッションに失敗した */
		duel_lose_loop,				/**< ミッションに失敗後のループ */
		mission_escort_start,		/**< 護衛対象任務開始 */
		mission_escort_clear,		/**< 護衛対象任務クリア */
		mission_escort_clear_loop,	/**< 護衛対象任務クリア後のループ */
		mission_escort_defeat,		/**< 護衛対象に負けた */
		mission_escort_lose,		/**< 護衛対象任務失敗 */
		mission_escort_lose_loop,	/**< 護衛対象任務失敗後のループ */
		/// <summary>
		/// Max is the count of labels, 16, and is not a label itself.
		/// </summary>
		Max,
	}
}
