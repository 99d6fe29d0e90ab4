/*
 * Runs one chase-mode enemy by pairing this controller with the mbChaseEnemy076 behaviour found on
 * its instantiated prefab. Static preload caches the enemy prefab and two effect prefabs once for
 * all instances, and unload clears them. EntryEnemy builds the object, copies scaled tuning values
 * from the target array onto the behaviour and places the 2D collision. UpdateEnemy then runs each
 * frame: it checks fence and gimmick deaths, counts down the appearance delay, and steps the fall
 * and removal states. Weapon damage and gimmick deaths both end in SetDead, which spawns effects
 * and then calls ExecDead.
 */
namespace Rebirth1.Chase
{
	using System.Collections;
	using UnityEngine;
	using Rebirth1.Sys;
	using Rebirth1.GM;

	public class cChaseEnemy076 : cChaseEnemy
	{
		public const	string			EFFPATH				= "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne019_001/";
		public const	string			COMPATH				= "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		private mbChaseEnemy076 m_Beh;
		/// <summary>
		/// Static prefab templates shared by every instance; preload fills them and unload sets
		/// them back to null.
		/// </summary>
		static GameObject			m_EnemyOrg				= null;
		static GameObject			m_HitEffect02Org		= null;
		static GameObject			m_OutEffect00Org		= null;

		/// <summary>
		/// Fall speed, set to 0.25 when the floor vanishes and subtracted from m_Y each FALL frame,
		/// scaled by the frame's delta time.
		/// </summary>
		float						m_Drop;

		string						BODY_ROOT			= "mdl_all";

		public cChaseEnemy076(GameObject obj) : base(obj)
		{
			// preload returns at once when m_Loaded is set, so constructing many enemies loads the
			// prefabs only once.
			preload();
			m_EnemyId = 76;
			QuakeCancel = true;
			IllSize = 1;
		}

		/// <summary>
		/// Guards preload; unload resets it so the next preload reads the assets again.
		/// </summary>
		static bool					m_Loaded		=	false;

		/// <summary>
		/// These wrappers read through m_Beh, which EntryEnemy assigns, so they cannot be used
		/// before a successful entry.
		/// </summary>
		private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
		private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
		private string SE_SWORD_HIT { get { return m_Beh.SE_SWORD_HIT; } }
		private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

		public static void preload()
		{
			if (m_Loaded) { return; }

			string basePath = "Assets/ABResources/Chase/";

			m_EnemyOrg = cResources.Load(basePath + "Enemy/enemy076.prefab") as GameObject;
			m_HitEffect02Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
			m_OutEffect00Org = cResources.Load(basePath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
			// The behaviour class and the bullet class load their own assets in the same pass, so
			// both are ready alongside this class's prefabs.
			mbChaseEnemy076.preload();
			cChaseBulletE0761.preload();

			m_Loaded		=	true;
		}
		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;
			mbChaseEnemy076.unload();
			cChaseBulletE0761.unload();
			m_Loaded		=	false;
		}

		~cChaseEnemy076()
		{}
		///////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// 敵キャラの配置
		/// </summary>
		/// <param name="parent">生成時の親</param>
		/// <param name="kind">アイテム種別／敵タイプなど</param>
		/// <param name="posX">x座標</param>
		/// <param name="group">グループで出現するとき true</param>
		/// <param name="delay">出現遅延時間</param>
		/// <param name="target">動作パラメータ</param>
		/// <returns>プレファングオブジェクト</returns>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			//	地面が存在しないときには登場しない
			if ((m_MakeMap == null) || !m_MakeMap.ExistFloor(10.0f))
			{
				// With no map, or no floor at 10.0, no enemy is placed and the caller gets null.
				return	null;
			}

			//	素材アイテム中心?のオフセット
			m_MateriaHitOffsetY		=	1.0f;

			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_076_DEFENSE);			

			m_IsGroup = group;

			m_X = posX - 2.0f;
			m_Z = 0;

			m_Object = null;

			//	オブジェクトの生成
			m_Kind			= kind;
			m_Object = Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			if (m_Object == null) { return null; }
			// Links the behaviour back to this controller and the map; the property wrappers and
			// most later steps go through m_Beh.
			m_Beh			=	m_Object.GetComponentInChildren<mbChaseEnemy076>();
			m_Beh.m_Enemy	=	this;
			m_Beh.m_MakeMap	=	m_MakeMap;

			//	パラメータ入力
			if (!setEntryParameter(kind, ref target)) { Object.Destroy(m_Object); return null; }

			//	座標
			m_X =	(posX - 20.0f) * 0.1f;
			// Example: posX 25 gives m_X = (25 − 20) × 0.1 = 0.5, and target[0] of 3 gives m_Z =
			// player offset + 3 × 0.1 / 0.3 = player offset + 1.0.
			m_Z =	m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

			m_Object.transform.parent = parent;
			m_State = eAIState.AI_STATE_RUN;
			SetEntry(delay, "gaugeAttachPoint", 0.6f, 1.0f);
			m_Rigidbody2D.mass = 1.0f;

			m_WallAttackRadius	=	m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit	=	m_Beh.WALL_ATTACK_LIMIT;

			// The first sideways step points back toward X = 0: m_X 0.5 gives −0.5, while 0 or a
			// negative m_X gives +0.5.
			m_Xadd		=	(m_X > 0.0f)	? -0.5f	: 0.5f;

			// The collision body holds the position in world units: lane X times lane size and Z
			// times the collision Y scale. UpdateA divides these back out each frame.
			m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_Collision2D.layer = 18;

			SetupAlphaShader("dummy", BODY_ROOT);

			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);

			GetObjControl();

			//	影 OBJ
			for (int i = 0; i < m_Object.transform.childCount; i++)
			{
				// Only direct children are searched, and the first one named shadow is kept.
				Transform child = m_Object.transform.GetChild(i);
				if (child == null) { continue; }

				if (child.name == "shadow")
				{
					m_ShadowObj = child.gameObject;
					break;
				}
			}

			// The behaviour starts from the same coordinates; UpdateEnemy copies its m_X, m_Y and
			// m_Z back each frame.
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;

			return m_Object;
		}

		private bool setEntryParameter(cChaseItem.eItemKind kind, ref int[] target)
		{
			switch (kind)
			{
				// Only ENEMY_076_01 is accepted; any other kind makes EntryEnemy destroy the object
				// it has instantiated and return null.
				case cChaseItem.eItemKind.ENEMY_076_01:	return setAttack1EntryParameter(ref target);
			}
			return	false;
		}

		private bool setAttack1EntryParameter(ref int[] target)
		{
			// Each target value is an integer scaled down, such as index 1 of 150 giving an X
			// speed of 1.5, or index 5 of 20 giving a tornado scale of 2.0. With index 0 used for
			// placement, the array needs at least ten entries.
			m_Type						=	eAIType.AI_PATTERN1;
			m_Beh.ATK01_MOVE_SPD_X					=	target[1] * 0.01f;
			m_Beh.ATK01_MOVE_SPD_Z					=	target[2] * 0.01f;
			m_Beh.ATK01_MOVE_TIME_SEC					=	target[3] * 0.01f;
			m_Beh.ATK01_TORNADE_MOVE_START_TIME_SEC	=	target[4] * 0.01f;
			m_Beh.ATK01_TORNADE_SCALE					=	target[5] * 0.1f;
			m_Beh.ATK01_TORNADE_MOVE_SPD				=	target[6] * 0.1f;
			m_Beh.ATK01_DARKNESS_RATE					=	target[7] * 0.01f;
			m_Beh.ATK01_DARKNESS_TIME					=	target[8] * 0.01f;
			m_Beh.ATK01_DARKNESS_MISS_RATE				=	target[9] * 0.01f;

			m_Object.name				=	"enemy076_01";

			return	true;
		}

		///////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// 死亡処理
		/// </summary>
		/// <param name="deadType">死亡原因の区分</param>
		private void			SetDead(eCauseOfDeath deadType)
		{
			SetCollision2D(false);
			RemoveCollision();

			m_CauseOfDeath = deadType;	// 死因を設定
			//	警告ＳＥの管理
			if (m_Running && (m_ObjControl != null))
			{
				// Reached only while m_Running is set and a control object exists; the flag is
				// cleared afterwards so the stop is not repeated.
				if (m_ObjControl.audio != null)
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			playAudio(SE_SWORD_HIT);

			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha = 1.0f;
			avt = 0;

			GameObject	obj = null;

			// A weapon kill skips the knock-hit effect; every cause still gets the fade-out effect
			// below, and both are parented to the enemy so they move with it.
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				obj = Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				obj.transform.parent = m_Object.transform;
			}

			obj = Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			obj.transform.parent = m_Object.transform;

			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				// Fence deaths emit no life stream. Other causes read the particle rotation type
				// from the stage parameters and the speed from the battle table for enemy id 76.
				int		rotType = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_076_PARTICLE);
				float	moveSpeed = cBattleParam.GetLimitPointOfEnemyDead((eChaseEnemy)m_EnemyId);
				EmitLifeStream(m_Object, 0.0f, rotType, moveSpeed);
			}
			setAnimationParameter(STATE_DEATH, true);
			ExecDead();
		}

		protected override void ExecDamage(long damageValue, int		flag)
		{
			// Damage after death or during removal is ignored entirely, including the base
			// handling.
			if ((m_State == eAIState.AI_STATE_DEAD) || (m_State == eAIState.AI_STATE_KILL))
			{
				return;
			}

			if (damageValue <= 0)
			{
			}
			else
			{
				// Positive damage while avt is zero or below kills the enemy with HIT_TO_WEAPON;
				// otherwise only the damage animation plays. A flag of 0 adds the hit sound in
				// both branches.
				if (avt <= 0)
				{
					avt = 0;
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}
					m_State = eAIState.AI_STATE_DEAD;
					SetUniqueFadeIn(false);
					SetDead(eCauseOfDeath.HIT_TO_WEAPON);
					setAnimationParameter(STATE_DEATH, true);
					DestroyLockOn();
				}
				else
				{
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}
					setAnimationParameter(STATE_DAMAGE, true);
				}
			}

			// Once the state check passes, this runs for zero, negative and positive damage alike.
			base.ExecDamage(damageValue, flag);
		}

		///////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// マップの仕掛けで死亡
		/// </summary>
		private void CheckDead()
		{
			if (m_MakeMap == null) { return; }

			//	自身の生成が存在しない or 移動中では無い
			if ((m_Object == null) || (m_State != eAIState.AI_STATE_RUN)) { return; }

			// Scans the map's fence-hit list. The first object that has a cChaseCollision and is
			// accepted by IsChild kills this enemy, and its entry is removed so later checks will
			// not match it again.
			ArrayList list =m_MakeMap.GetEnemyFenceHit();
			for (int i=0; i<list.Count; i++)
			{
				GameObject	obj = list[i] as GameObject;
				cChaseCollision col = obj.GetComponentInChildren<cChaseCollision>();
				if ((col != null) && IsChild(obj))
				{
					setDeadByGimmick();
					list.RemoveAt(i);
					return;
				}
			}

			// With no fence hit, checkThroughGimmicks gives a second route to the same death.
			if (checkThroughGimmicks())
			{
				setDeadByGimmick();
			}
		}
		private void setDeadByGimmick()
		{
			// Goes through SetDead with HIT_TO_FENCE, so the knock-hit effect plays but no life
			// stream is emitted.
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			m_State = eAIState.AI_STATE_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			avt = 0;
		}

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			float dt = GetDeltaTime();

			//	転落死
			if ((m_State != eAIState.AI_STATE_FALL) && (m_State != eAIState.AI_STATE_KILL) && !m_MakeMap.ExistFloor(m_Z))
			{
				// When there is no floor at m_Z and the enemy is neither falling nor being
				// removed, collision is switched off and the fall begins at a speed of 0.25.
				SetCollision2D(false);
				m_Move2D.SetDirection(0, -1);
				m_State =	eAIState.AI_STATE_FALL;

				m_Drop =	0.25f;
			}

			float			lanesize	=	m_MakeMap.GetLaneSize();
			float			collscaley	=	m_MakeMap.GetCollision2DScaleY();

			// This reverses the placement done in EntryEnemy; m_Z is then held at or above
			// POS_Z_LIMIT.
			m_X					=	m_Collision2D.transform.position.x / lanesize;
			m_Z					=	m_Collision2D.transform.position.y / collscaley;

			if (m_Z < POS_Z_LIMIT)
			{
				m_Z	=	POS_Z_LIMIT;
			}

			switch (m_State)
			{
				case cChaseEnemy.eAIState.AI_STATE_NONE:
					break;
				case cChaseEnemy.eAIState.AI_STATE_RUN:
					CheckDead();	//	途中で倒される判定

					break;
				case cChaseEnemy.eAIState.AI_STATE_KILL:
					// Tears down the object, the control and the collision, then moves to NONE so
					// the teardown runs once.
					SeSuccession();
					DestroyLockOn();
					Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();

					m_State	=	cChaseEnemy.eAIState.AI_STATE_NONE;
					break;
				case eAIState.AI_STATE_FALL:
					// The object is hidden and passed to KILL, which removes it on the next
					// UpdateA, once m_Z falls below −5.
					m_Y	-=	m_Drop * dt;
					Move2D.SetDirection(0, -1);

					if (m_Z < -5.0f)
					{
						m_Object.SetActive(false);
						m_State	=	eAIState.AI_STATE_KILL;
					}
					break;
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// 敵キャラの更新
		/// </summary>
		/// <param name="px">playerの座標</param>
		/// <param name="pz">playerの座標</param>
		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null) { return; }

			base.UpdateEnemy(px, pz);

			// Runs before the appearance wait, so a fence hit counts even before the enemy is
			// shown.
			CheckDead();	//	死亡チェック 最優先

			//	登場待ち
			if (m_AppearWait > 0.0f)
			{
				if (m_MakeMap.IsRaceStatRace())
				{
					// The delay counts down only while the race is running. Once it drops below
					// zero it is cleared and the renderer turned on; while it is still positive,
					// the rest of the update is skipped for this frame.
					m_AppearWait -= Time.deltaTime;
				}
				if (m_AppearWait < 0.0f)
				{
					m_AppearWait = 0.0f;
					SetRenderer(true);
				}
				else {
					return;
				}
			}

			// Movement runs when the race is on and the enemy is not frozen, or whenever avt is 0;
			// all four patterns use UpdateA.
			if ((m_MakeMap.IsRaceStatRace() && !Freezed) || (avt == 0))
			{
				switch (m_Type)
				{
					case eAIType.AI_PATTERN1: UpdateA(px, pz); break;
					case eAIType.AI_PATTERN2: UpdateA(px, pz); break;
					case eAIType.AI_PATTERN3: UpdateA(px, pz); break;
					case eAIType.AI_PATTERN4: UpdateA(px, pz); break;
				}
			}

			// The behaviour owns the final position, so its values replace whatever UpdateA
			// computed.
			m_X	=	m_Beh.m_X;
			m_Y	=	m_Beh.m_Y;
			m_Z	=	m_Beh.m_Z;
		}
		public		void					SetUniqueFadeIn(bool val)
		{
			SetFadeIn(val);
		}

		/// <summary>
		/// フェードイン時間の設定
		/// </summary>
		/// <param name="time"></param>
		public void SetFadeTime(float time)
		{
			// Does nothing without a target transform; otherwise every Eff_EnemyFade2 beneath it
			// gets the same fade-in time.
			if (m_TargetTrans == null) { return; }
			Eff_EnemyFade2[] effs = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 eff in effs)
			{
				eff.m_fade_in = time;
			}
		}

		private void playAudio(string seName)
		{
			m_Beh.PlayAudio(seName, null);
		}
		private void setAnimationParameter(string stateName, bool enable = true)
		{
			m_Beh.SetAnimationParameter(stateName, enable);
		}
		/// <summary>
		/// Valid only while m_ObjControl is set; the KILL step clears it.
		/// </summary>
		public		Transform		GetControlTransform() { return m_ObjControl.transform; }
	}	//	class cChaseEnemy076
}	//	namespace Rebirth1.Chase
