/*
 * Fires a single-hit projectile toward where the player stands at launch and moves it in a
 * straight line. It is removed when it times out, passes the lane limit on either side, or the map
 * reports an active damage camera. The constructor calls preload, which loads the shared prefab.
 * EntryDirect clones and tags the prefab and sets speed and scale. The first update aims once, and
 * later updates move the projectile. If it is removed for any reason other than running out of
 * time, it spawns a cChaseBulletE0223 at its last position and registers that with the map.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    //---斜め弾(ne008_001)
    public class cChaseBulletE0222 : cChaseEnemy
    {
        #region パラメータ
		private const float HORMING_RATE			=   0.7f;	
		private const float BULLET_SCALE_WAIT		=   1.0f;	
		private const float BULLET_SCALE_X			=   5.0f;	
		private const float BULLET_SCALE_Z			=  50.0f;
        private const float LIFE_SPAN				=   5.0f;
		private const float WALL_LIMIT				=   2.7f;
		#endregion

		#region 外部アクセス用パラメータ
		public float SPEED_DECELERATION = 10.0f;


		#endregion
		/// <summary>
		/// Length of the velocity in the scaled aiming space, supplied by EntryDirect.
		/// </summary>
		public float m_Speed = 1.0f;
		public bool  m_Wait  = false;
		public float m_AddX  = 0;
		public float m_AddY  = 0;
		public float m_AddZ  = 0;
		public float m_Angle = 0;
		
		/// <summary>
		/// Player position captured once at launch; the projectile does not follow later movement.
		/// </summary>
		private float m_TargetX = 0;
		private float m_TargetZ = 0;


		private static GameObject m_Eff_Org  = null;
		private static bool m_Loaded    = false;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";
		
		public static void preload()
		{
			if(false==m_Loaded)
			{
				m_Eff_Org = cResources.Load(EFFPATH+"Eff_ne008_001_WarpIce_Bullet_00.prefab",typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded 	= false;
		}

		public cChaseBulletE0222( GameObject obj):base(obj)
		{
			preload();
		}
		
		~cChaseBulletE0222()
		{
		
		}

		/// <summary>
		/// speed sets m_Speed for the aiming step; scale is applied uniformly to the control
		/// object.
		/// </summary>
		public GameObject EntryDirect( Transform parent , float x , float y , float z , float speed , float scale )
		{
			m_Object = Object.Instantiate(m_Eff_Org,m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;
			
			cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_022_ATTACK1;
			info.m_SpeedDeceleration = SPEED_DECELERATION;

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Angle = 0;
			m_Speed = speed;
			// Called before GetObjControl, so the collision setting is in place before the object
			// becomes active.
			SetCollisionSingleHit(true);
			GetObjControl();
			m_ObjControl.transform.localScale = Vector3.one * scale;
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

		public override void UpdateEnemy(float px , float pz )
		{
			float deltaTime = Time.deltaTime;

			switch(m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					avs = LIFE_SPAN;
					m_State = eAIState.AI_STATE_ACCEL1;
					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetZ = m_MakeMap.GetPlayerZ();
					// Gaps are scaled into a common space (X by lane size, Z by 0.3) and
					// normalized, and movement later divides by the same factors. Example: lane
					// size 2, X gap 1, Z gap 10 gives (2, 3), normalized to about (0.555, 0.832).
					Vector3 vector = new Vector3( (m_TargetX - m_X) * m_MakeMap.GetLaneSize() , (m_TargetZ - m_Z) * 0.3f , 0 );	//-仮想3Dから実バーチャスペースへ
					vector.Normalize();
					m_AddX = vector.x * m_Speed;
					m_AddZ = vector.y * m_Speed;
					// Turns the model to face its flight direction in the X/Z plane; a direction
					// straight along +X (angle 0) gives a yaw of 270 degrees.
					float angle = Mathf.Atan2 ( vector.y , vector.x ) * Mathf.Rad2Deg;
					m_ObjControl.transform.localRotation = Quaternion.Euler(new Vector3(0,270-angle,0));
					
					break;
				
				case eAIState.AI_STATE_ACCEL1:
					//---出現中
					bool isDamageCamera = m_MakeMap.DamageCameraCount > 0;
					// Converts the scaled velocity back to lane and Z units. With speed 1 and lane
					// size 2, the example direction moves X by about 0.28 and Z by about 2.77 per
					// second.
					m_X += deltaTime*m_AddX / m_MakeMap.GetLaneSize();
					m_Z += deltaTime*m_AddZ / 0.3f;
					if(avs > 0)
					{
						avs -= deltaTime;
					}
					// The timer is decremented before this check, so on the frame it expires avs
					// is no longer positive and no child is spawned.
					if(avs <= 0 || m_X > WALL_LIMIT || m_X < -WALL_LIMIT || isDamageCamera)
					{	
						// Example: reaching X 2.8 with time left passes the wall test, and avs is
						// still positive, so the child is spawned at that position.
						if(avs > 0)//-有効時間切れ以外は消える時に弾をばらまく
						{	
							// The child is built with the map object and is added to the map only
							// if its EntryDirect returns a clone; the parent is destroyed in the
							// same frame either way.
							cChaseBulletE0223 bullet = new cChaseBulletE0223( m_MakeMap.gameObject );
							if( bullet != null )
							{
								GameObject obj = bullet.EntryDirect( m_MakeMap.gameObject.transform , m_X , m_Y ,  m_Z);
								if( obj == null )
								{
									bullet = null;
								}else{
									m_MakeMap.AddBullets( bullet );
								}
							}
						}
						Object.Destroy(m_Object);
						m_Object 	= null;
						m_ObjControl = null;
						m_State 	= eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
    }
}
