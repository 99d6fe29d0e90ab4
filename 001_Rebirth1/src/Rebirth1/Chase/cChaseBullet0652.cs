/*
 * Shows an attack-mark sign for about half a second in two timed phases. EntryDirect scales the
 * object and speeds up its Animator so that the first LIFE_TIME2 seconds of animation fit into
 * LIFE_TIME1. UpdateEnemy then restores normal speed, holds for LIFE_TIME3 and destroys the
 * object.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	//==================================================================================
	/// <summary>
	/// 氷柱攻撃Ａ標識
	/// </summary>
	//==================================================================================
	public class cChaseBullet0652 : cChaseEnemy
	{
		private static GameObject	m_Eff_Org;
		private static	bool		m_Loaded;
		public bool					m_Wait;

		private cMakeMap			m_MakeMap;
		private Animator			m_Anim;

		public float LIFE_TIME1 = 0.333333f;
		public float LIFE_TIME2 = 1.166666f;
		public float LIFE_TIME3 = 0.166666f;

		//----------------------------------------------------------------------------------
		public cChaseBullet0652( GameObject obj ) : base( obj )
		{
			preload();
		}

		//----------------------------------------------------------------------------------
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss017_Type001/" ;
		static public void preload()
		{
			if( !m_Loaded ){
				m_Eff_Org		= Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_boss017_Type001_AttackMark_00.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded		= true;
			}
		}
		
		//----------------------------------------------------------------------------------
		static public void unload()
		{
			m_Eff_Org	= null;
			m_Loaded	= false;
		}
		//----------------------------------------------------------------------------------
		~cChaseBullet0652()
		{
		}

		//----------------------------------------------------------------------------------
		public GameObject EntryDirect( Transform	parent, float x, float y, float z, float scale )
		{
			//------ 敵オブジェクト生成
			m_Object			= Object.Instantiate(
														m_Eff_Org,
														m_Eff_Org.transform.position,
														m_Eff_Org.transform.rotation
												) as GameObject;
			m_Object.transform.parent	= parent;
			GameObject			map		= cMakeMap.MapRoot;
			// Read from the cMakeMap component on cMakeMap.MapRoot.
			m_MakeMap			= map.GetComponent<cMakeMap>();
			// The prefab must contain an Animator, since its speed is set below without a null
			// check.
			m_Anim				= m_Object.GetComponentInChildren<Animator>();

			m_X					= x;
			m_Y					= y;
			m_Z					= z;
			GetObjControl();
			m_ObjControl.transform.localScale	= Vector3.one * scale;
			m_State				= eAIState.AI_STATE_APPEAR;
			avs					= LIFE_TIME1;

			// 1.166666 / 0.333333 is about 3.5, so during the 0.333 s appear phase the animation
			// advances about 1.167 s.
			m_Anim.speed		= LIFE_TIME2 / LIFE_TIME1;

			return m_Object;
		}

		//----------------------------------------------------------------------------------
		override public void UpdateEnemy( float px, float pz )
		{
			float	tt		= Time.deltaTime;
			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:				// １秒間に明点滅０−１
					if( avs > 0.0f ){
						avs -= tt;
					}
					// Checked outside the countdown with <=, so a timer that lands exactly on zero
					// still moves on.
					if( avs <= 0.0f ){
						m_State					= eAIState.AI_STATE_ACCEL1;
						m_Anim.speed			= 1.0f;
						avs						= LIFE_TIME3;
					}
				break;
				case eAIState.AI_STATE_ACCEL1:				// とどまる
					if( avs > 0.0f ){
						avs -= tt;
					}
					if( avs <= 0.0f ){
						// With the defaults, the total life is about 0.333 + 0.167 = 0.5 s.
						UnityEngine.Object.Destroy( m_Object );
						m_Object		= null;
						m_ObjControl	= null;
						m_State			= eAIState.AI_STATE_NONE;
					}
				break;
			}
		}

		public void KillSoon( )
		{
			// Only shortens the current phase: if called during AI_STATE_APPEAR, the sign still
			// goes through the LIFE_TIME3 hold before removal.
			avs = 0.001f;
		}
	}
}
