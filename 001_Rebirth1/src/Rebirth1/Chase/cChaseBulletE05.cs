/*
 * Three short-lived enemy effect objects for the chase stage, each spawning a copy of one prefab
 * and removing it after a fixed time. Each class loads its prefab once into a static template
 * shared by all its instances. The constructor calls preload, and unload clears the template so
 * the next preload loads it again. EntryDirect clones the template under the given parent, records
 * the spawn coordinates, calls GetObjControl and starts the three-second countdown that
 * UpdateEnemy runs down each frame. E0574 and E0581 also remove their object when m_MakeMap
 * reports the race closing.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	//--------------------------------------------------
	// 
	// CLASS_NAME	cChaseBulletE0573
	// 
	//--------------------------------------------------
	public class cChaseBulletE0573:cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/";
		
		public float	SPEED_DECELERATION = 10f;
		public float	BULLET_SPEED = 6f;
		
		/// <summary>
		/// Seconds the effect stays before UpdateEnemy destroys it; at 60 frames per second that is
		/// about 180 frames.
		/// </summary>
		const float LIFE_TIME = 3f;
		
		/// <summary>
		/// The template and its load flag are static, so one load serves every instance of this
		/// class.
		/// </summary>
		private static GameObject	m_Eff_01Org;
		private static bool			m_Loaded;
		
		private float	m_lifeTime;

		//-- Contructor -->
	    public cChaseBulletE0573(GameObject obj):base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			// m_Loaded is set even when Load returns null, so a missing prefab is not retried
			// until unload resets the flag; EntryDirect then returns null for every spawn.
			if( !m_Loaded ) {
				m_Eff_01Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne014_002_Thunder_00_hit.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded = true;
			}			
		}
		
		public static void unload()
		{
			m_Eff_01Org = null;
			
			m_Loaded = false;
		}
		
		//-- Desstructor -->
	    ~cChaseBulletE0573()
		{
	    }
        
        //------------------------------------------------------------
	    public override GameObject EntryDirect(Transform parent,float x, float y, float z)
		{
			if( m_Eff_01Org == null ) {
				return null;
			}
			
			// The clone keeps the template's own position and rotation; x, y and z are only stored
			// in m_X, m_Y and m_Z, not applied to the transform here.
			m_Object = GameObject.Instantiate( m_Eff_01Org ,m_Eff_01Org.transform.position,m_Eff_01Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_lifeTime = LIFE_TIME;
			
			return	m_Object;
		}
		
	    public override void UpdateEnemy(float px,float pz)
		{
			// Counts down in frame time, and the object is destroyed on the first frame the
			// remainder goes below zero; with 3 s left and 0.02 s frames that is after about 150
			// frames.
			m_lifeTime -= Time.deltaTime;
			if( m_lifeTime < 0f) {
				GameObject.Destroy(m_Object);
			}
		}
	}

	//--------------------------------------------------
	// 
	// CLASS_NAME	cChaseBulletE0574
	// 
	//--------------------------------------------------
	public class cChaseBulletE0574:cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/";
		
		public float	SPEED_DECELERATION = 10f;
		public float	BULLET_SPEED = 6f;
		
		const float LIFE_TIME = 3f;
		
		private static GameObject	m_Eff_01Org;
		private static bool			m_Loaded;
		
		private float	m_lifeTime;

		//-- Contructor -->
	    public cChaseBulletE0574(GameObject obj):base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if( !m_Loaded ) {
				m_Eff_01Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne014_Type002_beakstrike_02.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded = true;
			}			
		}
		
		public static void unload()
		{
			m_Eff_01Org = null;
			
			m_Loaded = false;
		}
		
		//-- Desstructor -->
	    ~cChaseBulletE0574()
		{
	    }
        
        //------------------------------------------------------------
	    public override GameObject EntryDirect(Transform parent,float x, float y, float z)
		{
			if( m_Eff_01Org == null ) {
				return null;
			}
			
			m_Object = GameObject.Instantiate( m_Eff_01Org, m_Eff_01Org.transform.position,m_Eff_01Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_lifeTime = LIFE_TIME;
			
			return	m_Object;
		}
		
	    public override void UpdateEnemy(float px,float pz)
		{
			if (m_Object == null) {
				return;
			}

			// Race closing removes the effect at once and clears m_Object, so later frames return
			// at the null check above.
			if (m_MakeMap.IsRaceStatClosing()) {
				GameObject.Destroy( m_Object );
				m_Object = null;
			}

			m_lifeTime -= Time.deltaTime;
			if( m_lifeTime < 0) {
				GameObject.Destroy(m_Object);
			}
		}
	}

	//--------------------------------------------------
	// 
	// CLASS_NAME	cChaseBulletE0581
	// 
	//--------------------------------------------------
	public class cChaseBulletE0581:cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_003/";
		
		public float	SPEED_DECELERATION = 10f;
		public float	BULLET_SPEED = 6f;
		
		const float LIFE_TIME = 3f;
		
		private static GameObject	m_Eff_01Org;
		private static bool			m_Loaded;
		
		private float	m_lifeTime;

		//-- Contructor -->
	    public cChaseBulletE0581(GameObject obj):base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if( !m_Loaded ) {
				m_Eff_01Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne014_003_Rush_01.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded = true;
			}			
		}
		
		public static void unload()
		{
			m_Eff_01Org = null;
			
			m_Loaded = false;
		}
		
		//-- Desstructor -->
	    ~cChaseBulletE0581()
		{
	    }
        
        //------------------------------------------------------------
	    public override GameObject EntryDirect(Transform parent,float x, float y, float z)
		{
			if( m_Eff_01Org == null ) {
				// Unlike the other two classes, this one logs an error when the template is
				// missing.
				Logger.error("Rush ShootOut Effect is null.");
				return null;
			}
			
			m_Object = GameObject.Instantiate( m_Eff_01Org, m_Eff_01Org.transform.position,m_Eff_01Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_lifeTime = LIFE_TIME;

			// Instantiate copies the template's active state, so this forces the clone to be
			// active even if the prefab was stored inactive.
			m_Object.SetActive(true);
			
			return	m_Object;
		}
		
	    public override void UpdateEnemy(float px,float pz)
		{
			if (m_Object == null) {
				return;
			}

			// Both exits clear m_Object, so the early return above stops any further updates once
			// the effect is gone.
			m_lifeTime -= Time.deltaTime;
			if( m_lifeTime < 0) {
				GameObject.Destroy(m_Object);
				m_Object = null;
			}

			if (m_MakeMap.IsRaceStatClosing()) {
				GameObject.Destroy( m_Object );
				m_Object = null;
			}
		}
	}
}
