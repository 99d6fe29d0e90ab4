/// <summary>
/// Per-boss settings on top of cBossBehaviour: animation object names including the right hand,
/// wall-attack values, the weapon and bomb sound ids, a distance where 0 stops weapon tracking, and
/// the body index.
/// </summary>
public class cBoss003Behaviour : cBossBehaviour
{
	/// <summary>
	/// アニメーションパラメータ関連
	/// </summary>
	public string FRONT_TIRE     = "front_tire";
	public string REAR_TIRE      = "rear_tire";
	public string BIKE_BODY_NAME = "bi_002_004_body";
	public string RIGHT_HAND     = "R_hand";

	// 壁攻撃関連
	public float WALL_ATTACK_RADIUS = 0.3f;	// 壁とキャラクターの半径の合計
	public float WALL_ATTACK_LIMIT  = 5.0f;	// 迫ってくる速度制限

	public string SE_WEAPON_SPIN_LOOP = "se_chase_wutaiboss_weapon_spin_loop";
	public string SE_BOMB_EXPLO       = "se_chase_wutaiboss_bomb_explo";

	// プレイヤーへの最短距離（0 で武器の追尾を止める）
	public float m_DistanceMin = 10000000f;
	// 分身の並び位置
	public int m_BodyX;
}
