/*
 * Spawns a boss bike in the chase stage and runs its per-frame slide and jump state. The static
 * preload caches two prefabs once, and the constructor calls it so EntryEnemy can instantiate the
 * boss. EntryEnemy then marks its player parts as computer-controlled, hangs a tail-lamp effect
 * under each body_core child and starts a looping bike sound. Each frame UpdateEnemy copies the
 * behaviour's X into m_X and scans the fence hits reported by the map, driving two countdown
 * timers that also spawn slide and jump effects. IsSliding and IsJumping report those timers, so
 * they reflect whatever the last UpdateEnemy call left.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
public class cChaseBoss : cChaseEnemy
{
	/// <summary>
	/// Seconds the jump timer runs after a jump effect fires; while m_BigJump is set the timer does
	/// not count down.
	/// </summary>
	private const float JUMP_WAIT_TIME = 0.5f;
	/// <summary>
	/// Seconds the slide timer runs once a slide starts; another slide cannot start until it is
	/// back to zero.
	/// </summary>
	private const float SLIDE_WAIT_TIME1 = 1.1f;

	private static GameObject	m_Enemy01Org;
	private static GameObject	m_Eff_Enemy_TailLamp_00Org;

	/// <summary>
	/// Set by a JumpStart hit and cleared by a JumpEnd hit; while set, UpdateEnemy freezes the jump
	/// timer, so IsJumping stays true for the whole jump however long it lasts.
	/// </summary>
	private bool	m_BigJump;
	/// <summary>
	/// Remaining slide time in seconds, clamped at zero so the exact comparisons with 0 in
	/// UpdateEnemy hold.
	/// </summary>
	private float	m_SlideCountWait1;
	private float	m_JumpCountWait1;

	private MeshRenderer	m_ChaseBossShadow;
	private GameObject		m_body;
	private cBossBehaviour	m_Behaviour;

	public cChaseBoss( GameObject obj ) : base( obj )
	{
		preload();
		m_SlideCountWait1 = 0f;
		m_JumpCountWait1 = 0f;
		m_BigJump = false;
		m_body = null;
	}


	///////////////////////////////////////////////////////////////
	private static bool	m_Loaded = false;
	/// <summary>
	/// Loads both prefabs on the first call only; later calls, including the one in every
	/// constructor, do nothing because m_Loaded stays true.
	/// </summary>
	public static void preload()
	{
		if( m_Loaded == false ) {
			m_Enemy01Org = Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss001.prefab") as GameObject;
			m_Eff_Enemy_TailLamp_00Org = Sys.cResources.Load("Assets/ABResources/Chase/Effect/EnemyBikeLight/Eff_Enemy_TailLamp_00.prefab") as GameObject;
			m_Loaded = true;
		}
	}

	~cChaseBoss()
	{
	}


	/*
	 * @brief	エネミーの生成
	 */
	public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay,int target, int slot )
	{
		if( m_MakeMap == null ) {
			// Without a map there is nothing to set layers on or read hits from, so nothing is
			// created.
			return null;
		}

		// Cleared first so that any kind other than BOSS001 returns null.
		m_Object = null;
		switch(kind) {
			// ボス
		case cChaseItem.eItemKind.BOSS001:
			m_Kind = kind;
			m_Type = eAIType.AI_NONE;

			m_Object = GameObject.Instantiate( m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
			Rebirth1.Map.cMap.SetReflection(m_Object);

			m_Object.transform.parent = parent;

			// 輪っか
			cChaseShadow	chaseShadow = m_Object.GetComponentInChildren<cChaseShadow>();
			// Kept so UpdateEnemy can hide the shadow while a big jump is in progress and show it
			// again on landing.
			m_ChaseBossShadow = chaseShadow.gameObject.GetComponentInChildren<MeshRenderer>();

			// COMに変更
			cPlayerBehaviour[] parts = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
			foreach( cPlayerBehaviour part in parts ) {
				part.m_PlayerID = 1;			// COMに変更
			}
			// LampObjectをセット
			Transform[] trarr = m_Object.GetComponentsInChildren<Transform>();
			// The array also holds the root transform; if several children are named body, the
			// last one found is the one the jump effect attaches to.
			foreach( Transform child in trarr ) {
				if (child.name == "body") {
					m_body = child.gameObject;
				}
				else if (child.name == "body_core") {
					GameObject eff = GameObject.Instantiate( m_Eff_Enemy_TailLamp_00Org, m_Eff_Enemy_TailLamp_00Org.transform.position, m_Eff_Enemy_TailLamp_00Org.transform.rotation) as GameObject;
					eff.transform.parent = child.gameObject.transform;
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

			
			// Reset before GetObjControl so the check below only sees a control object found for
			// this instance.
			m_ObjControl = null;
			GetObjControl();
			if( null != m_ObjControl ) {
				cChaseSe.PlayAtObj(m_ObjControl, "Assets/ABResources/Sound/Se/se_bike_enemy_loop.wav", true );
			}
			
			// Kept for UpdateEnemy, which copies its m_X every frame; it starts at 2.
			m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
			m_Behaviour.m_X = 2f;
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
		m_X = m_Behaviour.m_X;
		ArrayList hitobj = m_MakeMap.GetBossFenceHit();
		if ( hitobj.Count > 0) {
			for ( int i = 0; i < hitobj.Count; i++ ) {
				GameObject gameObject = hitobj[i] as GameObject;
				cChaseCollision collision = gameObject.GetComponentInChildren<cChaseCollision>();
				if(collision != null) {
					if( collision.m_OtherObject.name == "GoodWall" ) {
						// A slide starts only when the slide timer is exactly zero and the hit
						// came from the upper collider; it also cancels any running jump timer.
						if( 0 == m_SlideCountWait1 && gameObject.name == "bikecollisionU" )
						{
							m_SlideCountWait1 = SLIDE_WAIT_TIME1;
							GameObject obj = m_MakeMap.GetChasePlayer().GetEff_Slide_00();
							GameObject eff = GameObject.Instantiate( obj, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							eff.transform.parent = m_Object.transform;
							m_JumpCountWait1 = 0;
						}
					}
					else if( collision.m_OtherObject.name == "SlideWall" ) {
					}
					else {
						if( m_JumpCountWait1 > 0 ) {
							// ジャンプ終了
							if("JumpEnd" == collision.m_OtherObject.name) {
								m_ChaseBossShadow.enabled = true;
								m_BigJump = false;
								// Landing sets a small positive value instead of zero and stops
								// the scan; with m_BigJump now false, the decrement below clears
								// it in the same call whenever deltaTime is at least 0.01, e.g.
								// 0.01 − 0.016 clamps to 0.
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
						// Any other hit while the jump timer is zero starts a 0.5 s jump, puts the
						// after-fire effect on m_body turned 270° about Y and clears the slide
						// timer. After a JumpStart hit from the lower collider, m_BigJump keeps
						// this timer held until JumpEnd.
						if( 0 == m_JumpCountWait1 && collision.m_OtherObject.name != "JumpEnd" ) {
							m_JumpCountWait1 = JUMP_WAIT_TIME;
							GameObject obj = m_MakeMap.GetChasePlayer().GetEff_AfterFire_Jump_Demo();
							GameObject eff = GameObject.Instantiate( obj, m_body.transform.position, m_body.transform.rotation) as GameObject;
							eff.transform.parent = m_body.transform;
							eff.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
							eff.transform.localRotation = Quaternion.Euler(0f, 270f, 0f);
							m_SlideCountWait1 = 0f;
						}
					}
				}
			}
		}
		// Both timers tick by frame time and are clamped at zero, e.g. 0.3 left with a deltaTime
		// of 0.5 becomes 0.
		m_SlideCountWait1 -= Time.deltaTime;
		if( m_SlideCountWait1 < 0 ) {
			m_SlideCountWait1 = 0;
		}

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
	public override bool IsJumping()
	{
		return (m_JumpCountWait1 > 0) ? true : false;
	}
}
}
