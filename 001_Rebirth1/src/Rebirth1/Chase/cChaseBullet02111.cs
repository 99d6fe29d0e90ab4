/*
 * Shows a short-lived hit effect at a fixed position and destroys it after LIFE_SPAN seconds.
 * EntryDirect places a clone of the shared prefab; the first update starts the timer and later
 * updates count it down.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet02111 : cChaseEnemy
	{
		public float LIFE_SPAN=1.5f;
		static GameObject m_Eff_00Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";

		public cChaseBullet02111( GameObject obj):base(obj){
			preload ();
		}

		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss010_Type001_RayBallHit_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet02111()
		{
		}
		public GameObject EntryDirect( Transform parent , float x , float y , float z )
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			switch ( m_State ){
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				// The timer starts on the first update rather than at spawn, so the countdown
				// begins one frame after EntryDirect.
				avs = LIFE_SPAN;
				break;

			case eAIState.AI_STATE_ACCEL1:
				if ( avs > 0 ){
					avs -= dt;
					// Example: 1.5 s at 60 frames per second ends the effect about 90 frames after
					// the first update.
					if ( avs < 0 ){
						avs = 0;
						UnityEngine.Object.Destroy(m_Object);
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
