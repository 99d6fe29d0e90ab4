using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Map;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//==============================
	// Run to the destination
	//==============================
	public class cChaseEnemy024 : cChaseEnemy
	{
		// Effect (read from resources)
		private static GameObject m_InEffect00Org = null;

		private const float TireRadius = 0.6f;
		private const float RADIAN2DEGREE = 57.29576f;
		private const float BOSS_MASS = 2.0f;

		private const float JUMP_WAIT_TIME  = 0.5f;		// Time from jump to next jump [sec]
		private const float SLIDE_WAIT_TIME1 = 1.1f;	// Time from drift to next drift [sec]
		

		public enum eEAI
		{
			EAI_NONE = 0,	
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,
			EAI_01_RUN,
		}

		public eEAI m_Eai = eEAI.EAI_01_RUN;

		// Prefab
		private static bool m_Loaded = false;
		private static GameObject m_Enemy01Org = null;


		private string BODY_ROOT = "bi_002_008_body";

		private bool  m_BigJump = false;		// Check if big jump (prevent from making multiple jumps)

		private float m_SlideCountWait1 = 0.0f;	// Time from last drift to next drift [s]
		private float m_JumpCountWait1 = 0.0f;	// Interval from last jump to next jump [s]

		private cChaseShadow m_ChaseBossShadow = null;
		private float m_ChaseBossShadowRate = 0f;

		private float m_LifeTime = 1000f;		// Life time

		// Virtus enemy body
		private GameObject m_body = null;
		private GameObject m_FrontTireObj = null;
		private GameObject m_RearTireObj = null;

		// Virtus enemy behaviour
		private mbChaseEnemy024 m_Beh = null;

		// Wheel tire angle
		private float m_TireAngle = 0f;

		public cChaseEnemy024(GameObject obj) : base(obj)
		{
			// Load prefab
			preload();

			// Counter
			m_SlideCountWait1 = 0.0f;
			m_JumpCountWait1 = 0.0f;

			m_BigJump = false;

			m_body = null;

			m_Z = 0f;
			m_EnemyId = 24;

			IllSize = 1;
		}

		// ==============================
		// @en Load is in the static
		// @ja ロードは static で行う
		// ==============================
		// @ja 先読み
		public static void preload()
		{
			// The prefabs and bullet assets load only once for all instances. unload() clears the
			// flag so the next preload() reads them again.
			if (!m_Loaded) {

				string	kRootPath	= "Assets/ABResources/Chase/";

				m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Enemy/enemy024.prefab") as GameObject;

				m_InEffect00Org =  cResources.Load(kRootPath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_M_00.prefab") as GameObject;

				// Preload bullets fired by enemy
				cChaseBulletE0241.preload();
				cChaseBulletE0242.preload();
				cChaseBulletE0243.preload();
				cChaseBulletE0244.preload();
				cChaseBulletE0245.preload();

				// Preload enemy behaviour
				mbChaseEnemy024.preload();

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Enemy01Org = null;

			cChaseBulletE0241.unload();
			cChaseBulletE0242.unload();
			cChaseBulletE0243.unload();
			cChaseBulletE0244.unload();

			cChaseBulletE0245.unload();

			mbChaseEnemy024.unload();

			m_Loaded = false;
		}

		// Destructor
		~cChaseEnemy024()
		{

		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			if (m_MakeMap == null) return null;

			// Check enemy types
			bool	checkEnemyTypes =
						kind == cChaseItem.eItemKind.ENEMY_024_01 ||
						kind == cChaseItem.eItemKind.ENEMY_024_02 ||
						kind == cChaseItem.eItemKind.ENEMY_024_03 ||
						kind == cChaseItem.eItemKind.ENEMY_024_04 ||
						kind == cChaseItem.eItemKind.ENEMY_024_05;

			if (!checkEnemyTypes) return null;

			m_Defense   = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_DEFENSE);
			m_IsGroup = group;

			m_Object = null;
			m_Kind = kind;

			m_Type = eAIType.AI_PATTERN1;

			// Create object
			m_Object= Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
			cMap.SetReflection(m_Object);

			// Get behaviour
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy024>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind) {

				case cChaseItem.eItemKind.ENEMY_024_01:
				{
					// The lane index is centred on 20 and scaled by 0.1. For example, posX 20
					// gives 0 and posX 45 gives 2.5. The same formula is used for every kind.
					float	dx1		= (posX - 20) * 0.1f; 								// Start position (X)
					// target[0] is added to the player offset after scaling by 0.1/0.3. delta2
					// later multiplies by 0.3 to get metres, so target[0] 30 adds 10 here, which
					// is 3 m.
					float	dz1		= m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;	// Start position (Z)
					
					float	delta1	= dx1 * m_MakeMap.GetLaneSize();	// Start position (X) [m]
					float	delta2	= dz1 * 0.3f;						// Start position (Z) [m]
					
					// The attack ends 3 units ahead of the start row.
					float	dz3		= dz1 + 3.0f;						// End position (Z)

					m_Z = -5.0f;

					// Position for start jump
					m_Beh.JUMP_IN_X2 = dx1;

					m_Beh.ATK1_POS_X1 = dx1;
					m_Beh.ATK1_POS_Z1 = dz1;

					// Start jump direction
					m_Beh.JUMP_IN_X1 = (dx1 > 0) ? 5f : -5f;

					// Attack position
					float	jumpAng = ((dx1 > 0) ? -45f : 45f) * Mathf.Deg2Rad;
					// This is the length of the diagonal run at ±45° that covers the Z gap, in
					// metres. Its sine component gives the sideways shift.
					float	allLeng = (dz3 - delta2) * 0.3f / Mathf.Cos(jumpAng);
					// The side target is clamped to ±2.5 so a long diagonal cannot carry the enemy
					// off the track.
					m_Beh.ATK1_POS_X2 = Mathf.Clamp(dx1 + Mathf.Sin(jumpAng) * allLeng, -2.5f, 2.5f);
					m_Beh.ATK1_POS_Z2 = dz3;

					m_Beh.ATK1_BULLET_SPEED = target[1] * 0.1f;

					// Only kind 01 has a life limit. CheckDead ages only that kind, and the other
					// kinds keep the 1000 s default.
					m_LifeTime = 5.0f;
					break;
				}

				case cChaseItem.eItemKind.ENEMY_024_02:
				{
					float	dx1		= (posX - 20) * 0.1f;								// Start position (X)
					float	dz1		= m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;	// Start position (Z)

					float	dz2		= -5.0f;						// End position (Z)
					float	delta1	= dx1 * m_MakeMap.GetLaneSize();	// Start position (X) [m]
					float	delta2	= dz1 * 0.3f;

					m_Z = -5.0f;
					m_X = dx1;

					// Start position X
					m_Beh.JUMP_IN_X2 = dx1;

					m_Beh.ATK2_POS_X1 = dx1;
					m_Beh.ATK2_POS_Z1 = dz1;

					// Start jump direction
					m_Beh.JUMP_IN_X1 = (dx1>0) ? 5f : -5f;
					// The data is in hundredths of a second, so 150 means 1.5 s.
					m_Beh.JUMP_IN_WAIT2 = target[1] * 0.01f;	// Wait time at start position

					// Kind 02 takes its jump angle in degrees from the data instead of the fixed
					// ±45° used by kind 01.
					float	jumpAng	= target[3] * Mathf.Deg2Rad;
					float	allLeng = (dz2 - delta2) * 0.3f / Mathf.Cos(jumpAng);
					m_Beh.ATK2_POS_X2 = dx1 + Mathf.Sin(jumpAng) * allLeng;

					m_Beh.ATK2_POS_Z2 = dz2;

					m_Beh.ATK2_SPEED_Z = target[4] * 0.5f;
					m_Beh.ATK2_FIRE_INTERVAL = target[5] * 0.01f;
					m_Beh.ATK2_FIRE_NUM = target[6];
					// Any nonzero value turns the jump on.
					m_Beh.ATK2_JUMP = (target[7] == 0) ? false : true;
					break;
				}

				case cChaseItem.eItemKind.ENEMY_024_03:
				{
					// Start position
					m_X = (posX - 20) * 0.1f;									
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					// A zero or negative value is raised to 1, which gives 0.01 s. The move times
					// are therefore never zero.
					m_Beh.ATK3_MOVE_TIME1 = ((target[1] > 0) ? target[1] : 1) * 0.01f;
					m_Beh.ATK3_MOVE_TIME2 = ((target[2] > 0) ? target[2] : 1) * 0.01f;
					break;
				}

				case cChaseItem.eItemKind.ENEMY_024_04:
				{
					// Start position
					m_X = (posX - 20) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					// A value of zero or below again becomes 0.01 s.
					m_Beh.ATK4_MOVE_TIME   = ((target[1] > 0) ? target[1] : 1) * 0.01f;
					m_Beh.ATK4_ATTACK_TIME = ((target[2] > 0) ? target[2] : 1) * 0.01f;
					break;
				}

				case cChaseItem.eItemKind.ENEMY_024_05:
				{
					// Start position
					m_X = (posX - 20) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					m_Beh.ATK5_MOVE_SPEED1 = target[1]*0.1f;
					m_Beh.ATK5_MOVE_SPEED_X = target[2]*0.1f;
					m_Beh.ATK5_MOVE_SPEED_Z = target[3]*0.1f;

					m_Beh.ATK5_FIRE_TIME = target[4]*0.01f;
					m_Beh.ATK5_FIRE_DISTANCE = target[5]*0.1f;
					// The fire angle is kept at 1 or more.
					m_Beh.ATK5_FIRE_ANGLE = Mathf.Max(target[6], 1);
					m_Beh.ATK5_MOVE_SPEED2 = target[7]*0.1f;
					break;
				}
			}

			// Set parent
			m_Object.transform.parent = parent;

			// Shadow
			m_ChaseBossShadow = m_Object.GetComponentInChildren<cChaseShadow>();
			m_ChaseBossShadowRate = m_ChaseBossShadow.m_RateYmax;

			// Behaviours
			var pbs = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
			// Every behaviour on this object is tagged with player ID 1.
			foreach(var pb in pbs) pb.m_PlayerID = 1;

			Transform[] traObj = m_Object.GetComponentsInChildren<Transform>(); 

			foreach( Transform t in traObj) {
		
				// Has infection signal
				if (t.name == "signal") {
					m_Emitter = t.gameObject;
					m_Signal = t.gameObject;
				}

				// Has body
				else
				if (t.name == m_Beh.BIKE_BODY_NAME) {
					m_body = t.gameObject;
				}

				// Has body core
				else
				if (t.name == "body_core") {
					continue;
				}

				// Has wheel (front)
				else
				if (t.name == m_Beh.FRONT_TIRE) {
					m_FrontTireObj = t.gameObject;
				}

				// Has wheel (rear)
				else
				if (t.name == m_Beh.REAR_TIRE) {
					m_RearTireObj = t.gameObject;
				}
			}

			// Set collision entry
			SetEntry(0, "control", new Vector3(0.0f, 1.0f, 0.0f), 0.70f, 2.10f, false );

			// Set mass
			m_Rigidbody2D.mass = 1f;

			// Set up wall attack radius
			this.m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			this.m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

			// Collider and layer
			m_Collision2D.transform.position = new Vector3( this.m_X * m_MakeMap.GetLaneSize(), this.m_Z * m_MakeMap.GetCollision2DScaleY(), 0f );
			// The 2D collider is placed at the lane position scaled into collision space.
			m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;

			// Do alpha shader
			SetupAlphaShader("dummy", BODY_ROOT);

			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			m_MakeMap.SetModelLayer( m_Object, cMakeMap.LAYER_MDL_ENEMY );

			// Get object control
			m_ObjControl = null;
			GetObjControl();

			// Set up behaviour position
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;

			// Initial state
			m_Eai = eEAI.EAI_01_RUN;

			return m_Object;
		}

		// ==============================
		// @en Set Death flag
		// @ja 死亡フラグを立てる
		// ==============================
		// @ja 死亡フラグを立てる
		private void SetDead(cChaseEnemy.eCauseOfDeath deadType)
		{
			// Stop using collider
			SetCollision2D(false);
			RemoveCollision();

			m_CauseOfDeath = deadType;

			// Stop sound
			if (m_Running && m_ObjControl != null) {
				// The sound is stopped only when the enemy was running and its object control
				// exists.
				if (m_ObjControl.audio != null){
					m_ObjControl.audio.Stop();
				}

				m_Running = false;
			}

			// Suside (e.g. reach the goal)
			if (deadType == cChaseEnemy.eCauseOfDeath.SUICIDE) {
				// Effect: start
				GameObject effObj = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effObj.transform.parent = m_Object.transform;

				// Set data
				m_State = eAIState.AI_STATE_DEAD;
				m_Alpha = 1f;
			}

			// Damage
			else {
				// SE
				m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

				// Count
				avt = 0;

				// State
				m_State = eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;

				// Alpha
				m_Alpha = 1f;

				// Bonus
				if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE) {
					int		maxParticleNum		= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_PARTICLE);
					float	limitPointOfDead	= cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z009001);

					EmitLifeStream( m_Object, 0.0f, maxParticleNum, limitPointOfDead );
				}

				// Trigger
				m_Beh.SetAnimTrigger((m_X < 0.0f)? m_Beh.STATE_DEATH_L: m_Beh.STATE_DEATH_R);

				// Do this at the end
				ExecDead();
			}
		}

		// ==============================
		// @en Damage
		// @ja ダメージ
		// ==============================
		protected override void ExecDamage(long damageValue, int flag)
		{
			// A dead enemy ignores further damage, so it cannot die twice.
			if(m_State == cChaseEnemy.eAIState.AI_STATE_DEAD || m_Eai == eEAI.EAI_DEAD ) return;

			// Ignore if damage value is 0 or below
			if (damageValue <= 0L) {
			}

			// Damaged to death
			else if (avt <= 0L) {
				avt = 0L;
				if (flag == 0) m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

				// Change to dead state
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
				DestroyLockOn();
			}

			// Still alive
			else {
				if (flag == 0) m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

				// Choose damage animation depending on the position (left or right)
				if (m_MakeMap.GetPlayerX() < m_X) {
					m_Beh.SetAnimBool(m_Beh.STATE_DAMAGE_R, true);
				}
				else {
					m_Beh.SetAnimBool(m_Beh.STATE_DAMAGE_L, true);
				}

				// Disable colliders of attack vertexes
				cChaseCollision[] chaseCollisions = m_Object.GetComponentsInChildren<cChaseCollision>();

				foreach (cChaseCollision collision in chaseCollisions) {

					// Only for attack vertexes
					if (collision.gameObject.layer == cMakeMap.LAYER_HIT_FENCE) {
						BoxCollider col = collision.gameObject.GetComponent<BoxCollider>();

						if ((bool)col) {
							col.enabled = false;
						}
					}
				}
			}

			// The base class still applies a zero or negative value. Only the local reactions
			// above are skipped.
			base.ExecDamage(damageValue, flag);
		}

		// Check Death
		private void CheckDead()
		{
			if (m_MakeMap == null) return;

			// No target, dead or goingLower, gonna die
			if (m_Object == null|| m_Eai == eEAI.EAI_DEAD || m_Eai == eEAI.EAI_KILL || m_Eai == eEAI.EAI_FALL) return;
		
			// Too long time
			if (this.m_Kind == cChaseItem.eItemKind.ENEMY_024_01) {
				// The age uses real time, not manipulated time.
				m_Age += UnityEngine.Time.deltaTime;
				
				if (m_Age > m_LifeTime) {
					m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
					m_Eai = eEAI.EAI_DEAD;

					// The fade-in flag is turned off before the suicide effect starts.
					SetFadeIn(false);
					SetDead(cChaseEnemy.eCauseOfDeath.SUICIDE);
					DestroyLockOn();
					return;
				}
			}
			
			// Check fence hit (gimmick)
			ArrayList fenceHitList = m_MakeMap.GetEnemyFenceHit();

			for (int i = 0; i < fenceHitList.Count; i++) {
				GameObject gimmickObj	= fenceHitList[i] as GameObject;
				cChaseCollision collision	= gimmickObj.GetComponentInChildren<cChaseCollision>();

				if (collision != null && IsChild(gimmickObj)) {
					setDeadByGimmick();
					// The entry is removed so the same fence hit is not applied again. The method
					// returns at once, so the index shift does not matter.
					fenceHitList.RemoveAt(i);
					return;
				}
			}

			if( checkThroughGimmicks() ){
				setDeadByGimmick();
			}
		}

		// @ja ギミックによる死亡
		private void setDeadByGimmick(){
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;

			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();

			// Counter BackDash
			avt = 0L;
		}

		// Update (calculate movement)
		private void UpdateA(float px, float pz)
		{
			// Update lock on
			UpdateLockOn();

			// Normal time drives ageing. The manipulated time drives the fade and the fall.
			float dt = Time.deltaTime;	// Normal
			float dtt = GetDeltaTime();	// Time manipulation

			switch (m_Eai)
			{
				case eEAI.EAI_NONE:
				break;

				case eEAI.EAI_01_RUN:
				{
					CheckDead();
				}
				break;

				case eEAI.EAI_DEAD:
				{	// Blink 
					// An alpha of 1 reaches 0 after 50 units of manipulated time add up. Clamping
					// to 0 lets the exact compare below succeed.
					m_Alpha -= 0.02f * dtt;
					if (m_Alpha < 0) m_Alpha = 0.0f;

					if (m_Alpha == 0f) {
						m_Object.SetActive(false);

						// The object is hidden now and destroyed on the next update in EAI_KILL.
						m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
					}
				}
				break;

				case eEAI.EAI_KILL:
				{
					// Per On / Off
					SeSuccession();

					// Lock on
					DestroyLockOn();

					Object.Destroy(m_Object);

					m_Object = null;
					m_ObjControl = null;

					// Destroy collision
					DestroyCollision();

					// To nothing
					m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
					m_Eai = eEAI.EAI_NONE;
				}
				break;

				case eEAI.EAI_FALL:
				{
					m_Y -= 0.25f * dtt;

					// The fall ends only once the enemy is behind Z -5.
					if (m_Z < -5.0f) {
						m_Object.SetActive(false);

						m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
					}
				}
				break;
			}
		}

		// Called by main
		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null) return;

			// Check fence
			CheckDead();

			// Update class of cChaseEnemy
			base.UpdateEnemy(px, pz);
			
			// While the enemy waits to appear, the countdown runs only during the race. The method
			// returns early, so nothing moves and the wheels do not turn.
			if (m_AppearWait > 0.0f) {
			
				if( m_MakeMap.IsRaceStatRace() ){
					m_AppearWait -= UnityEngine.Time.deltaTime;
				}

				// The wait must go below zero, not just reach it, before the enemy is shown.
				if (m_AppearWait < 0.0f) {
					m_AppearWait = 0.0f;
					SetRenderer(true);
				}
				else {
					return;
				}
			}

			// Calc movement only when RaceStat_Race
			if (m_MakeMap.IsRaceStatRace() || avt == 0L) {

				// Switch type
				switch (m_Type)
				{
					case eAIType.AI_NONE:
						break;

					case eAIType.AI_PATTERN1:
					case eAIType.AI_PATTERN2:
					case eAIType.AI_PATTERN3:
					case eAIType.AI_PATTERN4:
					{
						UpdateA(px, pz);
					}
					break;
				}
			}

			// Rotate wheel
			if (m_FrontTireObj != null) m_FrontTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0f, 0f);
			if (m_RearTireObj != null)  m_RearTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0f, 0f);
			// The wheels turn by a fixed amount each update, not scaled by time. The angle wraps
			// at 360 to keep it small.
			m_TireAngle += 19.098587f;

			if (m_TireAngle >= 360f) {
				m_TireAngle -= 360f;
			}

			// Set position sent from behaviour
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

	}
}
