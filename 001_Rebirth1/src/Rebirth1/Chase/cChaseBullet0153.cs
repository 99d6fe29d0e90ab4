/*
 * Moves one dash object of boss 015 attack B. EntryDirect clones the shared prefab with attack
 * info B at the given position. UpdateEnemy launches it on the first call and slides it toward
 * negative Z at 15 per second until a five-second lifetime expires, which is about 75 units of
 * travel.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス015 攻撃B 突進
	/// </summary>
	public class cChaseBullet0153 : cChaseEnemy
	{
        const float BULLET_SPEED = 15.0f;       //弾の速度
        const float LIFE_SPAN = 5.0f;           //生存時間

		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";
		/// <summary>
		/// Prefab shared by all instances. preload loads it once and unload clears it for a later
		/// reload.
		/// </summary>
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

		public bool m_Wait;
        //==============================constructor==============================
        public cChaseBullet0153(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_DashAttack_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0153()
		{
			
		}

        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z)
	    {
	        // Clones the prefab loaded by preload, placed at the prefab's own position and
	        // rotation and then parented.
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

	        m_Object.transform.parent = parent;
			
            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
 
	        return m_Object;
	    }

	    //==============================AI==============================
		override public void UpdateEnemy(float px, float pz)
		{
            //経過時間
            var delta = Time.deltaTime;

			switch(m_State)
			{
                case eAIState.AI_STATE_APPEAR:
                    // The public m_Wait is not read here, so the dash starts on the first update.
                    m_State = eAIState.AI_STATE_ACCEL1;

			        avs = LIFE_SPAN;
                    break;
				case eAIState.AI_STATE_ACCEL1:
                    // Only Z changes; X and Y keep the values set in EntryDirect.
                    m_Z -= BULLET_SPEED * delta;

                    //生存時間カウンタ
                    if (avs > 0)
                    {
                        avs -= delta;
                        if (avs < 0)
                        {
                            // Below zero the object is destroyed, its references are cleared and
                            // state NONE stops later updates.
                            avs = 0;
                            UnityEngine.Object.Destroy(m_Object);
                            m_Object = null;
							m_ObjControl = null;
                            m_State = eAIState.AI_STATE_NONE;
                        }
                    }
				break;
			}
		}
	}
}
