/*
 * Shows an attack-mark animation at the given position and uniform scale in two timed phases, then
 * destroys it. During the wind-up of LIFE_TIME1 seconds the animator runs faster, so that
 * LIFE_TIME2 seconds of animation fit into the wind-up. It then plays at normal speed for
 * LIFE_TIME3 seconds. KillSoon shortens whichever phase is running to almost nothing.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;
using GameEnum;

namespace Rebirth1.Chase
{
	////////////////////////////////////////////////////////////////
	// 「目の前」以下
	////////////////////////////////////////////////////////////////

	public class cChaseBullet0471 : cChaseEnemy
	{
		/// <summary>
		/// The defaults are 1/3 s for the wind-up, 3.5/3 s of animation squeezed into it, and 0.5/3
		/// s for the final phase.
		/// </summary>
		public  float   LIFE_TIME1 = 1.0f / 3.0f ;
		public  float   LIFE_TIME2 = 3.5f / 3.0f ;
		public  float   LIFE_TIME3 = 0.5f / 3.0f ;
		        
		public  cChaseEnemy m_Parent;

		private static GameObject	m_Eff_Org;
		private static bool			m_Loaded;

		public  bool				m_Wait;

		/// <summary>
		/// Filled in EntryDirect from the component on MapRoot.
		/// </summary>
		private	cMakeMap			m_MakeMap;
		
		private Animator			m_Anim;


		public cChaseBullet0471(GameObject obj) : base(obj) {
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_NearAttack1_AttackMark_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0471() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z, float scale)
		{
			m_Object = GameObject.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;

			GameObject goMap = cMakeMap.MapRoot;
			m_MakeMap = goMap.GetComponent<cMakeMap>();

			// The prefab must contain an Animator, or the speed assignments below throw.
			m_Anim = m_Object.GetComponentInChildren<Animator>();

			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_ObjControl.transform.localScale = Vector3.one * scale;

			m_State = eAIState.AI_STATE_APPEAR;

			avs = LIFE_TIME1;
			// With the defaults, the speed is (3.5/3)/(1/3) = 3.5, so 3.5 s of animation play in
			// the 1/3 s wind-up.
			m_Anim.speed = LIFE_TIME2 / LIFE_TIME1;

			return m_Object;
		}

		/**		
			avs から経過時間を引いて 0 以下則なったら次の状態に行く

			@param	px	プレイヤーX座標
			@param	pz	プレイヤーZ座標
		*/
		public override void UpdateEnemy(float px, float pz)
		{
			float delta = Time.deltaTime;
			switch(m_State){
				case eAIState.AI_STATE_APPEAR:

					if( avs > 0 ) {
						avs -= delta;
					}
					// Uses <=, so a timer that lands exactly on zero, or a LIFE_TIME1 of zero,
					// still advances.
					if( avs <= 0 ) {
						m_State = eAIState.AI_STATE_ACCEL1;
						m_Anim.speed = 1.0f;
						avs = LIFE_TIME3;
					}

					break;
						
				case eAIState.AI_STATE_ACCEL1:
						
					if( avs > 0 ) {
						avs -= delta;
					}
					if( avs <= 0 ) {
						GameObject.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}

					break;
			}
		}

		public void KillSoon()
		{
			// The next update with a positive delta ends the current phase. In APPEAR that only
			// moves on to ACCEL1 with a fresh LIFE_TIME3, so the object is removed one phase
			// later.
			avs = 0.001f;
		}
	}
}
