namespace NCMB
{
	/// <summary>
	/// 検索処理の実行結果を通知するコールバック
	/// </summary>
	public delegate void NCMBGetCallback<T> (T obj, NCMBException error);
}
