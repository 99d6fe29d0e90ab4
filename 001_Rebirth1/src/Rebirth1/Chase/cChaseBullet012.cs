/*
 * Spawns three short-lived boss effect objects built on cChaseEnemy. Two of them clone the same
 * wall-bounce fireball prefab, and the third clones a ground-shock prefab that also carries attack
 * data. Each class keeps its prefab in its own static field, which preload fills once (the
 * constructor calls it) and unload clears. The caller builds an instance and then calls
 * EntryDirect to clone the prefab under a parent and set the APPEAR state. After that, each
 * UpdateEnemy call steps a state machine that starts a 2.1 second countdown and destroys the clone
 * when it runs out.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0121L : cChaseEnemy
    {
		private const float LIFE_SPAN  = 2.1f;
		private  static GameObject	m_Eff_00Org; 
		/// <summary>
		/// The flag is static, so it is shared by every instance of this class and the prefab loads
		/// once rather than once per bullet.
		/// </summary>
		private static bool			m_Loaded = false;
		public  bool				m_Wait   = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";

		public static void preload()
	    {
			if (!m_Loaded)
			{
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss012_FireBall_WallBounce_00.prefab" , typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
        }
		
        /// <summary>
        /// After this, the next constructor call loads the prefab again. An instance already built
        /// but not yet entered has no prefab to clone until then.
        /// </summary>
        public static void unload()
	    {
				m_Eff_00Org = null;
				m_Loaded = false;
        }
	
        public cChaseBullet0121L(GameObject obj) : base(obj)
        {
			preload();
        }

		~cChaseBullet0121L()
	    {
		}




		public GameObject EntryDirect(Transform parent , float x , float y , float z)
		{
			// Clones the prefab at the prefab's own position and rotation. This relies on preload
			// having stored the prefab.
			m_Object = GameObject.Instantiate(m_Eff_00Org,m_Eff_00Org.transform.position,m_Eff_00Org.transform.rotation) as GameObject;
			m_Object.name = "cChaseBullet0121L";

			m_Object.transform.parent = parent;
			m_X = x;
			// The y argument is ignored, and the height is always 0.5.
			m_Y = 0.5f;
			m_Z = z;

			GetObjControl();
			GameObject _Effect = GetControlObject();

			// Turns the control object half a turn about Y, and skips this when there is none.
			// Only this left variant applies the turn.
			if(_Effect != null){
				_Effect.transform.localRotation = Quaternion.Euler(new Vector3(0f,180f,0f));
			}
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

       
        public override void UpdateEnemy(float px,float pz)
        {
			float delta = Time.deltaTime;

			switch (m_State)
			{
			case eAIState.AI_STATE_APPEAR:
				// APPEAR lasts a single update: it starts the 2.1 second lifetime and moves
				// straight to ACCEL1.
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;
				break;

			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f)
				{
					// Counts down by frame time. At 60 fps, about 0.0167 s per frame, 2.1 s runs
					// out after roughly 126 updates.
					avs -= delta;
					if (avs < 0.0f)
					{
						avs = 0.0f;
							// Destroying the clone and clearing both references ends the bullet.
							// State NONE matches no case, so later updates do nothing.
							GameObject.Destroy(m_Object);
							m_Object = null;
							m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}
    }


    public class cChaseBullet0121R : cChaseEnemy
    {
		private const float LIFE_SPAN  = 2.1f;
		private  static GameObject	m_Eff_00Org; 
		private static bool			m_Loaded = false;
		public  bool				m_Wait   = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";

		public static void preload()
	    {
			if (!m_Loaded)
			{
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss012_FireBall_WallBounce_00.prefab" , typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
        }
		
        public static void unload()
	    {
				m_Eff_00Org = null;
				m_Loaded = false;
        }
	
        public cChaseBullet0121R(GameObject obj) : base(obj)
        {
			preload();
        }

		~cChaseBullet0121R()
	    {
		}




		public GameObject EntryDirect(Transform parent , float x , float y , float z)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org,m_Eff_00Org.transform.position,m_Eff_00Org.transform.rotation) as GameObject;
			m_Object.name = "cChaseBullet0121R";

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = 0.5f;
			m_Z = z;

			// Unlike the left variant, no rotation is applied to the control object.
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

       
        public override void UpdateEnemy(float px,float pz)
        {
			float delta = Time.deltaTime;

			switch (m_State)
			{
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;
				break;

			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f)
				{
					avs -= delta;
					if (avs < 0.0f)
					{
						avs = 0.0f;
							GameObject.Destroy(m_Object);
							m_Object = null;
							m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}
    }


    public class cChaseBullet0123 : cChaseEnemy
    {
		private const float LIFE_SPAN  = 2.1f;
		private  static GameObject	m_Eff_00Org; 
		private static bool			m_Loaded = false;
		public  bool				m_Wait   = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";
		private cBoss012Behaviour	m_Behaviour = null;

		public static void preload()
	    {
			if (!m_Loaded)
			{
				// Loads a different prefab from the fireball classes, into this class's own static
				// field.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss012_NearGrandShock_00.prefab" , typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
        }
		
        public static void unload()
	    {
				m_Eff_00Org = null;
				m_Loaded = false;
        }
	
        public cChaseBullet0123(GameObject obj) : base(obj)
        {
			preload();
        }

		~cChaseBullet0123()
	    {
		}



		public GameObject EntryDirect(Transform parent , float x , float y , float z , cBoss012Behaviour beh)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org,m_Eff_00Org.transform.position,m_Eff_00Org.transform.rotation) as GameObject;

			// Tags the clone with kind BOSS_ATTACK_NB and a deceleration taken from the stage
			// parameters. The int cast drops any fraction, so 2.7 becomes 2.
			cChaseAttackInfo inf = m_Object.AddComponent<cChaseAttackInfo>();
			inf.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
			inf.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = 0.5f;
			m_Z = z;

			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_Behaviour = beh;
			return m_Object;
		}

       
        public override void UpdateEnemy(float px,float pz)
        {
			float delta = Time.deltaTime;

			switch (m_State)
			{
			// Uses the same lifetime handling as the fireball classes, so the shock also lasts 2.1
			// s before its clone is destroyed.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;
				break;

			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f)
				{
					avs -= delta;
					if (avs < 0.0f)
					{
						avs = 0.0f;
							GameObject.Destroy(m_Object);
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
