/*
 * Launches a boss explosive on a parabola from its spawn height down to the ground, spawns a
 * cChaseBullet0204 ground fire where it lands, and removes itself a little later. EntryDirect
 * clones the shared prefab and shortens the flight time by lap. It also solves the parabola
 * coefficients m_pA and m_pK, which GetPos evaluates. UpdateEnemy advances time, takes the height
 * from GetPos, and moves x and z at a fixed velocity.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet0203 : cChaseEnemy
	{

		public float TOP_Y=10;
		private float m_BulletScale = 25;
		const float BULLET_SCALE = 50.0f;
		public float LIFE_SPAN1 = 1.5f;
		public float LIFE_SPAN2 = 2.0f;
		const float WALL_LIMIT=2.7f;
		const float BULLET_RADIUS=0.4f;
		const int SUVDIVISIONS = 40;

		static GameObject m_Eff_00Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type004/";

		public cChaseBullet0203( GameObject obj):base(obj){
			preload ();
		}

		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss005_Type004_Explosives_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0203()
		{
		}
		public bool m_Wait = false;

		public float m_AddX = 0;
		public float m_AddY = 0;
		public float m_AddZ = 0;
		public float m_Angle = 0;
		private float m_BulletSpeed = 50f;
		private float m_LifeSpan = 1.5f;
		private GameObject m_StandObj = null;

		public GameObject EntryDirect( Transform parent , float x , float y , float z ,float angle , float lap)
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			cChaseAttackInfo CAI = m_Object.AddComponent<cChaseAttackInfo>();
			CAI.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			CAI.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			m_Object.transform.parent = parent;

			// Flight time before landing, plus a tiny random jitter: lap 0.5 gives about 1.0 s
			// instead of 1.5 s.
			m_LifeSpan = LIFE_SPAN1 - lap + UnityEngine.Random.Range(-0.002f, +0.002f);
			// Speed rises as the flight gets shorter, so speed times flight time stays at
			// BULLET_SCALE * LIFE_SPAN1 = 75 units; lap 0.5 gives 75 per second for 1.0 s.
			m_BulletScale = BULLET_SCALE * (LIFE_SPAN1 / m_LifeSpan);

			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Angle = angle*Mathf.Deg2Rad;

			GetObjControl();

			// Keeps the last child with this exact name; if none matches, m_StandObj stays null
			// and its rotation step is skipped.
			Transform [] AllChildren = GetControlObject().GetComponentsInChildren<Transform>();
			foreach ( Transform child in AllChildren){
				if ( child.name == "Eff_Boss003_Type001_Explosives_00"){
					m_StandObj = child.gameObject;
				}
			}
			m_State = eAIState.AI_STATE_APPEAR;

			// Solves y·k² + 2(y − TOP_Y)·k + (y − TOP_Y) = 0 so that GetPos gives y at rate 0,
			// TOP_Y at rate −k and 0 at rate 1. The discriminant is 4·TOP_Y·(TOP_Y − y), and y
			// must be nonzero. Example: y 1 and TOP_Y 10 give k ≈ −0.487 and a ≈ −37.9, with the
			// peak at rate 0.487. The root in [−1, 0] is preferred so the peak falls inside the
			// flight.
			float quadA = y;
			float quadB = 2*(y - TOP_Y);
			float quadC = y - TOP_Y;

			float sq = Mathf.Sqrt(quadB*quadB-4*quadA*quadC);
			float k1 = (-quadB+sq)/(2*quadA);
			float k2 = (-quadB-sq)/(2*quadA);
			m_pK = k2<= 0 && k2 >= -1 ? k2 : k1;
			m_pA = (y - TOP_Y) / (m_pK * m_pK);

			m_time1 = 0;
			return m_Object;
		}

		float m_pA;
		float m_pK;
		private float m_time1 = 0;

		private Vector3 GetPos(float rate){
			return new Vector3(0,m_pA*(rate+m_pK)*(rate+m_pK) + TOP_Y , 0);
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			switch ( m_State ){
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				m_AddX = 0;
				m_AddZ = -m_BulletScale;
				if ( m_StandObj != null ){
					// m_AddX is still 0 here, so this atan2 is 90° and the child gets a yaw of
					// 180° before the angle rotation below.
					float radY = Mathf.Atan2( -m_AddZ*0.3f , m_AddX*m_MakeMap.GetLaneSize() ) * Mathf.Rad2Deg;
					m_StandObj.transform.localRotation = Quaternion.Euler(0,radY+90 , 0);
				}

				if ( m_Angle != 0 ){
					float sin = Mathf.Cos(m_Angle);
					float cos = Mathf.Sin(m_Angle);
					float tz = m_AddZ * sin - m_AddX * cos;
					float tx = m_AddZ * cos + m_AddX * sin;
					m_AddZ = tz;
					m_AddX = tx;
				}
				// The first frame already advances time and position.
				m_time1 += dt;
				Vector3 p1 = GetPos(m_time1/m_LifeSpan);

				m_X += m_AddX*dt;
				m_Y = p1.y;
				m_Z += m_AddZ*dt;
				break;

			case eAIState.AI_STATE_ACCEL1:
				float curTime = m_time1;
				m_time1 += dt;
				Vector3 p2 = GetPos(m_time1/m_LifeSpan);

				m_X += m_AddX*dt;
				m_Y = p2.y;
				m_Z += m_AddZ*dt;
				// Runs once, on the frame the time crosses m_LifeSpan, and puts the ground fire at
				// the landing x and z with height 0.
				if ( curTime < m_LifeSpan && m_time1 >= m_LifeSpan){
					cChaseBullet0204 Bullet = new cChaseBullet0204( this.m_MakeMap.gameObject );
					if ( Bullet != null ){
						GameObject obj = Bullet.EntryDirect( this.m_MakeMap.gameObject.transform , m_X , 0 , m_Z ,0 );
						if ( obj != null ){
							m_MakeMap.AddBullets(Bullet);
						}
					}
				}

				// Removal uses the fixed LIFE_SPAN2, so after landing the object keeps following
				// the same parabola below height 0 until 2 s in total.
				if ( m_time1 >= LIFE_SPAN2){
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			case eAIState.AI_STATE_ACCEL2:
				break;
			}
		}
	}
}
