namespace NCMB
{
	/// <summary>
	/// 保存処理の実行結果を通知するコールバック
	/// </summary>
	public delegate void NCMBCallback (NCMBException error);
}
