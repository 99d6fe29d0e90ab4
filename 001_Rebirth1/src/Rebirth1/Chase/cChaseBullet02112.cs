/*
 * Plays a three-phase pyramid effect that follows the player: a start child for START_TIME
 * seconds, a loop child for LOOP_TIME and an end child for END_TIME, after which the object is
 * removed. EntryDirect finds the three phase children and hides all but the start one. UpdateEnemy
 * moves the effect onto the player every frame and swaps the active child at each phase change.
 * With the defaults it lasts 1 + 7 + 2 = 10 seconds.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet02112 : cChaseEnemy
	{
		public float START_TIME = 1f;
		public float LOOP_TIME=7f;
		public float END_TIME=2f;
		static GameObject m_Eff_00Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";

		public cChaseBullet02112( GameObject obj):base(obj){
			preload ();
		}

		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss010_Type001_Pyramid_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet02112()
		{
		}
		private float m_time=0;
		/// <summary>
		/// Indexed by phase: 0 start, 1 loop, 2 end.
		/// </summary>
		GameObject[] m_Pyramid = new GameObject[3];
		public GameObject EntryDirect( Transform parent , float x , float y , float z )
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			avs = START_TIME;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			Transform Model = m_ObjControl.transform;
			// Searches only the direct children of the control object, by exact name; a missing
			// child leaves its slot null and the SetActive calls on it fail.
			for (int i = 0; i < Model.childCount; i++ ){
				Transform Parts = Model.GetChild(i);
				if ( Parts.name == "Eff_Boss010_Type001_Pyramid_00_start"){
					m_Pyramid[0] = Parts.gameObject;
				} else if ( Parts.name == "Eff_Boss010_Type001_Pyramid_01_loop" ){
					m_Pyramid[1] = Parts.gameObject;
				} else if ( Parts.name == "Eff_Boss010_Type001_Pyramid_02_end" ){
					m_Pyramid[2] = Parts.gameObject;
				}
			}
			m_Pyramid[1].SetActive(false);
			m_Pyramid[2].SetActive(false);

			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			// Follows the player every frame, 0.8 below the player's height, the same offset the
			// ray ball uses when it spawns this effect.
			m_X = px;
			m_Y = m_MakeMap.GetPlayerY()-0.8f;
			m_Z = m_MakeMap.GetPlayerZ();
			switch ( m_State ){
			case eAIState.AI_STATE_APPEAR:
				if ( avs > 0 ){
					avs -= dt;
					// Any time past zero is dropped; the next phase starts with its full duration.
					if ( avs < 0 ){
						m_State = eAIState.AI_STATE_ACCEL1;
						avs = LOOP_TIME;
						m_Pyramid[0].SetActive(false);
						m_Pyramid[1].SetActive(true);
					}
				}
				break;

			case eAIState.AI_STATE_ACCEL1:
				if ( avs > 0 ){
					avs -= dt;
					if ( avs < 0 ){
						m_State = eAIState.AI_STATE_ACCEL2;
						avs = END_TIME;
						m_Pyramid[1].SetActive(false);
						m_Pyramid[2].SetActive(true);
					}
				}
				break;
			case eAIState.AI_STATE_ACCEL2:
				if ( avs > 0 ){
					avs -= dt;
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
