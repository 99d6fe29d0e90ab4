namespace Rebirth1.Chase
{
	/// <summary>
	/// 中断確認ウインドウの操作状態
	/// </summary>
	public enum ePauseRetire
	{
		/// <summary>
		/// PLAY resumes the mission; DECIDE retries it.
		/// </summary>
		NONE,		/**< なし */
		CANCEL,		/**< キャンセル */
		DECIDE,		/**< 決定（ミッションのリトライ） */
		PLAY,		/**< プレイ（ミッションの再開） */
	}
}
