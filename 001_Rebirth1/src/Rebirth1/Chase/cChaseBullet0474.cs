/*
 * Places a drain-hit effect that follows the player's x and z every frame at height 0.5, ignoring
 * the position passed in. After LIFE_TIME1 seconds, and only when m_ParentObj carries a
 * cBoss047Behaviour, it spawns a cChaseBullet0475 arcing from the player toward the boss. It also
 * stores its last damage as the behaviour's m_AbsorpVal and plays a sound. It then lingers for
 * LIFE_TIME2 seconds and destroys itself. m_ParentObj must be set before EntryDirect for attack
 * info to be attached.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase {
	////////////////////////////////////////////////////////////////
	// 「突進して自分に継続ダメージ」－プレイヤー上弾発射＞突進発生＞エフェクト発生＞終了
	////////////////////////////////////////////////////////////////

	public class cChaseBullet0474 : cChaseEnemy
	{
		/// <summary>
		/// LIFE_TIME1 is the delay before the follow-up spawns, LIFE_TIME2 is how long this effect
		/// lingers after that, and LIFE_TIME3 becomes the follow-up's LIFE_SPAN.
		/// </summary>
		public float   LIFE_TIME1 = 0.1f ;
		public float   LIFE_TIME2 = 1.5f ;
		public float   LIFE_TIME3 = 1.5f ;

		/// <summary>
		/// Passed to the follow-up, which adds it to the boss emitter's height offset to get the
		/// arc's end height.
		/// </summary>
		public float   TARGET_Y   = 0.75f ;

		public GameObject	m_ParentObj;

		private static GameObject	m_Eff_Org;
		private static bool			m_Loaded;

		public bool m_Wait;


		public cChaseBullet0474(GameObject obj) : base(obj) {
			preload();
		}


		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_Drain_Hit_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0474() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_Object = GameObject.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;

			// The x, y and z arguments are ignored; the hit starts on the player.
			m_X = m_MakeMap.GetPlayerX();
			m_Y = 0.5f;
			m_Z = m_MakeMap.GetPlayerZ();

			// Without the behaviour, no cChaseAttackInfo is attached, so the later lookup finds
			// none and m_AbsorpVal is left unchanged.
			if(m_ParentObj!=null){
				cBoss047Behaviour	beh = m_ParentObj.GetComponent<cBoss047Behaviour>();
				if(beh!=null) {
					cChaseAttackInfo atkinfo = m_Object.AddComponent<cChaseAttackInfo>();
					atkinfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_F;
					atkinfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_F);
				}
			}

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			avs = LIFE_TIME1;

	 		return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float delta = Time.deltaTime;
			switch(m_State){
				case eAIState.AI_STATE_APPEAR:
					// Tracks the player so the follow-up starts from where the player is at the
					// moment it spawns.
					m_X = m_MakeMap.GetPlayerX();
					m_Z = m_MakeMap.GetPlayerZ();

					if( avs > 0 ) {
						avs -= delta;
					}
					if( avs <= 0 ) {
						// m_ParentObj is null-checked here, as in EntryDirect.
						cBoss047Behaviour	beh = (m_ParentObj!=null) ? m_ParentObj.GetComponent<cBoss047Behaviour>() : null;
						if(beh!=null) {
							cChaseBullet0475	bullet21 = new cChaseBullet0475( m_MakeMap.gameObject );
							if (bullet21 != null) {
								bullet21.m_ParentObj	= m_ParentObj;

								bullet21.LIFE_SPAN	= LIFE_TIME3;
								bullet21.TARGET_Y	= TARGET_Y;
								// The arc starts at the current follow position, which is the
								// player's x, height 0.5 and the player's z.
								GameObject preObject21 = bullet21.EntryDirect(m_MakeMap.gameObject.transform,m_X,m_Y,m_Z);
								// EntryDirect returns null when it declines to spawn; that bullet
								// is dropped rather than registered with the map.
								if(preObject21==null){
									bullet21 = null;
								}else{
									m_MakeMap.AddBullets(bullet21);
								}
							}
						
							cChaseAttackInfo atkinfo = m_Object.GetComponent<cChaseAttackInfo>();
							if(atkinfo!=null){
								// Copies the damage recorded by this hit into the behaviour.
								beh.m_AbsorpVal = atkinfo.m_LastDamage;
							}

							beh.PlayAudio( beh.SE_BULLET, null );		// 音鳴らす.
						}
						// The lingering phase starts whether or not the parent behaviour was
						// found.
						avs = LIFE_TIME2;
						m_State = eAIState.AI_STATE_ACCEL1;
					}

					break;
						
				case eAIState.AI_STATE_ACCEL1:

					m_X = m_MakeMap.GetPlayerX();
					m_Z = m_MakeMap.GetPlayerZ();

					if( avs > 0 ) {
						avs -= delta;
					}
					if( avs <= 0 ) {
						GameObject.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}

					break;
			}
		}
	}
}
