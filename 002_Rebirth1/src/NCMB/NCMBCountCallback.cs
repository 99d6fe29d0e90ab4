namespace NCMB
{
	/// <summary>
	/// カウント件数の取得結果を通知するコールバック
	/// </summary>
	public delegate void NCMBCountCallback (int count, NCMBException error);
}
