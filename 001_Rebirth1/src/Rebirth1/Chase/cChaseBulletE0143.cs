/*
 * Fires an effect clone aimed at the player's lateral position. It moves at constant velocity down
 * the Z axis, sinks to a fixed height, and is removed after six seconds. The constructor calls
 * preload, which loads the shared prefab once. EntryDirect clones and tags the prefab and stores
 * the start point. The first UpdateEnemy call fixes the velocity from where the player is at that
 * moment, and every later call integrates it and counts down the lifetime.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBulletE0143 : cChaseEnemy
    {
        #region パラメータ
        private const float LIFE_SPAN				=   6.0f;
		private const float TOP_Y					=   1.10f;
		private const float SPEED_Y					=  10.0f;
		private const float BULLET_SPEEDY			=   2.0f;
		private const float BULLET_SPEED			=  20.0f;

		private const float BULLET_CYCLE			=   2.5f;	
		private const float BULLET_SCALE_WAIT		=	1.0f;
		private const float WALL_LIMIT				=   2.7f;
		private const float EARTH_Y					=   0.5f;
		#endregion

		#region 外部アクセス用パラメータ
		/// <summary>
		/// Written into the clone's attack info at entry; later changes do not reach clones already
		/// made.
		/// </summary>
		public float SPEED_DECELERATION = 10.0f;
		#endregion
		private static GameObject m_Eff_00Org  = null;
		private static bool m_Loaded    = false;

		public float m_AddX   = 0;
		public float m_AddZ   = 0;
		public float m_Angle  = 0;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_001/";//-弾用エフェクトデータ

		public static void preload()
		{
			if(false==m_Loaded)
			{
				m_Eff_00Org = cResources.Load(EFFPATH+ "Eff_en005_001_Fire_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded 	= false;
		}

		public cChaseBulletE0143( GameObject obj):base(obj)
		{
			preload();
		}
		
		~cChaseBulletE0143()
		{
		
		}

		/// <summary>
		/// Unlike the scaled variants, this leaves the control object's scale as the prefab has it.
		/// </summary>
		public GameObject EntryDirect( Transform parent , float x , float y , float z )
		{
			m_Object = Object.Instantiate(m_Eff_00Org,m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_014_ATTACK2;
			info.m_SpeedDeceleration = SPEED_DECELERATION;
			
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

		public override void UpdateEnemy(float px , float pz )
		{
			float deltaTime = Time.deltaTime;
			switch(m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;

					// Velocity is set once. Z moves at -20 per second, and the X speed is chosen
					// so X reaches the player's X just as Z reaches the player offset. Example:
					// start X 1, Z 5, player X 0, offset 1: m_AddX = (0-1)*20/(5-1) = -5, so in
					// 0.2 s Z covers 4 and X covers 1.
					m_AddZ =  - BULLET_SPEED;
					m_AddX = (m_MakeMap.GetPlayerX() - m_X) * BULLET_SPEED / (m_Z - m_MakeMap.GetPlayerOffset());
					// Six-second lifetime, counted down only in ACCEL1.
					avs = LIFE_SPAN;
					break;
				
				case eAIState.AI_STATE_ACCEL1:
					//---出現中
					if(m_Y > TOP_Y)
					{
						m_Y -= deltaTime*BULLET_SPEEDY;
						if(m_Y < TOP_Y)
						{
							 m_Y = TOP_Y;
						}
					}
					
					// Movement is applied before the lifetime check, so the bullet still moves on
					// the frame it expires.
					m_X += m_AddX * deltaTime;
					m_Z += m_AddZ * deltaTime;
					if(avs>0)
					{
						avs-= deltaTime;
						if(avs<0)
						{
							avs = 0;
							Object.Destroy(m_Object);
							m_Object 	= null;
							m_ObjControl = null;
							m_State 	= eAIState.AI_STATE_NONE;
						}
					}
					break;
			}
		}
    }
}
