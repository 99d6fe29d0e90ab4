using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// Holds tunable values only; Start and Update are empty, so nothing here reads these fields and
/// any use happens elsewhere.
/// </summary>
public class mbChaseEnemy015 : MonoBehaviour {
	//アクション状態
	public string STATE_DEATH    = "death";			// 死亡
	/// <summary>
	/// The state names are public serialized strings, so values set on the prefab override these
	/// defaults.
	/// </summary>
	public string STATE_DAMAGE   = "damage";			// ダメージ
	public string STATE_ATTACK001   = "attack001";		// 攻撃001
	public string STATE_ATTACK002   = "attack002";		// 攻撃002
	public string STATE_ATTACK003   = "attack003";		// 攻撃003
	public string STATE_ATTACK004   = "attack004";		// 攻撃004

	/// <summary>
	/// Wall-hit radius and limit come in a pair; keep them consistent with whatever reads this
	/// component.
	/// </summary>
	public float WALL_ATTACK_RADIUS = 0.3f;				// 壁ぶつかり半径
	public float WALL_ATTACK_LIMIT  = 5f; 				// 壁ぶつかり限界値

	// 攻撃１デバッグ時パラメータ
	public float LOCKON_POS_Z    =  15f;
	public float ATK01_POS_Z0    =  50f;
	public float ATK01_POS_Z1    =  23f;
	public float ATK01_POS_Z2    =  27f;	// 攻撃１終端位置
	public float ATK01_POS_Y     =  0.1f;	// 攻撃１らっこん用Y位置
	public float ATK01_POS_ZE    =  -5f;
	public float ATK01_MOVE_SPD1T=   2f;	// 攻撃１１移動スピード時間
	public float ATK01_MOVE_SPD1X=   0.2f;	// 攻撃１１移動スピードX
	public float ATK01_MOVE_SPD1Y=  -0.2f;	// 攻撃１１移動スピードY
	/// <summary>
	/// A negative speed here moves the enemy toward the player, which lies at lower Z.
	/// </summary>
	public float ATK01_MOVE_SPD2 =  -0.33f;	// 攻撃１２移動スピード
	public float ATK01_MOVE_SPD3 =  -2.5f;	// 攻撃１３移動スピード
	public float ATK01_WAIT      =   4f;	// 攻撃１ウエイト
	public float ATK01_BOMB_TIME =   1.4f;	// 攻撃１爆発時間
	public float ATK01_DECELERATION = 50f;	// 攻撃１減速値

	// 攻撃２デバッグ時パラメータ
	public float ATK02_POS_Y     =  0.1f;
	public float ATK02_POS_Z0    =  50f;
	public float ATK02_POS_Z1    =  39f;
	public float ATK02_POS_ZE    =  -1f;	// 攻撃２なでぽい用
	public float ATK02_MOVE_SPD2 = -0.2f;	// 攻撃２移動スピード
	public float ATK02_MOVE_SPD1X=  0.2f;	// 攻撃２移動スピードX
	public float ATK02_MOVE_SPD1Y= -0.2f;	// 攻撃２移動スピードY
	public float ATK02_FIRE_TIME =  1f;		// 攻撃２発射までの時間
	public float ATK02_DECELERATION = 50f;	// 攻撃２減速値

	// 攻撃３デバッグ時パラメータ
	public float ATK03_POS_Z0    =  40f;
	public float ATK03_POS_Z1    =  20f;
	public float ATK03_SCALE_1   =   8f;	// 1レーン用スケール
	public float ATK03_SCALE_2   =  24f;	// 3レーン用スケール
	public float ATK03_SCALE_POSY1=  0.5f;	// 3レーン用スケールPosY
	public float ATK03_SCALE_POSY2= -1f;	// 3レーン用スケールPosY
	public float ATK03_OFFSET_X  =  0.5f;	// レーン幅の0.5倍ずらす
	public float ATK03_OFFSET_ROOM =  0.3f;	// いるときずらすやつ
	public float ATK03_MOVE_SPD_X=   0.8f;	// 攻撃３移動スピードX
	public float ATK03_MOVE_SPD_Z1=   1f;	// 攻撃３移動スピードZ
	public float ATK03_MOVE_SPD_Z2=  0.2f;	// 攻撃３移動スピードZ
	public float ATK03_YOKOKU_TIME = 1.4f;	// 攻撃３予告時間
	public float ATK03_DECELERATION = 20f;	// 攻撃３減速値


	// 攻撃５デバッグ時パラメータ

	public float ATK05_POS_Z0    =   5f;	// 攻撃５Zポジ
	public float ATK05_EF_TIME   =   1f;	// 攻撃５エフェクト時間
	public float ATK05_SE_TIME   =   1f;	// 攻撃５SE時間
	public float ATK05_BOMB_TIME =   1.5f;	// 攻撃５爆発時間
	public float ATK05_KILL_TIME =   1.5f;	// 攻撃５殺し時間
	public float ATK05_DECELERATION = 20f;	// 攻撃５減速値

	/// <summary>
	/// A negative dead-move speed makes the enemy sink while it is dying.
	/// </summary>
	public float DEAD_MOVE_SPD	 = -0.4f;	// 死亡時の下に降りてくスピード
	/// <summary>
	/// The death position lies behind the player, past ATK01_POS_ZE at -5.
	/// </summary>
	public float POS_Z_LIMIT	 = -10f;	// 死亡時のいなくなるポジションZ
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
