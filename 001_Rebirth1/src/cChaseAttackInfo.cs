/*
 * Holds the parameters of one chase-stage attack on a game object and turns them, against a
 * defence parameter, into a damage value and an effect type. GetDamage, GetEffectType and
 * GetAttributeEffect share one lazy cache. The first call that has a defence runs calcDamage,
 * which picks a formula from m_Kind, stores damageValue and effectType, and sets isCalcDamage so
 * that later calls reuse that result. Awake and Import clear the flag, so a new or copied attack
 * is computed again. The other static helpers forward to battle routines or return fixed factors.
 */
using UnityEngine;

public class cChaseAttackInfo : MonoBehaviour {
	public cChaseStageParam.eStageParamKind m_Kind = 0;
	//　レベル
	public int m_Level = 0;
	public int m_Speed = 0;			// 速度
	// 物質魔法アクション
	public Rebirth1.GM.eMateriaAction m_MateriaAction = 0;
	public Rebirth1.GM.eMateriaAction m_MateriaAction2 = 0;
	// 属性
	public GameEnum.Element m_Element = 0;
	// Base damage.
	public long m_Attack = 0;
	// ウィンドウが割れないアタック
	public bool m_NoHit = false;
	/// <summary>
	/// 死の宣告を受けないかどうか
	/// </summary>
	public bool m_Allaize = false;

	/// <summary>
	/// エフェクトの種類定義
	/// </summary>
	public enum eEffectType {
		/// <summary>
		/// ダメージエフェクト
		/// </summary>
		NORMAL		= 0,
		/// <summary>
		/// 弱点
		/// </summary>
		WEAK		= 1,
		/// <summary>
		/// 超弱点
		/// </summary>
		WEAK2		= 2,
		/// <summary>
		/// 耐性
		/// </summary>
		RESIST		= 3,
		/// <summary>
		/// HP回復
		/// </summary>
		ABSORB		= 4,
		/// <summary>
		/// ダメージ無効
		/// </summary>
		NO_EFFECT	= 5,
		/// <summary>
		/// ダメージ無効
		/// </summary>
		NO_EFFECT2	= 6,
	};

	/// <summary>
	/// ボム用のID
	/// </summary>
	public Rebirth1.Duel.eMateria m_ID = 0;
	/// <summary>
	/// 衝突速度減速率
	/// </summary>
	public float m_SpeedDeceleration = 10.0f;
	/// <summary>
	/// ボム用のサブID
	/// </summary>
	public int m_SubIdx = 0;
	/// <summary>
	/// ゲストスリップ用の添え字
	/// </summary>
	public int m_SlipIdx = 0;
	/// <summary>
	/// 吸収で使用する最終ダメージ
	/// </summary>
	public long m_LastDamage = 0;
	private static float[] NUM_CORRECTION = new float[] { 1.0f , 1.0f, 1.0f, 1.3f};

	//ウィンドウを割った時に、その所属杖店の攻撃力UP
	public const float WALL_ATTACK_HOSEI		= 0.30f;
	public const float SUPER_WALL_ATTACK_HOSEI	= 1.20f;
	/// <summary>
	/// Upper bound of the search in GetFromParent. It must be assigned before that method runs,
	/// because its transform is read with no null check.
	/// </summary>
	public static GameObject m_MakeMap = null;

	//反射弾じゃない場合の攻撃力補正
	private const float REFLECTION_BULLET_HOSEI	= 3.0f;

	private const int LV_CORRECTION = 12;

	//ダメージ計算にゆらぎを付ける
	private const float YURAGI = 0.01f;

	/// <summary>
	/// 手札魔法の物質魔法情報
	/// </summary>
	public Rebirth1.GM.cMateriaAction materiaAct {
		get;
		set;
	}

	/// <summary>
	/// 情報をコピー
	/// </summary>
	/// <param name="cai"></param>
	public void		Import( cChaseAttackInfo cai ) {
		// m_ID, m_SubIdx, m_Allaize and m_LastDamage are not copied and keep this object's own
		// values.
		m_Kind = cai.m_Kind;
		m_Level = cai.m_Level;
		m_Speed = cai.m_Speed;
		materiaAct = cai.materiaAct;
		m_MateriaAction = cai.m_MateriaAction;
		m_MateriaAction2 = cai.m_MateriaAction2;
		m_Element = cai.m_Element;
		m_Attack = cai.m_Attack;
		m_NoHit = cai.m_NoHit;
		m_SpeedDeceleration = cai.m_SpeedDeceleration;
		m_SlipIdx = cai.m_SlipIdx;

		// キャッシュをリセット
		isCalcDamage = false;
	}

	// Use this for initialization
	void Awake () {
		// キャッシュをリセット
		isCalcDamage = false;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}



	/// <summary>
	/// 親から探す
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public static cChaseAttackInfo GetFromParent( GameObject obj ) {
		if( obj == null ) {
			return null;
		}

		// The walk stops below root, so a component on the m_MakeMap object itself is never
		// returned.
		Transform root = m_MakeMap.transform;
		Transform tr = obj.transform;
		while( tr != null && tr != root ) {
			cChaseAttackInfo info = tr.gameObject.GetComponent<cChaseAttackInfo>();
			if( info != null ) {
				return info;
			}

			tr = tr.parent;
		}

		return null;
	}

	public static float GetSpeedRate() {
		// The camera's current gear rate becomes the speed damage bonus.
		float chaseSpeed = cChaseCamera.GearRate;
		return Rebirth1.GM.cBattleParam.GetDmgCoefficientSpeedBonus(chaseSpeed);
	}

	public static float GetSupportAttackRate() {
		return Rebirth1.GM.cBattleParam.getSupportAttackRatio();
	}

	public static float GetPlayerIllRate( float attackRate, GameEnum.Element element ) {
		return Rebirth1.GM.cBattleDamage.calcIllRate_PlayerDefence( attackRate, ( int )element);
	}

	public static long GetPlayerIllDamage( long attack, GameEnum.Element element ) {
		return Rebirth1.GM.cBattleDamage.calcIllDamage_PlayerDefence(attack, (int)element);
	}

	public static float GetTKRate() {
		return 1;
	}

	public static float GetYuragi() {
		// Gives a factor between 0.99 and 1.01, so a damage of 100 lands between 99 and 101.
		return Random.Range( 1.0f-YURAGI, 1.0f+YURAGI );
	}

	public static float GetAttributeEffect( cChaseAttackInfo cai, Rebirth1.GM.cDefenceParam dp ) {
		if( cai != null ) {
			// The result is cached. A later call with a different dp gets the first result until
			// Import or Awake clears the flag.
			if( cai.isCalcDamage == false && dp != null ) {
				calcDamage( cai, dp );
			}

			// NORMAL falls through to 1.0. A dp of null with nothing cached reads effectType's
			// default, which is NORMAL.
			switch( cai.effectType ) {
			case eEffectType.NO_EFFECT:
				return 0.0f;
			case eEffectType.NO_EFFECT2:
				return 0.0f;
			case eEffectType.ABSORB:
				return -0.5f;
			case eEffectType.WEAK:
			case eEffectType.WEAK2:
				//弱点
				return 2.50f;
			case eEffectType.RESIST:
				//耐性
				return 0.50f;
			default:
				break;
			}
		}

		return 1.0f;
	}

	/// <summary>
	/// ダメージ値を取得
	/// </summary>
	/// <returns></returns>
	public static long GetDamage( cChaseAttackInfo cai, Rebirth1.GM.cDefenceParam dp ) {
		if( cai == null ) {
			float yuragi = Rebirth1.GM.cBattleDamage.GetYuragi();
			// With no attack info, the damage is 66 scaled by the battle jitter.
			long damage = ( long )( 66.0f * yuragi );
			return damage;
		}

		// When dp is null and nothing is cached, the stored damageValue is returned unchanged.
		if( cai.isCalcDamage == false && dp != null ) {
			calcDamage( cai, dp );
		}

		return cai.damageValue;
	}

	/// <summary>
	/// エフェクトの種類を取得
	/// </summary>
	/// <returns></returns>
	public static cChaseAttackInfo.eEffectType GetEffectType( cChaseAttackInfo cai, Rebirth1.GM.cDefenceParam dp ) {
		// Unlike the other getters, a null dp gives NORMAL here even when a result is already
		// cached.
		if( cai == null || dp == null ) {
			return eEffectType.NORMAL;
		}

		if( cai.isCalcDamage == false ) {
			calcDamage( cai, dp );
		}

		return cai.effectType;
	}

	/// <summary>
	/// ダメージを算出済みかどうか
	/// </summary>
	public bool isCalcDamage {
		get;
		set;
	}
	/// <summary>
	/// ダメージ値
	/// </summary>
	private long damageValue {
		get;
		set;
	}
	/// <summary>
	/// エフェクトの種類
	/// </summary>
	private eEffectType effectType {
		get;
		set;
	}

	/// <summary>
	/// ダメージを算出
	/// </summary>
	private static void calcDamage( cChaseAttackInfo cai, Rebirth1.GM.cDefenceParam dp ) {
		// エフェクトの種類
		eEffectType effectType = eEffectType.NORMAL;
		// 物質魔法のパラメータ
		Rebirth1.GM.cAttackParam materiaAtkParam = null;

		// ダメージ算出
		cai.damageValue = 1;
		// Every path leaves the switch with damageValue and effectType set. Both are then stored
		// and the cache flag is raised.
		switch( cai.m_Kind ) {
		case cChaseStageParam.eStageParamKind.PLAYER_WEAPON:
			//OnPlayerWeapon
			//ボス・マテリアバリアＯＮ
			if( cChasePlayer.BossBarrierCount > 0.0f ) {
				//ダメージを受けない
				cai.damageValue = 0;
				//エフェクト無効
				effectType = eEffectType.NO_EFFECT;
			} else {
				//ダーク状態
				if( cChasePlayer.DarknessCount > 0.0f ) {
					//闇状態のメテオダイブ回避判定
					float rate = cChasePlayer.DarknessRate;
					// DarknessRate acts as a percentage chance to dodge. A rate of 30 dodges when
					// the roll is 30 or less, which is about 30% of the time.
					float rand = Random.Range( 0.0f, 100.0f );
					if( rate >= rand ) {
						//ダメージを受けない
						cai.damageValue = 0;
						//エフェクト無効
						effectType = eEffectType.NO_EFFECT2;
						// This break leaves the whole switch, so the weapon formula below is
						// skipped for a dodged hit.
						break;
					}
				}
				
				// The formula sets effectType through its out parameter, replacing NORMAL.
				cai.damageValue = Rebirth1.GM.cBattleDamage.calcDamage_PlayerWeapon( dp, out effectType, cai.m_Level );
			}
			break;
		case cChaseStageParam.eStageParamKind.LIMIT_BURST:
			//OnLimitBurst
			cai.damageValue = Rebirth1.GM.cBattleDamage.calcDamage_LimitBurst( dp, out effectType );
			break;
		case cChaseStageParam.eStageParamKind.MATERIA_ATTACK:
			//OnMateriaAttack
			//ボスマテリアバリアＯＮ
			if( cChasePlayer.BossMBarrierCount > 0.0f ) {
				//ダメージを受けない
				cai.damageValue = 0;
				//エフェクト無効
				effectType = eEffectType.NO_EFFECT;
			} else {
				// 属性
				GameEnum.Element attackerElement = (GameEnum.Element)( -1 );
				// 物質魔法の排出情報
				if( cai.materiaAct != null ) {
					// 物質魔法のパラメータを取得
					materiaAtkParam = cai.materiaAct.attackParam;
					// 属性
					attackerElement = cai.materiaAct.element;
				}

				// Without materiaAct, the parameter is null and the element is -1.
				cai.damageValue = Rebirth1.GM.cBattleDamage.calcDamage_MateriaAttack( materiaAtkParam, dp, out effectType, attackerElement );
			}
			break;
		case cChaseStageParam.eStageParamKind.WALL_ATTACK:
			//OnCWallAttack
			cai.damageValue = Rebirth1.GM.cBattleDamage.calcDamage_WallAttack( dp, out effectType );
			break;
		case cChaseStageParam.eStageParamKind.REFLECTION_BULLET:
			//OnReflectionBulletAttack
			cai.damageValue = Rebirth1.GM.cBattleDamage.calcDamage_ReflectBullet( dp, out effectType );
			break;
		case cChaseStageParam.eStageParamKind.ABSORPTION:
		{//OnAIrEnemyAbsorption
			float yuragi = Rebirth1.GM.cBattleDamage.GetYuragi();
			// The result is negated to mark healing. A m_LastDamage of 200 with a jitter of 1.0
			// gives -200.
			cai.damageValue = -( long )( cai.m_LastDamage * yuragi );
			effectType = eEffectType.ABSORB;
		}
			break;
		case cChaseStageParam.eStageParamKind.SLIP_DAMAGE:
			//OnChaseSlipHp
		{
			mbChaseIll ill = mbChaseIll.GetFromParent( cai.gameObject );
			// If no illness component is found above this object, damageValue stays at the initial
			// 1.
			if( ill != null ) {
				cai.damageValue = ( long )ill.GetIllDamage(cai.m_SlipIdx);
			}
		}
			break;
		case cChaseStageParam.eStageParamKind.SLIP_CHECK:
			//OnChaseSlipCheck
			cai.damageValue = 0;
			break;
		default:
		{
			cai.damageValue = 1;

			// 空中エネミーの攻撃か
			string kindStr = cai.m_Kind.ToString();
			// The kind name must start with "ENEMY_" and have "_ATTACK" at index 9. For a name
			// shaped like ENEMY_012_ATTACK1, characters 6–8 give the enemy ID 12 and character 16
			// gives the attack number 1.
			if( kindStr.IndexOf("ENEMY_") == 0 && kindStr.IndexOf("_ATTACK") == 9 ) {
				// エネミーのID
				int enemyID = Rebirth1.Sys.cMisc.intParse( kindStr.Substring(6,3), 0 );
				if( enemyID == 0 ) {
					// An ID that parses as 0 leaves damageValue at 1 and effectType at NORMAL.
					break;
				}

				// 攻撃方法
				int ai = Rebirth1.Sys.cMisc.intParse(kindStr.Substring(16,1), 0);
				if( ai == 0) {
					break;
				}

				// 攻撃情報を取得
				materiaAtkParam = Rebirth1.GM.cBattleParam.GetEnemyAttackParam((Rebirth1.GM.eChaseEnemy)enemyID, ai-1);
				if( materiaAtkParam == null ) {
					break;
				}

				// ダメージ
				cai.damageValue = Rebirth1.GM.cBattleDamage.calcDamage_EscortDefence( materiaAtkParam, out effectType );
				break;
			}

			// ボスの攻撃か
			if( kindStr.IndexOf("BOSS_ATTACK_") == 0 ) {
				// Boss attack kinds keep the default damage of 1 and skip the stage-parameter
				// lookup.
				break;
			}

			// ステージパラメータ
			cai.damageValue = (long)cMakeMap.m_StageParam.GetValue( cai.m_Kind );
			// A negative stage value is shown as healing.
			if( cai.damageValue < 0 ) {
				effectType = eEffectType.ABSORB;
			}
		}
			break;
		}

		// エフェクトの種類を保存
		cai.effectType = effectType;


		// ダメージ算出済みに変更
		cai.isCalcDamage = true;
	}
}
