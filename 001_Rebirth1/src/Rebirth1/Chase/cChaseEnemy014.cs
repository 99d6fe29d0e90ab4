/*
 * Drives one kind of chase-stage enemy through a per-frame state machine, with four of the five
 * item kinds producing an enemy: a stationary bomb that swells and detonates, a runner with
 * optional lateral swing that fires once it passes a Z mark, a pursuer that closes on the player,
 * grows and explodes, and a boss-anchored attacker that fires on a timer. EntryEnemy clones the
 * shared prefab loaded once by preload, binds the mbChaseEnemy014 behaviour that supplies every
 * tuning value, and picks the starting eEAI state from the item kind. Each frame UpdateEnemy gates
 * on the appear wait and age, then UpdateA reads the position back from the 2D collision body,
 * advances the eEAI state and sets the next movement direction. Weapon damage, fence hits and
 * gimmicks all converge on SetDead, and most paths end in EAI_KILL, which destroys the object.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;

/*==================================================================================================*/

namespace Rebirth1.Chase
{
	/// <summary>
	/// Per-instance AI for enemy id 14; the static prefab fields are shared by every instance,
	/// while m_Beh, the timers and the spawned effect handles belong to one spawned object.
	/// </summary>
	public class	cChaseEnemy014	: cChaseEnemy
	{
		public const	string	EFFPATH	= "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_001/";
		public const	string	COMPATH	= "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		
		private const string	BODY_ROOT = "mdl_all";
		
		/// <summary>
		/// Fine-grained AI state kept alongside the base-class m_State: NONE, FALL, DEAD and KILL
		/// are shared, and each numbered group is the sequence for the matching ENEMY_014_xx item
		/// kind, entered at its APPEAR state.
		/// </summary>
		enum	eEAI
		{
			EAI_NONE,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,
			
			EAI_01_APPEAR,
			EAI_01_RUN1,
			EAI_01_RUN2,
			EAI_01_BOMB,
			EAI_01_BOMB2,
			
			EAI_02_APPEAR,
			EAI_02_RUN,
			EAI_02_DECELE1,
			EAI_02_DECELE2,
			EAI_02_DECELE3,
			
			EAI_03_APPEAR,
			EAI_03_RUN1,
			EAI_03_RUN2,
			EAI_03_STOP1,
			EAI_03_DECELE2,
			
			EAI_04_APPEAR,
			EAI_04_RUN,
			EAI_04_DECELE1,
			EAI_04_DECELE2,
			EAI_04_DECELE3,
			
			EAI_05_APPEAR,
			EAI_05_RUN1,
			EAI_05_RUN2,
			EAI_05_STOP1,
			EAI_05_DECELE2,
		};
		
		//---

		private eEAI							m_Eai;
		private mbChaseEnemy014					m_Beh;
		
		/// <summary>
		/// Prefab originals shared by all instances; preload fills them and unload clears them, and
		/// the instance methods clone from these with GameObject.Instantiate.
		/// </summary>
		static	private	GameObject	 			m_InforLoopOrg	= null;
		static	private	GameObject	 			m_BigBurst_01Org= null;
		static	private	GameObject	 			m_Enemy14Org	= null;
		static	private	GameObject	 			m_Destruct_00Org= null;
		static	private	GameObject	 			m_Destruct_01Org= null;
		static	private	GameObject	 			m_HitEffect01Org= null;
		static	private	GameObject	 			m_HitEffect02Org= null;
		static	private	GameObject	 			m_InEffect00Org	= null;
		static	private	GameObject				m_OutEffect00Org= null;
		static	private	GameObject	 			m_Aria_00Org	= null;

		/// <summary>
		/// Guards preload so repeated construction does not reload the prefabs; unload resets it so
		/// the next preload loads again.
		/// </summary>
		static	private	bool					m_Loaded		= false;

		/// <summary>
		/// Animator parameter names and tuning values are all read through m_Beh, so these
		/// properties are only usable after EntryEnemy has bound the behaviour component.
		/// </summary>
		private	string							STATE_DEATH			{	get	{	return	m_Beh.STATE_DEATH;	}	}
		private	string							STATE_DAMAGE		{	get	{	return	m_Beh.STATE_DAMAGE;	}	}
		private	string							STATE_ATTACK001		{	get	{	return	m_Beh.STATE_ATTACK001;	}	}
		private	string							STATE_ATTACK003		{	get	{	return	m_Beh.STATE_ATTACK003;	}	}
		private	string							STATE_ATTACK004		{	get	{	return	m_Beh.STATE_ATTACK004;	}	}
		private	float			 				LOCKON_POS_Z 		{	get {	return m_Beh.LOCKON_POS_Z;	}}
		private	float			 				ATK01_POS_Z0 		{	get {	return m_Beh.ATK01_POS_Z0;	}}
		private	float			 				ATK01_POS_Z1 		{	get {	return m_Beh.ATK01_POS_Z1;	}}
		private	float			 				ATK01_POS_Z2 		{	get {	return m_Beh.ATK01_POS_Z2;	}}
		private	float			 				ATK01_POS_Y			{	get	{	return m_Beh.ATK01_POS_Y;	}}
		private	float			 				ATK01_POS_ZE		{	get {	return m_Beh.ATK01_POS_ZE;	}}
		private	float			 				ATK01_MOVE_SPD1T	{	get {	return m_Beh.ATK01_MOVE_SPD1T;	}}
		private	float			 				ATK01_MOVE_SPD1X 	{	get {	return m_Beh.ATK01_MOVE_SPD1X;	}}
		private	float			 				ATK01_MOVE_SPD1Y 	{	get {	return m_Beh.ATK01_MOVE_SPD1Y;	}}
		private	float			 				ATK01_MOVE_SPD2 	{	get {	return m_Beh.ATK01_MOVE_SPD2;	}}
		private	float			 				ATK01_MOVE_SPD3 	{	get {	return m_Beh.ATK01_MOVE_SPD3;	}}
		private	float			 				ATK01_WAIT		 	{	get {	return m_Beh.ATK01_WAIT;	}}
		private	float			 				ATK01_BOMB_TIME		{	get {	return m_Beh.ATK01_BOMB_TIME;	}}
		private	float			 				ATK01_DECELERATION	{	get {	return m_Beh.ATK01_DECELERATION;	}}
		private	float			 				ATK02_POS_Y 		{	get {	return m_Beh.ATK02_POS_Y;	}}
		private	float			 				ATK02_POS_Z0 		{	get {	return m_Beh.ATK02_POS_Z0;	}}
		private	float			 				ATK02_POS_Z1 		{	get {	return m_Beh.ATK02_POS_Z1;	}}
		private	float			 				ATK02_POS_ZE		{	get {	return m_Beh.ATK02_POS_ZE;	}}
		private	float			 				ATK02_MOVE_SPD2		{	get {	return m_Beh.ATK02_MOVE_SPD2;	}}
		private	float			 				ATK02_MOVE_SPD1X 	{	get {	return m_Beh.ATK02_MOVE_SPD1X;	}}
		private	float			 				ATK02_MOVE_SPD1Y 	{	get {	return m_Beh.ATK02_MOVE_SPD1Y;	}}
		private	float			 				ATK02_FIRE_TIME		{	get {	return m_Beh.ATK02_FIRE_TIME;	}}
		private	float			 				ATK02_DECELERATION	{	get {	return m_Beh.ATK02_DECELERATION;	}}
		private	float			 				ATK03_POS_Z0		{	get {	return m_Beh.ATK03_POS_Z0;	}}
		private	float			 				ATK03_POS_Z1		{	get {	return m_Beh.ATK03_POS_Z1;	}}
		private	float			 				ATK03_SCALE_1		{	get {	return m_Beh.ATK03_SCALE_1;	}}
		private	float			 				ATK03_SCALE_2		{	get {	return m_Beh.ATK03_SCALE_2;	}}
		private	float			 				ATK03_SCALE_POSY1	{	get {	return m_Beh.ATK03_SCALE_POSY1;	}}
		private	float			 				ATK03_SCALE_POSY2	{	get {	return m_Beh.ATK03_SCALE_POSY2;	}}
		private	float			 				ATK03_OFFSET_X		{	get {	return m_Beh.ATK03_OFFSET_X;	}}
		private	float			 				ATK03_OFFSET_ROOM	{	get {	return m_Beh.ATK03_OFFSET_ROOM;	}}
		private	float			 				ATK03_MOVE_SPD_X	{	get {	return m_Beh.ATK03_MOVE_SPD_X;	}}
		private	float			 				ATK03_MOVE_SPD_Z1	{	get {	return m_Beh.ATK03_MOVE_SPD_Z1;	}}
		private	float			 				ATK03_MOVE_SPD_Z2	{	get {	return m_Beh.ATK03_MOVE_SPD_Z2;	}}
		private	float			 				ATK03_YOKOKU_TIME	{	get {	return m_Beh.ATK03_YOKOKU_TIME;	}}
		private	float			 				ATK03_DECELERATION	{	get {	return m_Beh.ATK03_DECELERATION;	}}
		private	float			 				ATK05_POS_Z0		{	get	{	return m_Beh.ATK05_POS_Z0;	}}
		/// <summary>
		/// The three ATK05 event times are turned into values of the countdown avs, which starts at
		/// ATK05_KILL_TIME in EAI_05_STOP1; with a kill time of 3 and a behaviour EF time of 1 this
		/// yields 2, so the effect fires 1 second after the countdown starts.
		/// </summary>
		private	float			 				ATK05_EF_TIME		{	get	{	return m_Beh.ATK05_KILL_TIME-m_Beh.ATK05_EF_TIME;	}}
		private	float			 				ATK05_SE_TIME		{	get	{	return m_Beh.ATK05_KILL_TIME-m_Beh.ATK05_SE_TIME;	}}
		private	float			 				ATK05_BOMB_TIME		{	get	{	return m_Beh.ATK05_KILL_TIME-m_Beh.ATK05_BOMB_TIME;	}}
		private	float			 				ATK05_KILL_TIME		{	get	{	return m_Beh.ATK05_KILL_TIME;	}}
		private	float			 				ATK05_DECELERATION	{	get	{	return m_Beh.ATK05_DECELERATION;	}}
		private	float			 				DEAD_MOVE_SPD		{	get {	return m_Beh.DEAD_MOVE_SPD;	}}
		private	float			 				POS_Z_LIMIT			{	get {	return	m_Beh.POS_Z_LIMIT;	}}

		/// <summary>
		/// Defaults for the variant parameters; SetParam1, SetParam3 and the ENEMY_014_01 branch of
		/// EntryEnemy overwrite them from the item's target array.
		/// </summary>
		private	float							m_SwingSize			= 0.5f;
		private	float							m_SwingTimeScale	= 2.0f;
		private	float							m_WaitTime1			= 1.0f;
		private	float							m_WaitTime2 		= 1.0f;
		private	float							m_BombScale			= 1.0f;
		public	GameObject						m_AriaObj			= null;
		
		private	cChaseBulletE0141				m_Yokoku			= null;
		/// <summary>
		/// Phase accumulator for the lateral swing; SetParam1 seeds it so the swing starts at the
		/// requested angle.
		/// </summary>
		private	float							m_SwingTime			= 0.0f;
		/// <summary>
		/// Length of the ENEMY_014_03 charge once the pursuer is near the player, and the
		/// denominator of its growth interpolation.
		/// </summary>
		private	float							m_MoveTime			= 0.0f;
		private	Animator						m_Anim				= null;
		public	GameObject						m_ScaleObj			= null;

		private Quaternion						m_Quat1				= new	Quaternion();
		private	Quaternion						m_Quat2				= new	Quaternion();

		private	float							m_interTimeMax		=	0.0f;
		private	float							m_lapTime			=	0.0f;
		
		/// <summary>
		/// Downward speed applied to m_Y in EAI_FALL, set when the floor disappears beneath the
		/// enemy.
		/// </summary>
		private float							m_Drop				= 0.0f;
		/// <summary>
		/// Chooses the pursuer's target column: px + ATK03_OFFSET_X when true, px - ATK03_OFFSET_X
		/// otherwise.
		/// </summary>
		private	bool							m_RightSide			= false;
		/// <summary>
		/// Becomes true once the pursuer reaches the player's Z band; from then on its countdown
		/// runs and its scale grows.
		/// </summary>
		private	bool							m_IsNear			= false;
		/// <summary>
		/// Looping warning effect spawned when the pursuer gets near; destroyed on explosion or in
		/// SetDead.
		/// </summary>
		private GameObject						m_InforLoopObj		= null;

		/// <summary>
		/// Hips bone found in EAI_01_RUN1; it carries the mbChasePostST used to swell the bomb and
		/// gives the detonation height.
		/// </summary>
		private GameObject						m_HipsObj			= null;
		private GameObject						m_Destruct_00		= null;
		private GameObject						m_Destruct_01		= null;

		/// <summary>
		/// Delay, from target[0] in tenths of a second, between the boss-anchored variant enabling
		/// its collision and starting its attack.
		/// </summary>
		private	float							ATK05_WAIT_TIME		=	0.0f;
		
		/// <summary>
		/// Lane size and collision Y scale cached at entry for ResetCollision2D.
		/// </summary>
		private	float							m_ScaleX			= 0.0f;
		private	float							m_ScaleZ			= 0.0f;
		
		/// <summary>
		/// Writes the lane-space position back onto the 2D collision body, the inverse of the read
		/// at the top of UpdateA; the ENEMY_014_05 states call it every frame so the enemy stays
		/// pinned to the boss instead of following physics.
		/// </summary>
		void ResetCollision2D()
		{
			Collision2D.transform.position = new Vector3( m_X*m_ScaleX,m_Z*m_ScaleZ,0.0f );
		}

		/// <summary>
		/// Loads the prefab originals this enemy clones, then preloads the bullet classes it fires
		/// and its behaviour component; the m_Loaded check makes later calls do nothing until
		/// unload runs.
		/// </summary>
		public static void	preload()
		{
			if	(	m_Loaded	==	false	)
			{
				string				COMM_PATH		=	"Assets/ABResources/Chase/";
				
				m_Enemy14Org		=	(GameObject)cResources.Load( COMM_PATH+"Enemy/enemy014.prefab" );

				m_HitEffect02Org	=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab" );
				m_InEffect00Org		=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" );
				m_OutEffect00Org	=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" );
				m_Aria_00Org		=	(GameObject)cResources.Load(COMM_PATH + "Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab");
				
				m_InforLoopOrg		=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/NormalEnemy/ne005_001/Eff_en005_001_BigBurst_InforLoop_00.prefab" );
				m_BigBurst_01Org	=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/NormalEnemy/ne005_001/Eff_en005_001_BigBurst_01.prefab" );
				m_Destruct_00Org	=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/NormalEnemy/ne005_001/Eff_ne005_001_Destruct_00.prefab" );
				m_Destruct_01Org	=	(GameObject)cResources.Load( COMM_PATH+"Effect/Enemy/NormalEnemy/ne005_001/Eff_ne005_001_Destruct_01.prefab" );

				cChaseBulletE0141.preload();
				cChaseBulletE0142.preload();
				cChaseBulletE0143.preload();
				cChaseBulletE0144.preload();
				cChaseBulletE0145.preload();
				
				mbChaseEnemy014.preload();

				m_Loaded	=	true;
			}
		}

		/// <summary>
		/// Drops the static prefab references and unloads the bullet and behaviour classes,
		/// clearing m_Loaded so a later preload loads them again; clones already made are not
		/// touched here.
		/// </summary>
		public static void	unload()
		{
			m_Enemy14Org	=	null;
			
			m_HitEffect01Org=	null;
			m_HitEffect02Org=	null;
			m_InEffect00Org	=	null;
			m_OutEffect00Org=	null;
			m_Aria_00Org	=	null;

			m_InforLoopOrg	=	null;
			m_BigBurst_01Org=	null;
			
			cChaseBulletE0141.unload();
			cChaseBulletE0142.unload();
			cChaseBulletE0143.unload();
			cChaseBulletE0144.unload();
			cChaseBulletE0145.unload();
			
			mbChaseEnemy014.unload();
			
			m_Loaded		=	false;
		}
		
		/// <summary>
		/// Calls preload so the prefab originals exist before EntryEnemy clones them; the game
		/// object itself is only created in EntryEnemy.
		/// </summary>
		public					cChaseEnemy014(	GameObject		obj	)	:	base( obj )
		{
			preload();
			m_Anim			=	null;
			m_EnemyId		=	14;
			QuakeCancel		=	true;
			IllSize			=	1;
		}

		~cChaseEnemy014()
		{
		}

		/// <summary>
		/// Decodes one packed integer for the swinging runner: the part above 100000 is the swing
		/// size, the next three digits the starting angle in degrees, and the last two the time
		/// scale in tenths, with zero meaning 1.0. For 1045012 this gives size 10, angle 450 and
		/// scale 1.2, so m_SwingSize = 0.03 × 10 × 1.2 = 0.36.
		/// </summary>
		private void	SetParam1( int target )
		{
			int	swingSize		=	target/100000;
			int	swingDeg		=	(target-swingSize*100000)/100;
			int	swingTimeScale	=	target-swingSize*100000-swingDeg*100;
			
			if	( swingTimeScale != 0 )
			{
				m_SwingTimeScale	=	0.1f*swingTimeScale;
			}
			else
			{
				m_SwingTimeScale	=	1.0f;
			}
			
			m_SwingSize				=	0.03f*swingSize*m_SwingTimeScale;
			// The angle is converted to radians (0.017453292 ≈ π/180) and divided by the time
			// scale because UpdateA multiplies the phase by m_SwingTimeScale again; for 450
			// degrees the first phase is 7.854, which wraps to about 1.571, a cosine near zero.
			m_SwingTime				=	0.017453292f*swingDeg/m_SwingTimeScale;
		}

		/// <summary>
		/// Decodes the pursuer's integer: the thousands and above choose the side, with zero
		/// meaning the right, and the last three digits are the charge time in tenths of a second,
		/// zero or less counting as 1. For 1025 the pursuer aims left and charges for 2.5 seconds;
		/// for 25 it aims right.
		/// </summary>
		private void	SetParam3( int target )
		{
			int	swingMove		=	target/1000;
			int	swingTime		=	target-swingMove*1000;

			m_MoveTime				=	(swingTime>0?swingTime:1)*0.1f;

			if	( swingMove == 0 )
			{
				m_RightSide			=	true;
			}
			else
			{
				m_RightSide			=	false;
			}

			// A zero swing size switches off the swing term in UpdateA.
			m_SwingSize				=	0.0f;
		}

		/// <summary>
		/// Creates the enemy for one item and returns its GameObject, or null when there is no map,
		/// no floor at Z 10, or the kind is ENEMY_014_04. Each kind decodes its own target entries,
		/// names the object and sets its first eEAI state and starting Z; the shared tail then
		/// finds the animator, scale and shadow children and places the collision body.
		/// </summary>
		public	override	GameObject	EntryEnemy(	Transform		parent,
													cChaseItem.eItemKind	kind,
													int				posX,
													bool			group,
													int				delay,
													int[]			target	
											)
		{
			if	( m_MakeMap == null )	return	null;
			
			if	( m_MakeMap.ExistFloor(10.0f) == false )	return	null;
			
			m_Defense			=	(int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_014_DEFENSE);

			// Player X is read once here for the side choice in the shared tail.
			float				px = m_MakeMap.GetPlayerX();

			m_IsGroup			=	group;
			
			// Kinds 02, 03 and 05 keep this X (posX - 2); kind 01 replaces it with its own scaled
			// value.
			m_X					=	posX-2;
			m_Z					=	0;
			m_Object			=	null;
			m_Kind				=	kind;

			
			m_Object			=	GameObject.Instantiate( m_Enemy14Org, m_Enemy14Org.transform.position, m_Enemy14Org.transform.rotation ) as GameObject;

			// m_Beh must be found here because every tuning property reads through it; the
			// behaviour gets a back-reference to this enemy and the map.
			m_Beh				=	m_Object.GetComponentInChildren<mbChaseEnemy014>();
			
			m_Beh.m_Enemy		=	this;
			
			m_Beh.m_MakeMap		=	m_MakeMap;

			switch	( kind )
			{
			  case	cChaseItem.eItemKind.ENEMY_014_01:
			  	
				// Kind 01 takes X in tenths around 20, so posX 25 gives 0.5, and Z as the player
				// offset plus target[0] × 0.1 / 0.3, so target[0] 3 adds 1.0; target[1] and
				// target[2] are the two waits in hundredths of a second, zero or less becoming
				// 0.01, and target[3] is the bomb scale in tenths.
				m_X					=	(posX-20)*0.1f;
				m_Z					=	m_MakeMap.GetPlayerOffset()+target[0]*0.1f/0.3f;
				m_Type				=	cChaseEnemy.eAIType.AI_PATTERN1;
			  	
				m_WaitTime1			=	(target[1]>0?target[1]:1)*0.01f;
				m_WaitTime2			=	(target[2]>0?target[2]:1)*0.01f;
				m_BombScale			=	(target[3]*0.1f);
			  	
				m_Object.transform.parent	=	parent;
				m_Object.name		=	"enemy014_01";
				m_State				=	eAIState.AI_STATE_RUN;
				m_Eai				=	eEAI.EAI_01_APPEAR;

				//現方式だとenemy毎に物理処理負荷が高いのでぶつからないようにする
				m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object,16);
				GetObjControl();
				
				m_lapTime		=	0.0f;

				break;
			  case	cChaseItem.eItemKind.ENEMY_014_02:
			  	
			  	SetParam1( target[0] );
			  	
				m_Type				=	cChaseEnemy.eAIType.AI_PATTERN2;

				m_Object.transform.parent	=	parent;
				m_Object.name		=	"enemy014_02";
				m_State				=	eAIState.AI_STATE_RUN;
				m_Eai				=	eEAI.EAI_02_APPEAR;

				//現方式だとenemy毎に物理処理負荷が高いのでぶつからないようにする
				m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object,16);
				GetObjControl();
				
				m_Z	=	ATK02_POS_Z0;
				
				m_lapTime		=	0.0f;

				break;
			  case	cChaseItem.eItemKind.ENEMY_014_03:
			  	
			  	SetParam3( target[0] );
			  	
				m_Type				=	cChaseEnemy.eAIType.AI_PATTERN1;
					
				m_Object.transform.parent	=	parent;
				m_Object.name		=	"enemy014_03";
				m_State				=	eAIState.AI_STATE_RUN;
				m_Eai				=	eEAI.EAI_03_APPEAR;

				//現方式だとenemy毎に物理処理負荷が高いのでぶつからないようにする
				m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object,16);
				GetObjControl();

				m_Z	=	ATK03_POS_Z0;

				m_lapTime		=	0.0f;

				break;
			  case	cChaseItem.eItemKind.ENEMY_014_04:
			  	// Kind 04 is rejected: the freshly cloned object is destroyed and the caller gets
			  	// null.
			  	GameObject.Destroy( m_Object );
			  	return null;
			  case	cChaseItem.eItemKind.ENEMY_014_05:
			  	
				// target[0] is the attack delay in tenths of a second.
				ATK05_WAIT_TIME		=	target[0]*0.1f;
					
				m_Type				=	cChaseEnemy.eAIType.AI_PATTERN1;
					
				m_Object.transform.parent	=	parent;
				m_Object.name		=	"enemy014_05";
				m_State				=	eAIState.AI_STATE_RUN;
				m_Eai				=	eEAI.EAI_05_APPEAR;

				//現方式だとenemy毎に物理処理負荷が高いのでぶつからないようにする
				m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object,16);
				GetObjControl();
				// Kind 05 is placed relative to the boss, and its first three states re-pin it
				// there every frame.
				m_Z	=	m_MakeMap.GetBossZ()+m_MakeMap.GetBoss().m_Z+ATK05_POS_Z0;
				
				m_lapTime		=	0.0f;
				break;
			}

			if ( m_Object )
			{
				// The shared tail uses m_Collision2D and m_ObjControl, which it expects SetEntry
				// and GetObjControl to have prepared.
				m_Anim			=	m_Object.GetComponentInChildren<Animator>();

				SetEntry( delay, "Hips", 0.6f, 1.0f );
					
				m_Rigidbody2D.mass = 1.0f;
				
				m_WallAttackRadius	=	m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit	=	m_Beh.WALL_ATTACK_LIMIT;
				
				if	(	m_State == eAIState.AI_STATE_APPEAR && !group )
				{
					if	(	px > 0 )
					{
						m_X	=	-2.0f;
					}
					else
					{
						m_X	=	 2.0f;
					}
					
					m_side = m_X;
				}
				
				// The initial horizontal step points toward the centre: negative when starting
				// right of zero, positive otherwise.
				m_Xadd	=	m_X>0.0f ? -0.5f : 0.5f;

				// Lane X and Z are scaled into 2D collision space; UpdateA divides by the same two
				// factors to read them back.
				m_Collision2D.transform.position = new Vector3( m_X*m_MakeMap.GetLaneSize(),m_Z*m_MakeMap.GetCollision2DScaleY(),0.0f );
				m_Collision2D.layer = 18;

				// 【アルファシェーダ】
				SetupAlphaShader(	"dummy", BODY_ROOT );	

				{
					// Takes the first direct child of the control object named "scale"; the
					// pursuer's growth and the bomb's second destruct effect use it only when it
					// is found.
					for(int i=0; i<m_ObjControl.transform.childCount; ++i)
					{
						Transform			ch		= m_ObjControl.transform.GetChild( i );
						if	( ch == null ){	continue;	}
						if	( ch.name == "scale" )
						{
							m_ScaleObj	= ch.gameObject;
							break;
						}
					}
				}

				{
					// The shadow child is found the same way; the pursuer rescales it together
					// with the scale object.
					for(int i=0; i<m_Object.transform.childCount; ++i)
					{
						Transform		ch	=	m_Object.transform.GetChild(i);
						if	( ch == null ) continue;
						if	( ch.name ==	"shadow" )
						{
							m_ShadowObj = ch.gameObject;
							break;
						}
					}
				}
				
				m_ScaleX	=	m_MakeMap.GetLaneSize();
				
				m_ScaleZ	=	m_MakeMap.GetCollision2DScaleY();
			}

			return	m_Object;
		}

		/// <summary>
		/// Asks an effect to finish by setting m_EffStop on each Eff_EnemyEffFade beneath it rather
		/// than destroying it; a null effect is ignored.
		/// </summary>
		private	void	EffectStop( GameObject	effect )
		{
			if	( effect == null )
			{
				return;
			}
			
			Eff_EnemyEffFade[]	efs = effect.GetComponentsInChildren<Eff_EnemyEffFade>();

			foreach	( Eff_EnemyEffFade ef in efs )
			{
				ef.m_EffStop = true;
			}
		}
		
		/// <summary>
		/// Common death path: removes the warning loop and m_Yokoku, lets the destruct effects
		/// fade, disables collision, stops running audio, plays the hit sound, spawns the death
		/// effects and hands over to ExecDead. m_State becomes AI_STATE_DEAD and m_Alpha restarts
		/// at 1 for the EAI_DEAD fade.
		/// </summary>
		private	void	SetDead( cChaseEnemy.eCauseOfDeath	deadType )
		{
			if	( m_InforLoopObj != null )
			{
				GameObject.Destroy( m_InforLoopObj );
				m_InforLoopObj		=	null;
			}
			
			if	( m_Yokoku != null )
			{
				m_Yokoku.Kill();
			}

			{
				EffectStop( m_Destruct_00 );
				EffectStop( m_Destruct_01 );
			}
			
			SetCollision2D(	false );
			RemoveCollision();

			m_CauseOfDeath		=	deadType;

			// If m_Running is set, the control object's audio is stopped and the flag cleared; the
			// flag stays set when m_ObjControl is missing.
			if(	m_Running )
			{
				//停止
				if	( m_ObjControl != null)
				{
					if	(	m_ObjControl.audio	!=	null	)
					{
						m_ObjControl.audio.Stop();
					}
					
					m_Running		=	false;
				}
			}
			
			m_Beh.PlayAudio(	m_Beh.SE_SWORD_HIT, null );

			m_State		=	eAIState.AI_STATE_DEAD;
			m_Alpha		=	1.0f;


			GameObject	effect	=	null;

			// Weapon kills skip the knock-hit effect; every cause gets the fade-out effect
			// parented to the enemy.
			if	( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON )
			{
				effect		=	GameObject.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				effect.transform.parent = m_Object.transform;
			}
			
			{
				effect		=	GameObject.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				effect.transform.parent = m_Object.transform;
			}

			// Fence deaths emit no life-stream particles; other causes emit the stage-defined
			// count with the limit taken from cBattleParam.
			if	( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE )
			{
				int			num			=	(int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_014_PARTICLE);
				float		limit		=	cBattleParam.GetLimitPointOfEnemyDead( eChaseEnemy.z005001 );

				EmitLifeStream( m_Object, 0.0f, num, limit );
			}
			
			if	( m_Anim )
			{
				m_Anim.SetBool(STATE_DEATH, true);
			}
			
			ExecDead();
		}
		
		/// <summary>
		/// Reacts to a hit before the base class applies it: dead enemies ignore it, non-positive
		/// damage only reaches the base call, an avt already at or below zero makes the hit fatal,
		/// and otherwise the damage animation plays. avt is read before base.ExecDamage runs, so
		/// the check sees the value left by earlier hits; flag 0 adds the hit sound.
		/// </summary>
		protected override void ExecDamage( long damageValue, int flag )
		{
 			if	( m_State == cChaseEnemy.eAIState.AI_STATE_DEAD ){	return;	}
			if	( damageValue <= 0 )
			{
			}
			else	if	( avt <= 0 )
			{
				avt		=	0;

				if	( flag == 0 )
				{
					m_Beh.PlayAudio(	m_Beh.SE_SWORD_HIT, null );
				}

				// The state is set to dead before SetDead so that CheckDead and later hits stop
				// acting on this enemy.
				m_State	=	eAIState.AI_STATE_DEAD;
				m_Eai	=	cChaseEnemy014.eEAI.EAI_DEAD;
				
				SetFadeIn(	false );
				SetDead( cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON );
				
				m_Anim.SetBool(STATE_DEATH, true);

				DestroyLockOn();
			}
			else
			{
				if	( flag == 0 )
				{
					m_Beh.PlayAudio(	m_Beh.SE_SWORD_HIT, null );
				}
				
				m_Anim.SetBool(STATE_DAMAGE, true);
			}
			
			base.ExecDamage( damageValue, flag );
		}
		
		/// <summary>
		/// Kills the enemy when a fence hit reported by the map belongs to it or when
		/// checkThroughGimmicks reports true. It acts only while the object exists and m_State is
		/// AI_STATE_RUN, so repeated calls after death or detonation do nothing.
		/// </summary>
		private void CheckDead()
		{
			if	( m_MakeMap == null ){	return;	}
			if	( m_Object == null || m_State != eAIState.AI_STATE_RUN )	{	return;	}

			ArrayList	fence		=	m_MakeMap.GetEnemyFenceHit();
			
			if	( fence.Count != 0 )
			{
				for	(	int i = 0; i < fence.Count; i++	)
				{
					GameObject		hit_fence 	= fence[i] as GameObject;
					cChaseCollision	fence_data	= hit_fence.GetComponentInChildren<cChaseCollision>();

					if( fence_data != null)
					{
						if( IsChild( hit_fence ) )
						{
							setDeadByGimmick();
							
							// The matched entry is removed from the returned list, and the search
							// stops at the first match.
							fence.RemoveAt( i );
							return;
						}
					}
				}
			}

			if	( checkThroughGimmicks() )
			{
				setDeadByGimmick();
			}
		}

		/// <summary>
		/// Death by fence or gimmick: the cause is HIT_TO_FENCE, so SetDead shows the knock-hit
		/// effect and skips the particle emission; avt is zeroed afterwards.
		/// </summary>
		private void	setDeadByGimmick()
		{
			m_Beh.PlayAudio(	m_Beh.SE_SWORD_HIT, null );

			m_State	=	eAIState.AI_STATE_DEAD;
			m_Eai	=	cChaseEnemy014.eEAI.EAI_DEAD;

			SetDead( cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE );

			DestroyLockOn();
			
			avt		=	0;
		}
		
		/// <summary>
		/// One frame of the eEAI state machine. It handles a vanished floor, reads m_X and m_Z back
		/// from the collision body so the states see where physics moved the enemy, computes the
		/// swing, then runs the current state, which sets the next direction through m_Move2D.
		/// Timers live in avs: a state counts it down with Time.deltaTime and changes state on the
		/// frame it drops below zero.
		/// </summary>
		void UpdateA( float px, float pz )
		{
			UpdateLockOn();

			float					deltaTime	=	Time.deltaTime;
			// deltaTime2 from GetDeltaTime drives only the death fade and the fall.
			float					deltaTime2	=	GetDeltaTime();
			m_lapTime += deltaTime;

			{
				if	( m_State != cChaseEnemy.eAIState.AI_STATE_FALL && m_State != cChaseEnemy.eAIState.AI_STATE_KILL )
				{
					// Losing the floor during an APPEAR state removes the enemy quietly; later
					// states instead drop collision and switch to EAI_FALL.
					if	( m_MakeMap.ExistFloor(m_Z) == false )
					{
						if	( m_Eai == eEAI.EAI_01_APPEAR || m_Eai == eEAI.EAI_02_APPEAR || m_Eai == eEAI.EAI_03_APPEAR || m_Eai == eEAI.EAI_05_APPEAR ||
							  m_Eai == eEAI.EAI_04_APPEAR )
						{
							m_Object.SetActive( false );
							m_State			=	eAIState.AI_STATE_KILL;
							m_Eai			=	eEAI.EAI_NONE;
						}
						else
						{
							SetCollision2D( false );
							m_Move2D.SetDirection( 0.0f, -1.0f );
							m_Eai			=	eEAI.EAI_FALL;
							m_Drop		=	0.25f;
						}
					}
				}
				
				float	laneSize	=	m_MakeMap.GetLaneSize();
				float	scaleY		=	m_MakeMap.GetCollision2DScaleY();

				m_X		=	m_Collision2D.transform.position.x/laneSize;
				m_Z		=	m_Collision2D.transform.position.y/scaleY;
				
				// The clamp keeps m_Z at or above POS_Z_LIMIT before any state compares it.
				if	( m_Z < POS_Z_LIMIT )	m_Z	=	POS_Z_LIMIT;
			}

			float				swing	=	0.0f;
			
			// The swing is the cosine of a phase wrapped into [0, π), so it sweeps from
			// +m_SwingSize to -m_SwingSize and then restarts at +m_SwingSize; the kind 02 states
			// use it as the X direction.
			if	( m_SwingSize != 0.0f )
			{
				m_SwingTime	+=	deltaTime;
				
				float			addpos	=	m_SwingTime*m_SwingTimeScale;
			
				addpos	=	Mathf.Repeat( addpos, Mathf.PI );
				
				swing	=	Mathf.Cos(addpos)*m_SwingSize;
			}
			
			switch	( m_Eai )
			{
			  case	eEAI.EAI_NONE:
			  	break;
			  	
			  // The dead enemy drifts at DEAD_MOVE_SPD while m_Alpha falls by 0.02 × deltaTime2
			  // per update; once clamped to zero it is hidden and handed to EAI_KILL.
			  case	eEAI.EAI_DEAD:
			  	
				m_Move2D.SetDirectionY(	DEAD_MOVE_SPD );
			  	
			  	m_Alpha	-=	0.02f*deltaTime2;
			  	
			  	if	( m_Alpha < 0.0f )
			  	{
			  		m_Alpha = 0.0f;
			  	}
			  	
			  	if	( m_Alpha == 0.0f )
			  	{
			  		m_Object.SetActive(false);
			  		m_State	=	cChaseEnemy.eAIState.AI_STATE_KILL;
			  		m_Eai	=	cChaseEnemy014.eEAI.EAI_KILL;
			  	}
				
				break;

			  // Kind 01 starts here: it stands still, fades in with an effect, enables collision
			  // and waits m_WaitTime1 in EAI_01_RUN1.
			  case	eEAI.EAI_01_APPEAR:
			  	
			  	m_Xadd	=	0.0f;
			  	
			  	avs			=	m_WaitTime1;
			  	
				m_Eai		=	eEAI.EAI_01_RUN1;
				SetFadeIn(	true );
				m_Move2D.SetDirection( 0.0f, 0.0f );
				
				{
					GameObject	effect	=	GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
					effect.transform.parent		=	m_Object.transform;
				}

				SetCollision2D(	true );
				
				CheckDead();

				break;
				
			  case	eEAI.EAI_01_RUN1:
			  	
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  	
				if	( avs > 0.0f )
				{
					avs	-=	deltaTime;
					
					// When the first wait ends, the bomb stops wall attacks, ignores freeze and
					// suction, starts ATTACK004 and spawns the destruct effects sized by
					// m_BombScale.
					if	( avs < 0.0f ){
						m_WallAttackLimit =	0.0f;
						FreezeCancel = true;
						SuctionCancel = true;
						avs	=	m_WaitTime2;
						m_Anim.SetBool( STATE_ATTACK004, true );
						m_Eai		=	eEAI.EAI_01_RUN2;
					
						m_Destruct_00	=	GameObject.Instantiate( m_Destruct_00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
						m_Destruct_00.transform.parent		=	m_Object.transform;
						m_Destruct_00.transform.localScale	=	Vector3.one*m_BombScale;
						m_Destruct_00.transform.localPosition = new Vector3( 0.0f, ATK01_POS_Y, 0.0f );
					
						if	( m_ScaleObj != null )
						{
							m_Destruct_01	=	GameObject.Instantiate( m_Destruct_01Org, m_ScaleObj.transform.position, m_ScaleObj.transform.rotation ) as GameObject;
							m_Destruct_01.transform.parent		=	m_ScaleObj.transform;
							
							// The last transform named "Hips" in the hierarchy gets an
							// mbChasePostST, whose m_Scale EAI_01_RUN2 grows.
							Transform[]	hips				=	m_Object.GetComponentsInChildren<Transform>();
							foreach( Transform hip2 in hips )
							{
								if( hip2.name == "Hips" )
								{
									m_HipsObj		=	hip2.gameObject;
								}
							}

							if	( m_HipsObj != null )
							{
								m_HipsObj.AddComponent<mbChasePostST>();
							}
						}
						
						m_Beh.PlayAudio(	m_Beh.SE_SWELL, null );
						m_Beh.PlayAudio(	m_Beh.SE_CHARGE, null );
					}
				}
				
				CheckDead();

			  	break;
			  	
			  case	eEAI.EAI_01_RUN2:
			  	
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  	
				if	( avs > 0.0f )
				{
					avs	-=	deltaTime;

					if	( m_HipsObj != null )
					{
						mbChasePostST	ps	=	m_HipsObj.GetComponent<mbChasePostST>();
						
						// m_Scale rises by 2 over the second wait and stops at 3; with m_WaitTime2
						// 0.5 the rate is 4 per second.
						float	scale	=	ps.m_Scale + deltaTime*2/m_WaitTime2;
						
						if	( scale > 3.0f )
						{
							scale	=	3.0f;
						}
						
						ps.m_Scale		=	scale;
					}
					
					// At the end of the swell the destruct effect is told to fade and a 0.01 s
					// fuse begins.
					if	( avs < 0.0f ){
						avs	=	0.01f;
						m_Eai	=	eEAI.EAI_01_BOMB;
						m_Running = true;
						m_Anim.SetBool( STATE_ATTACK004, false );
						Eff_EnemyEffFade[]	efs = m_Destruct_00.GetComponentsInChildren<Eff_EnemyEffFade>();

						foreach	( Eff_EnemyEffFade ef in efs )
						{
							ef.m_EffStop = true;
						}
					}
				}
				
				CheckDead();

			  	break;
			  	
			  case	eEAI.EAI_01_BOMB:
			  	
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  
			  	if	( avs > 0.0f )
				  {
					avs	-=	deltaTime;
				
					if	( avs < 0.0f ){
				
						
						// Detonation fires a cChaseBulletE0142 at the hips height relative to the
						// object, sized by m_BombScale; it reads m_HipsObj, which EAI_01_RUN1 sets
						// only when the scale child was found.
						m_Beh.PlayAudio(	m_Beh.SE_EXPLOSION, null );
						
						cChaseBulletE0142			bullet	=	new	cChaseBulletE0142(m_MakeMap.gameObject);
						
						if	( bullet != null )
						{
							bullet.SPEED_DECELERATION	=	ATK01_DECELERATION;
							bullet.BULLET_SCALE			=	m_BombScale;
							
							GameObject	bulletOject	=	bullet.EntryDirect(	m_MakeMap.gameObject.transform, m_X,	(m_HipsObj.transform.position.y-m_Object.transform.position.y),	m_Z );
							if	( bulletOject == null )
							{
								bullet	=	null;
							}
							else
							{
								m_MakeMap.AddBullets(	bullet );
							}
						}


						avs	=	0.1f;							
						// AI_STATE_KILL stops CheckDead from reacting, and EAI_01_BOMB2 waits 0.1
						// s before EAI_KILL removes the object.
						m_State	=	eAIState.AI_STATE_KILL;
						m_Eai	=	eEAI.EAI_01_BOMB2;
					}
					
					CheckDead();
				  }
			  	
			  	break;
			  	
			  case	eEAI.EAI_01_BOMB2:
			  	
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  	if	( avs	>	0.0f )
			  	{
			  	 	avs		-=	deltaTime;
				
					if	( avs < 0.0f )
					{
						m_Eai			=	eEAI.EAI_KILL;
					}
				}
			  	break;
			  	
			  // Kind 02 fades in and moves at ATK02_MOVE_SPD1Y with the swing as X for one second
			  // before it starts watching its Z.
			  case	eEAI.EAI_02_APPEAR:
			  	
			  	m_Xadd 		=	0.0f;
			  	avs			=	1.0f;

			  	SetFadeIn(	true );

				m_Eai		=	eEAI.EAI_02_RUN;
				m_Move2D.SetDirection( swing, ATK02_MOVE_SPD1Y );
				
				{
					GameObject	effect	=	GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
					effect.transform.parent		=	m_Object.transform;
				}

				break;
				
			  case	eEAI.EAI_02_RUN:
			  
			  	m_Move2D.SetDirection( swing, ATK02_MOVE_SPD1Y );
			  
				if	( avs > 0.0f )
				{
					avs	-=	deltaTime;
					
					if	( avs < 0.0f ){
					
						avs		=	0.0f;
						m_Eai	=	eEAI.EAI_02_DECELE1;
						
						m_Running = true;	// アニメステートの停止
					}
				}
				
				CheckDead();
				
				break;
				
			  case	eEAI.EAI_02_DECELE1:
			  
			  	m_Move2D.SetDirection( swing, ATK02_MOVE_SPD1Y );
			    
			    // Once m_Z is below ATK02_POS_Z1 it starts ATTACK004, attaches the magic-aria
			    // effect and arms the ATK02_FIRE_TIME countdown.
			    if	( m_Z < ATK02_POS_Z1 )
				{
					m_Anim.SetBool( STATE_ATTACK004, true );	// アニメステートの停止
					m_Eai	=	eEAI.EAI_02_DECELE2;

					m_AriaObj		=	(GameObject)GameObject.Instantiate( m_Aria_00Org, m_Object.transform.position, m_Object.transform.rotation );
					m_AriaObj.transform.parent		=	m_Object.transform;
					
					avs = ATK02_FIRE_TIME;
				}
				
				CheckDead();
				
			  	break;
			  	
			  case	eEAI.EAI_02_DECELE2:
			  
			  	m_Move2D.SetDirection( swing, ATK02_MOVE_SPD1Y );
			  
				if	( avs	>	0.0f )
				  {
					avs		-=	deltaTime;
				
					if	( avs < 0.0f )
					{
						avs = 0.0f;
						
						cChaseBulletE0143			bullet	=	new	cChaseBulletE0143(m_MakeMap.gameObject);
						
						if	( bullet != null )
						{
							bullet.SPEED_DECELERATION	=	ATK02_DECELERATION;
							
							Transform				hipsObj	=	null;
							// The bullet starts at the last "Hips" transform's height in the
							// object's local space; without such a bone no bullet is fired, but
							// the state still advances.
							Transform[]	hips				=	m_Object.GetComponentsInChildren<Transform>();
							foreach( Transform hip2 in hips )
							{
								if( hip2.name == "Hips" )
								{
									hipsObj		=	hip2;
								}
							}
							
							if	( hipsObj != null )
							{
								Vector3	point			=	m_Object.transform.InverseTransformPoint( hipsObj.position );
								
								GameObject	bulletOject	=	bullet.EntryDirect(	m_MakeMap.gameObject.transform, m_X, point.y, m_Z );
								if	( bulletOject == null )
								{
									bullet	=	null;
								}
								else
								{
									m_MakeMap.AddBullets(	bullet );
								}
							}
						}
						
						m_Eai		=	eEAI.EAI_02_DECELE3;
					}
				  }
				
				CheckDead();
			  	
			  	break;
			  	
			  case	eEAI.EAI_02_DECELE3:
			  
			  	m_Move2D.SetDirection( swing, ATK02_MOVE_SPD1Y );
			  	
				// Below LOCKON_POS_Z the lock-on is dropped; below ATK02_POS_ZE the enemy hides
				// and EAI_KILL removes it, m_State staying unchanged until then.
				if	( m_Z < LOCKON_POS_Z )
				{
					DestroyLockOn();
				}
			  	
				if	( m_Z < ATK02_POS_ZE )
				{
			  		m_Object.SetActive(false);
					m_Eai	=	eEAI.EAI_KILL;
				}
				
				CheckDead();
				
			  	break;
			  	
			  // Kind 03 fades in with collision off and waits one second in place.
			  case	eEAI.EAI_03_APPEAR:
			  
			  	avs			=	1.0f;
			  	
				SetFadeIn(	true );
					
				m_Eai		=	eEAI.EAI_03_RUN1;
				
				m_Move2D.SetDirection( 0.0f, 0.0f );
				SetCollision2D(	false );
				
				{
					GameObject	effect	=	GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
					effect.transform.parent		=	m_Object.transform;
				}
				
				break;
				
			  case	eEAI.EAI_03_RUN1:
			  
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  
				if	( avs > 0.0f )
				{
					avs	-=	deltaTime;
					
					if	( avs < 0.0f ){
					
						m_IsNear	=	false;
						// avs is set to a large positive value only to keep the timer armed; it
						// counts down only once m_IsNear is set, when m_MoveTime replaces it.
						avs 		=	1000.0f;
					
						m_Eai		=	eEAI.EAI_03_RUN2;
						SetCollision2D(	true );

						m_Beh.PlayAudio(	m_Beh.SE_CHARGE, null );
						
						m_Running = true;	// アニメステートの停止
					}
				}
				
				CheckDead();
				
				break;
				
			  case	eEAI.EAI_03_RUN2:
			  
			  	if(	avs > 0.0f )
				{
					if	( m_IsNear == true )
					{
						float		befAvs	=	avs;
						avs -= deltaTime;
						// The burst effect fires on the one frame avs crosses ATK03_YOKOKU_TIME.
						if	( befAvs > ATK03_YOKOKU_TIME && avs < ATK03_YOKOKU_TIME )
						{
							GameObject	effect	=	GameObject.Instantiate( m_BigBurst_01Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
							effect.transform.parent		=	m_ObjControl.transform;	
						}

						// Growth follows elapsed charge time: with m_MoveTime 2.5 and 1.0 s left,
						// scalePar is 0.6, so scale and height are 60% of the way from the first
						// value to the second; the shadow scales by the ratio to ATK03_SCALE_1.
						float	scalePar	=	Mathf.Clamp01( 1 - avs/m_MoveTime );

						float	scale		=	Mathf.Lerp( ATK03_SCALE_1, ATK03_SCALE_2, scalePar );

						float	scalePosY	=	Mathf.Lerp(ATK03_SCALE_POSY1, ATK03_SCALE_POSY2, scalePar );
					
						if	( m_ScaleObj != null )
						{
							m_ScaleObj.transform.localScale	=	Vector3.one * scale;
							m_ScaleObj.transform.localPosition	=	new Vector3( 0.0f,scalePosY,0.0f );
						}
						
						if	( m_ShadowObj != null )
						{
							m_ShadowObj.transform.localScale = Vector3.one * ( scale/ATK03_SCALE_1 );
						}
					}
					
					float		moveX	=	0.0f;
					float		moveY	=	0.0f;
					
					// X keeps the pursuer within ATK03_OFFSET_ROOM of its target column; with px
					// 0, offset 1 and room 0.2 on the right side it moves only while m_X is
					// outside 0.8 to 1.2.
					if	( m_RightSide == true )
					{
						if	( m_X < px + ATK03_OFFSET_X-ATK03_OFFSET_ROOM )
						{
							moveX	=	ATK03_MOVE_SPD_X;
						}
						else	if	( m_X > px + ATK03_OFFSET_X+ATK03_OFFSET_ROOM )
						{
							moveX	=	-ATK03_MOVE_SPD_X;
						}
					}
					else
					{
						if	( m_X < px - ATK03_OFFSET_X-ATK03_OFFSET_ROOM )
						{
							moveX	=	ATK03_MOVE_SPD_X;
						}
						else	if	( m_X > px - ATK03_OFFSET_X+ATK03_OFFSET_ROOM )
						{
							moveX	=	-ATK03_MOVE_SPD_X;
						}
					}
					
					// Above the player's band it closes in Z, faster once near; on first entering
					// the band it starts ATTACK004, arms the m_MoveTime countdown and spawns the
					// warning loop, and if it drops below the band it moves toward larger Z at
					// ATK03_MOVE_SPD_Z2.
					if	( m_Z > pz+ATK03_OFFSET_ROOM )
					{
						moveY	=	-(m_IsNear == true ? ATK03_MOVE_SPD_Z2 : ATK03_MOVE_SPD_Z1);
					}
					else
					{
						if	( m_IsNear == false )
						{
							m_Anim.SetBool( STATE_ATTACK004, true );	// アニメステートの停止
							
							m_IsNear	=	true;
							
							avs = m_MoveTime;
						
							m_InforLoopObj		=	(GameObject)GameObject.Instantiate( m_InforLoopOrg, m_Object.transform.position, m_Object.transform.rotation );
							m_InforLoopObj.transform.parent = m_ObjControl.transform;
						}
					
						if	( m_Z < pz-ATK03_OFFSET_ROOM )
						{
							moveY	=	ATK03_MOVE_SPD_Z2;
						}
					}
					
					m_Move2D.SetDirection( moveX, moveY );
					
					// When the charge ends, a 0.1 s stop comes before the explosion.
					if	( avs < 0.0f )
					{
						avs	=	0.1f;
						m_Eai	=	eEAI.EAI_03_STOP1;
						m_Anim.SetBool( STATE_ATTACK004, false );	// アニメステートの停止
						
						m_Running = true;	// アニメステートの停止
					}
				}
				
				CheckDead();
				
			  	break;
			  	
			  case	eEAI.EAI_03_STOP1:
			  
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  
				if	( avs > 0.0f )
				{
					avs	-=	deltaTime;
					
					if	( avs < 0.0f ){
						
						// The explosion fires cChaseBulletE0144 from the current position, removes
						// the warning loop, hides the object and sets AI_STATE_KILL before
						// EAI_KILL destroys it.
						m_Beh.PlayAudio(	m_Beh.SE_EXPLOSION, null );
						
						cChaseBulletE0144			bullet	=	new	cChaseBulletE0144(m_MakeMap.gameObject);
						
						if	( bullet != null )
						{
							bullet.SPEED_DECELERATION	=	ATK03_DECELERATION;
							
							GameObject	bulletOject	=	bullet.EntryDirect(	m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );
							if	( bulletOject == null )
							{
								bullet	=	null;
							}
							else
							{
								m_MakeMap.AddBullets(	bullet );
							}
						}

						if	( m_InforLoopObj != null )
						{
							GameObject.Destroy( m_InforLoopObj );
							m_InforLoopObj		=	null;
						}
						avs	=	0.0f;							
			  			m_Object.SetActive(false);
						
						//destroy時にしか生成されない物と一緒にしないように
						m_State	=	eAIState.AI_STATE_KILL;
						m_Eai	=	eEAI.EAI_KILL;
					}
					
					CheckDead();
				}
				
			  	break;
			  	
			  // Kind 05 fades in with collision off, plays its appear sound and waits one second.
			  case	eEAI.EAI_05_APPEAR:
			  
			  	avs			=	1.0f;
			  	
				SetFadeIn(	true );
					
				m_Eai		=	eEAI.EAI_05_RUN1;
				
				m_Move2D.SetDirection( 0.0f, 0.0f );
				SetCollision2D(	false );
				
				m_Beh.PlayAudio(	m_Beh.SE_APPEAR, null );
				
				{
					GameObject	effect	=	GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
					effect.transform.parent		=	m_Object.transform;
				}
				
				break;

			  case	eEAI.EAI_05_RUN1:
			  
			  	m_Move2D.SetDirection( 0.0f, 0.0f );
			  
				if	( avs > 0.0f )
				{
					avs	-=	deltaTime;
					
					// Z follows the boss each frame, and ResetCollision2D overrides the physics
					// position so the enemy moves with the boss.
					m_Z = m_MakeMap.GetBossZ()+m_MakeMap.GetBoss().m_Z+ATK05_POS_Z0;
					ResetCollision2D();

					// After the intro, collision is enabled and the ATK05_WAIT_TIME delay starts.
					if	( avs < 0.0f ){
					
						avs			=	ATK05_WAIT_TIME;
					
						m_Eai		=	eEAI.EAI_05_RUN2;
						SetCollision2D(	true );
						
						m_Beh.PlayAudio(	m_Beh.SE_FLY_LOOP, null );
						
						m_Running = true;	// アニメステートの停止
					}
				}
				
				CheckDead();
				
				break;
				
			  case	eEAI.EAI_05_RUN2:
			  
			  	if(	avs > 0.0f )
				{
					avs -= deltaTime;
					
					m_Z = m_MakeMap.GetBossZ()+m_MakeMap.GetBoss().m_Z+ATK05_POS_Z0;
					ResetCollision2D();

					if	( avs < 0.0f )
					{
						// The attack starts ATTACK003 and a countdown of ATK05_KILL_TIME.
						m_Anim.SetBool( STATE_ATTACK003, true );
						avs	=	ATK05_KILL_TIME;
						m_Eai	=	eEAI.EAI_05_STOP1;
					}
				}
				
				CheckDead();
				
			  	break;
			  	
			  case	eEAI.EAI_05_STOP1:
			  
				if	( avs > 0.0f )
				{
					float		befAvs	=	avs;
				
					avs	-=	deltaTime;
					
					m_Z = m_MakeMap.GetBossZ()+m_MakeMap.GetBoss().m_Z+ATK05_POS_Z0;
					ResetCollision2D();

					// Each timed event fires on the frame avs crosses its threshold, so it happens
					// once per attack.
					if	( befAvs > ATK05_EF_TIME && avs < ATK05_EF_TIME )
					{
						GameObject	effect	=	GameObject.Instantiate( m_BigBurst_01Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
						effect.transform.parent		=	m_ObjControl.transform;	
					}

					if	( befAvs > ATK05_SE_TIME && avs < ATK05_SE_TIME )
					{
					}
					
					// The bullet is a cChaseBulletE0145 fired from the current position with
					// ATK05_DECELERATION.
					if	( befAvs > ATK05_BOMB_TIME && avs < ATK05_BOMB_TIME )
					{
						cChaseBulletE0145			bullet	=	new	cChaseBulletE0145(m_MakeMap.gameObject);
						
						if	( bullet != null )
						{
							bullet.SPEED_DECELERATION	=	ATK05_DECELERATION;
							
							GameObject	bulletOject	=	bullet.EntryDirect(	m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );
							if	( bulletOject == null )
							{
								bullet	=	null;
							}
							else
							{
								m_MakeMap.AddBullets(	bullet );
							}
						}
					}
					
					// When the countdown ends the enemy goes straight to EAI_KILL, without the
					// death fade.
					if	( avs < 0.0f )
					{
						if	( m_InforLoopObj != null )
						{
							GameObject.Destroy( m_InforLoopObj );
							m_InforLoopObj		=	null;
						}

						avs	=	0.0f;							
						m_State	=	eAIState.AI_STATE_KILL;
						m_Eai	=	eEAI.EAI_KILL;
					}
					
					CheckDead();
				}
			  	break;
			  	
			  // Final cleanup: removes the lock-on, destroys the object, clears the object
			  // references and collision, and returns both state fields to NONE.
			  case	eEAI.EAI_KILL:
			  	SeSuccession();
			  	DestroyLockOn();
			  	m_Object.SetActive(false);
				GameObject.Destroy( m_Object );
				m_Object	=	null;
				m_ObjControl	=	null;
				DestroyCollision();
				m_State		=	eAIState.AI_STATE_NONE;
			  	m_Eai		=	eEAI.EAI_NONE;
			  	break;

			  case	eEAI.EAI_FALL:
			  
			  
				// Falling lowers m_Y by m_Drop × deltaTime2, and the enemy is removed once m_Z is
				// below -5.
				m_Y	-=	m_Drop * deltaTime2;
				
				if	( m_Z < -5.0f )
				{
			  		m_Object.SetActive(false);
					m_State	=	cChaseEnemy.eAIState.AI_STATE_KILL;
					m_Eai	=	cChaseEnemy014.eEAI.EAI_KILL;
				}
				break;
			}
		}
		
		/// <summary>
		/// Per-frame entry: runs the base update and a death check, then waits out m_AppearWait,
		/// which counts down only while the race is running, before showing the renderers. It stops
		/// if UpdateAge returns true and sends every pattern type to UpdateA.
		/// </summary>
		public	override	void	UpdateEnemy( float px, float pz )
		{
			base.UpdateEnemy(	px, pz );
			CheckDead();

			if	( m_AppearWait	>	0.0f )
			{
				if	( m_MakeMap.IsRaceStatRace() )
				{
					m_AppearWait	-=	Time.deltaTime;
				}
				
				if	( m_AppearWait	<	0.0f )
				{
					m_AppearWait	=	0.0f;

					SetRenderer(	true );
				}
				else
				{
					return;
				}
			}

			if	( UpdateAge() )	return;

			switch	( m_Type )
			{
			  case	eAIType.AI_NONE:
			  	break;
			  	
			  case	eAIType.AI_PATTERN1:
			  case	eAIType.AI_PATTERN2:
			  case	eAIType.AI_PATTERN3:
			  case	eAIType.AI_PATTERN4:

				UpdateA( px, pz );
			  	break;
			}
		}
	}
}
