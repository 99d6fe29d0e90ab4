/*
 * Places an effect clone near the player and keeps it for three seconds. preload, called by the
 * constructor, loads the shared prefab. EntryDirect returns null when the prefab is missing.
 * Otherwise it pulls the X position toward the player's X, shifts Z, and starts the timer at once.
 * UpdateEnemy only counts the time down and destroys the clone once it is below zero.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBulletE0231 : cChaseEnemy
    {
        #region パラメータ
        private const float LIFE_SPAN				=   3.0f;	// 有効時間 
		#endregion

		#region 外部アクセス用パラメータ
		public float SPEED_DECELERATION = 10.0f;
		/// <summary>
		/// Fraction of the X gap from the player that is kept; 0.9 moves the clone 10 percent
		/// closer to the player's X.
		/// </summary>
		public float COEFFICIENT_POS_X = 0.9f;
		public float OFFSET_POS_Z = -1.5f;
		#endregion

		private static GameObject m_Eff_00Org  = null;
		private static bool m_Loaded    = false;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";//-弾用エフェクトデータ

		public static void preload()
		{
			if(false==m_Loaded)
			{
				m_Eff_00Org = cResources.Load(EFFPATH+ "Eff_ne008_002_Warp_00.prefab") as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded 	= false;
		}

		public cChaseBulletE0231( GameObject obj):base(obj)
		{
			preload();
		}
		
		~cChaseBulletE0231()
		{
		
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z )
		{
			// Lets callers detect a missing prefab by the null return instead of failing inside
			// Instantiate.
			if(m_Eff_00Org == null)
				return null;

			m_Object = Object.Instantiate(m_Eff_00Org,m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;
			// Example: player X 0 and x 2 give m_X = 0 + 2*0.9 = 1.8; with z 10, m_Z becomes 8.5.
			m_X = m_MakeMap.GetPlayerX() + (x - m_MakeMap.GetPlayerX()) * COEFFICIENT_POS_X;
			m_Y = y;
			m_Z = z + OFFSET_POS_Z;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			// Unlike the state-driven variants, the timer starts at entry, so the three seconds
			// count from EntryDirect.
			avs = LIFE_SPAN;
			return m_Object;
		}

		public override void UpdateEnemy(float px , float pz )
		{
			// The state is not checked here; the countdown runs on every update call.
			avs -= Time.deltaTime;
			if(avs < 0)
			{
				Object.Destroy(m_Object);
			}
		}
    }
}
