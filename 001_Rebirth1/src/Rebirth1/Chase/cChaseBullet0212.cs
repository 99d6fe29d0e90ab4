/*
 * Throws a mine along an arc from its spawn point to a target x and z. On arrival it spawns a
 * cChaseBullet0213 carrying the same BULLET_SPEED, and it removes itself at LIFE_SPAN2.
 * EntryDirect solves the arc coefficients and a constant horizontal velocity, and UpdateEnemy
 * advances time and position each frame.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet0212 : cChaseEnemy
	{
		public float TOP_Y = 3;
		const float LAND_Y = 0.8f;
		public float LIFE_SPAN1 = 1.5f;
		public float LIFE_SPAN2 = 2.0f;
		public float BULLET_SPEED = 30f;
   		const float WALL_LIMIT=2.7f;

		static GameObject m_Eff_00Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";

		public cChaseBullet0212( GameObject obj):base(obj){
			preload ();
		}

		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss010_Type001_Mine_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0212()
		{
		}
		public bool m_Wait = false;

		public float m_AddX = 0;
		public float m_AddY = 0;
		public float m_AddZ = 0;
		float m_pA;
		float m_pK;

		private float m_time1 = 0;

		public GameObject EntryDirect( Transform parent , float x , float y , float z , float tx , float tz )
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			cChaseAttackInfo CAI = m_Object.AddComponent<cChaseAttackInfo>();
			CAI.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			CAI.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// Gives height y at rate 0, TOP_Y at rate −m_pK and 0 at rate 1. The discriminant
			// equals 4·TOP_Y·(TOP_Y − y), so the root is real only while y does not exceed a
			// positive TOP_Y, and y must be nonzero. Example: y 1 and TOP_Y 3 give k ≈ −0.449 and
			// a ≈ −9.92.
			float sy = y;
			float b = 2*(y - TOP_Y);
			float c = y - TOP_Y;

			float sq = Mathf.Sqrt(b*b-4*sy*c);
			float k1 = (-b+sq)/(2*sy);
			float k2 = (-b-sq)/(2*sy);
			m_pK = k2<= 0 && k2 >= -1 ? k2 : k1;
			m_pA = (y - TOP_Y) / (m_pK * m_pK);

			avs = LIFE_SPAN1;
			// Constant speed that reaches the target exactly at LIFE_SPAN1: going from x 0 to tx
			// 1.5 over 1.5 s is 1 unit per second.
			m_AddX = (tx-m_X)/avs;
			m_AddZ = (tz-m_Z)/avs;

			m_State = eAIState.AI_STATE_ACCEL1;

			m_time1 = 0;
			return m_Object;
		}

		private float GetPosY(float rate){
			return m_pA*(rate+m_pK)*(rate+m_pK) + TOP_Y;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			switch ( m_State ){

			case eAIState.AI_STATE_ACCEL1:
				float curTime = m_time1;
				m_time1 += dt;

				m_X += m_AddX*dt;
				m_Y = GetPosY(m_time1/LIFE_SPAN1);
				m_Z += m_AddZ*dt;
				// Runs once, on the frame the time crosses LIFE_SPAN1, at the mine's current
				// position.
				if ( curTime < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1){
					cChaseBullet0213 Bullet = new cChaseBullet0213( this.m_MakeMap.gameObject );
					if ( Bullet != null ){
						Bullet.BULLET_SPEED = BULLET_SPEED;
						GameObject ret = Bullet.EntryDirect( this.m_MakeMap.gameObject.transform , m_X , m_Y , m_Z );
						if ( ret != null ){
							m_MakeMap.AddBullets(Bullet);
						} else { 
							Bullet = null;
						}
					}
				}


				// Between LIFE_SPAN1 and LIFE_SPAN2 the mine keeps the same horizontal velocity
				// and moves past the target.
				if ( m_time1 >= LIFE_SPAN2){
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}

				break;
			}
		}
	}

}
