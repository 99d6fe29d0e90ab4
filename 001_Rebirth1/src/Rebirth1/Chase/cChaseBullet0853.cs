/*
 * Drives a falling hazard from a boss attack. EntryDirect spawns it from a prefab template that
 * every instance shares. UpdateEnemy then runs it each frame through a start delay (APPEAR) and a
 * falling phase (ACCEL1), which ends by destroying the object. While falling, it watches a child
 * collision object named "bomb" to detect landing, lowers the boss behaviour's shared DistanceMin
 * toward the player's distance from that child, and may roll a Freeze ailment. EntryDirect returns
 * null when the template is not loaded, as after unload.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	/// <summary>
	/// Falling hazard: waits out a start delay, then falls; while falling it records the player's
	/// nearest distance to its hit area and may apply a timed Freeze ailment.
	/// </summary>
	public class cChaseBullet0853 : cChaseEnemy 
	{
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		private		const		float		WALL_LIMIT						= 2.7f;
		private		const		float		DEFAULT_LIFE					= 6;
		private		const		float		FALL_LIFE						= 1;
		private		const		float		DOSIN_WAIT						= 0.6f;


		/// <summary>
		/// Prefab template shared by all instances; each spawn clones it. It is static, so unload
		/// clears it for every instance at once.
		/// </summary>
		private static GameObject	m_Eff_00Org										;					//	­³ïŠÛÐÆÐãïïZb
		/// <summary>
		/// Guards preload so the template loads once; unload resets it so the next preload loads
		/// again.
		/// </summary>
		private static bool			m_Loaded										;					//	[hÏÝ


		//==============================================

		//==============================================
		//--------------------------------------------------------------
		//	î{IuWFNg (Public) 
		//--------------------------------------------------------------
		public 		bool		m_Wait					;				//	Sñâ§I¹_
		public		float		COLLISION_SCALE			=1;				//	»èÍÍ{Æ³	
		public		float		COLLISION_RADIUS		=0.5f;				//	»èÍÍ¼a	
		/// <summary>
		/// SHADOW_SIZE_A and SHADOW_SIZE_B are copied onto the effect component in EntryDirect, so
		/// changing them afterward does not affect a hazard already spawned.
		/// </summary>
		public		float		SHADOW_SIZE_A			=0.1f;				//	e©çã¸l
		public		float		SHADOW_SIZE_B			=8;					//	eâÁæ

		/// <summary>
		/// Set from EntryDirect's fallSpeed and used twice: as the effect's play rate (1/fallSpeed)
		/// and to lengthen the fall phase by 1/fallSpeed seconds, so fallSpeed must be non-zero.
		/// </summary>
		private		float		m_FallSpeed				= 1;				//	¶ê
		

		//--------------------------------------------------------------
		//	îà (Private) 
		//--------------------------------------------------------------
		private 	float		m_time1					;				//	Ézp^C}[
		private		cBoss085Behaviour m_Beh				;				//	{XU®ìÆü{

		GameObject  m_AnimObj;                                           // {bChAj
		/// <summary>
		/// Child collision object named "bomb": its height against the root marks landing, and the
		/// player's distance is measured to it. When no such child exists it stays null, and the
		/// fall phase only counts down and rolls the ailment.
		/// </summary>
		GameObject m_Bomb;                                               // Ì«óU»èL[I[uWFNg
		/// <summary>
		/// Set once the hazard has landed or KillSoon has skipped its fall; after that the landing
		/// check and distance tracking stop.
		/// </summary>
		bool m_FallDone;                                                 //	¨Fleri

		//==============================================
		//	mJR}h
		//==============================================
		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBullet0853(GameObject obj) : base(obj)
		{
			// The first construction loads the template; later ones find m_Loaded set and skip the
			// load.
			preload();	//	åãâÔ

		}

		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss022_Type001/";
		/// <summary>
		/// Loads the template on the first call; later calls do nothing until unload resets
		/// m_Loaded. If the load yields null, m_Loaded is still set, so EntryDirect returns null
		/// until unload and preload run again.
		/// </summary>
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			} else {
				m_Eff_00Org		= Sys.cResources.Load( EFFPATH+ "Eff_Boss022_Type001_IceFall_00.prefab",typeof(GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		
		//***************************************************************
		/// <summary>
		//	Á­ 
		/// </summary>	
		//***************************************************************
		public static void unload(){
			//	åãà{
			m_Eff_00Org		= null;
			m_Loaded		= false;
		}

		//***************************************************************
		/// <summary> 
		//	fXgN^
		/// </summary>	
		//***************************************************************
		~cChaseBullet0853()
		{
			//	î{àÌÛur (½à·é±Æ­ÁÅ·)
		}
		
		//***************************************************************
		/// <summary>
		//	o»i¼Ågæøµ ->svu 
		/// </summary>	
		//***************************************************************
		public GameObject EntryDirect( Transform parent,float x, float y,float z, float fallSpeed, float startTime)
		{
			// Returns null without spawning when the template is missing, for example after
			// unload.
			if(m_Eff_00Org == null) {
				return null;
			}
			//------------------------------------------------------
			//	Î¹
			//------------------------------------------------------
			m_Object = GameObject.Instantiate(
							m_Eff_00Org, 
							m_Eff_00Org.transform.position , 															// ¶W
							m_Eff_00Org.transform.rotation									// p¨
				) as GameObject;
			m_Object.transform.parent		= parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			//------------------------------------------------------
			//	Bullet}l[W[²Æès¢
			//------------------------------------------------------
			GetObjControl ();
			//------------------------------------------------------
			//	ResorceÛur
			//------------------------------------------------------
			cChaseAttackInfo chaseAtkInfo = m_Object.AddComponent<cChaseAttackInfo> ();
			chaseAtkInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
            // The stage parameter is cast to int before it is stored, so a fractional value such
            // as 2.7 becomes 2.
            chaseAtkInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);

            //------------------------------------------------------
            //	Û¹pVF[_p°Ï
            //------------------------------------------------------
            Eff_Boss022_Type001_IceFall stuff	= m_Object.GetComponentInChildren<Eff_Boss022_Type001_IceFall>();
			if(stuff != null) {
				// The effect plays at the inverse of the fall speed, for example fallSpeed 2 gives
				// playSpeed 0.5. startTime becomes the effect's own start delay, the same value
				// the APPEAR countdown uses below.
				stuff.m_playSpeed = 1.0f /fallSpeed;
				stuff.m_EffAutoStartTime = startTime;
				stuff.m_shadowSizeA = SHADOW_SIZE_A;
				stuff.m_shadowSizeB = SHADOW_SIZE_B;
			}

			//------------------------------------------------------
			//	»èíÆÌ
			//------------------------------------------------------
			cChaseCollision[] cols		= m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach(cChaseCollision col in cols) {
				// Takes the first child collision whose object is named "bomb"; any later matches
				// are ignored.
				if(col.gameObject.name == "bomb") {
					m_Bomb	= col.gameObject;
					break;
				}
			}
			
            // The cast throws InvalidCastException if the boss behaviour is of another type. The
            // result supplies the sounds, BulletNum, DistanceMin and the ailment values.
            m_Beh	= (cBoss085Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.PlayAudio( m_Beh.SE_ROCK_MAKE,m_Object );

			m_State = eAIState.AI_STATE_APPEAR;
			m_FallSpeed = fallSpeed;
			// avs is the timer for both phases: here it holds the start delay, and later the fall
			// lifetime.
			avs = startTime;							//	J­ÜÅÌÔ(Si)
			// Each spawn raises the boss's bullet count; it is lowered on landing, or by KillSoon
			// before the fall, so one that despawns while falling leaves its count in place.
			m_Beh.BulletNum ++;
			m_FallDone = false;

			return m_Object;
		}
		//***************************************************************
		//  îØèú 
		//***************************************************************
		public override void UpdateEnemy(float px, float pz)
		{
			//------------------------------------------------------
			//------------------------------------------------------
			//	Qbg½è»èÖ
			//------------------------------------------------------
			float	delta   = Time.deltaTime;

			//------------------------------------------------------
			//	çæi¿º·¹
			//	éñýIÉZbgµÄIÈªçauføÉZbg·é
			//------------------------------------------------------
			switch ( m_State ) {

				// Waits out the start delay. When it runs out, the timer is reloaded with the fall
				// lifetime and the falling sound plays.
				case eAIState.AI_STATE_APPEAR:
				{
					// A startTime of zero counts down on the first update; one below zero
					// never does, so the hazard stays in APPEAR.
					if(avs >= 0 ) {
						avs -= delta;
						if( avs < 0 ) {
							// The fall lifetime is DEFAULT_LIFE plus 1/fallSpeed seconds:
							// fallSpeed 1 gives 7 seconds and fallSpeed 0.5 gives 8.
							avs = (DEFAULT_LIFE + 1/m_FallSpeed);	//	9b
							m_State = eAIState.AI_STATE_ACCEL1;
							m_Beh.PlayAudio( m_Beh.SE_ROCK_FALL,m_Object );
						}
					}
				}
				break;

				case eAIState.AI_STATE_ACCEL1:
				{
					if(avs > 0 ) {
						avs -= delta;
						//------------------------------------------------------
						//	U»è
						//------------------------------------------------------
						if(m_Bomb != null) {
							//------------------------------------------------------
							//	Ì«ó
							//------------------------------------------------------
							if( !m_FallDone ) {
								// Landing means the bomb child sits more than one unit below the
								// root, for example root at y 5.0 and bomb at 3.9. It then gives
								// back the BulletNum raised at spawn, plays the hit sound and sets
								// BossCamera to DOSIN_WAIT.
								if( (m_Object.transform.position.y - 1) > (m_Bomb.transform.position.y) ) {
									m_Beh.BulletNum --;
									m_FallDone = true;
									m_Beh.PlayAudio( m_Beh.SE_ROCK_HIT,m_Object );	//	Õ¶éÙ
									
									m_MakeMap.BossCamera = DOSIN_WAIT;
								}
							}

							//------------------------------------------------------
							//	_[W
							//------------------------------------------------------
							if( m_FallDone==false && m_MakeMap.PlayerInvincible==false ) {
							
								// Distance is only tracked before landing and while the player is
								// not invincible. DistanceMin lives on the boss behaviour, so it
								// keeps the smallest distance any bullet writing to it has seen.
								// While it is zero, no update happens.
								if( m_Beh.DistanceMin > 0 ) {									//	@=0ÍàeÅÉðÓ¶éÌÅÜß¿
									//------------------------------------------------------
									//	Ü¶éÊ
									//------------------------------------------------------
									float wallToPlayer			= cChaseCollision.GetDistance( m_Bomb ,m_MakeMap.GetPlayer().transform.position );
									if( m_Beh.DistanceMin > wallToPlayer ) {
										m_Beh.DistanceMin = wallToPlayer;
									}
								}
							}
							//------------------------------------------------------
							//	Ü¢
							//------------------------------------------------------
							if(m_MakeMap.DamageCameraCount > 0 && m_Beh.DistanceMin > 0) {
								// Rate and damage are read from the ATK_C ailment values and
								// always use the Freeze element; the roll is a percentage from 0 to
								// 100.
								float		illMark	= cChaseAttackInfo.GetPlayerIllRate( m_Beh.ATK_C_SLIP_RATE,GameEnum.Element.Freeze );
								// The block below zeroes DistanceMin whenever DamageCameraCount is
								// positive, so this roll runs at most once until DistanceMin is
								// positive again.
								float		val	= Random.Range(0f,100f);
								
								// Example: an ill rate of 30 succeeds on rolls below 30, about
								// three times in ten. A success sets the Freeze ailment's time,
								// interval and damage together.
								if(val < illMark) {
									cChasePlayer.SetIllTime(	(int)GameEnum.Element.Freeze 
														  ,		m_Beh.ATK_C_SLIP_TIME				);

									cChasePlayer.SetIllInterval((int)GameEnum.Element.Freeze 
														  ,		m_Beh.ATK_C_SLIP_INTERVAL			);

									float	damage		= cChaseAttackInfo.GetPlayerIllDamage( (long)m_Beh.ATK_C_SLIP_DAMAGE,GameEnum.Element.Freeze );
									cChasePlayer.SetIllDamage(	(int)GameEnum.Element.Freeze 
														,	damage												);
								}
							}
							//------------------------------------------------------
							//	_[WÅ§wK¸I¢
							//------------------------------------------------------
							if(m_MakeMap.DamageCameraCount>0 || m_MakeMap.BarrierWaitCount>0) {
								// Zeroing DistanceMin on damage or barrier wait stops both the
								// tracking and the ailment roll for this bullet and for any other
								// reading the same boss behaviour.
								m_Beh.DistanceMin = 0;
							}
						}

						// At the end of the fall lifetime the object is destroyed and its
						// references are dropped. State NONE matches no case, so later updates do
						// nothing.
						if(avs < 0 ) {
							avs = 0;
							//	¥ÁÄÆ­^]³¹é
							GameObject.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					
				}
				break;
					
			}
		
		}

		/// <summary>
		/// Ends the hazard on the next update whose delta exceeds 0.001 seconds. From APPEAR it
		/// skips the start delay and the fall, gives back BulletNum and marks the fall done, so no
		/// landing, hit sound or distance work runs. From ACCEL1 it only shortens the remaining
		/// lifetime.
		/// </summary>
		public void KillSoon() {
			avs = 0.001f;
			if( m_State == eAIState.AI_STATE_APPEAR ) {
				m_State = eAIState.AI_STATE_ACCEL1;
				m_Beh.BulletNum --;
				m_FallDone = true;
			}
		}

	}
}
