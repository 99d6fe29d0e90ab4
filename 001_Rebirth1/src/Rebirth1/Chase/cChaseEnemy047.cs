/*
 * Spawns and drives a chase-stage enemy whose tuning values and audio live in a mbChaseEnemy047
 * behaviour on the instantiated prefab. preload caches the prefab and a hit effect in static
 * fields that every instance shares. EntryEnemy copies level-data values from the target array
 * into the behaviour, then places the 2D collision. Each frame UpdateEnemy runs the base update
 * and the fence check, waits out the appearance delay, may step UpdateA's m_Eai state machine, and
 * then takes the positions back from the behaviour. Weapon deaths, fence hits and gimmicks all end
 * in SetDead, which cuts collision before it plays any effects.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;

/*
 * カオスプラント　テラコロニー　ハートセクション　ザラム
 */

namespace Rebirth1.Chase
{
	public class cChaseEnemy047 : cChaseEnemy
	{
		public enum eEAI {
			EAI_NONE,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,
			EAI_01_RUN,
		};
		/// <summary>
		/// Selects the branch in UpdateA: EntryEnemy sets EAI_01_RUN, a missing floor sets
		/// EAI_FALL, and EAI_KILL tears the enemy down and moves to EAI_NONE.
		/// </summary>
		public eEAI			m_Eai;
		private mbChaseEnemy047 m_Beh;
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_003/";

		/// <summary>
		/// These properties read through to m_Beh, so they only work after EntryEnemy has found the
		/// behaviour.
		/// </summary>
		private string STATE_DEATH { get{ return m_Beh.STATE_DEATH; } }
		private string STATE_DAMAGE { get{ return m_Beh.STATE_DAMAGE; }  }
		private float LOCKON_POS_Z { get{ return m_Beh.LOCKON_POS_Z; } }
		private float POS_Z_LIMIT { get{ return m_Beh.POS_Z_LIMIT; } }
		
		/// <summary>
		/// These prefab sources are static and shared by all instances; preload sets them and
		/// unload clears them.
		/// </summary>
		private static GameObject m_EnemyOrg = null;
		private static GameObject m_HitEffect02Org = null;
		private Animator m_Anim;
		private Quaternion m_Quat1;
		private Quaternion m_Quat2;
		private float m_interTimeMax;
		private float m_interTime;
		/// <summary>
		/// Fall speed for the EAI_FALL step. It is set to 0.25 when the floor disappears and is
		/// multiplied by the frame delta.
		/// </summary>
		private float m_Drop;
		
		public cChaseEnemy047(GameObject obj) : base (obj) {
			// Loading happens here, so the prefabs already exist when EntryEnemy instantiates
			// them.
			preload();

			m_Anim = null;
			m_EnemyId = 47;
			IllSize = 1;
		}

		/// <summary>
		/// Guards preload so the resources load once, until unload resets the flag.
		/// </summary>
		static bool m_Loaded = false;

		public static void preload()
		{
			if (!m_Loaded)
			{
				string ABroot = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load(ABroot + "Enemy/enemy047.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(ABroot + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				mbChaseEnemy047.preload();
				cChaseBulletE0471.preload();
				cChaseBulletE0472.preload();
				cChaseBulletE0473.preload();
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Drops the cached prefabs together with the behaviour and bullet resources and clears
		/// m_Loaded, so the next preload loads everything again.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			mbChaseEnemy047.unload();
			cChaseBulletE0471.unload();
			cChaseBulletE0472.unload();
			cChaseBulletE0473.unload();
			m_Loaded = false;
		}

		~cChaseEnemy047() {
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			if (m_MakeMap == null)
				return null;
			if (!m_MakeMap.ExistFloor(10f))		// エフェクトしか出てないなら出力しない
				return null;
			// Defense comes from the stage parameters, not from the target array.
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_047_DEFENSE);
			m_IsGroup = group;
			m_X = posX - 2.0f;
			m_Z = 0f;

			m_Object = null;
			m_Kind = kind;
			m_Type = cChaseEnemy.eAIType.AI_NONE;
			
			// 無印敵を作る
			m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy047>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind)
			{
			case cChaseItem.eItemKind.ENEMY_047_01:
			{
				// Level X is centred on 20 and scaled by 0.1, and Z is an offset from the player.
				// For posX 25 and target[0] 3, m_X is 0.5 and m_Z is the player offset plus 1.0.
				float work_x = (posX - 20f) * 0.1f;
				float work_z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				
				m_X = work_x;
				m_Z = work_z;
				
				m_Object.transform.parent = parent;
				m_Object.name = "enemy047_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				
				// Values of zero or below fall back to 1 before scaling, so a target[2] of 0 gives
				// a wait of 0.01 and 150 gives 1.5.
				m_Beh.ATK01_WAIT1			= ((target[2] <= 0) ? 1 : target[2]) * 0.01f;
				m_Beh.ATK01_MOVE_SPD1		= ((target[3] <= 0) ? 1 : target[3]) * 0.05f;
				// A nonzero target[1] reverses the direction. For example, a target[3] of 4 gives
				// a speed of 0.2, which this turns into -0.2.
				if (target[1] != 0) {
					m_Beh.ATK01_MOVE_SPD1    *= -1f;
				}
				m_Beh.ATK01_ATTACK_Z			= ((target[4] <= 0) ? 1 : target[4]) * 0.1f;
				m_Beh.ATK01_MOVE_SPD2		= ((target[5] <= 0) ? 1 : target[5]) * 0.2f;
				m_Beh.ATK01_POS_LEN			= ((target[6] <= 0) ? 1 : target[6]) * 0.1f;
			}
				break;
			case cChaseItem.eItemKind.ENEMY_047_02:
			{
				float work_x = (posX - 20f) * 0.1f;
				float work_z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				
				m_X = work_x;
				m_Z = work_z;
				
				m_Object.transform.parent = parent;
				m_Object.name = "enemy047_02";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				
				m_Beh.ATK02_WAIT2			= ((target[2] <= 0) ? 1 : target[2]) * 0.01f;
				// Here the 1.0 factor sits inside the conditional, with the same result: 0 or
				// below becomes 1, and any other value stays as it is.
				m_Beh.ATK02_MOVE_SPD2		= ((target[3] <= 0) ? 1 : target[3] * 1.0f);
				// The bullet wait has no fallback, so a target[4] of 0 leaves a wait of 0.
				m_Beh.ATK02_BULLET_WAIT		= target[4] * 0.01f;
				m_Beh.ATK02_BULLET_SPD		= ((target[5] <= 0) ? 1 : target[5] * 1.0f);
				m_Beh.ATK02_BULLET_SCALE		= ((target[6] <= 0) ? 1 : target[6]) * 0.1f;
				m_Beh.ATK02_WAIT3			= ((target[7] <= 0) ? 1 : target[7]) * 0.01f;
				if (target[1] != 0) {
					m_Beh.ATK02_MOVE_SPD2    *= -1f;
				}
			}
				break;
			// These kinds create no enemy, yet the model is already instantiated at this point, so
			// it is destroyed again.
			case cChaseItem.eItemKind.ENEMY_047_03:
			case cChaseItem.eItemKind.ENEMY_047_04:
			// 今回は、01と02しか使っていない
				GameObject.Destroy(m_Object);
				return null;
			}

			// Finds the animator and the named bones on the new model. Hips becomes the emitter,
			// and Head gets a child signal object placed SIGNAL_POSY above it in local space.
			if (m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				Transform[] transforms = m_Object.GetComponentsInChildren<Transform>();		// 自分自身も含む
				foreach (Transform t in transforms)
				{
					if (t.name == "Hips")
						m_Emitter = t.gameObject;
					else if (t.name == "Head")
					{
						m_Signal = new GameObject("signal");
						m_Signal.transform.parent = t;
						m_Signal.transform.localScale = Vector3.one;
						m_Signal.transform.localRotation = Quaternion.identity;
						m_Signal.transform.localPosition = new Vector3(0f, m_Beh.SIGNAL_POSY, 0f);
					}
				}

				SetEntry(0, "Hips", new Vector3(0f, 0.5f, 0f), 0.6f, 0.65f, false);		// delay, lockon, entryScale, bloodScale

				m_Rigidbody2D.mass = 1;

				m_WallAttackRadius 	= m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit 	= m_Beh.WALL_ATTACK_LIMIT;

				// The collision position is the lane X times the lane size and Z times the
				// collision Y scale. UpdateA divides by the same factors to read them back.
				m_Collision2D.transform.position = new Vector3(m_X*m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0f);
				m_Collision2D.layer = 18;

				SetupAlphaShader("dummy", m_Beh.BODY_ROOT);		// AlphaMaterial対応
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);

				GetObjControl();

				// The behaviour starts from the same coordinates, because UpdateEnemy later takes
				// m_X, m_Y and m_Z from it.
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
				
				m_Eai = eEAI.EAI_01_RUN;
			}
			return m_Object;
		}

		/// <summary>
		/// Collision is cut first so that a second hit cannot run this path again. Audio, state and
		/// effects follow, and ExecDead comes last. Weapon deaths skip the knock-hit effect, and
		/// fence deaths skip the life-stream particles.
		/// </summary>
		private void SetDead(eCauseOfDeath deadType)
		{
			SetCollision2D(false);
			RemoveCollision();			// こいつを停止させる（２重ヒットを防ぐ）
			m_CauseOfDeath = deadType;
			if (m_Running && m_ObjControl != null)
			{
				if (m_ObjControl.audio != null)
					m_ObjControl.audio.Stop();
				m_Running = false;
			}

			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);

			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			m_Alpha = 1f;
			avt = 0L;

			// エフェクト
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
				GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation);
			
			m_Beh.FadeOutEffect();
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				// 吸い込みエフェクト（柵から出たら出さない）
				int val = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_047_PARTICLE);
				float limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z011003);
				EmitLifeStream(m_Object, 0f, val, limitPoint);
			}
			
			ExecDead();
		}

		/// <summary>
		/// Gets or adds the attack-info component on the model, then stores the stage-parameter
		/// kind and the speed deceleration on it.
		/// </summary>
		private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
		{
			cChaseAttackInfo info = m_Object.GetComponent<cChaseAttackInfo>();
			if (info == null)
			{
				info = m_Object.AddComponent<cChaseAttackInfo>();
			}
			info.m_Kind = kind;
			info.m_SpeedDeceleration = decval;
		}

		/// <summary>
		/// avt is tested before base.ExecDamage runs, so a positive hit while avt is already zero
		/// or below takes the death branch. Otherwise the behaviour plays its damage reaction. Zero
		/// or negative damage skips both branches but still reaches the base method.
		/// </summary>
		protected override void ExecDamage(long damageValue, int flag)
		{
			if (m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
				return;
			if (damageValue <= 0L)
			{
			}
			else if (avt <= 0L)
			{
				avt = 0L;
				if (flag == 0)
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
				SetUniqueFadeIn(false);
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);			// 武器で死亡
				m_Anim.SetBool(STATE_DEATH, true);
				
				DestroyLockOn();
			}
			else
			{
				if (flag == 0)
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				
				m_Beh.Damage();
			}
			base.ExecDamage(damageValue, flag);
		}

		private void CheckDead() 
		{
			if (m_MakeMap == null)
				return;
			
			if (m_Object == null || m_State != cChaseEnemy.eAIState.AI_STATE_RUN)
				return;
			
			// Only the first fence hit that belongs to this enemy counts. It is removed from the
			// shared list so that no later check uses it again.
			ArrayList al = m_MakeMap.GetEnemyFenceHit();
			for (int i=0; i<al.Count; i++)
			{
				GameObject go = al[i] as GameObject;
				cChaseCollision cc = go.GetComponentInChildren<cChaseCollision>();
				if (cc != null) {
					if (IsChild(go)) {
						setDeadByGimmick();
						al.RemoveAt(i);
						return;
					}
				}
			}
			
			// With no fence hit, passing through a gimmick kills the enemy the same way.
			if (checkThroughGimmicks()) {
				setDeadByGimmick();
			}

		}
		
		void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);						// SE
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			avt = 0L;

		}

		/// <summary>
		/// Reads the position back from the 2D collision, clamps Z to POS_Z_LIMIT and advances
		/// m_Eai. A missing floor under m_Z disables collision and points the 2D mover downward.
		/// </summary>
		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			
			float work = GetDeltaTime();
			
			if (m_State != cChaseEnemy.eAIState.AI_STATE_FALL &&
				m_State != cChaseEnemy.eAIState.AI_STATE_KILL &&
				!m_MakeMap.ExistFloor(m_Z))
			{
				SetCollision2D(false);
				m_Move2D.SetDirection(0f, -1f);
				m_Eai = eEAI.EAI_FALL;
				m_Drop = 0.25f;
			}			
			
			// 座標取得
			float laneSize = m_MakeMap.GetLaneSize();
			float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collision2DScaleY;
			if (m_Z < POS_Z_LIMIT)
			{
				m_Z = POS_Z_LIMIT;
			}
			switch (m_Eai)
			{
			case eEAI.EAI_NONE:
				break;
			case eEAI.EAI_01_RUN:
				CheckDead();
				break;
			case eEAI.EAI_KILL:
				SeSuccession();							// BGMとSEの引き継ぎ
				
				DestroyLockOn();
				GameObject.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				m_Eai = eEAI.EAI_NONE;
				break;
			case cChaseEnemy047.eEAI.EAI_FALL:
				m_Y -= (m_Drop * work);
				// Once Z is below -5 the model is hidden, and the next step takes the EAI_KILL
				// branch, which destroys it.
				if (m_Z < -5f) {
					m_Object.SetActive(false);
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
					m_Eai = cChaseEnemy047.eEAI.EAI_KILL;
				}
				break;
			}
		}

		/// <summary>
		/// The appearance delay only counts down while the race is running. Until it drops below
		/// zero the method returns early; once it does, the renderer is shown.
		/// </summary>
		public override void UpdateEnemy (float px, float pz)
		{
			if (m_MakeMap == null)
				return;
			
			base.UpdateEnemy(px, pz);
			CheckDead();
			
			///// 登場演出前に実行するもの
			if (m_AppearWait > 0f)
			{
				if(m_MakeMap.IsRaceStatRace()) {
					m_AppearWait -= Time.deltaTime;
				}
				if (m_AppearWait < 0f)
				{
					m_AppearWait = 0f;
					SetRenderer(true);
				}
				else
					return;		// 登場演出が終わるまで何もしない（なんかしちゃう人もいるけど・・）
			}
			
			// The AI step runs during the race unless the enemy is frozen, and also whenever avt
			// is zero, which every death path sets.
			if ((m_MakeMap.IsRaceStatRace() && !Freezed) || avt == 0L)
			{
				switch(m_Type) {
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

			// The behaviour's coordinates overwrite whatever UpdateA computed, so the behaviour
			// decides the reported position.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

		/// <summary>
		/// Besides the base fade, restarts every Eff_EnemyFade2 under the model and plays it
		/// reversed when val is false.
		/// </summary>
		public void SetUniqueFadeIn(bool val)
		{
			// フェード制御
			SetFadeIn(val);
			
			Eff_EnemyFade2[] e_f = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 f in e_f) {
				f.m_DoStart = true;
				f.reverse = (val == false);
			}
		}
	}
}
