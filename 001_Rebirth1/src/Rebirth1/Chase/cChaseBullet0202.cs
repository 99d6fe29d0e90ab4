/*
 * Drives a boss projectile that sinks toward a floor height while it slides along a heading
 * rotated by the spawn angle. It removes itself on a timer or when it passes a z limit. The effect
 * prefab is loaded once into a static field that every instance shares, and EntryDirect clones it
 * and tags the clone with attack info. UpdateEnemy then runs a two-step state machine each frame:
 * APPEAR fixes the direction and timer, and ACCEL1 moves the object and checks the end conditions.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet0202 : cChaseEnemy
	{
		const float LAND_Y = 0.8f;
		const float LIFE_SPAN=5.1f;
		const float BULLET_SCALE_X=5.0f;
		const float BULLET_SCALE_Z=50.0f;
		const float LIMIT_Z=10.0f;

		static GameObject m_Eff_00Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type004/";

		public cChaseBullet0202( GameObject obj):base(obj){
			preload ();
		}

		/// <summary>
		/// Loads the prefab only on the first call; unload clears the flag so the next preload
		/// loads it again.
		/// </summary>
		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss005_Type004_ThunderRing_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0202()
		{
		}
		public GameObject EntryDirect( Transform parent , float x , float y , float z ,float angle )
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			cChaseAttackInfo CAI = m_Object.AddComponent<cChaseAttackInfo>();
			CAI.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			CAI.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;
			m_Z = z;
			// Stored in radians for the heading rotation done in UpdateEnemy.
			m_Angle = angle*Mathf.Deg2Rad;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}
		public float m_AddX = 0;
		public float m_AddZ = 0;
		public float m_Angle = 0;

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			
			switch ( m_State ){
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				m_AddX = 0;
				m_AddZ = -1;
				// Rotates the base heading (0, -1) by m_Angle, giving x = -sin(angle) and z =
				// -cos(angle): 0° keeps (0, -1) and 90° gives (-1, about 0).
				float sin = Mathf.Cos(m_Angle);
				float cos = Mathf.Sin(m_Angle);
				float tz = m_AddZ * sin - m_AddX * cos;
				float tx = m_AddZ * cos + m_AddX * sin;
				m_AddZ = tz;
				m_AddX = tx;
				avs = LIFE_SPAN;

				break;

			case eAIState.AI_STATE_ACCEL1:
				m_X += m_AddX*BULLET_SCALE_X*dt;
				// Sinks 5 units per second until it is clamped at LAND_Y.
				m_Y -= BULLET_SCALE_X*dt;
				if ( m_Y < LAND_Y ) m_Y = LAND_Y;
				m_Z += m_AddZ*BULLET_SCALE_Z*dt;
				if ( avs > 0 ){
					avs -= dt;
					// Ends after LIFE_SPAN seconds or once z drops below LIMIT_Z; outside x ±3 the
					// object is only hidden and keeps moving.
					if ( avs < 0 || m_Z < LIMIT_Z ) {
						avs = 0;
						UnityEngine.Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					} else if ( m_X < -3 || m_X > 3 ){
						m_Object.SetActive(false);
					}
				}
				break;
			}
		}


	}

}
