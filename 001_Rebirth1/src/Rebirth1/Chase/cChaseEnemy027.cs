/*
 * Defines chase enemy type 27. Its prefabs are loaded once into static fields, and EntryEnemy
 * spawns an instance from a map-supplied parameter array, passing the motion tuning to the
 * attached mbChaseEnemy027 behaviour. Each frame, UpdateEnemy runs the base update, checks for
 * fence and gimmick deaths, starts a fade when the race is closing, and waits out the appear
 * delay. It then runs UpdateA and copies the behaviour's X, Y and Z back. Weapon and gimmick
 * deaths both end in SetDead, which turns off collision, spawns effects and plays a death
 * animation. unload clears the statics so the next preload reloads them.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using System.Collections;
    using Rebirth1.Sys;

	public class cChaseEnemy027 : cChaseEnemy
	{
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_002/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		
		private string		BODY_ROOT = "mdl_all";
		private mbChaseEnemy027	m_Beh;
		
		/// <summary>
		/// Shared by every instance, so the prefabs load only once per preload/unload cycle.
		/// </summary>
		static private bool m_Loaded = false;
		
		static private GameObject	m_EnemyOrg;
		static private GameObject	m_HitEffect02Org;
		static private GameObject	m_OutEffect00Org;
		
		public	GameObject	m_ScaleObj;
		
		//////////////////////////////////////////////////////////
		private Animator	m_Anim;
		/// <summary>
		/// Fall rate, set to 0.25 when the floor disappears. While falling, it is subtracted from
		/// m_Y scaled by frame time.
		/// </summary>
		private float		m_Drop;
		/// <summary>
		/// Read live from the behaviour, so it is only valid after EntryEnemy has assigned m_Beh.
		/// </summary>
		private float POS_Z_LIMIT
		{
			get{return m_Beh.POS_Z_LIMIT;}
		}
		/// <summary>
		/// Set by setFadeOut so the closing fade is configured only once.
		/// </summary>
		private bool m_fadedOut;
		
		public cChaseEnemy027( GameObject obj ) : base(obj)
		{
			preload();
			
			m_Anim = null;
			m_EnemyId = 27;
			IllSize = 1;
		}
		
		/// <summary>
		/// Loads the enemy prefab, the knock-hit effect and the fade-out effect, then the
		/// behaviour's own assets. It does nothing if they are already loaded.
		/// </summary>
		public static void preload()
		{
			if( !m_Loaded ) {
				string path = "Assets/ABResources/Chase/";
				
				m_EnemyOrg 			= cResources.Load( path + "Enemy/enemy027.prefab" ) as GameObject;
				m_HitEffect02Org 	= cResources.Load( path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab" ) as GameObject;
				m_OutEffect00Org 	= cResources.Load( path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab" ) as GameObject;

				mbChaseEnemy027.preload();
				
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Drops the static prefab references and clears the flag so the next preload loads again.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg			= null;
			m_HitEffect02Org	= null;
			m_OutEffect00Org	= null;

			mbChaseEnemy027.unload();
			
			m_Loaded = false;
		}
		
		~cChaseEnemy027()
		{
		}
		
		//////////////////////////////////////////////////////////
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
		{
			if( m_MakeMap == null ) {
				return null;
			}
			
			// Spawning is refused unless the map has a floor at 10.0, and a null return means
			// nothing was created.
			if( !m_MakeMap.ExistFloor( 10.0f ) ) {
				return null;
			}

			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_027_DEFENSE);
			m_IsGroup = 			group;
			// Fallback X, used only by kinds the switch below does not override.
			m_X =					( ( (float)posX ) - 2.0f );
			m_Z =					0.0f;
			
			m_Object = null;
			
			m_Kind = kind;
			
			m_Object = UnityEngine.Object.Instantiate(
				m_EnemyOrg,
				m_EnemyOrg.transform.position,
				m_EnemyOrg.transform.rotation
			) as GameObject;
			
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy027>();
			
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch( kind ) {
			case cChaseItem.eItemKind.ENEMY_027_01:
				// Map grid to lane units: posX 25 gives (25 - 20) * 0.1 = 0.5, and target[0] = 6
				// puts Z at the player offset + 6 * 0.1 / 0.3 = offset + 2.0.
				m_X = ( posX - 20.0f ) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				
				// target needs at least nine entries: speeds are in tenths, waits in hundredths
				// and the fire angle in halves.
				m_Beh.ATK01_MOVE_SPD1 = target[1] * 0.1f;
				m_Beh.ATK01_WAIT1 = target[2] * 0.01f;
				m_Beh.ATK01_MOVE_SPD2 = target[3] * 0.1f;
				// A zero or negative second wait becomes -1.0 instead of a scaled time.
				m_Beh.ATK01_WAIT2 = target[4] > 0 ? target[4] * 0.01f : -1.0f;
				m_Beh.ATK01_FIRE_DIST = target[5] * 0.1f;
				m_Beh.ATK01_FIRE_ANGLE  = target[6] * 0.5f;
				m_Beh.ATK01_MOVE_SPD3 = target[7] * 0.1f;
				m_Beh.ATK01_FIRE_WAIT = target[8] * 0.01f;

				m_Object.transform.parent = parent;
				m_Object.name = "enemy027_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_027_02:
				m_X = ( posX - 20.0f ) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				
				// Same as kind 01 except the first move speed is negated.
				m_Beh.ATK01_MOVE_SPD1 = -target[1] * 0.1f;
				m_Beh.ATK01_WAIT1 = target[2] * 0.01f;
				m_Beh.ATK01_MOVE_SPD2 = target[3] * 0.1f;
				m_Beh.ATK01_WAIT2 = target[4] > 0 ? target[4] * 0.01f : -1.0f;
				m_Beh.ATK01_FIRE_DIST = target[5] * 0.1f;
				m_Beh.ATK01_FIRE_ANGLE  = target[6] * 0.5f;
				m_Beh.ATK01_MOVE_SPD3 = target[7] * 0.1f;
				m_Beh.ATK01_FIRE_WAIT = target[8] * 0.01f;

				m_Object.transform.parent = parent;
				m_Object.name = "enemy027_02";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
				
			case cChaseItem.eItemKind.ENEMY_027_03:
			case cChaseItem.eItemKind.ENEMY_027_04:
				// Kinds 03 and 04 create the instance and destroy it at once, so the caller gets
				// null.
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				return null;
				
			default:
				break;
			}
			
			if( m_Object )
			{
			    m_Anim = m_Object.GetComponentInChildren<Animator>();
				
				SetEntry( delay, "Hips", 0.6f, 1.0f );
			    m_Rigidbody2D.mass = 1.0f;
				
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				
				// Steps toward the centre: X 0.5 gives -0.5, and X -0.5 gives +0.5.
				m_Xadd = m_X > 0.0f ? -0.5f : +0.5f;
				
				// Lane units are scaled into 2D collision space; UpdateA divides by the same
				// factors to convert back.
				m_Collision2D.transform.position = new Vector3(
					m_X * m_MakeMap.GetLaneSize(),
					m_Z * m_MakeMap.GetCollision2DScaleY(),
				    0.0f
				);
				m_Collision2D.layer = 18;
				
				SetupAlphaShader("dummy", BODY_ROOT);

				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, 16 );
				
				GetObjControl();
				
				// Only direct children are searched and the first match wins; m_ScaleObj keeps its
				// old value if no child is named "scale".
				Transform		scaleTrans = m_ObjControl.transform;
				
				for(int i = 0; i < scaleTrans.childCount; i++) {
					Transform		childTrans = scaleTrans.GetChild(i);

					if( childTrans == null ) {
						continue;
					}
					
					if( childTrans.name == "scale" ) {
						m_ScaleObj = childTrans.gameObject;
						break;
					}
				}

				// Same direct-child search for the shadow object under the root.
				for(int i = 0; i < m_Object.transform.childCount; i++) {
					Transform		childTrans = m_Object.transform.GetChild(i);

					if( childTrans == null ) {
						continue;
					}
					
					if( childTrans.name == "shadow" ) {
						m_ShadowObj = childTrans.gameObject;
						break;
					}
				}

				// Seeds the behaviour with the spawn position, which UpdateEnemy later copies back
				// each frame.
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;

			}
			
			return m_Object;
		}
		
		private void SetDead( cChaseEnemy.eCauseOfDeath deadType )
		{
			SetCollision2D( false );
			
			RemoveCollision();
			
			m_CauseOfDeath = deadType;
			
			// The running sound is stopped once, and m_Running is cleared.
			if( m_Running && m_ObjControl != null ) {
				if( m_ObjControl.audio != null ) {
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );

			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			
			m_Alpha = 1.0f;
			avt = 0;
			
			GameObject		myObj = null;

			// The knock-hit effect is skipped for weapon deaths, but the fade-out effect always
			// spawns. Both are parented to the enemy so they follow it.
			if( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON ) {
				myObj = UnityEngine.Object.Instantiate(
					m_HitEffect02Org,
					m_Object.transform.position,
					m_Object.transform.rotation
				) as GameObject;
				
				myObj.transform.parent = m_Object.transform;
			}
			
			myObj = UnityEngine.Object.Instantiate(
				m_OutEffect00Org,
				m_Object.transform.position,
				m_Object.transform.rotation
			) as GameObject;
			
			myObj.transform.parent = m_Object.transform;

			// Fence deaths emit no life-stream particles and award no score.
			if( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE ) {
				int		particleNum = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_027_PARTICLE );
				float	addScore = Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead(Rebirth1.GM.eChaseEnemy.z010002);
				
				EmitLifeStream( m_Object, 0.0f, particleNum, addScore );
			}
			
			if( m_Anim ) {
				// The death animation's side is chosen by the sign of X: negative X plays the left
				// version.
				m_Beh.SetAnimationParameter( ( m_X < 0.0f ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R ), true );
			}
			
			ExecDead();
		}
		
		protected override void ExecDamage( long damageValue, int flag )
		{
			// Dead enemies ignore damage and skip the base handler. Non-positive damage goes
			// straight to the base handler. When avt is zero or below, the hit kills the enemy;
			// otherwise it plays a damage reaction. A flag of 0 adds the hit sound.
			if( m_State == cChaseEnemy.eAIState.AI_STATE_DEAD ) {
				return;
			}

			if( damageValue <= 0 ) {
				
			} else if( avt <= 0 ) {
				avt = 0;
				
				if( flag == 0 ) {
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
				}
				
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
				
				// Hides the lock-on and collision and reverses the fades before SetDead runs its
				// own teardown.
				SetUniqueFadeIn( false );
				
				SetDead( cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON );
				
				m_Beh.SetAnimationParameter( ( m_X < 0.0f ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R ), true );
				
				DestroyLockOn();
				
			} else {
				
				if( flag == 0 ) {
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
				}

				if( m_Beh.m_DamageMotionEnable ) {
					// A player left of the enemy triggers the right-hand damage motion, and vice
					// versa.
					if( m_MakeMap.GetPlayerX() < m_X ) {
						m_Beh.SetAnimationParameter( m_Beh.STATE_DAMAGE_R, true );
					} else {
						m_Beh.SetAnimationParameter( m_Beh.STATE_DAMAGE_L, true );
					}
				}
			}
			
			base.ExecDamage( damageValue, flag );
		}
		
		//////////////////////////////////////////////////////////
		private void
		CheckDead()
		{
			if( m_MakeMap == null ) {
				return;
			}
			
			// Deaths are detected only while the enemy is in the running state.
			if( m_Object == null || m_State != cChaseEnemy.eAIState.AI_STATE_RUN ) {
				return;
			}
			
			// The first fence hit that has a cChaseCollision and belongs to this enemy kills it
			// and is removed from the map's list.
			ArrayList	ahList = m_MakeMap.GetEnemyFenceHit();
			for( int i = 0; i < ahList.Count; i++ ) {
				GameObject			gimmickObject = ahList[i] as GameObject;
				cChaseCollision		chaseCollision = gimmickObject.GetComponentInChildren<cChaseCollision>();
				if( chaseCollision != null && IsChild( gimmickObject ) ) {
					setDeadByGimmick();
					ahList.RemoveAt( i );
					return;
				}
			}
			
			// If no fence hit matched, the gimmick pass-through check can still kill the enemy.
			if( checkThroughGimmicks() ) {
				setDeadByGimmick();
			}
		}
		
		//////////////////////////////////////////////////////////
		private void
		setDeadByGimmick()
		{
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
			
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			
			SetDead( cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE );
			
			DestroyLockOn();
			
			avt = 0;
		}
		
		//////////////////////////////////////////////////////////
		private void UpdateA( float px, float pz )
		{
			UpdateLockOn();
			
			float	deltaTime = GetDeltaTime();
			
			// Losing the floor under the current Z starts a fall, unless the enemy is already
			// falling or being killed.
			if( m_State != cChaseEnemy.eAIState.AI_STATE_FALL && 
				m_State != cChaseEnemy.eAIState.AI_STATE_KILL && 
				m_MakeMap.ExistFloor( m_Z ) == false ) {
				
				//床が無かった場合転倒
				SetCollision2D( false );
				m_Move2D.SetDirection( 0.0f, -1.0f );
				m_State = cChaseEnemy.eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
			
			float done = m_MakeMap.GetLaneSize();
			float dtwo = m_MakeMap.GetCollision2DScaleY();
			// Converts the collision position back to lane units, then keeps Z no lower than
			// POS_Z_LIMIT.
			m_X = m_Collision2D.transform.position.x / done;
			m_Z = m_Collision2D.transform.position.y / dtwo;
			if( m_Z < POS_Z_LIMIT ) {
				m_Z = POS_Z_LIMIT;
			}
			
			switch ( m_State ) {
			case cChaseEnemy.eAIState.AI_STATE_NONE:
				break;
			case cChaseEnemy.eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			case  cChaseEnemy.eAIState.AI_STATE_KILL:
				// Full teardown, followed by a switch to NONE so it runs only once.
				SeSuccession();
				DestroyLockOn();
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				break;
			case cChaseEnemy.eAIState.AI_STATE_FALL:
				// At rate 0.25 and 0.1 s per frame, m_Y drops by 0.025. Once Z falls below -5, the
				// object is hidden and destroyed on the next pass.
				m_Y -= m_Drop * deltaTime;
			    Move2D.m_Dir = new Vector3( 0.0f, -1.0f, 0.0f );
			    Move2D.m_UseTarget = false;
			    Move2D.SetDirection(0.0f, -1.0f);
			    Move2D.SetSpeed(3.0f);
				if( m_Z < -5.0f ) {
					m_Object.SetActive(false);
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
				}
				break;
			}
		}
		
		//////////////////////////////////////////////////////////
		public override void UpdateEnemy( float px, float pz )
		{
			if( m_MakeMap == null ) {
				return;
			}
			
			base.UpdateEnemy( px, pz );
			
			CheckDead();
			
			if( m_MakeMap.IsRaceStatClosing() ) {
				//レース終了演出開始
				setFadeOut();
			}
			
			// The delay counts down only while racing. While it stays positive, the method returns
			// early and skips both the AI and the position copy-back.
			if( m_AppearWait > 0.0f ) {
				if( m_MakeMap.IsRaceStatRace() ) {
					m_AppearWait -= Time.deltaTime;
				}
				if( m_AppearWait < 0.0f ) {
					m_AppearWait = 0.0f;
					SetRenderer( true );
				} else {
					return;
				}
			}

			// The AI runs while racing unfrozen, and also whenever avt is 0.
			if( ( m_MakeMap.IsRaceStatRace() && Freezed == false ) ||
				avt == 0 ) {
				//レース中か、クラッシュ時であれば
			
				switch( m_Type ) {
				case cChaseEnemy.eAIType.AI_NONE:
					break;
				case cChaseEnemy.eAIType.AI_PATTERN1:
			    case cChaseEnemy.eAIType.AI_PATTERN2:
			    case cChaseEnemy.eAIType.AI_PATTERN3:
			    case cChaseEnemy.eAIType.AI_PATTERN4:
			        UpdateA(px, pz);
			        break;
				}
				
			}
			
			// The behaviour owns the final position every frame, overriding whatever UpdateA
			// derived.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}
		
		private void
		setFadeOut()
		{
			if( m_fadedOut || m_Object == null ) {
				return;
			}
			
			m_fadedOut = true;  //多重処理防止
			
			Eff_EnemyFade2[]	fade2;
			
			fade2 = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			
			foreach( Eff_EnemyFade2 fade in fade2 ) {
				// Fades that were already running are restarted so the new reverse white alpha-out
				// settings take effect, while idle ones start through m_DoStart.
				bool	isStart = fade.m_DoStart;
				
				fade.m_DoStart = true;
				fade.reverse = true;
				
				fade.color_R = 1.0f;
				fade.color_G = 1.0f;
				fade.color_B = 1.0f;
				
				fade.m_alpha_out = true;
				fade.m_fade_in = 0.07f;
				
				fade.m_start_time = 0.0f;
				fade.m_color_start_time = 0.0f;
				
				if( isStart ) {
					fade.ReStart();
				}
			}
		}
		
		public void SetUniqueFadeIn( bool val )
		{
			// Does nothing without a target transform. A false value also hides the lock-on and
			// collision, then reverses every fade and stops effect fades; a true value plays them
			// forward.
			if( m_TargetTrans == null ) {
				return;
			}
			
			if( val == false ) {
				m_Disappear = true;
				SetVisibleLockOn( false );
				SetCollision2D( false );
			}
			
			Eff_EnemyFade2[] fade2 = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			for( int i = 0; i < fade2.Length; i++ ) {
				fade2[i].m_DoStart = true;
				fade2[i].reverse = !val;
			}
			Eff_EnemyEffFade[] fade3 = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			for( int i = 0; i < fade3.Length; i++ ) {
				fade3[i].m_EffStop = !val;
			}
		}
    }
}
