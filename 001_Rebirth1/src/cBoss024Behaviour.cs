/// <summary>
/// Adds only the wall-attack radius and speed limit to cBossBehaviour.
/// </summary>
public class cBoss024Behaviour : cBossBehaviour
{
	// 壁攻撃関連
	public float WALL_ATTACK_RADIUS = 0.3f;	// 壁とキャラクターの半径の合計
	public float WALL_ATTACK_LIMIT  = 5.0f;	// 迫ってくる速度制限
}
