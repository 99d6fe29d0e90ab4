namespace Rebirth1.GM
{
	/// <summary>
	/// キャラデータ。cGameData がゲーム中ずっと持っておくキャラクター側のデータ
	/// </summary>
	public class cCharaData
	{
	}
}
