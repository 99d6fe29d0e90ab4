namespace Rebirth1.Chase
{
	/// <summary>
	/// コンフィグメニューの起動状態
	/// </summary>
	public enum ePauseConfig
	{
		/// <summary>
		/// Three start states for the config menu, with None as 0.
		/// </summary>
		None,			/**< なし */
		ReturnPause,	/**< ポーズ画面に戻る */
		MissionContinue, /**< ミッションに継続する */
	}
}
