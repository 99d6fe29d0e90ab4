/*
 * Spawns the boss001 bike in the chase stage and drives it each frame. preload caches the prefab
 * once and unload clears it so the next preload reloads it; the constructor calls preload before
 * EntryEnemy instantiates the boss. EntryEnemy reads the stage's boss defense and finds the
 * emitter, signal, body and tire children by names from cBoss001Behaviour. It then sets physics
 * and layers, boss collision and the wall-attack limits. UpdateEnemy runs the base update and
 * lock-on, spins the tires and, unless in wall-attack mode, copies the behaviour's position values
 * and turns fence hits into the slide and jump timers read by IsSliding and IsJumping.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
public class cChaseBoss001 : cChaseEnemy
{
	private const float TireRadius = 0.6f;
	private const float RADIAN2DEGREE = 57.29576f;
	/// <summary>
	/// Mass passed to SetupBossCollision and also written to m_Rigidbody2D in EntryEnemy, so both
	/// use 2.0.
	/// </summary>
	private const float BOSS_MASS = 2.0f;
	private const float JUMP_WAIT_TIME = 0.5f;
	private const float SLIDE_WAIT_TIME1 = 1.1f;

	private static GameObject	m_Enemy01Org;

	/// <summary>
	/// True between a JumpStart and a JumpEnd hit; while set, the jump timer is not decremented.
	/// </summary>
	private bool	m_BigJump;
	private float	m_SlideCountWait1;
	private float	m_JumpCountWait1;

	private MeshRenderer	m_ChaseBossShadow;
	private GameObject		m_body;
	private GameObject		m_FrontTireObj;
	private GameObject		m_RearTireObj;
	private cBossBehaviour m_Behaviour;
	private cBoss001Behaviour	m_Beh;
	/// <summary>
	/// Current tire rotation in degrees about local X, kept below 360 by UpdateEnemy.
	/// </summary>
	private float 	m_TireAngle;

	public cChaseBoss001( GameObject obj ) : base( obj )
	{
		preload();
		m_SlideCountWait1 = 0f;
		m_JumpCountWait1 = 0f;
		m_BigJump = false;
		m_body = null;
		m_Z = 0;
	}


	///////////////////////////////////////////////////////////////
	private static bool	m_Loaded = false;
	public static void preload()
	{
		if( m_Loaded == false ) {
			m_Enemy01Org = Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss001.prefab") as GameObject;
			m_Loaded = true;
		}
	}
	/// <summary>
	/// Drops the cached prefab and clears the flag, so the next preload, or the next constructor,
	/// loads it again.
	/// </summary>
	public static void unload()
	{
		m_Enemy01Org = null;
		m_Loaded = false;
	}

	~cChaseBoss001()
	{
	}


	/*
	 * @brief	エネミーの生成
	 */
	public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay,int target, int slot = 0 )
	{
		if( m_MakeMap == null ) {
			return null;
		}
		// Read before the kind check, so m_Defense is set even when the kind does not match and
		// null is returned.
		m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

		Logger.info("cChaseBoss01 Entry");

		// Cleared first so that any kind other than BOSS001 returns null.
		m_Object = null;
		switch(kind) {
			// ボス
		case cChaseItem.eItemKind.BOSS001:
			m_Kind = kind;
			m_Type = eAIType.AI_NONE;

			m_Object = GameObject.Instantiate( m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
			Rebirth1.Map.cMap.SetReflection(m_Object);
			
			// Must be found before the child scan below, which compares names against this
			// behaviour's BIKE_BODY_NAME, FRONT_TIRE and REAR_TIRE.
			m_Beh = m_Object.GetComponentInChildren<cBoss001Behaviour>();


			m_Object.transform.parent = parent;

			// 輪っか
			cChaseShadow	chaseShadow = m_Object.GetComponentInChildren<cChaseShadow>();
			m_ChaseBossShadow = chaseShadow.gameObject.GetComponentInChildren<MeshRenderer>();

			// COMに変更
			cPlayerBehaviour[] parts = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
			foreach( cPlayerBehaviour part in parts ) {
				part.m_PlayerID = 1;			// COMに変更
			}
			// LampObjectをセット
			Transform[] trarr = m_Object.GetComponentsInChildren<Transform>();
			// Names are tested in order and each child takes the first branch it matches; children
			// matching none are ignored, and a repeated name leaves the last match stored.
			foreach( Transform child in trarr ) {
				if (child.name == "emitter") {
					m_Emitter = child.gameObject;
				}
				else if (child.name == "signal") {
					m_Signal = child.gameObject;
				}
				else if (child.name == m_Beh.BIKE_BODY_NAME) {
					m_body = child.gameObject;
				}
				else if (child.name == "body_core") {
				}
				else if (child.name == m_Beh.FRONT_TIRE) {
					m_FrontTireObj = child.gameObject;
				}
				else if (child.name == m_Beh.REAR_TIRE) {
					m_RearTireObj = child.gameObject;
				}
			}

			Rigidbody[] cols = m_Object.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody col in cols) {
				col.interpolation = RigidbodyInterpolation.Interpolate;
				col.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// マップオブジェクト配置アイテムコリジョンレイヤー設定
			m_MakeMap.SetCollisionLayer(m_Object, ~0, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);

			// エネミー専用コリジョンレイヤー
			m_MakeMap.SetModelLayer(m_Object, cMakeMap.LAYER_MDL_ENEMY );

			
			m_ObjControl = null;
			GetObjControl();
			
			m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
			m_Behaviour.m_X = 2f;
			// Uses the control object just found by GetObjControl; m_Rigidbody2D then gets the
			// same BOSS_MASS.
			SetupBossCollision( m_ObjControl, 1f, BOSS_MASS, new Vector3( 0f, 1f, 0f ), 0 );
			m_Rigidbody2D.mass = BOSS_MASS;
			// Wall-attack radius and limit come from the prefab's behaviour component.
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
			break;
		}
		return m_Object;
	}


	private void UpdateA( float px, float pz )
	{
	}

	/*
	 * @brief フレーム更新
	 */
	public override void UpdateEnemy(float px, float pz)
	{
		if( m_MakeMap == null ) {
			return;
		}

		// The shared enemy update and both lock-on updates run before the boss-specific steps,
		// including during a wall attack.
		base.UpdateEnemy( px, pz );
		UpdateLockOn();
		UpdateLockOnBoss( 15f );


		if( m_FrontTireObj != null ) {
			m_FrontTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0f, 0f);
		}
		if( m_RearTireObj != null ) {
			m_RearTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0f, 0f);
		}
		// The tire angle advances by a fixed step per call, not scaled by deltaTime, and wraps
		// below 360, e.g. 350 + 19.098587 = 369.098587 becomes 9.098587.
		m_TireAngle += 19.098587f;
		if( m_TireAngle >= 360f ) {
			m_TireAngle -= 360f;
		}

		// During a wall attack the position copy, fence handling and both timer updates are
		// skipped, so IsSliding and IsJumping keep their last values.
		if( m_Type == eAIType.AI_WALL_ATTACK ) {
			return;
		}


		m_X = m_Behaviour.m_X;
		m_Y = m_Behaviour.m_Y;
		m_Z = m_Behaviour.m_Z;
		ArrayList hitobj = m_MakeMap.GetBossFenceHit();
		if ( hitobj.Count > 0) {
			for ( int i = 0; i < hitobj.Count; i++ ) {
				GameObject gameObject = hitobj[i] as GameObject;
				cChaseCollision collision = gameObject.GetComponentInChildren<cChaseCollision>();
				if(collision != null) {
					// Hits on objects whose name starts with Tunnel are ignored; the length test
					// keeps Substring from throwing on shorter names.
					if( collision.m_OtherObject.name.Length >= 6 && collision.m_OtherObject.name.Substring(0, 6) == "Tunnel" ) {
						continue;
					}
					if( collision.m_OtherObject.name == "SlideWall" ) {
						// A slide starts only from the upper collider touching SlideWall while the
						// slide timer is zero, and it cancels the jump timer.
						if( 0 == m_SlideCountWait1 && gameObject.name == "bikecollisionU" )
						{
							m_SlideCountWait1 = SLIDE_WAIT_TIME1;
							GameObject obj = m_MakeMap.GetChasePlayer().GetEff_Slide_00();
							GameObject eff = GameObject.Instantiate( obj, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							eff.transform.parent = m_Object.transform;
							m_JumpCountWait1 = 0;
						}
					}
					else {
						if( m_JumpCountWait1 > 0 ) {
							// ジャンプ終了
							if("JumpEnd" == collision.m_OtherObject.name) {
								m_ChaseBossShadow.enabled = true;
								m_BigJump = false;
								// Landing leaves a small positive timer and ends the scan; because
								// m_BigJump is now false, the decrement below clears it in this
								// call whenever deltaTime is at least 0.01.
								m_JumpCountWait1 = 0.01f;
								break;
							}
						}
						else if( 0 == m_JumpCountWait1) {
							// ジャンプ開始
							if( gameObject.name == "bikecollisionD" && "JumpStart" == collision.m_OtherObject.name) {
								m_ChaseBossShadow.enabled = false;
								m_BigJump = true;
							}
						}
						// Any other hit while the jump timer is zero starts a 0.5 s jump and
						// clears the slide timer; the effect is skipped if the player has no
						// after-fire object, but the timers still change.
						if( 0 == m_JumpCountWait1 && collision.m_OtherObject.name != "JumpEnd" ) {
							m_JumpCountWait1 = JUMP_WAIT_TIME;
							GameObject obj = m_MakeMap.GetChasePlayer().GetEff_AfterFire_Jump_Demo();
							if( obj != null ) {
								GameObject eff = GameObject.Instantiate( obj, m_body.transform.position, m_body.transform.rotation) as GameObject;
								eff.transform.parent = m_body.transform;
								eff.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
								eff.transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
							}
							m_SlideCountWait1 = 0f;
						}
					}
				}
			}
		}
		m_SlideCountWait1 -= Time.deltaTime;
		if( m_SlideCountWait1 < 0 ) {
			m_SlideCountWait1 = 0;
		}

		// Only the jump countdown pauses during a big jump; the slide countdown above always runs.
		if( false == m_BigJump ) {
		m_JumpCountWait1 -= Time.deltaTime;
		}
		if( m_JumpCountWait1 < 0) {
			m_JumpCountWait1 = 0;
		}

	}

	public override bool IsSliding()
	{
		return (m_SlideCountWait1 > 0) ? true : false;
	}
	/// <summary>
	/// True from a jump start until its timer runs out, including the whole of a big jump.
	/// </summary>
	public override bool IsJumping()
	{
		return (m_JumpCountWait1 > 0) ? true : false;
	}
}
}
