/*
 * Starts a barrier once and then removes itself. Start builds a cChaseMateria0012010 for the
 * barrier id, spawns it at the player, tags it with a cChaseAttackInfo, sets the barrier's HP and
 * remaining time, and adds it to the map's bullets. HP, maximum HP, remaining time and the effect
 * reference are static, so every barrier of this kind shares them, and they outlive this
 * component. SetDamage lets damage code subtract from that shared HP and get back the part the
 * barrier did not absorb.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Chase;

public class cChaseMateria0012Beh : MonoBehaviour
{

	// --------------------------------------------------------
	// 定数
	// --------------------------------------------------------
	private const float LIFE_MIN = 3f;			// バリア最低持続時間

	private const string SE_BARRIER_HIT = "se_magic_barrier_hit";		// 「バリア弾く」SE

	private const float BULLET_POS_Y = 0.0f;


	// --------------------------------------------------------
	// メンバ変数
	// --------------------------------------------------------
	private float m_IntervalTime = 2.0f;					// 弾を次々撃つ間隔

	private int m_PrefabIndex = -1;							// ロードしているプレハブ番号

    /// <summary>
    /// The static m_ID and m_MateriaAction are read by Start, so they must be assigned before the
    /// component starts; m_MateriaAction is read even on the support-skill path.
    /// </summary>
    public static Rebirth1.Duel.eMateria m_ID;              // 召還マテリアID

	public static Rebirth1.GM.cMateriaAction m_MateriaAction = null;		// アクションパラメータ

	public cMakeMap mm;
	/// <summary>
	/// When the caller sets this above zero, Start builds the barrier from the support-skill values
	/// and then clears the duration.
	/// </summary>
	public float m_SSDuration;              // バリアスキル用の持続時間
	public long m_SSMaxHP;                 // バリア用最大値

	/// <summary>
	/// Shared remaining HP; zero means no barrier is up, and Start uses that to choose between
	/// building a fresh barrier and keeping the current one.
	/// </summary>
	public static long m_HP = 0;					// バリア残量
	public static long m_MaxHP;					// バリア最大値
	public static float m_FireTime;				// 発射時間
	public static bool m_IsSupportSkill;		// サポートスキルフラグ

	// バリアのパラメータ
	public static Eff_MagicBarrierPara2 m_BarrierParam;
	public static float m_TimeLeft;			// バリア残存時間
	//------------------------------------
	// スタート
	//------------------------------------
	void Start()
	{
		// The cMakeMap component must sit on the same GameObject as this one.
		mm = this.gameObject.GetComponent<cMakeMap>();
		switch (m_ID)
		{
		case Rebirth1.Duel.eMateria.Barrier:
			m_PrefabIndex = 0;
			break;
		case Rebirth1.Duel.eMateria.Barrier_02:
			m_PrefabIndex = 1;
			break;
		case Rebirth1.Duel.eMateria.Barrier_03:
			m_PrefabIndex = 2;
			break;
		case Rebirth1.Duel.eMateria.Barrier_04:
			m_PrefabIndex = 3;
			break;
		case Rebirth1.Duel.eMateria.Barrier_05:
			m_PrefabIndex = 4;
			break;
		}

		// 召喚マテリアの戦闘オブジェクトを作る
		cChaseMateria0012010 materiatemp = new cChaseMateria0012010(mm.gameObject, m_ID, m_MateriaAction, this);

		if (materiatemp != null) {
			GameObject materiaObj = materiatemp.EntryDirect (mm.gameObject.transform, mm.GetPlayerX (), 0.0f, mm.GetPlayerZ ());
			if (materiaObj == null) {
				materiatemp = null;
			} else {
                // 攻撃オブジェクトである情報を付け加える
                cChaseAttackInfo ai = materiaObj.AddComponent<cChaseAttackInfo>();
				ai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
                // バリアのパラメータ設定
                if (m_HP == 0)
                {
                    if( m_SSDuration > 0) // サポートスキルによる起動
                    {
                        m_TimeLeft = m_SSDuration;
                        m_SSDuration = 0;                      //上書き用なので一度使ったらクリア   
                        //HPもマテリアルデータを使わずSSのパラメータを使う
                        m_HP = m_SSMaxHP;
                        m_MaxHP = m_SSMaxHP;
                        m_IsSupportSkill = true;
                    }
                    else                                    // マテリア召喚による起動
                    {
                        m_HP = m_MateriaAction.attack;
                        m_MaxHP = m_MateriaAction.attack;
                        // For example, attack 500 with Duration 8 gives HP 500 and 8 seconds.
                        m_TimeLeft = Mathf.Max(m_MateriaAction.Duration, LIFE_MIN);
                        m_IsSupportSkill = false;
                    }
                    materiatemp.SetLife(m_TimeLeft);
                }
                else
                {
                    materiatemp.SetLife(m_TimeLeft);
                }
				ai.materiaAct = m_MateriaAction;

				ai.m_MateriaAction	= m_MateriaAction.action1;
				ai.m_MateriaAction2	= m_MateriaAction.action2;
				ai.m_Element		= m_MateriaAction.element;
				ai.m_Attack 		= m_MateriaAction.attack;
				ai.m_NoHit			= false; //ダメージがあるかバリア発動のみてきな判定のやつです。
				ai.m_ID				= m_ID;	//mbt_Materia*.csがコールされるかのチェック用
                // フィールドに敵を追加する
                mm.AddBullets(materiatemp);
			}
		}

		// Removes only this component, not its GameObject; the barrier lives on through the map's
		// bullet list and the static fields.
		Destroy(this);
	}
	
	//------------------------------------
	// 更新
	//------------------------------------
	void Update()
	{
	}
	// ---------------------------------------------------------------
	// ダメージをセット
	// 吸い取る事で、バリアから吸収した残りのダメージを取得できる
	// ---------------------------------------------------------------
    public static long SetDamage(long damage)
    {
        // With HP at 0, the damage comes back unchanged, with no effect and no sound.
        if (m_HP > 0)
        {
			// With HP 100, damage 30 leaves HP 70 and returns 0, while damage 150 returns 50 and
			// sets HP to 0.
			if (m_HP > damage) {
				m_HP -= damage;
				damage = 0;
			} else {
				damage -= m_HP;
				m_HP = 0;
			}

			// A barrier whose HP reaches 0 has its effect life cut to at most 0.1 seconds; the hit
			// flag and the hit sound apply to every absorbed hit.
			if (m_BarrierParam != null) {
				m_BarrierParam.m_hitTrigger = true;
				if (m_HP == 0) {
					if (m_BarrierParam.m_barrierLifeTime > 0.1f) {
						m_BarrierParam.m_barrierLifeTime = 0.1f;
					}
				}
				Transform player = m_BarrierParam.gameObject.transform.parent;
				cChaseAudioClip ac = player.gameObject.GetComponentInChildren<cChaseAudioClip>();
				if (ac != null) {
					ac.PlayAudio(SE_BARRIER_HIT);
				}
			}
        }
        return damage;
    }
}
