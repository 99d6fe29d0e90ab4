/*
 * Runs a homing ray ball that steers toward the player and, when it reaches them, traps them in a
 * cChaseBullet02112 pyramid. When it stops at a wall or on contact, it leaves a cChaseBullet02111
 * hit effect. Positions are kept in map units and turned into world distances by multiplying x by
 * the lane size and z by 0.3, while y is used as is. The boss behaviour's DistanceMin is shared
 * state: each frame without a hit lowers it to the current distance if that is smaller, and the
 * first hit sets it to zero.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet0211 : cChaseEnemy
	{
		public float BULLET_SPEED = 30f;
		const float LIFE_LIMIT=5f;
		const float WALL_LIMIT=2.7f;
		public float RANGE_WIDTH=0.3f;
		const float Z_LIMIT=15f;
		public float HORMING_RATE = 1f;

		static GameObject m_Eff_00Org = null;
		static GameObject m_Bomb_Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";

		public cChaseBullet0211( GameObject obj):base(obj){
			preload ();
		}

		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss010_Type001_RayBall_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Bomb_Org = cResources.Load(EFFPATH+"Eff_Boss010_Type001_Bomb.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Bomb_Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0211()
		{
		}
		private int m_index = -1;
		public bool m_Wait = false;
		private float m_time1=0;
		private Vector3 m_v2 = Vector3.zero;
		private float m_AddX=0;
		private float m_AddY=0;
		private float m_AddZ=0;
		private cBoss021Behaviour m_Beh = null;

		public GameObject EntryDirect( Transform parent , float x , float y , float z )
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			// Sets up the rigidbody with interpolation and continuous collision detection through
			// the map helper.
			m_MakeMap.SetCollisionLayer( m_Object , -1 , RigidbodyInterpolation.Interpolate , CollisionDetectionMode.ContinuousDynamic );
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			float LaneSize = m_MakeMap.GetLaneSize();
			float PointSize = 0.3f;
			float nx = m_X*LaneSize;
			float nz = m_Z*PointSize;
			float px = m_MakeMap.GetPlayerX() * LaneSize;
			float pz = m_MakeMap.GetPlayerZ() * PointSize;

			// Flat aim at the player in world units, before the random tilt.
			Vector3 dir = new Vector3( px - nx , 0 , pz - nz );
			dir.Normalize();

			// Mirrors a random unit vector into the upper half so the tilt never points downward.
			// The aim is then turned toward it by a random angle of up to RANGE_WIDTH radians.
			Vector3 upperHemisphere = Random.onUnitSphere;
			upperHemisphere.y = Mathf.Abs(upperHemisphere.y);
			Vector3 newDirection = Vector3.RotateTowards(dir, upperHemisphere, Random.Range(0, RANGE_WIDTH), 0.0F);
			m_AddX = newDirection.x;
			m_AddY = newDirection.y;
			m_AddZ = newDirection.z;

			GetObjControl();
			avs = LIFE_LIMIT;
			m_State = eAIState.AI_STATE_ACCEL1;
			// The cast requires the boss behaviour to be a cBoss021Behaviour and throws
			// InvalidCastException otherwise.
			m_Beh = (cBoss021Behaviour)m_MakeMap.GetBossBehaviour();
			return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			bool match = false;
			switch ( m_State ){

			case eAIState.AI_STATE_ACCEL1:
				float LaneSize = m_MakeMap.GetLaneSize();
				float PointSize = 0.3f;
				float nx = m_X*LaneSize;
				float ny = m_Y;
				float nz = m_Z*PointSize;
				float tx = m_MakeMap.GetPlayerX() * LaneSize;
				float ty = m_MakeMap.GetPlayerY();
				float tz = m_MakeMap.GetPlayerZ() * PointSize;

				Vector3 pDic = new Vector3( m_AddX , m_AddY , m_AddZ );
				Vector3 tDir = new Vector3( tx - nx , ty - ny , tz - nz );
				{
					float dist = tDir.magnitude;
					// Counts as a hit when the player is closer than one frame of travel, for
					// example 30 × 0.016 = 0.48 units; an invincible player is never hit and the
					// ball flies on.
					if ( dist < BULLET_SPEED * dt && ! m_MakeMap.PlayerInvincible){
						// Only a hit that finds DistanceMin above zero spawns the pyramid, sound
						// and bomb, so while it stays at zero later hits only end their bullets.
						if ( m_Beh.DistanceMin > 0 ){
							m_Beh.DistanceMin = 0;
							cChaseBullet02112 Bullet = new cChaseBullet02112( this.m_MakeMap.gameObject );
							if ( Bullet != null ){
								GameObject ret = Bullet.EntryDirect( this.m_MakeMap.gameObject.transform , m_MakeMap.GetPlayerX() , m_MakeMap.GetPlayerY()-0.8f , m_MakeMap.GetPlayerZ() );
								if ( ret != null ){
									m_Beh.PlayAudio(m_Beh.SE_PYRAMID, null );
									m_MakeMap.AddBullets(Bullet);
									m_MakeMap.raceView.MateriaDisableCount = m_Beh.ATK_B_PYRAMID_WAIT;
									Transform pTr = m_MakeMap.GetPlayer().transform;
									GameObject bomb = (GameObject)UnityEngine.Object.Instantiate( m_Bomb_Org ,
									                                          pTr.position , pTr.rotation );
									bomb.transform.parent = pTr;
								} else {
									Bullet = null;
								}
							}
						}
						match = true;
					} else {
						if ( m_Beh.DistanceMin > dist ){
							m_Beh.DistanceMin = dist;
						}
						tDir.Normalize();
						// Turns at most HORMING_RATE·dt radians per frame, clamped to 1, so the
						// ball curves toward the player instead of snapping onto them.
						pDic = Vector3.RotateTowards( pDic , tDir, Mathf.Clamp01(HORMING_RATE*dt) , 0.0F );
						pDic.Normalize();
						m_AddX = pDic.x;
						m_AddY = pDic.y;
						m_AddZ = pDic.z;

						// Speed is in world units, so it is divided by each axis scale to step in
						// map units: a 0.48 world-unit step along z moves z by 1.6.
						m_X += m_AddX*(BULLET_SPEED/LaneSize)*dt;
						m_Y += m_AddY*BULLET_SPEED*dt;
						m_Z += m_AddZ*(BULLET_SPEED/PointSize)*dt;
					}
				}
				if ( avs > 0 ){
					avs -= dt;
					// Crossing below Z_LIMIT zeroes the timer, so the check below removes the ball
					// without a hit effect.
					if ( m_Z < Z_LIMIT ){
						avs = 0;
					}
				}
				if ( avs <= 0 ||  m_X > WALL_LIMIT || m_X < -WALL_LIMIT || match){
					// Time still remaining means the ball ended on a wall or a hit; only then is
					// the hit effect spawned where it stopped.
					if ( avs > 0 ){
						cChaseBullet02111 Bullet = new cChaseBullet02111( this.m_MakeMap.gameObject );
						if ( Bullet != null ){
							GameObject ret = Bullet.EntryDirect( this.m_MakeMap.gameObject.transform , m_X , m_Y , m_Z );
							if ( ret != null ){
								m_MakeMap.AddBullets(Bullet);
							} else {
								Bullet = null;
							}
						}
					}
					avs = 0;
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				if ( m_time1 >= LIFE_LIMIT ){
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
					DestroyLockOn();
				}
				break;
			}

		}


	}

}
