/// <summary>
/// Per-boss settings on top of cBossBehaviour: body name, wall-attack values, the pyramid and
/// rocket sound ids, the attack-B pyramid hold time, and a distance that 0 marks as pyramid
/// released.
/// </summary>
public class cBoss021Behaviour : cBossBehaviour
{
	public string BIKE_BODY_NAME = "bi_002_004_body";

	// 壁攻撃関連
	public float WALL_ATTACK_RADIUS = 0.3f;	// 壁とキャラクターの半径の合計
	public float WALL_ATTACK_LIMIT  = 5.0f;	// 迫ってくる速度制限

	public string SE_PYRAMID               = "se_chase_pyramid";
	public string SE_HELI_ROCKET_SHOT      = "se_chase_heli_rocket_shot";
	public string SE_HELI_ROCKET_EXPLOSION = "se_chase_heli_rocket_explosion";

	// B攻撃：ピラミッドに閉じ込める時間（マテリア使用不可）
	public float ATK_B_PYRAMID_WAIT = 3.0f;

	// プレイヤーへの最短距離（0 でピラミッドを出した）
	public float DistanceMin = 10000f;
}
