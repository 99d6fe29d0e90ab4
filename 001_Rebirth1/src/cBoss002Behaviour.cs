/// <summary>
/// Per-boss settings on top of cBossBehaviour: the animation object names for the tires and the
/// body, the wall-attack radius and speed limit, and the laser sound ids.
/// </summary>
public class cBoss002Behaviour : cBossBehaviour
{
	/// <summary>
	/// アニメーションパラメータ関連
	/// </summary>
	public string FRONT_TIRE     = "front_tire";
	public string REAR_TIRE      = "rear_tire";
	public string BIKE_BODY_NAME = "bi_002_004_body";

	// 壁攻撃関連
	public float WALL_ATTACK_RADIUS = 0.3f;	// 壁とキャラクターの半径の合計
	public float WALL_ATTACK_LIMIT  = 5.0f;	// 迫ってくる速度制限

	// レーザー予兆
	public string SE_LASER_LOOP = "se_chase_shinra_laser_loop";
	// レーザー発射！
	public string SE_LASER_SHOT = "se_chase_shinra_laser_shot";
}
