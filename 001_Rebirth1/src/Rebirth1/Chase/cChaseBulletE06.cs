/*
 * Enemy bullet and effect objects for the chase stage, each built from a prefab that its class
 * loads once into a static template. E0601 and E0651 are travelling acid attacks. For these,
 * EntryDirect tags the clone with a cChaseAttackInfo and UpdateEnemy moves it each frame. A
 * one-shot check may poison the player the first time m_MakeMap reports camera damage. A two-phase
 * timer first stops the effect and removes its "bomb" children, then destroys the object. E0602
 * only lives three seconds. Public tuning fields such as the direction, scales and distance must
 * be set before EntryDirect runs, because it reads them at once.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//--------------------------------------------------
	// 
	// CLASS_NAME	cChaseBulletE0601
	// 
	//--------------------------------------------------
	public class cChaseBulletE0601:cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne015_001/";

		public float	SPEED_DECELERATION = 10f;
		public float	BULLET_SPEED = 6f;
		public float	LIFE_TIME = 7f;
		/// <summary>
		/// Rotation in degrees added to the child named control when the bullet spawns.
		/// </summary>
		public Vector3	BULLET_ANGLE;
		/// <summary>
		/// Travel direction; only its x and z parts are used.
		/// </summary>
		public Vector3	BULLET_DIRECTION;
		/// <summary>
		/// Seconds the fading phase lasts after LIFE_TIME runs out, so the whole bullet lives about
		/// LIFE_TIME + OBJECT_LIFE_TIME, 9 s with the defaults.
		/// </summary>
		public float	OBJECT_LIFE_TIME = 2f;
		/// <summary>
		/// m_X and m_Z are kept divided by these scales: motion is divided by them and the hit
		/// distances multiply back, so both must be nonzero.
		/// </summary>
		public float	m_ScaleX;
		public float	m_ScaleZ;
		
		public GameObject	m_SeBody;
		public string		m_SeName;

		/// <summary>
		/// Percent chance that a hit applies poison, compared with a uniform roll from 0 to 100; 50
		/// gives about even odds.
		/// </summary>
		public float	ATK02_POISON_RATE = 50f;
		public float	ATK02_POISON_SLIP_TIME = 10f;
		public float	ATK02_POISON_SLIP_INTERVAL = 0.5f;
		public float	ATK02_POISON_SLIP_DAMAGE = 10f;
		
		private static GameObject	m_Eff_00Org;
		private static bool			m_Loaded;
		private float				m_lifeTime;
		private Vector3				m_bulletMoveDirection = Vector3.zero;
		/// <summary>
		/// Set on the first camera-damage frame whether or not the player is in range or the roll
		/// succeeds, so each bullet gets at most one poison try.
		/// </summary>
		private bool				m_hitted;
		private bool				m_destroyedBomb;

		//-- Contructor -->
	    public cChaseBulletE0601(GameObject obj):base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne015_001_Acid_00.prefab", typeof(GameObject) ) as GameObject;
				// The flag below is still set, so a failed load is logged once and not retried
				// until unload.
				if (m_Eff_00Org == null) {
					Logger.info("bullete0601.m_Eff_00Org == null");
				}
				m_Loaded = true;
			}			
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			
			m_Loaded = false;
		}
		
		//-- Desstructor -->
	    ~cChaseBulletE0601()
		{
	    }
        
        //------------------------------------------------------------
	    public override GameObject EntryDirect(Transform parent,float x, float y, float z)
		{
			if( m_Eff_00Org == null ) {
				return null;
			}
			
			m_Object = GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position,m_Eff_00Org.transform.rotation ) as GameObject;
			// The attack info tags the clone with its attack kind and SPEED_DECELERATION for
			// whatever reads the component.
			cChaseAttackInfo attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_060_ATTACK2;
			attack.m_SpeedDeceleration = SPEED_DECELERATION;
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;		// 出現
			
			// Requires a child named control in the prefab; FindChild returns null otherwise and
			// setAngle throws.
			setAngle("control");
			setBulletMoveDirection();
			
			m_lifeTime = LIFE_TIME;
			
			// The APPEAR state set above is replaced here, so the bullet starts directly in
			// ACCEL1, the only state in which checkHitAddPoison runs.
			m_State = eAIState.AI01_STATE_ACCEL1;
			
			return	m_Object;
		}

		//------------------------------------------------------------
		private void setBulletMoveDirection()
		{
			m_bulletMoveDirection = BULLET_DIRECTION;
			// Moves the spawn point ahead by 0.1 s of travel; e.g. BULLET_SPEED 6, direction x 1
			// and m_ScaleX 2 add 6 × 1 / 2 × 0.1 = 0.3 to m_X.
			const float bufferTime = 0.1f;
			m_X += BULLET_SPEED * m_bulletMoveDirection.x / m_ScaleX * bufferTime;
			m_Z += BULLET_SPEED * m_bulletMoveDirection.z / m_ScaleZ * bufferTime;
		}
		
		//------------------------------------------------------------
		private void setAngle(string name)
		{
			Transform trans = m_Object.transform.FindChild(name);
			trans.localEulerAngles = trans.localEulerAngles + BULLET_ANGLE;
		}

		//------------------------------------------------------------
		private void fadeOutEffect()
		{
			// Only raises m_EffStop on every Eff_EnemyEffFade under the object.
			Eff_EnemyEffFade[] effChild = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade eff in effChild) {
				eff.m_EffStop = true;
			}
		}
		
		//------------------------------------------------------------
		private void destroyBombObject()
		{
			// Guarded so the search runs at most once, whether it is triggered by race closing or
			// by the end of LIFE_TIME.
			if (m_destroyedBomb) {
				return;
			}
			
			Transform[] childTrans = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform trans in childTrans) {
				if (trans.name == "bomb") {
					GameObject.Destroy(trans.gameObject);
				}
			}
			m_destroyedBomb = true;
		}

		//------------------------------------------------------------
	    public override void UpdateEnemy(float px,float pz)
		{
			if (m_Object == null) {
				return;
			}
			
			float delta = Time.deltaTime;
			// Same scaled motion as the spawn offset, now per frame: 6 × 1 × 0.016 / 2 = 0.048 per
			// frame at 60 fps with the numbers above.
			m_X += BULLET_SPEED * m_bulletMoveDirection.x * delta / m_ScaleX;
			m_Z += BULLET_SPEED * m_bulletMoveDirection.z * delta / m_ScaleZ;

			// Race closing removes only the bomb children; the timer keeps running and destroys
			// the object later.
			if(m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
				destroyBombObject();
			}

			checkHitAddPoison();
			updateObjectLifeTime();
		}
		
		//------------------------------------------------------------
		private bool updateLifeTime()
		{
			// Reports true only on the frame the timer crosses to zero or below, and false forever
			// after; e.g. 0.01 left and a 0.016 frame gives -0.006 and true.
			if (m_lifeTime > 0) {
				m_lifeTime -= Time.deltaTime;
				if( m_lifeTime <= 0) {
					return true;
				}
			}
			return false;
		}
		
		//------------------------------------------------------------
		private void checkHitAddPoison()
		{
			if (m_hitted) {
				return;
			}

			if (m_State != cChaseEnemy.eAIState.AI01_STATE_ACCEL1) {
				return;
			}

			// Without camera damage the bullet keeps waiting; the first damaged frame spends the
			// single try below.
			if (m_MakeMap.DamageCameraCount <= 0f) {
				m_hitted = false;
				return;
			}

			m_hitted = true;

			const float MAX_X_DISTANCE = 1.2f;
			const float MAX_Z_DISTANCE = 2.2f;
			// Range test in unscaled units: after multiplying the offsets by the scales, the
			// player must be within 1.2 across and 2.2 along.
			if (Mathf.Abs(m_MakeMap.GetPlayerX() - m_X) * m_ScaleX > MAX_X_DISTANCE) {
				Logger.info("dist : " + (Mathf.Abs(m_MakeMap.GetPlayerX() - m_X) * m_ScaleX).ToString() + ", " + (Mathf.Abs(m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ).ToString());
				return;
			}
			if (Mathf.Abs(m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ > MAX_Z_DISTANCE) {		// 前方専用
				Logger.info("dist : " + (Mathf.Abs(m_MakeMap.GetPlayerX() - m_X) * m_ScaleX).ToString() + ", " + (Mathf.Abs(m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ).ToString());
				return;
			}

			float prob = UnityEngine.Random.Range(0f, 100f);
			Logger.info(prob.ToString() + " : " + ATK02_POISON_RATE.ToString());
			if (prob >= ATK02_POISON_RATE) {		// 発生しない場合
				return;
			}
			
			cChasePlayer.SetIllTime((int)GameEnum.Element.Poison, ATK02_POISON_SLIP_TIME);
			cChasePlayer.SetIllInterval((int)GameEnum.Element.Poison, ATK02_POISON_SLIP_INTERVAL);
			// The base damage is truncated to a whole number and passed through GetPlayerIllDamage
			// for the poison element before being stored.
			float damage = cChaseAttackInfo.GetPlayerIllDamage((long)ATK02_POISON_SLIP_DAMAGE, GameEnum.Element.Poison);
			cChasePlayer.SetIllDamage((int)GameEnum.Element.Poison, damage);
		}
		
		//------------------------------------------------------------
		private void updateObjectLifeTime()
		{
			switch (m_State) {
			case cChaseEnemy.eAIState.AI01_STATE_ACCEL1:
				// Phase one ends after LIFE_TIME: the effect is told to stop, bombs are removed
				// and OBJECT_LIFE_TIME starts; phase two destroys the object and clears m_Object,
				// so UpdateEnemy returns early after that.
				if (updateLifeTime()) {
					fadeOutEffect();
					destroyBombObject();

					m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL2;
					m_lifeTime = OBJECT_LIFE_TIME;
				}
				break;
			case cChaseEnemy.eAIState.AI_STATE_ACCEL2:
				if (updateLifeTime()) {
					GameObject.Destroy(m_Object);
					m_Object = null;
				}
				break;
			}
		}
	}

	//--------------------------------------------------
	// 
	// CLASS_NAME	cChaseBulletE0602
	// 
	//--------------------------------------------------
	public class cChaseBulletE0602:cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne015_001/";
		
		public float	SPEED_DECELERATION = 10f;
		public float	BULLET_SPEED = 6f;
		
		const float LIFE_TIME = 3f;
		
		private static GameObject	m_Eff_01Org;
		private static bool			m_Loaded;
		
		private float	m_lifeTime;

		//-- Contructor -->
	    public cChaseBulletE0602(GameObject obj):base(obj)
		{
			preload();
		}
		
		//------------------------------------------------------------
		public static void preload()
		{
			if( !m_Loaded ) {
				m_Eff_01Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne015_001_Rush_01.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded = true;
			}			
		}
		
		public static void unload()
		{
			m_Eff_01Org = null;
			
			m_Loaded = false;
		}
		
		//-- Desstructor -->
	    ~cChaseBulletE0602()
		{
	    }
        
        //------------------------------------------------------------
	    public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if( m_Eff_01Org == null ) {
				Logger.error("m_Eff_01Org == null");
				return null;
			}
			m_Object = GameObject.Instantiate( m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_lifeTime = LIFE_TIME;
			
			return	m_Object;
		}
		
		//------------------------------------------------------------
	    public override void UpdateEnemy(float px,float pz)
		{
			// The clone is destroyed on the first frame the three-second remainder drops below
			// zero.
			m_lifeTime -= Time.deltaTime;
			if( m_lifeTime < 0) {
				GameObject.Destroy(m_Object);
			}
		}
	}

	//------------------------------------------------------------
	// 
	// 
	//------------------------------------------------------------
	public class cChaseBulletE0651:cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne016_002/";
		
		public float	SPEED_DECELERATION = 10f;
		public float	BULLET_SPEED = 6f;
		/// <summary>
		/// Also sets the speed: EntryDirect divides BULLET_DISTANCE by it, and phase two reuses it
		/// as its duration.
		/// </summary>
		public float	LIFE_TIME = 3f;
		public Vector3	BULLET_ANGLE;
		public Vector3	BULLET_DIRECTION;
		/// <summary>
		/// Distance along x the bullet covers in LIFE_TIME; e.g. 6 over 3 s gives BULLET_SPEED 2.
		/// </summary>
		public float	BULLET_DISTANCE;
		public float	m_ScaleX;
		public float	m_ScaleZ;
		public float	FADE_OUT_TIME = 1f;
		
		public GameObject	m_SeBody;
		public string		m_SeName;
		
		public float	ATK_POISON_RATE = 50f;
		public float	ATK_POISON_SLIP_TIME = 10f;
		public float	ATK_POISON_SLIP_INTERVAL = 0.5f;
		public float	ATK_POISON_SLIP_DAMAGE = 10f;

		private static GameObject	m_Eff_00Org;
		private static bool			m_Loaded;
		private float				m_lifeTime;
		private bool				m_hitted;
		private bool				m_destroyedBomb;

		//-- Contructor -->
	    public cChaseBulletE0651(GameObject obj):base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne016_002_Acid_00.prefab", typeof(GameObject) ) as GameObject;
				if (m_Eff_00Org == null) {
					Logger.info("bullete0651.m_Eff_00Org == null");
				}
				m_Loaded = true;
			}			
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			
			m_Loaded = false;
		}
		
		//-- Desstructor -->
	    ~cChaseBulletE0651()
		{
	    }
        
        //------------------------------------------------------------
	    public override GameObject EntryDirect(Transform parent,float x, float y, float z)
		{
			if( m_Eff_00Org == null ) {
				return null;
			}
			
			m_Object = GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position,m_Eff_00Org.transform.rotation ) as GameObject;
			cChaseAttackInfo attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_065_ATTACK1;
			attack.m_SpeedDeceleration = SPEED_DECELERATION;
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			
			m_lifeTime = LIFE_TIME;
			m_State = eAIState.AI01_STATE_ACCEL1;
			// Overwrites the public BULLET_SPEED so the travel takes exactly LIFE_TIME; a
			// LIFE_TIME of zero makes the speed infinite or NaN.
			BULLET_SPEED = BULLET_DISTANCE / LIFE_TIME;
			
			return	m_Object;
		}
		
		//------------------------------------------------------------
		private void fadeOutEffect()
		{
			Eff_EnemyEffFade[] effChild = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade eff in effChild) {
				eff.m_EffStop = true;
			}
		}
		
		//------------------------------------------------------------
		private void destroyBombObject()
		{
			if (m_destroyedBomb) {
				return;
			}
			
			Transform[] childTrans = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform trans in childTrans) {
				if (trans.name == "bomb") {
					GameObject.Destroy(trans.gameObject);
				}
			}
			m_destroyedBomb = true;
		}
		
		//------------------------------------------------------------
	    public override void UpdateEnemy(float px,float pz)
		{
			if (m_Object == null) {
				return;
			}

			float delta = Time.deltaTime;
			// Motion is along x only and, unlike E0601, is not divided by the scales, though the
			// hit test still multiplies by them.
			m_X += BULLET_SPEED * BULLET_DIRECTION.x * delta;

			if(m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
				destroyBombObject();
			}

			checkHitAddPoison();
			updateObjectLifeTime();
		}
		
		//------------------------------------------------------------
		private bool updateLifeTime()
		{
			if (m_lifeTime > 0) {
				m_lifeTime -= Time.deltaTime;
				if( m_lifeTime <= 0) {
					return true;
				}
			}
			return false;
		}
		
		//------------------------------------------------------------
		private void checkHitAddPoison()
		{
			if (m_hitted) {
				return;
			}
			
			// Any state but ACCEL3 allows the try, so hits during the fading phase count as well.
			if (m_State == cChaseEnemy.eAIState.AI01_STATE_ACCEL3) {
				return;
			}
			
			if (m_MakeMap.DamageCameraCount <= 0f) {
				m_hitted = false;
				return;
			}
			
			m_hitted = true;
			
			const float MAX_X_DISTANCE = 1.2f;
			const float MAX_Z_DISTANCE = 2.2f;
			if (Mathf.Abs(m_MakeMap.GetPlayerX() - m_X) * m_ScaleX > MAX_X_DISTANCE) {
				return;
			}
			if (Mathf.Abs(m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ > MAX_Z_DISTANCE) {		// 前方専用
				return;
			}

			float prob = UnityEngine.Random.Range(0f, 100f);
			// GetPlayerIllRate adjusts the base rate for the poison element before the roll is
			// compared with it.
			float totalProb = cChaseAttackInfo.GetPlayerIllRate(ATK_POISON_RATE, GameEnum.Element.Poison);
			if (prob >= totalProb) {
				return;
			}
			
			cChasePlayer.SetIllTime((int)GameEnum.Element.Poison, ATK_POISON_SLIP_TIME);
			cChasePlayer.SetIllInterval((int)GameEnum.Element.Poison, ATK_POISON_SLIP_INTERVAL);
			float damage = cChaseAttackInfo.GetPlayerIllDamage((long)ATK_POISON_SLIP_DAMAGE, GameEnum.Element.Poison);
			cChasePlayer.SetIllDamage((int)GameEnum.Element.Poison, damage);
		}
		
		//------------------------------------------------------------
		private void updateObjectLifeTime()
		{
			const float FADEOUT_MAX_POSITION_X = 2.6f;
			// Outside x ±2.6 the timer is set to half a frame, so updateLifeTime below drives it
			// negative and ends the current phase this frame; as the bullet keeps moving, the next
			// phase also ends one frame later.
			if (m_X > FADEOUT_MAX_POSITION_X || m_X < -FADEOUT_MAX_POSITION_X) {
				m_lifeTime = Time.deltaTime * 0.5f;
			}

			switch (m_State) {
			case cChaseEnemy.eAIState.AI01_STATE_ACCEL1:
				if (updateLifeTime()) {
					m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL2;
					fadeOutEffect();
					destroyBombObject();
					// Phase two runs for LIFE_TIME again, 3 s with the default, unless the bounds
					// check above cuts it short.
					m_lifeTime = LIFE_TIME;
				}
				break;
			case cChaseEnemy.eAIState.AI_STATE_ACCEL2:
				if (updateLifeTime()) {
					GameObject.Destroy(m_Object);
					m_Object = null;
				}
				break;
			}
		}
	}
}
