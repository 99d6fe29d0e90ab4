/*
 * Runs one kind of chase-stage enemy from spawn to removal. preload loads prefabs once into static
 * fields shared by every instance, and the constructor calls it so the prefabs exist before
 * EntryEnemy clones one and fills its settings from the target array. Each frame, UpdateEnemy
 * counts down the appear wait, ages the enemy and hands control to UpdateA. UpdateA runs the eEAI
 * state machine: appear, a short run-in, repeated legs toward m_NextZ with pauses between them,
 * and a thunder-wheel attack on the pause where m_MoveCount is 1. Damage, lifetime expiry, fences,
 * gimmicks and lost floor all lead to fade-out or falling and end in EAI_KILL, which destroys the
 * object. unload clears the statics so the next preload loads them again.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy002 : cChaseEnemy
	{
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne001_002/";
		string BODY_ROOT = "en_001_002_body";

		//--------------------------------------
		const float LOCKON_POS_Z = 15.0f;
		/// <summary>
		/// EntryEnemy refuses to spawn unless there is floor at this Z, and UpdateA never lets m_Z
		/// go below it.
		/// </summary>
		const float	POS_Z_LIMIT = -10.0f;
		/// <summary>
		/// In EAI_02_DECELE1, once Z is beyond this while m_MoveSpeedZ is negative, the Z speed
		/// flips sign.
		/// </summary>
		const float ATK02_POS_ZEND = 100.0f;

		/// <summary>
		/// These defaults are overwritten by EntryEnemy from the target array; m_LifeTime is
		/// compared with m_Age in CheckDead.
		/// </summary>
		float m_Scale = 1.0f;
		float m_MoveSpeedX = 1.0f;
		float m_MoveSpeedZ = 1.0f;
		float m_BulletScale = 1.0f;
		float m_LifeTime = 100.0f;

		/// <summary>
		/// These properties read tuning values from the behaviour component, so they only work
		/// after EntryEnemy has assigned m_Beh.
		/// </summary>
		private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
		private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
		private string STATE_ATTACK2 { get { return m_Beh.STATE_ATTACK2; } }
		private string STATE_ATTACK3 { get { return m_Beh.STATE_ATTACK3; } }
		private string STATE_ATTACK4 { get { return m_Beh.STATE_ATTACK4; } }
		private float ATK02_DECELERATION { get { return m_Beh.ATK02_DECELERATION; } }
		private float ATK02_POS_Y { get { return m_Beh.ATK02_POS_Y; } }
		private float ATK02_POS_Z0 { get { return m_Beh.ATK02_POS_Z0; } }
		private float ATK02_POS_ZE { get { return m_Beh.ATK02_POS_ZE; } }
		private float ATK02_OFS_Z { get { return m_Beh.ATK02_OFS_Z; } }
		private float ATK02_WAIT_1 { get { return m_Beh.ATK02_WAIT_1; } }
		private float ATK02_WAIT_2 { get { return m_Beh.ATK02_WAIT_2; } }
		private float ATK02_WAIT_3 { get { return m_Beh.ATK02_WAIT_3; } }
		private float ATK02_WAIT_4 { get { return m_Beh.ATK02_WAIT_4; } }
		private float ATK02_MOVE_SPDX { get { return m_Beh.ATK02_MOVE_SPDX; } }
		private float ATK02_MOVE_SPDZ { get { return m_Beh.ATK02_MOVE_SPDZ; } }
		private float DEAD_MOVE_SPD{ get { return m_Beh.DEAD_MOVE_SPD; } }

		/// <summary>
		/// Sub-state for UpdateA, kept alongside the base m_State; both are usually changed
		/// together.
		/// </summary>
		enum eEAI
		{
			EAI_NONE = 0,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,

			// 02
			EAI_02_APPEAR,
			EAI_02_RUN,
			EAI_02_DECELE1,
			EAI_02_PAUSE1,
			EAI_02_DECELE3,
		}
		eEAI m_Eai;
		mbChaseEnemy002 m_Beh;
		Animator m_Anim;
		/// <summary>
		/// Guards preload so the shared prefab references load once for all instances until unload
		/// clears the flag.
		/// </summary>
		static bool m_Loaded = false;
		static GameObject m_Enemy01Org = null;
        static GameObject m_HitEffect01Org = null;
        static GameObject m_HitEffect02Org = null;
		static GameObject m_InEffect00Org = null;
		static GameObject m_OutEffect00Org = null;
		static GameObject m_ThunderBallStart_00Org = null;
		static GameObject m_WheelThunder_00Org = null;
		/// <summary>
		/// Per-instance attack effect created during a pause and destroyed on death, near the end
		/// of the pause, or when the race is closing.
		/// </summary>
		GameObject m_WheelThunder = null;
		float m_interTimeMax;
		float m_interTime;
		/// <summary>
		/// Fall rate per adjusted delta time, set to 0.25 when the floor disappears.
		/// </summary>
		float m_Drop;
		/// <summary>
		/// Z goal of the current leg, m_Z - ATK02_OFS_Z * m_MoveSpeedZ; e.g. Z 50, offset 10, speed
		/// 1 gives 40.
		/// </summary>
		float m_NextZ;
		/// <summary>
		/// The two X endpoints are swapped after every pause, so consecutive legs head alternately
		/// toward each one.
		/// </summary>
		float m_X0;
		float m_X1;
		float m_PauseTime;
		/// <summary>
		/// Counts down after each pause and stops at 0; a pause that starts while it equals 1 plays
		/// the attack.
		/// </summary>
		int m_MoveCount;

		//--------------------------------------------------------------------------
		public cChaseEnemy002(GameObject obj)
			: base(obj)
		{
			//--------------------------------------------------------------------------
			// ここで必要なデータをロードしておく
			preload();

			m_Anim = null;
			m_EnemyId = 2;
			IllSize = 0;
		}
		~cChaseEnemy002()
		{
		}

		//--------------------------------------------------------------------------
		public static void preload()
		{
			// Later calls do nothing until unload resets m_Loaded.
			if (!m_Loaded) {
				string PATH = "Assets/ABResources/Chase/";

				m_Enemy01Org = cResources.Load(PATH+"Enemy/enemy002.prefab") as GameObject;
				// ヒットエフェクトをロードする
				m_HitEffect02Org = cResources.Load(PATH+"Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				// 登場エフェクトをロードする
				m_InEffect00Org = cResources.Load(PATH+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_S_00.prefab") as GameObject;
				// 消滅エフェクトをロードする
				m_OutEffect00Org = cResources.Load(PATH+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_S_00.prefab") as GameObject;
				// ボールチャージをロードする
				m_ThunderBallStart_00Org = cResources.Load(PATH+"Effect/Enemy/NormalEnemy/ne001_001/Eff_ne001_001_ThunderBallStart_00.prefab") as GameObject;
				// タイヤエフェクトをロードする
				m_WheelThunder_00Org = cResources.Load(EFFPATH+"Eff_ne001_002_WheelThunder_00.prefab") as GameObject;

				// ビヘイビアをプレロードする
				mbChaseEnemy002.preload();
				m_Loaded = true;
			}
		}
		/// <summary>
		/// Only drops references; the next preload call reloads everything.
		/// </summary>
		public static void unload()
		{
			m_Enemy01Org = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_InEffect00Org = null;
			m_OutEffect00Org = null;
			m_ThunderBallStart_00Org = null;
			m_WheelThunder_00Org = null;

			// ビヘイビアをアンロードする
			mbChaseEnemy002.unload();
			m_Loaded = false;
		}

		//--------------------------------------------------------------------------
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// Returns null without creating anything when there is no map or no floor at
			// POS_Z_LIMIT.
			if (m_MakeMap == null)
				return null;
			if (!m_MakeMap.ExistFloor(POS_Z_LIMIT))
				return null;

			m_Defense = (long)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_002_DEFENSE);

			m_IsGroup = group;
			m_Object = null;
			m_Kind = kind;
			// The clone is placed at the prefab's own position and rotation; the real placement
			// comes from the collision body below.
			m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
			// Linking both ways lets the behaviour component reach this enemy and the map.
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy002>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			// 種類に応じて設定する
			switch (kind) {
			// Only this kind builds an object; the ENEMY_001 kinds return null, and any other kind
			// leaves m_Object null so the method also returns null.
			case cChaseItem.eItemKind.ENEMY_002_01:
				m_Type = cChaseEnemy.eAIType.AI_PATTERN2;

				// 親が存在していない場合もあるのでセットしておく
				m_Object.transform.parent = parent;
				m_Object.name = "enemy002_01";

					m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
					// 攻撃２はフワフワ移動する
					m_Eai = eEAI.EAI_02_APPEAR;
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();

				// 情報設定
				m_X = m_X0 = (0.1f*(posX - 20));
				m_Z = m_MakeMap.GetPlayerOffset() + target[0];
				m_X1 = (0.1f*(target[1] - 20));
				m_LifeTime = target[2] * 0.01f;
				m_MoveSpeedX = 0.1f * target[3];
				m_MoveSpeedZ = 0.1f * target[4];
				m_PauseTime = 0.01f * target[5];
				m_MoveCount = target[6];
				m_BulletScale = 0.0333f * target[7];
				break;
			// 攻撃１
			// 攻撃３
			// 攻撃４
			case cChaseItem.eItemKind.ENEMY_001_02:
			case cChaseItem.eItemKind.ENEMY_001_03:
			case cChaseItem.eItemKind.ENEMY_001_04:
				return null;
			}
			if (m_Object) {
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				SetEntry(delay, "S_body", 0.6f, 0.6f);

				m_Rigidbody2D.mass = 0.1f;
				// 壁を攻撃するかどうかの情報
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				// The collision body lives in 2D: X is scaled by lane size and Z maps to Y through
				// the collision scale. UpdateA reverses this every frame.
				m_Collision2D.transform.position = new Vector3 (m_X * m_MakeMap.GetLaneSize (), m_Z * m_MakeMap.GetCollision2DScaleY (), 0.0f);
				m_Collision2D.layer = 18;
				// アルファテクスチャ
				SetupAlphaShader("dummy",BODY_ROOT);
			}
			return m_Object;
		}

		//--------------------------------------------------------------------------
		private void SetDead(eCauseOfDeath deadType)
		{
			// Collision and running audio stop for every cause. SUICIDE only adds the fade-in
			// effect and returns, skipping the sound, the hit effect, the life stream and
			// ExecDead.
			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			if (m_Running && m_ObjControl != null) {
				if (m_ObjControl.audio != null) {
					m_ObjControl.audio.Stop ();
				}
				m_Running = false;
			}
            // 自滅で倒された場合
            if (deadType == eCauseOfDeath.SUICIDE) {
				GameObject eff = GameObject.Instantiate (m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				eff.transform.parent = m_Object.transform;
				m_State = eAIState.AI_STATE_DEAD;
				m_Alpha = 1.0f;
				return;
			}
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			// それ以外では演出を見せる必要がある
			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha = 1.0f;

			// ヒットエフェクトが存在していた場合
			GameObject hit = null;
			// A weapon kill skips the extra hit effect.
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON) {
				hit = GameObject.Instantiate (m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				hit.transform.parent = m_Object.transform;
			}

			// 消滅エフェクトが存在していた場合
			GameObject eff2 = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			eff2.transform.parent = m_Object.transform;

			// パーティクルの発射
			if (deadType != eCauseOfDeath.HIT_TO_FENCE) {
				// Fence deaths emit no life stream; other causes pass the stage parameter and the
				// limit point to EmitLifeStream.
				int	BulletLifeRot = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_002_PARTICLE);
				float limitPoint = GM.cBattleParam.GetLimitPointOfEnemyDead(GM.eChaseEnemy.z001002);
				EmitLifeStream (m_Object, 0.0f, BulletLifeRot, limitPoint);
			}

			// 死亡
			if (m_Anim) {
				m_Anim.SetBool(STATE_DEATH, true);
			}
			ExecDead ();
		}

		//--------------------------------------------------------------------------
		// flag : 0=weapon, 1=wall の属性を持つ
		protected override void ExecDamage (long damageValue, int flag)
		{
			// Once dead, further damage is ignored, including the base handling.
			if (m_State == eAIState.AI_STATE_DEAD) {
				return;
			}
			// 0以下のダメージは受け付けない
			if (damageValue <= 0) {
			}
			// 体力が０以下になったら
			else if (avt <= 0) {
				// 体力を０固定に
				avt = 0;
				// weapon からのダメージの場合はヒット音を発声する
				if (flag == 0) {
					// 音声(ダメージ)を再生する
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
				}
				// 死亡状態にする
				m_State = eAIState.AI_STATE_DEAD;
				// 死亡演出へ移行する
				m_Eai = eEAI.EAI_DEAD;
				// State and sub-state are set before SetDead so that the fade in EAI_DEAD starts
				// on the next frame.
				SetFadeIn(false);
				// 死亡
				SetDead (eCauseOfDeath.HIT_TO_WEAPON);

				m_Anim.SetBool(STATE_DEATH, true);

				// ロックオン解除
				DestroyLockOn();
				// Removing the wheel stops its attack along with the death.
				if(m_WheelThunder != null) {
					GameObject.Destroy(m_WheelThunder);
					m_WheelThunder = null;
				}

			} else {
				// まだ体力が残っていたら、ダメージを表示
				// weapon からのダメージの場合はヒット音を発声する
				if (flag == 0) {
					// 音声(ダメージ)を再生する
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
				}
				// ダメージ状態を追加する
				m_Anim.SetBool(STATE_DAMAGE, true);
			}
			base.ExecDamage (damageValue, flag);
		}
	
		//--------------------------------------------------------------------------
		private void CheckDead()
		{
			// 時間による自動破壊
			if (m_MakeMap == null)
				return;

			// Lifetime expiry runs before the object and state checks and turns into a suicide,
			// unless the enemy is already dying, killed or falling.
			if (m_Age > m_LifeTime) {
				// 死亡中、あるいは消滅中は終了する
				if (m_Eai == eEAI.EAI_DEAD || m_Eai == eEAI.EAI_KILL || m_Eai == eEAI.EAI_FALL) {
					return;
				}
				// 死亡状態にする
				m_State = eAIState.AI_STATE_DEAD;
				// 死亡演出へ移行する
				m_Eai = eEAI.EAI_DEAD;
				SetFadeIn(false);
				SetDead(eCauseOfDeath.SUICIDE);
				DestroyLockOn();
				return;
			}

			// 既に存在していない場合
			if (m_Object == null || m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL)
				return;

			// フェンスに衝突したかどうか
			System.Collections.ArrayList fenceHits = m_MakeMap.GetEnemyFenceHit();
			// Only the first fence hit that belongs to this enemy is handled; it is removed from
			// the shared list so it is not handled twice.
			for (int i=0; i<fenceHits.Count; i++) {
				GameObject obj = fenceHits[i] as GameObject;
				cChaseCollision scr = obj.GetComponentInChildren<cChaseCollision>();
				if (scr != null && IsChild(obj)) {
					setDeadByGimmick();
					fenceHits.RemoveAt(i);
					return;
				}
			}
			// ギミックに接触しているかどうかの判定
			if (checkThroughGimmicks()) {
				setDeadByGimmick();
			}
		}
		/// <summary>
		/// Gimmick and fence deaths share this path: hit sound, HIT_TO_FENCE death, no life stream,
		/// lock-on removed, avt set to 0.
		/// </summary>
		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			// フェンスに衝突した為、しばらく経過したら死亡する(言い訳を与える)
			m_State = eAIState.AI_STATE_DEAD;
			// 死亡演出へ移行する
			m_Eai = eEAI.EAI_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);

			DestroyLockOn();

			avt = 0;
		}


		//--------------------------------------------------------------------------
		private void MoveY(float valY, float scale)
		{
			float y = m_Move2D.GetDirectionY();
			if (y > valY) {
				y -= (Time.deltaTime * scale);
				if (y <= valY) {
					y = valY;
				}
				m_Move2D.SetDirectionY(y);
			}
		}
		//--------------------------------------------------------------------------
		private void CheckSe1(float deltaTime)
		{
			// Counts avs down and plays the charge sound once, on the frame it reaches zero.
			if (avs > 0.0f) {
				avs -= deltaTime;
				if (avs <= 0.0f) {
					avs = 0.0f;
					m_Beh.PlayAudio(m_Beh.SE_CHARGE, null);
				}
			}
		}

		//--------------------------------------------------------------------------
		private void UpdateA(float px, float pz)
		{
			// 照準更新
			UpdateLockOn ();
			// デルタタイム
			float dt = Time.deltaTime;
			// Timers below use raw dt, while fading and falling use the adjusted adt.
			float adt = GetDeltaTime();

			// 足元に床が無くなった
			if (m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z)) {
				// 登場時は何もしない
				if (m_Eai == eEAI.EAI_02_APPEAR) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_NONE;
				} else {
					SetCollision2D (false);
					m_Move2D.SetDirection (0.0f, -1.0f);
					m_Eai = eEAI.EAI_FALL;
					m_Drop = 0.25f;
				}
			}

			float laneSize = m_MakeMap.GetLaneSize ();
			float adjust = m_MakeMap.GetCollision2DScaleY ();
			// Recovers lane-space X and Z from the collision body, which the 2D movement has
			// moved.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / adjust;

			if (m_Z < POS_Z_LIMIT) {
				m_Z = POS_Z_LIMIT;
			}

			// eEAI
			switch (m_Eai) {
			// eEAI : EAI_NONE
			case eEAI.EAI_NONE:
				break;
			// eEAI : EAI_DEAD
			case eEAI.EAI_DEAD:
				m_Move2D.SetDirectionY(DEAD_MOVE_SPD);
				// Alpha drops 0.02 per adt unit, so from 1.0 the fade takes 50 units; clamping to
				// 0 makes the exact comparison below reliable.
				m_Alpha -= 0.02f*adt;
				if (m_Alpha < 0.0f) {
					m_Alpha = 0.0f;
				}
				if (m_Alpha == 0.0f) {
					m_Object.SetActive (false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}

				break;
			// eEAI : EAI_02_APPEAR
			case eEAI.EAI_02_APPEAR:
					// Appear lasts a single frame: it sets height, fade-in and a one-second run-in
					// timer in avs.
					m_Y = ATK02_POS_Y;
				SetFadeIn (true);
				m_Xadd = 0.0f;
				avs = 1.0f;
				m_Eai = eEAI.EAI_02_RUN;

				{
					GameObject eff = GameObject.Instantiate (m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff.transform.parent = m_Object.transform;
				}
				break;
			// eEAI : EAI_02_RUN
			case eEAI.EAI_02_RUN:
				// When avs goes below zero the first leg starts, and m_NextZ is measured from the
				// current Z.
				if (avs > 0.0f) {
					avs -= dt;
					if (avs < 0.0f) {
							m_Y = ATK02_POS_Y;
						avs = 0.0f;
						m_Eai = eEAI.EAI_02_DECELE1;
						m_NextZ = m_Z - ATK02_OFS_Z*m_MoveSpeedZ;
						m_Running = true;
						if (avu != null) {
							avu.SendMessage ("SetVisible", true);
						}
					}
				}

				// ダメージなどを確認
				CheckDead();

				break;
			// eEAI : EAI_02_DECELE1
			case eEAI.EAI_02_DECELE1:
				// Steering is reapplied every frame toward the current X endpoint and m_NextZ.
				Move2D.SetTargetEnemy(m_X1, m_NextZ, m_MoveSpeedX*ATK02_MOVE_SPDX, m_MoveSpeedZ*ATK02_MOVE_SPDZ);
				// 判定の為に少なくらしておく
				if (m_Z < (m_NextZ + 0.1f) && m_MoveSpeedZ > 0.0f ||
					m_Z > (m_NextZ - 0.1f) && m_MoveSpeedZ < 0.0f) {
					m_Move2D.SetDirection(0.0f, 0.0f);
					m_Eai = eEAI.EAI_02_PAUSE1;
					if (m_MoveCount == 1) {
						m_Anim.SetBool (STATE_ATTACK3, true);
						// The attack pause uses ATK02_WAIT_1 instead of m_PauseTime so the wait
						// thresholds below fall inside it.
						avs = ATK02_WAIT_1;
					} else {
						avs = m_PauseTime;
					}
				}
				// ロックオンを解除する
				if (m_Z < LOCKON_POS_Z) {
					DestroyLockOn ();
				}
				if (m_Z > ATK02_POS_ZEND && m_MoveSpeedZ < 0.0f) {
					m_MoveSpeedZ = -m_MoveSpeedZ;
				}
				// Passing ATK02_POS_ZE removes the enemy through EAI_KILL without a death effect.
				if (m_Z < ATK02_POS_ZE) {
					m_Object.SetActive(false);
					m_Eai = eEAI.EAI_KILL;
				}

				// ダメージなどを確認
				CheckDead();
				break;
			// eEAI : EAI_02_PAUSE1
			case eEAI.EAI_02_PAUSE1:
				if (avs > 0.0f) {
					// Each threshold fires once, on the frame avs crosses it from above; e.g.
					// going from 0.52 to 0.48 crosses a 0.5 threshold.
					float start = avs;
					avs -= dt;
					if (m_MoveCount == 1) {
						if (start >= ATK02_WAIT_2 && avs < ATK02_WAIT_2) {
							if (m_ThunderBallStart_00Org != null) {
								GameObject eff = GameObject.Instantiate (m_ThunderBallStart_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
								eff.transform.parent = m_Object.transform;
							}
						}
						if (start >= ATK02_WAIT_3 && avs < ATK02_WAIT_3) {
							if (m_WheelThunder_00Org != null) {
								m_WheelThunder = GameObject.Instantiate (m_WheelThunder_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
								m_WheelThunder.transform.parent = m_Object.transform;
								m_WheelThunder.transform.localScale = Vector3.one * m_BulletScale;
								// Tags the wheel as an ENEMY_002_ATTACK1 damage source with the
								// behaviour's deceleration.
								cChaseAttackInfo attInfo = m_WheelThunder.AddComponent<cChaseAttackInfo>();
								attInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_002_ATTACK1;
								attInfo.m_SpeedDeceleration = ATK02_DECELERATION;
							}
						}
						if (start >= ATK02_WAIT_4 && avs < ATK02_WAIT_4) {
							if (m_WheelThunder != null) {
								Eff_EnemyEffFade[] eff = m_WheelThunder.GetComponentsInChildren<Eff_EnemyEffFade>();
								foreach (Eff_EnemyEffFade eff1 in eff) {
									eff1.m_EffStop = true;	// フェードアウトさせる(完了したらエフェクト全体を削除)
								}
							}
							m_Anim.SetBool (STATE_ATTACK3, false);
						}
						// Destroys the wheel 0.1 before the pause ends if the fade has not already
						// removed it.
						if (start >= 0.1f && avs < 0.1f) {
							if (m_WheelThunder != null) {
								GameObject.Destroy(m_WheelThunder);
								m_WheelThunder = null;
							}
						}
					}
					// Ending the pause sets the next Z goal, swaps the X endpoints and uses up one
					// move.
					if (avs < 0.0f) {
						m_Eai = eEAI.EAI_02_DECELE1;
						m_NextZ = m_Z - ATK02_OFS_Z*m_MoveSpeedZ;

						float swap = m_X1;
						m_X1 = m_X0;
						m_X0 = swap;

						if (m_MoveCount > 0) {
							m_MoveCount--;
						}
					}
				}
				CheckDead();
				break;
			// eEAI : EAI_KILL
			case eEAI.EAI_KILL:
				// ここで終了しても良い(画面外に消える)
				// ループSEを再生する
				SeSuccession();
				// ロックオンを消去する
				DestroyLockOn ();
				// ゲームオブジェクトを破壊する
				GameObject.Destroy(m_Object);
				// After cleanup, both state fields are NONE and m_Object is null, so later frames
				// do nothing here.
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = eAIState.AI_STATE_NONE;
				m_Eai = eEAI.EAI_NONE;
				break;
			case eEAI.EAI_FALL:
				// A falling enemy sinks by m_Drop per adt and is removed once Z is below -5.
				m_Y -= m_Drop*adt;
				if (m_Z < -5.0f) {
					m_Object.SetActive (false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}
				break;
			}
		}

		//--------------------------------------------------------------------------
		public override void UpdateEnemy(float px, float pz)
		{
			// タイミングはなんでもいいので、ダメージ判定を抜け目なく
			base.UpdateEnemy (px, pz);

			// CheckDead runs every frame, even while the appear wait is still counting.
			CheckDead();
	
			// Wait 状態の場合は、更新しない(自滅・イベント中も止める)
			if (m_AppearWait > 0.0f) {
				// The appear wait only counts down during the race; when it runs out the renderer
				// is turned on, and until then the frame ends here.
				if (m_MakeMap.IsRaceStatRace()) {
					m_AppearWait -= Time.deltaTime;
				}
				if (m_AppearWait < 0.0f) {
					m_AppearWait = 0.0f;
					SetRenderer(true);
				} else {
					return;
				}
			}

			// 終了状態の時ははずす
			if (m_MakeMap.IsRaceStatClosing() && m_WheelThunder != null) {
				GameObject.Destroy(m_WheelThunder);
				m_WheelThunder = null;
			}

			// 生存時間の更新を行い、無効なフレームの場合は終了する
			if (UpdateAge() == true)
				return;

			// All four patterns share UpdateA; AI_NONE does nothing.
			switch (m_Type) {
			case eAIType.AI_NONE:
				break;
			case eAIType.AI_PATTERN1:
			case eAIType.AI_PATTERN2:
			case eAIType.AI_PATTERN3:
			case eAIType.AI_PATTERN4:
				UpdateA(px, pz);
				break;
			}
		}
	}
}
