/*
 * Spawns a thunder-pillar effect from a prefab loaded once and shared by all instances, tags it as
 * a boss attack B, and runs it through two timed phases. While the pillar is active, it lowers the
 * boss behaviour's shared DistanceMin toward the player's scaled distance from the live "bomb"
 * collider, and it may apply a thunder ailment after a camera hit. When that phase ends, it stops
 * the child effects, disables the collider and waits FADE_TIME before destroying itself. The
 * behaviour's m_BulletNum counter goes up in EntryDirect and back down when the active phase ends.
 */
using UnityEngine;
using System;

using Rebirth1.Sys;
using Rebirth1.GM;


namespace Rebirth1.Chase {
	////////////////////////////////////////////////////////////////
	// 「雷柱」以下
	////////////////////////////////////////////////////////////////
	public class cChaseBullet0322 : cChaseEnemy
	{
		/// <summary>
		/// Length of the active phase in seconds; EntryDirect copies it into avs, so a spawner must
		/// change it before calling EntryDirect.
		/// </summary>
		public float  LIFE_TIME = 1.0f;
		
		/// <summary>
		/// Seconds between stopping the child effects and destroying the object.
		/// </summary>
		const float FADE_TIME = 2.0f;
		

		/// <summary>
		/// Prefab shared by every instance; m_Loaded keeps preload from loading it again, and
		/// unload clears both so the next preload reloads it.
		/// </summary>
		private static GameObject  m_Eff_00Org;
		private static bool        m_Loaded;
		
		public cChaseBullet0322(GameObject obj) : base(obj) {
			preload();
		}

		cBoss032Behaviour	m_Beh;

		GameObject			m_Bomb;


		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type003/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type003_ThunderPillar_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0322() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			// Relies on preload having filled m_Eff_00Org, which the constructor does.
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			cChaseAttackInfo atkinfo = m_Object.AddComponent<cChaseAttackInfo>();
			atkinfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			atkinfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			m_Object.transform.parent = parent;

			// Takes the first child collision named "bomb"; if there is none, m_Bomb stays null
			// and both distance tracking and collider disabling are skipped.
			cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( var c in cols ){
				if(c.gameObject.name=="bomb"){
					m_Bomb = c.gameObject;
					break;
				}
			}

			m_X = x;
			// Height is forced to 0 whatever y is passed.
			m_Y = 0;
			m_Z = z;
			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			// The cast requires the map's boss behaviour to be a cBoss032Behaviour; any other type
			// throws InvalidCastException here.
			m_Beh = (cBoss032Behaviour)m_MakeMap.GetBossBehaviour();

			m_Beh.PlayAudio( m_Beh.SE_THUNDER, m_Object );

			// Paired with the decrement when the active phase times out, so the counter tracks the
			// pillars that are still active.
			m_Beh.m_BulletNum++;	

			avs = LIFE_TIME ;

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
						
					if( avs > 0 ) {

						avs -= delta;
							// Tracking runs only while DistanceMin is positive, so once it has
							// been zeroed, no pillar lowers it until other code sets it again.
							if( m_Bomb!=null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin>0 ){
								Collider cl = m_Bomb.GetComponent<Collider>();
								if(cl.enabled){
									// X is scaled by lane size and z is compressed by 0.3. For
									// example, with a lane size of 2, player x 1 against pillar x
									// 0 gives an x gap of 2, and a z gap of 10 counts as 3.
									float zscale = m_MakeMap.GetLaneSize();
									float rate = 0.3f;
									Vector3 playerPos	= new Vector3( m_MakeMap.GetPlayerX()*zscale, m_MakeMap.GetPlayerY(), m_MakeMap.GetPlayerZ()*rate );
									Vector3 bulletPos	= new Vector3(         m_X*zscale,                 m_Y,          m_Z*rate );

									float dist = ( playerPos-bulletPos ).magnitude;
									// DistanceMin is shared, so across all pillars it ends up
									// holding the smallest distance any of them has seen.
									if( m_Beh.DistanceMin > dist ){
										m_Beh.DistanceMin = dist;
									}
								}
							}
						// Rolls once per frame per pillar while the camera damage count is
						// positive. If slipRate is 25, each roll succeeds with about a 25% chance.
						if( m_MakeMap.DamageCameraCount>0 && m_Beh.DistanceMin>0 ){
							float slipRate = cChaseAttackInfo.GetPlayerIllRate( m_Beh.ATK_B_SLIP_RATE, GameEnum.Element.Thunder );
							if( UnityEngine.Random.Range(0f,100f) < slipRate ) {
								cChasePlayer.SetIllTime(10,m_Beh.ATK_B_SLIP_TIME);
							}
						}
						// Zeroing DistanceMin also blocks the ailment roll and distance tracking
						// on later frames, because both require it to be positive.
						if( m_MakeMap.DamageCameraCount>0 || m_MakeMap.BarrierWaitCount>0 ){
							m_Beh.DistanceMin = 0;
						}

						// Strictly below zero, so the phase ends on the first frame that
						// overshoots the timer.
						if( avs < 0 ){
							m_Beh.m_BulletNum--;
							avs = FADE_TIME;

							Eff_EnemyEffFade[] childEffs = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
							foreach( var c in childEffs ){
								c.m_EffStop = true;
							}

							if( m_Bomb!=null ){
								Collider cl = m_Bomb.GetComponent<Collider>();
								cl.enabled = false;
							}

							// ACCEL1 serves as the fade phase here; the pillar no longer touches
							// DistanceMin or rolls ailments.
							m_State = eAIState.AI_STATE_ACCEL1;
						}
					}

					break;

				case eAIState.AI_STATE_ACCEL1:
						
					if( avs > 0 ) {
						avs -= delta;
						// Once FADE_TIME has run out, the object is destroyed and the state
						// becomes NONE, so later updates do nothing.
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
