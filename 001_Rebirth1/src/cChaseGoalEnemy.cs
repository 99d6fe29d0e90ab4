// 撃破敵データ
public class cChaseGoalEnemy
{
	public int		enemyId;		// 撃破すべきエネミーのヘッダーID
	public int		goalCount;		// 撃破すべき数
	public int		defeatedCount;	// 撃破してきた数

	/// <summary>
	/// Starts defeatedCount at zero; count is stored as given, with no checks.
	/// </summary>
	public cChaseGoalEnemy(int enemy, int count)
	{
		enemyId = enemy;
		goalCount = count;
		defeatedCount = 0;
	}
}
