/*
 * Plays a short-lived effect clone at a given position and removes it after one second. The clone
 * gets no attack info, so nothing here marks it as a hit source. The constructor calls preload,
 * which loads the shared prefab once. EntryDirect clones it under a parent and stores the
 * position. UpdateEnemy starts the timer on its first call and destroys the clone when the timer
 * expires.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBulletE0221 : cChaseEnemy
    {
        #region パラメータ
        private const float LIFE_SPAN				=   1.0f;
		private const float TOP_Y					=   1.10f;
		private const float SPEED_Y					=  10.0f;
		private const float BULLET_SPEEDY			=   2.0f;
		private const float BULLET_SPEED			=  10.0f;

		private const float BULLET_CYCLE			=   2.5f;	
		private const float BULLET_SCALE_WAIT		=	1.0f;
		private const float WALL_LIMIT				=   2.7f;
		private const float EARTH_Y					=   0.5f;
		#endregion

		#region 外部アクセス用パラメータ
		/// <summary>
		/// Not read anywhere in this class, since no attack info is created.
		/// </summary>
		public float SPEED_DECELERATION = 10.0f;


		#endregion
		/// <summary>
		/// Loaded once per class by preload and cleared only by unload.
		/// </summary>
		private static GameObject m_Eff_00Org  = null;
		private static bool m_Loaded    = false;

		public float m_AddX   = 0;
		public float m_AddZ   = 0;
		public float m_Angle  = 0;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";//-弾用エフェクトデータ

		public static void preload()
		{
			if(false==m_Loaded)
			{
				// Called without a type argument; the result is cast to GameObject, so a
				// non-GameObject asset would yield null.
				m_Eff_00Org 	= cResources.Load(EFFPATH+"Eff_ne008_001_WarpIce_Warp_00.prefab") as GameObject;
				m_Loaded 		= true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded 	= false;
		}

		public cChaseBulletE0221( GameObject obj):base(obj)
		{
			preload();
		}
		
		~cChaseBulletE0221()
		{
		
		}

		/// <summary>
		/// Needs a loaded prefab, because its transform is read before cloning.
		/// </summary>
		public GameObject EntryDirect( Transform parent , float x , float y , float z )
		{
			m_Object = Object.Instantiate(m_Eff_00Org,m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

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
					// One-second lifetime; at 60 frames per second the clone lasts about 60 frames
					// after the first update.
					avs = LIFE_SPAN;
					break;
				
				case eAIState.AI_STATE_ACCEL1:
					//---出現中
					if(avs>0)
					{
						avs-= deltaTime;
						// Expiry destroys the clone and drops both references, after which NONE
						// leaves the switch without work.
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
