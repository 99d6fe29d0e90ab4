namespace Rebirth1.Chase
{
	/**
	 * @brief	iOSのポーズメニューの種類を表す
	 */
	public enum ePauseMenu
	{
		/// <summary>
		/// NONE is 0, so a zeroed field reads as no selection.
		/// </summary>
		NONE,		/**< 無し */
		PLAY,		/**< 再開 */
		RETIRE,	/**< 中断 */
		CONFIG,	/**< 設定 */
	}
}
