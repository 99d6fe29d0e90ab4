/*
 * Spawns and drives a chase-stage boss whose tuning values and animation parameters live in a
 * mbChaseEnemy052 behaviour on the instantiated prefab. Prefabs are cached statically by preload.
 * EntryEnemy fills the behaviour from the target array and looks up the scale, Hips and shadow
 * children. UpdateEnemy runs the base update, the fence check and an m_State-driven UpdateA, then
 * takes the positions from the behaviour. HitSignal marks fire hits so that ExecDamage skips the
 * damage animation. VanishEnemy052 raises a static flag that every instance shares;
 * ReduceFlagClear clears it two frames later, and so does any new EntryEnemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.GM;
using Rebirth1.Sys;

/*
 * カオスプラント　テラコロニー100Fボス
 */

namespace Rebirth1.Chase
{
	public class cChaseEnemy052 : cChaseEnemy
	{
		private mbChaseEnemy052 m_Beh;
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne013_001/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		private string BODY_ROOT = "mdl_all";
		private string STATE_DEATH { get{ return m_Beh.STATE_DEATH; } }
		private string STATE_DAMAGE { get{ return m_Beh.STATE_DAMAGE; }  }
		private float POS_Z_LIMIT { get{ return m_Beh.POS_Z_LIMIT; } }
		
		private static GameObject m_EnemyOrg = null;
		private static GameObject m_HitEffect02Org = null;
		private static GameObject m_OutEffect00Org = null;

		/// <summary>
		/// Direct child of the control object named scale. The Hips lookup and its mbChasePostST
		/// only happen when this is found.
		/// </summary>
		public GameObject m_ScaleObj = null;
		private GameObject m_HipsObj = null;
		private Animator m_Anim;

		private float m_Drop;
		/// <summary>
		/// Static, so when one instance sets it, ReduceAppearEnemy052 on every instance reports it.
		/// </summary>
		private static bool m_reduceAppearEnemy = false;
		/// <summary>
		/// Stops a second ReduceFlagClear coroutine from starting while one is still waiting.
		/// </summary>
		private static bool m_startedReduceFlagClear = false;

		
		public cChaseEnemy052(GameObject obj) : base (obj) {
			preload();

			m_Anim = null;
			m_EnemyId = 52;
			QuakeIgnoreCollision2D = true;		// 地震が当たらないようにする
			IllSize = 1;
		}
		
		static bool m_Loaded = false;
		/// <summary>
		/// Loads the prefabs once, until unload clears m_Loaded. SetDead uses the fade-out effect
		/// on every death.
		/// </summary>
		public static void preload()
		{
			if (!m_Loaded)
			{
				string ABroot = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load(ABroot + "Enemy/enemy052.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(ABroot + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(ABroot + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_S_00.prefab") as GameObject;
				mbChaseEnemy052.preload();
				cChaseBulletE0521.preload();
				cChaseBulletE0522.preload();
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;
			mbChaseEnemy052.unload();
			cChaseBulletE0521.unload();
			cChaseBulletE0522.unload();
			m_Loaded = false;
		}
		
		~cChaseEnemy052() {
		}
		
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			if (m_MakeMap == null)
				return null;
			if (!m_MakeMap.ExistFloor(10f))		// エフェクトしか出てないなら出力しない
				return null;
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_052_DEFENSE);
			m_IsGroup = group;
			m_X = posX - 2.0f;
			m_Z = 0f;
			
			m_Object = null;
			m_Kind = kind;

			// 無印敵を作る
			m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;			// 引数無いと位置が4000になる
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy052>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind)
			{
			case cChaseItem.eItemKind.ENEMY_052_01:
				// For posX 25 and target[0] 3, m_X is 0.5 and m_Z is the player offset plus 1.0.
				m_X = (posX - 20f) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

				// Only kind 01 sets a pattern. Any of AI_PATTERN1 to 4 lets UpdateEnemy call
				// UpdateA.
				m_Type = eAIType.AI_PATTERN1;
				
				// target
				m_Beh.ATK01_MOVE_SPD_CORRECTION	= target[1] * 0.285f;
				m_Beh.ATK01_WAIT1				= ((target[2] > 0) ? target[2] : 1) * 0.01f;
				m_Beh.ATK01_FIRE_HIT_DECELERATION = target[3] * 0.285f;
				m_Beh.ATK01_FIRE_HIT_DECELERATION_TIME = target[4] * 0.01f;

				m_Object.transform.parent = parent;
				m_Object.name = "enemy052_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_052_02:
			case cChaseItem.eItemKind.ENEMY_052_03:
			case cChaseItem.eItemKind.ENEMY_052_04:
				// These kinds are not spawned: the model created above is destroyed and the caller
				// gets null.
				GameObject.Destroy(m_Object);
				m_Object = null;
				return null;
			}
			
			if (m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				
				// ゲージ位置
				SetEntry(delay, "gaugeAttackPoint", 0.6f, 1.0f);
				
				m_Rigidbody2D.mass = 1;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit  = m_Beh.WALL_ATTACK_LIMIT;

				// 壁側は押し付けない
				m_Xadd = (m_X > 0) ? -0.5f : 0.5f;
				m_Collision2D.transform.position = new Vector3(m_X*m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0f);
				m_Collision2D.layer = 18;		// LAYER_CHASE_ENEMY
				SetupAlphaShader("dummy", BODY_ROOT);		// AlphaMaterial対応
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();
				// Only direct children of the control transform are searched, and the first one
				// named scale is used.
				Transform t = m_ObjControl.transform;
				for (int i=0; i<t.childCount; i++)
				{
					Transform tt = t.GetChild(i);
					if (tt == null)
						continue;

					if (tt.name == "scale")
					{
						m_ScaleObj = tt.gameObject;
						break;
					}
				}
				if (m_ScaleObj)
				{
					// The first Hips found anywhere below the model gets a mbChasePostST, which
					// GetHipsPostST and DestroyHipsPostST later reach.
					Transform[] transforms = m_Object.GetComponentsInChildren<Transform>();
					foreach (Transform tr in transforms)
					{
						if (tr.name == "Hips")
						{
							m_HipsObj = tr.gameObject;
							break;
						}
					}
					if (m_HipsObj != null)
						m_HipsObj.AddComponent<mbChasePostST>();
				}

				// 影はゲージとライトで代用（要望変更）
				for (int i=0; i<m_Object.transform.childCount; i++)
				{					
					Transform tt = m_Object.transform.GetChild(i);
					if (tt == null)
						continue;

					// Only direct children of the model are searched, and the first one named
					// shadow is kept.
					if (tt.name == "shadow")
					{
						m_ShadowObj = tt.gameObject;
						break;
					}
				}

				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}

			// Each spawn clears the shared vanish flag for all instances.
			m_reduceAppearEnemy = false;
			return m_Object;
		}
		
		/// <summary>
		/// Collision is cut first so that one hit cannot run this twice; audio and state follow.
		/// The knock-hit effect is skipped for weapon deaths, while the fade-out effect always
		/// spawns. Both effects are parented to the model so they move with it. Fence deaths skip
		/// the life-stream particles.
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
			
			GameObject work = null;
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				work = (GameObject)GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation);
				work.transform.parent = m_Object.transform;
			}

			work = (GameObject)GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation);
			work.transform.parent = m_Object.transform;
			
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				// 柵に当たったときは吸い込みしない
				int val = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_052_PARTICLE);
				float limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z013001);
				EmitLifeStream(m_Object, 0f, val, limitPoint);
			}

			if (m_Anim)
				m_Anim.SetBool(STATE_DEATH, true);

			ExecDead();
		}

		/// <summary>
		/// avt is read before base.ExecDamage, so a positive hit while it is zero or below takes
		/// the death branch. A hit on a living enemy starts the damage animation only when
		/// HitSignal has not flagged a fire hit.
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

				if (!m_Beh.m_HitFire)
					m_Beh.SetAnimationParameter(STATE_DAMAGE, true);
			}
			base.ExecDamage(damageValue, flag);
		}

		private void CheckDead() 
		{
			if (m_MakeMap == null)
				return;
			
			if (m_Object == null || m_State != cChaseEnemy.eAIState.AI_STATE_RUN)
				return;
	
			// Only the first matching fence entry counts, and it is removed from the shared list
			// after use.
			ArrayList al = m_MakeMap.GetEnemyFenceHit();
			for (int i=0; i<al.Count; i++)
			{
				GameObject go = al[i] as GameObject;
				cChaseCollision cc = go.GetComponentInChildren<cChaseCollision>();
				if (cc != null) {
					if (IsChild(go)) {
						setDeadByGimmick();
						avt = 0L;

						al.RemoveAt(i);
						return;
					}
				}
			}
			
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

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			
			float work = GetDeltaTime();
			
			// Falling is stored in m_State itself, so on later steps the switch below enters the
			// AI_STATE_FALL branch.
			if (m_State != cChaseEnemy.eAIState.AI_STATE_FALL &&
			    m_State != cChaseEnemy.eAIState.AI_STATE_KILL &&
			    !m_MakeMap.ExistFloor(m_Z))
			{
				SetCollision2D(false);
				m_Move2D.SetDirection(0f, -1f);
				m_State = cChaseEnemy.eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}			
			
			// 座標取得
			float laneSize = m_MakeMap.GetLaneSize();
			float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			// Reverses the placement in EntryEnemy: collision X is divided by the lane size and Y
			// by the collision scale.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collision2DScaleY;
			if (m_Z < POS_Z_LIMIT)
			{
				m_Z = POS_Z_LIMIT;
			}
			switch (m_State)
			{
			case cChaseEnemy.eAIState.AI_STATE_NONE:
				break;
			case cChaseEnemy.eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			// Destroys the model and the collision and leaves the state at NONE, so later steps do
			// nothing here.
			case cChaseEnemy.eAIState.AI_STATE_KILL:
				SeSuccession();							// BGMとSEの引き継ぎ

				DestroyLockOn();
				GameObject.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				break;
			case cChaseEnemy.eAIState.AI_STATE_FALL:
				m_Y -= (m_Drop * work);

				// Each fall step keeps the mover heading down at speed 3. Below Z -5 the model is
				// hidden, and the next step takes the KILL branch.
				Move2D.SetDirection(0f, -1f);
				Move2D.SetSpeed(3f);
				if (m_Z < -5f) {
					m_Object.SetActive(false);
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
				}
				
				break;
			}
		}

		/// <summary>
		/// Per frame: base update and fence check, then an early return while the appearance delay
		/// counts down during the race. After that, UpdateA runs during the race when the enemy is
		/// not frozen, or whenever avt is zero, and the positions are finally taken from the
		/// behaviour.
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
			
			// These overwrite UpdateA's values, so the behaviour owns the reported coordinates.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}
		
		public void SetUniqueFadeIn(bool val)
		{
			// フェード制御
			SetFadeIn(val);
		}

		public Transform GetControlTransform()
		{
			return m_ObjControl.transform;
		}

		public mbChasePostST GetHipsPostST()
		{
			return m_HipsObj.GetComponent<mbChasePostST>();
		}

		public void DestroyHipsPostST()
		{
			GameObject.Destroy(m_HipsObj.GetComponent<mbChasePostST>());
		}

		/// <summary>
		/// Ignores hits without attack info, hits flagged no-hit, and anything other than a materia
		/// attack. A fire element sets m_HitFire, which stops ExecDamage from starting the damage
		/// animation.
		/// </summary>
		public override void HitSignal(cChaseCollision cc)
		{
			cChaseAttackInfo atkWork = cChaseAttackInfo.GetFromParent(cc.m_OtherObject);
			if (atkWork == null) {
				return;
			}
			if (atkWork.m_NoHit) {
				return;
			}
			if (atkWork.m_Kind != cChaseStageParam.eStageParamKind.MATERIA_ATTACK) {
				return;
			}
			
			if (atkWork.m_Element == GameEnum.Element.Fire) {
				m_Beh.m_HitFire = true;
			}
			
		}
		
	/// <summary>
	/// Raises the static flag for every instance. It stays set until ReduceFlagClear finishes or a
	/// new EntryEnemy runs.
	/// </summary>
	public void VanishEnemy052()
	{
		m_reduceAppearEnemy = true;
	}
	
	public bool ReduceAppearEnemy052()
	{
		return m_reduceAppearEnemy;
	}
	
	/// <summary>
	/// Coroutine that yields twice, once per loop pass, and then lowers both static flags. If one
	/// is already waiting, a second start ends at once.
	/// </summary>
	public IEnumerator ReduceFlagClear()
	{
		if(m_startedReduceFlagClear) {
			yield break;
		}
		m_startedReduceFlagClear = true;
		for(int flame = 2; flame > 0; flame--) {
			yield return 0;
		}
		m_reduceAppearEnemy = false;
		m_startedReduceFlagClear = false;
	}
		
	}
}
