/*
 * Drives one chase-mode enemy through one of two scripted attacks, chosen in Start from the enemy
 * kind. The first is a poison tail thrust: the enemy descends, closes on the player and lunges.
 * The second appears, waits and launches a tornado bullet toward the player. Each attack is a
 * chain of coroutines run in order; after each stage the chain checks checkStopEnemyUpdate and
 * stops early if it is set, and both chains end in a rise-and-fade that marks the enemy for
 * removal. Shared prefabs live in static fields filled once by preload and cleared by unload, so
 * preload must have run before instances spawn effects. Update forwards to the base update, clears
 * effects once updates stop and starts the death sequence on request.
 */
using UnityEngine;
using System.Collections;

public class mbChaseEnemy080 : mbChaseEnemy
{
	//=========================================================================
	//静的変数
	//=========================================================================
	static private bool s_Loaded = false;
	static private GameObject s_SeObjOrg = null;
	static private GameObject s_InEffect00Org = null;
	static private GameObject s_ThrustEfect00Org = null;
	/// <summary>
	/// Forms part of the sound prefab path; the loaded prefab is handed to the base start call in
	/// Start.
	/// </summary>
	static private string SE_NAME = "en_080001";

	//=========================================================================
	//定数
	//=========================================================================
	public string SE_APPEAR = "se_appear";
	public string SE_MOVE = "se_chase_lesser_lesserlopros_flap";
	public string SE_DEATH = "se_dead";
	public string SE_SCREAM = "se_scream";
	public string SE_DAMAGE = "se_cry";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_THRUST = "se_chase_lesser_lesserlopros_thrust";
	public string SE_TORNADO = "se_chase_lesser_lesserlopros_tornado_loop";
	/// <summary>
	/// These animator parameter names default to empty strings; whatever they hold at run time is
	/// what the attack and escape steps toggle through SetAnimationParameter.
	/// </summary>
	public string STATE_DEATH = string.Empty;
	public string STATE_ATTACK1 = string.Empty;
	public string STATE_ATTACK2 = string.Empty;
	public string STATE_ESCAPE = string.Empty;
	
	public float ATK01_MOVE_SPD { get; set; }
	
	public float ATK_APPEAR_Y = 3.0f;
	public float ATK_APPEAR_FALL_TIME = 1.0f;
	public float ATK_DISAPPEAR_Y = 15.0f;
	/// <summary>
	/// Rise time minus fade time is the hold between entering the escape animation and starting the
	/// fade; with both at 2.5 the hold is zero and the fade begins as soon as the escape state is
	/// current.
	/// </summary>
	public float ATK_DISAPPEAR_RISE_TIME = 2.5f;
	public float ATK_DISAPPEAR_FADE_TIME = 2.5f;
	public float ATK_DEFAULT_Y = 1.0f;
	
	/// <summary>
	/// Scaled world distance from the player at which the approach stops and the thrust begins.
	/// </summary>
	public float ATK01_STOP_DIST = 0.6f;
	public float ATK01_ATK_TIME { get; set; }
	public float ATK01_ATK_MOVE_SPD { get; set; }
	public float ATK01_WAIT_TIME { get; set; }
	/// <summary>
	/// Radius around the point ahead of the enemy within which a hit on the player can apply
	/// poison.
	/// </summary>
	public float ATK01_HIT_DISTANCE = 0.6f;
	public float ATK01_POISON_RATE { get; set; }
	public float ATK01_POISON_TIME { get; set; }
	public float ATK01_POISON_INTERVAL { get; set; }
	public float ATK01_POISON_DAMAGE { get; set; }
	/// <summary>
	/// Full Mecanim state paths compared by checkCurrentAnimation to learn when the animator has
	/// actually entered each state.
	/// </summary>
	public string ATK01_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack001_00";
	public string ATK02_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack002_00";
	public string ATK_RISE_FADEOUT_MECANIM_NAME = "Base Layer.Escape";

	public float ATK02_WAIT1_TIME { get; set; }
	public float ATK02_ATK_MOVE_TIME { get; set; }
	public float ATK02_ATK_MOVE_SPD { get; set; }
	public float ATK02_WAIT2_TIME { get; set; }
	/// <summary>
	/// Seconds after the attack state is entered before the tornado is spawned.
	/// </summary>
	public float ATK02_ATK_EFFECT_TIMING = 1.0f;
	/// <summary>
	/// Seconds of attack motion before the attack flag is cleared; the rest of ATK02_ATK_MOVE_TIME
	/// is waited out afterwards.
	/// </summary>
	public float ATK02_ATK_MOTION_END_TIME_SEC = 2.0f;
	public float ATK02_TORNADE_APPEAR_DIST = 2.0f;

	//=========================================================================
	//変数
	//=========================================================================
	[HideInInspector]
	public Rebirth1.Chase.cChaseEnemy080 m_Enemy = null;
	/// <summary>
	/// The live thrust effect instance, or null; kept so it can be faded out or destroyed later.
	/// </summary>
	private GameObject m_thrustEffect = null;
	/// <summary>
	/// Set while a height move runs, so a second call waits for the first to finish instead of
	/// fighting over m_Y.
	/// </summary>
	private bool m_workingMoveHeight = false;
	/// <summary>
	/// Marks that the current period of player damage has already been checked for poison.
	/// </summary>
	private bool m_hittedPoisonEffect = false;

	
	//=========================================================================
	//外部公開関数
	//=========================================================================
	//=========================================================================
	static public void preload() {
		if( s_Loaded ) {
			return;
		}
		// The sound prefab is loaded by a path built from SE_NAME; the two effect prefabs use
		// fixed paths.
		s_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/"+SE_NAME+".prefab", typeof(GameObject) ) as GameObject;
		
		const string EFFECT1_EFFECT0 = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab";
		s_InEffect00Org = Rebirth1.Sys.cResources.Load(EFFECT1_EFFECT0) as GameObject;
		
		const string THRUST_EFFECT_PATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne020_001/Eff_ne020_001_scorpionTail_00.prefab";
		s_ThrustEfect00Org = Rebirth1.Sys.cResources.Load(THRUST_EFFECT_PATH) as GameObject;

		s_Loaded = true;
	}
	//=========================================================================
	static public void unload() {
		// Only the references are dropped, so the next preload call loads everything again.
		s_SeObjOrg = null;
		s_InEffect00Org = null;
		s_ThrustEfect00Org = null;
		s_Loaded = false;
	}
		

	//=========================================================================
	//内部関数
	//=========================================================================
	bool checkStopEnemyUpdate() {
		return checkStopEnemyUpdate(m_Enemy);
	}
    //=========================================================================
    //毒尻尾
    //=========================================================================
	IEnumerator actionAttack1Coroutine() {
		// Marks this instance as running the first AI pattern before the tail sequence begins.
		m_Enemy.m_Type = Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
				
		// Sequence: appear, fall to default height, approach the player, thrust, then wait and
		// rise away.
		yield return StartCoroutine( appearCoroutine() );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( actionMoveHeightCoroutine( ATK_DEFAULT_Y, ATK_APPEAR_FALL_TIME ) );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( actionMoveForPlayerCoroutine() );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( actionTailOfScorpionCoroutine() );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( actionRiseFadeOutCoroutine( ATK01_WAIT_TIME ) );
	}
	//=========================================================================
	//竜巻
	//=========================================================================
	IEnumerator actionAttack2Coroutine() {
		// Here the descent runs in parallel with the first wait, and the tornado fires from
		// wherever the enemy is.
		yield return StartCoroutine( actionAppearCoroutine(ATK02_WAIT1_TIME) );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( actionTornadeCoroutine() );//竜巻
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( actionRiseFadeOutCoroutine(ATK02_WAIT2_TIME) );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}

	}
	//=========================================================================
	//Dead
	//=========================================================================
	IEnumerator actionDeadCoroutine() {
		// Once m_deadedEnemy is set this returns at once, so repeated starts from Update do
		// nothing more.
		if( m_deadedEnemy ) {
			yield break;
		}
		// After the base death sequence ends, the enemy is marked for removal.
		yield return StartCoroutine( actionDeadCoroutine(m_Enemy, false) );
		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL ;
	}
	//=========================================================================
	IEnumerator checkFreezeCoroutine() {
		yield return StartCoroutine( checkFreezeCoroutine(m_Enemy) );
	}
    //=========================================================================
    //指定の位置に指定の時間で移動
    //=========================================================================
	IEnumerator actionMoveHeightCoroutine( float targetHeight, float time ) {
		while( m_workingMoveHeight ) {
			yield return null;
		}
		m_workingMoveHeight = true;
		// Change per second. For example, going from 3 to 1 over 1 second gives -2 per second,
		// about -0.033 per frame at 60 fps. With time 0 the loop is skipped and the height is
		// simply snapped to the target.
		float add = (targetHeight-m_Y)/time;
		float timer = time;
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			m_Y += add*Time.deltaTime;
			aimForPlayerDirection();
			// Clamps on the side of travel so a long frame cannot push past the target.
			if( add > 0.0f ) {
				if( m_Y > targetHeight ) {
					m_Y = targetHeight;
				}
			} else if( add < 0.0f ) {
				if( m_Y < targetHeight ) {
					m_Y = targetHeight;
				}
			}

			yield return null;
		}
		// Snaps exactly to the target, since the last frame's step rarely lands on it.
		m_Y = targetHeight;
		m_workingMoveHeight = false;
	}
		
    //=========================================================================
    //遠くに消える
    //=========================================================================
	IEnumerator actionRiseFadeOutCoroutine( float waitTime ) {
		// First phase: hold in place facing the player for waitTime before escaping.
		float timer = waitTime;
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ) {
				// If updates stop during the hold, the enemy dies rather than escaping; later
				// phases just end.
				yield return StartCoroutine( actionDeadCoroutine() );
				yield break;
			}
			yield return StartCoroutine( checkFreezeCoroutine() );
		}
		// Escaping turns off wall attacks and hit reactions before the escape animation is
		// requested.
		m_Enemy.m_WallAttackLimit = 0;
		m_enableDamageMotion = false;
		SetAnimationParameter( STATE_ESCAPE, true );
		timer = ATK_DISAPPEAR_RISE_TIME -ATK_DISAPPEAR_FADE_TIME;
		// Timing waits until the animator is really in the escape state, so animation lag does not
		// eat the hold.
		while( !checkCurrentAnimation(ATK_RISE_FADEOUT_MECANIM_NAME) ) {
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return null;
		}
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return null;
		}


		// Lock-on and collision go off before the fade, so a fading enemy cannot be targeted or
		// hit.
		m_Enemy.SetVisibleLockOn( false );
		m_Enemy.SetCollision2D(false);
		m_Enemy.SetFadeTime( ATK_DISAPPEAR_FADE_TIME );
		m_Enemy.SetUniqueFadeIn(false);
		timer = ATK_DISAPPEAR_FADE_TIME;
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return null;
		}

		// Reached only if nothing stopped the enemy during the whole fade.
		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL ;
	}

    //=========================================================================
    //登場開始
    //=========================================================================
	IEnumerator startActionCoroutine() {
		// Appear sound, then the movement sound 0.2 seconds later, then lock-on becomes visible.
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds(0.2f);

		PlayAudio(SE_MOVE);

		// This coroutine is started in Start whatever the enemy kind, hence the null check on
		// m_Enemy.
		if( m_Enemy != null ) {
			m_Enemy.SetVisibleLockOn( true );
		}
		
	}
    //=========================================================================
    //登場
    //=========================================================================
	IEnumerator appearCoroutine() {
		// Collision is enabled first; the fade-in and effect follow only if updates have not
		// stopped.
		m_Enemy.SetCollision2D(true);
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		m_Enemy.SetUniqueFadeIn(true);
		// One frame passes before the effect spawns, by which time Start has set m_Y to the appear
		// height.
		yield return null;

		GameObject obj = Instantiate( s_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		// Lifted by m_Y so the effect appears at the enemy's current height, not at its base.
		obj.transform.position = new Vector3( obj.transform.position.x, obj.transform.position.y + m_Y, obj.transform.position.z ) ;
		obj.transform.parent = gameObject.transform;
	}
    //=========================================================================
    //登場
    //=========================================================================
	IEnumerator actionAppearCoroutine() {
		yield return StartCoroutine( appearCoroutine() );
		// Not yielded, so the descent runs alongside whatever the caller does next.
		StartCoroutine( actionMoveHeightCoroutine( ATK_DEFAULT_Y, ATK_APPEAR_FALL_TIME ) );
	}
    //=========================================================================
    //登場
    //=========================================================================
	IEnumerator actionAppearCoroutine( float waitTime ) {
		yield return StartCoroutine( actionAppearCoroutine() );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		yield return StartCoroutine( waitCoroutine(waitTime, m_Enemy) );
	}
    //=========================================================================
    //エネミーをプレーヤーの方向、プレーヤー近くで停止
    //=========================================================================
	bool setMoveSpeedForPlayer( float minimumDistance, float speedValue ) {
		// Offsets to the player in scaled world units. For example, offsets of 0.3 and 0.4 at
		// scale 1 give 0.5, which is under 0.6, so movement stops and true is returned.
		float playerX = (m_MakeMap.GetPlayerX()-m_X)*m_ScaleX;
		float playerZ = (m_MakeMap.GetPlayerZ()-m_Z)*m_ScaleZ;
		float a = Mathf.Sqrt( playerX*playerX + playerZ*playerZ );
		if( a < minimumDistance ) {
			// Clearing the direction and target use stops the enemy where it is.
			m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
			m_Enemy.Move2D.m_UseTarget = false;
			return true;
		}
		m_Enemy.Move2D.SetDirection( playerX, playerZ );
		m_Enemy.Move2D.SetSpeed( speedValue );
		return false;
	}
    //=========================================================================
    //プレーヤーに向かって移動
    //=========================================================================
	IEnumerator actionMoveForPlayerCoroutine() {
		// Steers toward the player each frame until within stop distance; the speed is reapplied
		// each time.
		while( !setMoveSpeedForPlayer( ATK01_STOP_DIST,ATK01_MOVE_SPD ) ) {
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( checkFreezeCoroutine() );
		}
		yield return null;
	}
    //=========================================================================
	Vector3 calculateAttackDirection() {
		Vector3 attackDir;
		attackDir = new Vector3 ();
		// Turns the last facing angle into a flat direction: 0 degrees gives (0, 0, -1), and 90
		// gives (-1, 0, 0).
		float radian = m_LastYDeg*Mathf.Deg2Rad;
		attackDir.x = -Mathf.Sin(radian);
		attackDir.z = -Mathf.Cos(radian);
		return attackDir;
	}
    //=========================================================================
	IEnumerator playThrustAudioCoroutine( float motionTime_sec, float audioPlayTimming_sec, float atkEndTime_sec ) {
		// Repeats cycles of motionTime_sec until atkEndTime_sec runs out, playing the thrust sound
		// once per cycle on its first frame. With a 0.15 second cycle and a 0.6 second attack,
		// that is about four plays. Wall hits, freeze, suction or a stop end it at once.
		float atkTimer = atkEndTime_sec;
		while( atkTimer > 0.0f ) {
			bool isPlayedAudio=false;
			float timer = motionTime_sec;
			while( timer > 0.0f ) {
				timer -= Time.deltaTime;
				atkTimer -= Time.deltaTime;
				if( atkTimer < 0.0f ) {
					break;
				}
				if( m_Enemy.m_WallAttacked|| m_Enemy.FreezeCount > 0.0f ||m_Enemy.SuctionCount > 0.0f ||checkStopEnemyUpdate() ) {
					yield break;
				}
				if( isPlayedAudio == false ) {
					if( motionTime_sec-timer < atkEndTime_sec ) {
						isPlayedAudio = true;
						PlayAudio(SE_THRUST);
					}
				}
				
				yield return null;
			}
			atkTimer-= Time.deltaTime;
			yield return null;
		}
	}

    //=========================================================================
	IEnumerator actionTailOfScorpionSpdCoroutine(  float moveTime ) {
		// Direction is taken once, so the lunge keeps a straight heading for its whole duration.
		Vector3 attackDir = calculateAttackDirection();
		float timer = moveTime;
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection( attackDir.x, attackDir.z );
			m_Enemy.Move2D.SetSpeed( ATK01_ATK_MOVE_SPD );
			// Either stop or freeze halts the lunge in place.
			if( checkStopEnemyUpdate()|checkFreeze(m_Enemy) ) {
				m_Enemy.Move2D.m_UseTarget =false;
				m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
				yield break;
			}
			yield return null;
		}
	}
    //=========================================================================
	IEnumerator actionTailOfScorpionCoroutine() {
		// Hit reactions are off from the attack request until the thrust ends.
		m_enableDamageMotion = false;
		SetAnimationParameter( STATE_ATTACK1,true );
		while( !checkCurrentAnimation(ATK01_ATK_MOTION_MECANIM_NAME) ) {
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			// Freezing before the attack state begins cancels the attack and switches to the
			// damage animation.
			if( checkFreeze(m_Enemy) ) {
				m_enableDamageMotion = true;
				SetAnimationParameter( STATE_ATTACK1,false );
				SetAnimationParameter( STATE_DAMAGE, true );
				yield return StartCoroutine( checkFreezeCoroutine() );
				yield break;
			}
			yield return StartCoroutine( checkFreezeCoroutine() );
		}
		
		//サウンド
		createThrustEffect();
		float timer = ATK01_ATK_TIME;
		float playTime = 0.15f;
		StartCoroutine( playThrustAudioCoroutine( playTime, playTime, ATK01_ATK_TIME ) );
		StartCoroutine( actionTailOfScorpionSpdCoroutine( ATK01_ATK_TIME ) );
		while( timer > 0.0f ) {
			// Runs every frame, but applies poison at most once per damage period.
			effectAcidPlayer();
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			// Freezing mid-thrust stops movement, fades the effect and hands over to the freeze
			// attack handling.
			if( checkFreeze(m_Enemy) ) {
				SetAnimationParameter( STATE_ATTACK1,false );
				m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
				stopThrustEffect();
				yield return StartCoroutine( freezeAttackCoroutine(m_Enemy) );
				yield break;
			}
			yield return StartCoroutine( checkFreezeCoroutine() );
		}
		// On a normal finish the effect is faded, the sound stopped, and hit reactions and
		// movement restored.
		stopThrustEffect();
		StopAudio(SE_THRUST);

		
		m_enableDamageMotion = true;
		SetAnimationParameter( STATE_ATTACK1,false );
		m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
		m_Enemy.Move2D.m_UseTarget =false;
	}
	//=========================================================================
	IEnumerator actionTornadeCoroutine() {
		//アニメーションが来るまで
		m_enableDamageMotion = false;
		SetAnimationParameter( STATE_ATTACK2,true );
		// Waits for the attack state; freezing here cancels the attack.
		while( !checkCurrentAnimation(ATK02_ATK_MOTION_MECANIM_NAME) ) {
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			if( checkFreeze(m_Enemy) ) {
				SetAnimationParameter( STATE_ATTACK2,false );
				yield return StartCoroutine( freezeAttackCoroutine(m_Enemy) );
				yield break;
			}
			yield return StartCoroutine( checkFreezeCoroutine() );
		}
		// Keeps aiming during the wind-up so the tornado is launched toward the player's current
		// position.
		float timer = ATK02_ATK_EFFECT_TIMING;
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ) {
				yield break;
			}
			if( checkFreeze(m_Enemy) ) {
				SetAnimationParameter( STATE_ATTACK2,false );
				yield return StartCoroutine( freezeAttackCoroutine(m_Enemy) );
				yield break;
			}
			yield return StartCoroutine( checkFreezeCoroutine() );
		}
		createTornadeEffect();
		// Hit reactions return once the tornado is out.
		m_enableDamageMotion = true;
		yield return StartCoroutine( waitCoroutine( ATK02_ATK_MOTION_END_TIME_SEC, m_Enemy, false ) );
		if( checkStopEnemyUpdate() ) {
			yield break;
		}
		SetAnimationParameter( STATE_ATTACK2,false );
		// Waits out the rest of the move time. For example, a 3 second move time minus the 2
		// second motion leaves 1 second.
		yield return StartCoroutine( waitCoroutine( ATK02_ATK_MOVE_TIME-ATK02_ATK_MOTION_END_TIME_SEC, m_Enemy ) );
	}
	//=========================================================================
	void createThrustEffect() {
		if( s_ThrustEfect00Org == null ) {
			return;
		}
		// Spawned at the enemy's control transform and parented to this object so it follows the
		// enemy.
		m_thrustEffect = Instantiate( s_ThrustEfect00Org, m_Enemy.GetControlTransform().position, m_Enemy.GetControlTransform().rotation ) as GameObject;
		m_thrustEffect.transform.parent = transform;
		// Faces the effect opposite the last facing angle, matching the attack direction from
		// calculateAttackDirection.
		m_thrustEffect.transform.localEulerAngles = new Vector3( 0.0f, m_LastYDeg+180.0f, 0.0f );

		// Tags the effect with this enemy's attack kind and a slowdown value.
		cChaseAttackInfo attckInfo = m_thrustEffect.AddComponent<cChaseAttackInfo>();
		attckInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_080_ATTACK1;
		attckInfo.m_SpeedDeceleration = 10.0f;
	}

	//=========================================================================
	void effectAcidPlayer() {
		// A positive camera damage count is taken as the player being hit; when it falls to zero
		// the flag resets for the next hit.
		if( m_MakeMap.DamageCameraCount <= 0.0f ) {
			m_hittedPoisonEffect = false;
			return;
		}
		if( m_hittedPoisonEffect ) {
			return;
		}
		m_hittedPoisonEffect = true;
		//正面付近に攻撃が来ているか？
		float pickLength = 3.0f;
		Vector3 d = calculateAttackDirection();
		// Point 3 world units ahead, converted to map units by the scale. At 0 degrees and scale 1
		// it lies at m_Z - 3, and the player must be within 0.6 of it.
		float pickX = m_X + (pickLength*d.x/m_ScaleX);
		float pickZ = m_Z + (pickLength*d.z/m_ScaleZ);
		//座標の差分計算
		Vector3 distance;
		distance.x = (pickX-m_MakeMap.GetPlayerX())*m_ScaleX;
		distance.y = 0.0f;
		distance.z = (pickZ-m_MakeMap.GetPlayerZ())*m_ScaleZ;
		if( distance.magnitude > ATK01_HIT_DISTANCE ) {
			return;
		}
		//毒の計算
        
		float rate = cChaseAttackInfo.GetPlayerIllRate( ATK01_POISON_RATE, GameEnum.Element.Poison );
		// The rate acts as a percentage, so a rate of 30 gives poison on about 30 percent of hits.
		float rnd = UnityEngine.Random.Range( 0.0f, 100.0f );
		if( rnd >= rate ) {
			return;
		}
		// The poison element's value indexes the player's ailment slots for time, interval and
		// damage.
		int num = (int)GameEnum.Element.Poison;
		cChasePlayer.SetIllTime( num, ATK01_POISON_TIME );
		cChasePlayer.SetIllInterval( num, ATK01_POISON_INTERVAL );
		float damage = cChaseAttackInfo.GetPlayerIllDamage( (long)ATK01_POISON_DAMAGE, GameEnum.Element.Poison );
        cChasePlayer.SetIllDamage(num, damage);

	}
    //=========================================================================
	void stopThrustEffect() {
		if( m_thrustEffect == null ) {
			return;
		}
		// Removing the collision child stops further hits while the visual effect lingers.
		cChaseCollision cColl = m_thrustEffect.GetComponentInChildren<cChaseCollision>();
		if(cColl != null ) {
			Destroy( cColl.gameObject );
		}

		Eff_EnemyEffFade componentEff1 = m_thrustEffect.GetComponentInChildren<Eff_EnemyEffFade>();
		if( componentEff1 != null ) {
			componentEff1.m_EffStop = true;
		}
		// The faded effect is removed by the auto-kill component after 3 seconds; the reference
		// itself is kept.
		cChaseAutoKill c2 = m_thrustEffect.AddComponent<cChaseAutoKill>();
		c2.m_KillTime = 3.0f;
	}
    //=========================================================================
	void destroyThrustEffect() {
		if( m_thrustEffect == null ) {
			return;
		}
		Destroy( m_thrustEffect );
		m_thrustEffect = null;
	}
    //=========================================================================
	void createTornadeEffect() {
        Rebirth1.Chase.cChaseBulletE0801 bullet = new Rebirth1.Chase.cChaseBulletE0801(m_MakeMap.gameObject);
		if( bullet == null ) {
			return;
		}
		bullet.BULLET_SPEED = ATK02_ATK_MOVE_SPD;
		bullet.LIFE_TIME = ATK02_ATK_MOVE_TIME;
		// Aims at the player's current position in scaled units, normalised after the scales are
		// copied.
		bullet.BULLET_DIRECTION.x = (m_MakeMap.GetPlayerX()-m_X)*m_ScaleX;
		bullet.BULLET_DIRECTION.y = 0.0f;
		bullet.BULLET_DIRECTION.z = (m_MakeMap.GetPlayerZ()-m_Z)*m_ScaleZ;
		bullet.m_ScaleX = m_ScaleX;
		bullet.m_ScaleZ = m_ScaleZ;
		bullet.BULLET_DIRECTION.Normalize();
		bullet.TORNADE_APPEAR_DIST = ATK02_TORNADE_APPEAR_DIST;
		// A null result means nothing was spawned, so the bullet is neither registered nor given
		// sound.
		GameObject obj = bullet.EntryDirect( m_MakeMap.transform, m_X, m_Y, m_Z );
        if (obj == null)
        {
			bullet = null;
			return;
		}
		// The tornado sound plays on the spawned object, so it follows the tornado.
		PlayAudio(SE_TORNADO, obj);

		// Registering with the map hands the bullet's further handling to it.
		m_MakeMap.AddBullets( bullet );
	}

    //=========================================================================
	void destroyTornadeEffect() {
	}
	/// <summary>
	/// Called from Update once updates stop.
	/// </summary>
	protected override void destroyAllEffect() {
		destroyThrustEffect();
		destroyTornadeEffect();
	}
	//=========================================================================
	void Start () {
		//コルーチン
		if( m_MakeMap != null ) {
			// Any kind other than the two listed starts no attack sequence.
			switch( m_Enemy.m_Kind ) {
				case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_080_01:
					StartCoroutine( actionAttack1Coroutine() );
					break;
				case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_080_02:
					StartCoroutine( actionAttack2Coroutine() );
					break;
			}
		}
		// Attack coroutines run to their first yield before this, so m_Y is set here before the
		// appear effect spawns next frame.
		start( s_SeObjOrg );
		StartCoroutine( startActionCoroutine() );
		m_Y = ATK_APPEAR_Y;
		// Offsets the facing by a half turn for this model.
		m_YDegOffset = 180.0f;
	}
    //=========================================================================
	void Update () {
		if( m_MakeMap == null ) {
			return;
		}
		// Base per-frame update for the enemy; effects are cleared afterwards if updates have
		// stopped.
		update( m_Enemy );
		if( checkStopEnemyUpdate() ) {
			destroyAllEffect();
		}
		// May start the death coroutine on several frames; the m_deadedEnemy check inside makes
		// later starts end at once.
		if( m_needActionDead ) {
			StartCoroutine( actionDeadCoroutine() );
		}
		
	}
}
