using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// Holds tunable values only; Start and Update are empty.
/// </summary>
public class mbChaseEnemy018 : MonoBehaviour {
	//アクション状態
	public string STATE_DEATH_RIGHT    = "death_right";			// 死亡
	public string STATE_DEATH_LEFT     = "death_left";			// 死亡
	/// <summary>
	/// The state names are public serialized strings, so values set on the prefab override these
	/// defaults.
	/// </summary>
	public string STATE_DAMAGE_RIGHT   = "damage_right";		// ダメージ
	public string STATE_DAMAGE_LEFT    = "damage_left";			// ダメージ
	public string STATE_ATTACK001_RIGHT   = "attack001_right";		// 攻撃001	
	public string STATE_ATTACK001_LEFT    = "attack001_left";		// 攻撃001	
	public string STATE_ATTACK002_RIGHT   = "attack002_right";		// 攻撃002
	public string STATE_ATTACK002_LEFT    = "attack002_left";		// 攻撃002
	public string STATE_RIGHT_ROTATION    = "right_rotation";		//回転右
	public string STATE_RIGHT_ROTATION_SW = "right_rotation_switch";//回転右切り替え
	public string STATE_LEFT_ROTATION     = "left_rotation";		//回転左
	public string STATE_LEFT_ROTATION_SW  = "left_rotation_switch"; //回転左切り替え	

	/// <summary>
	/// Wall-hit radius and limit come in a pair; keep them consistent with whatever reads this
	/// component.
	/// </summary>
	public float WALL_ATTACK_RADIUS = 0.3f;				// 壁ぶつかり半径
	public float WALL_ATTACK_LIMIT  = 5f; 				// 壁ぶつかり限界値

	// 攻撃１デバッグ時パラメータ
	public float LOCKOFF_POS_Z   =  15f;
	public float ATK01_POS_Z0    =  -5f;
	public float ATK01_POS_ZA    =  20f;
	public float ATK01_POS_Z1    =  30f;	// 攻撃１らーん目終端位置
	public float ATK01_POS_Y     =  0.1f;	// 攻撃１らっこん用Y位置
	public float ATK01_POS_ZE    =   10f;
	public float ATK01_MOVE_SPD1 =    1f;	// 攻撃１１移動スピード
	public float ATK01_MOVE_SPD2 =    0.6f;	// 攻撃１２移動スピード
	/// <summary>
	/// A negative speed here means movement back toward the player.
	/// </summary>
	public float ATK01_MOVE_SPD3 =   -1f;	// 攻撃１３移動スピード
	/// <summary>
	/// These hold animation state names; the right-turn name contains a space and a suffix and must
	/// match exactly.
	/// </summary>
	public string ATK01_TURN_L_END  = "attack001_00";//左回転終わり
	public string ATK01_TURN_R_END  = "attack001_00 0";//右回転終わり
	public float ATK01_WAIT2     =  2f;	// 攻撃１ウエイト
	public float ATK01_DECELERATION = 10f;	// 攻撃１減速値

	// 攻撃２デバッグ時パラメータ
	public float ATK02_DECELERATION = 10f;	// 攻撃２減速値

	public float ATK02_WAIT2     =  2.2f;	// 攻撃２ウエイト

	public float ATK02_POS_Y     =  0.1f;	// 攻撃２らっこん用Y位置
	public float ATK02_POS_Z0    =  -5f;	// 攻撃２完全移動前位置
	public float ATK02_POS_ZA    =  20f;	// 攻撃２回転前位置
	public float ATK02_POS_Z1    =  40f;	// 攻撃２なでぽい前位置
	public float ATK02_POS_ZE    =  10f; // 攻撃２回転後終了位置
	public float ATK02_MOVE_SPD1 =   1f;	// 攻撃２１移動スピード
	public float ATK02_MOVE_SPD2 =   0.6f;	// 攻撃２２移動スピード
	public float ATK02_MOVE_SPD3 =  -1f;	// 攻撃２３移動スピード
	public float DEAD_MOVE_SPD   =  -0.4f;	// 死亡時の下に降りてくスピード
	/// <summary>
	/// These hold animation state names; the right-turn name contains a space and a suffix and must
	/// match exactly.
	/// </summary>
	public string ATK02_TURN_L_END  = "attack002_00";//左回転終わり
	public string ATK02_TURN_R_END  = "attack002_00 0";//右回転終わり

	// 攻撃３デバッグ時パラメータ
	public float ATK03_POS_Z0    =  -5f;	// 攻撃３Zポジ
	public float ATK03_MOVE_SPD1 =  0.6f;
	public float ATK03_MOVE_SPD2 =  0.6f;
	public float ATK03_POS_ZA    =  20f;	// 攻撃３回転前位置
	public float ATK03_MOVE_SPDX =  0.4f;

	public float ATK04_POS_Z0    =  -5f;	// 攻撃4Zポジ
	/// <summary>
	/// The death position lies below ATK01_POS_Z0 at -5.
	/// </summary>
	public float POS_Z_LIMIT     = -10f;	// 死亡時のいなくなるポジションZ

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
