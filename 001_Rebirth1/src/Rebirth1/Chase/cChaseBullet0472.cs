/*
 * Spawns a far-attack effect tagged as boss attack E at height 0 and slides it along z toward the
 * player's z. It holds in APPEAR while m_Wait is true. It then fixes a constant z velocity from
 * the current gap and flies for a set time before destroying itself.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase {
	////////////////////////////////////////////////////////////////
	// 「遠くワイドに」以下
	////////////////////////////////////////////////////////////////

	public class cChaseBullet0472 : cChaseEnemy
	{
		/// <summary>
		/// Scales both the z velocity and the flight time.
		/// </summary>
		public  float   BULLET_SPEED = 5.0f ;

		const float BULLET_SCALE_WAIT = 1.0f;

		private static GameObject			m_Eff_00Org;
		private static bool					m_Loaded;

		/// <summary>
		/// Set by the spawner; while it is true the bullet stays in APPEAR without moving or
		/// counting down.
		/// </summary>
		public bool							m_Wait;

		/// <summary>
		/// Z velocity in units per second, fixed once when the bullet leaves APPEAR.
		/// </summary>
		public float						m_AddZ;
		private Transform					m_BulletTrans;

		public cChaseBullet0472(GameObject obj) : base(obj) {
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_FarAttack2_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0472() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z,float angle = 0)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			cChaseAttackInfo atkinfo = m_Object.AddComponent<cChaseAttackInfo>();
			atkinfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			atkinfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = 0;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		/**		
			avs から経過時間を引いて 0 以下則なったら次の状態に行く

			@param	px	プレイヤーX座標
			@param	pz	プレイヤーZ座標
		*/
		public override void UpdateEnemy(float px, float pz)
		{
			float delta = Time.deltaTime;
			switch(m_State){
				case eAIState.AI_STATE_APPEAR:
					if( m_Wait == true ) {
						break;
					}
					
					m_State = eAIState.AI_STATE_ACCEL1;

					// The velocity is the gap times the speed, so the gap closes in 1/BULLET_SPEED
					// s. For example, m_Z 10, pz 0 and speed 5 give -50 per second, which reaches
					// the player's z in 0.2 s.
					m_AddZ = (pz - m_Z) * BULLET_SPEED;

					// With the default speed this is 0.7 s: 0.2 s to reach the player's z plus 0.5
					// s of travel past it.
					avs = 0.5f + 1.0f / BULLET_SPEED ;

					break;
						
				case eAIState.AI_STATE_ACCEL1:
					// Movement happens before the timer check, so the bullet also moves on the
					// frame it is destroyed.
					m_Z += m_AddZ * delta;

					if( avs > 0 ) {
						avs -= delta;
						// Strictly below zero; after destruction the state is NONE and updates do
						// nothing.
						if( avs < 0 ) {
							avs = 0;

							GameObject.Destroy(m_Object);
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
