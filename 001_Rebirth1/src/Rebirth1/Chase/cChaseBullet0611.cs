/*
 * Spawns one shadow-area effect from a prefab that is loaded once into static fields and shared by
 * every instance, then runs its life in two timed phases. EntryDirect must run before UpdateEnemy,
 * because it creates the object and arms the first timer. UpdateEnemy counts that timer down and
 * tells the child fade components to stop. It then counts a second timer and destroys the object,
 * leaving the state at AI_STATE_NONE.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	//==================================================================================
	/// <summary>
	/// 影領域
	/// </summary>
	//==================================================================================
	public class cChaseBullet0611 : cChaseEnemy
	{
		public float						LIFE_SPAN			= 1.0f;
		public float						FADE_TIME			= 3.0f;

		private static GameObject			m_Eff_00Org;
		/// <summary>
		/// Set by preload and cleared by unload, so the prefab is loaded at most once between
		/// unloads however many instances are built.
		/// </summary>
		private static	bool				m_Loaded;

		private cBoss061Behaviour			m_Beh;

		private GameObject					m_Bomb;

		//----------------------------------------------------------------------------------
		public cChaseBullet0611( GameObject obj ) : base( obj )
		{
			preload();
		}

		//----------------------------------------------------------------------------------
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss016_Type001/" ;
		static public void preload()
		{
			if( !m_Loaded ){
				m_Eff_00Org		= Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss016_Type001_SandHoleSign_00.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded		= true;
			}
		}

		//----------------------------------------------------------------------------------
		static public void unload()
		{
			m_Eff_00Org		= null;
			m_Loaded		= false;
		}

		//----------------------------------------------------------------------------------
		~cChaseBullet0611()
		{
		}

		//----------------------------------------------------------------------------------
		public GameObject EntryDirect( Transform	parent, float x, float y, float z )
		{
			//------ 敵オブジェクト生成
			m_Object			= Object.Instantiate(
														m_Eff_00Org,
														m_Eff_00Org.transform.position,
														m_Eff_00Org.transform.rotation
												) as GameObject;
			m_Object.transform.parent	= parent;

			m_X					= x;
			m_Y					= y;
			m_Z					= z;
			GetObjControl();
			m_State				= eAIState.AI_STATE_ACCEL1;
			// The cast throws if the boss behaviour in use is not a cBoss061Behaviour.
			m_Beh				= (cBoss061Behaviour)m_MakeMap.GetBossBehaviour();
			cChaseCollision ccc = m_Object.GetComponentInChildren<cChaseCollision>();
			if( ccc != null ){
				m_Bomb			= ccc.gameObject;
			}
			avs					= LIFE_SPAN;
			return m_Object;
		}

		//----------------------------------------------------------------------------------
		override public void UpdateEnemy( float px, float pz )
		{
			float	tt		= Time.deltaTime;
			switch( m_State ){
				case eAIState.AI_STATE_ACCEL1:		// フェードイン
					if( avs > 0.0f ){
						avs -= tt;
						if( avs < 0.0f ){
							// Any overshoot past zero is dropped. With the defaults the fade-out
							// starts about 1.0 s after entry and the object is destroyed about 3.0
							// s later, roughly 4 s in all.
							avs				= FADE_TIME;
							m_State			= eAIState.AI_STATE_ACCEL2;
							Eff_EnemyEffFade[]		eefs = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>( );
							foreach( Eff_EnemyEffFade eef in eefs ){
								eef.m_EffStop		= true;
							}
						}
					}
				break;
				case eAIState.AI_STATE_ACCEL2:		// フェードアウト
					if( avs > 0.0f ){
						avs -= tt;
						if( avs < 0.0f ){
							avs				= 0.0f;
							// Clearing the references and setting AI_STATE_NONE makes later calls
							// fall through the switch and do nothing.
							UnityEngine.Object.Destroy( m_Object );
							m_Object		= null;
							m_ObjControl	= null;
							m_State			= eAIState.AI_STATE_NONE;
						}
					}
				break;
			}
		}
	}
}
