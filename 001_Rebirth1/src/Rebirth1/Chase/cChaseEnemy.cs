/*
 * Implements the shared base for chase-mode enemies, bosses, escorts and the hit and bullet
 * effects that ride on the same class. It holds position, HP, lock-on marks, a 2D collision proxy
 * and several status timers. The static CreateEnemy and CreateBoss factories build subclasses by
 * reflection from numeric ids and record those ids, so unloadAll can later call each subclass's
 * static unload. preloadCommon loads the shared prefabs once. A subclass constructor runs first,
 * then SetEntry or SetupBossCollision builds the collision proxy, HP and marks, and UpdateEnemy
 * runs each frame. Damage flows from ExecuteDamage(cChaseCollision) into
 * ExecuteDamage(cChaseAttackInfo, ...), which clamps HP, spawns hit effects through SetHitEffect,
 * reports to the lock-on mark through ExecDamage and emits life-stream particles.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Duel;
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
	/// <summary>
	/// Base class for chase-mode enemies. Subclasses are named cChaseEnemy###, cChaseBoss### and so
	/// on, and are resolved by those names at run time, so renaming one breaks its creation and its
	/// unload.
	/// </summary>
	public class cChaseEnemy
	{
		/// <summary>
		/// Stored in m_CauseOfDeath, and for bosses in cBattleParam.instance.bossCauseOfDeath. The
		/// constructor sets NOTHING, slip damage on the boss sets DEATH_BY_DISEASE, wall hits set
		/// HIT_TO_WALL_ATTACK, and ExecuteDamage(cChaseCollision) maps attack kinds to values for
		/// bosses.
		/// </summary>
		public enum eCauseOfDeath
		{
			NOTHING,
			HIT_TO_WEAPON,
			HIT_TO_SLIDING,
			HIT_TO_FENCE,
			HIT_TO_MATERIA,
			HIT_TO_LIMIT_BURST,
			HIT_TO_LIMIT_BREAK,
			HIT_TO_WALL_ATTACK,
			SUICIDE,
			DEATH_BY_DISEASE
		}

		/// <summary>
		/// Equal to the 1.5 second freeze that SetHitEffect writes as a literal for thunder hits.
		/// Changing only this constant has no effect on that freeze.
		/// </summary>
		private const float THUNDER_FREEZE_COUNT = 1.5f;
		/// <summary>
		/// Equal to the literal 3 that UpdateLockOnBoss compares the hide counter against.
		/// </summary>
		private const int LOCKON_VIS_COUNT_MAX = 3;
		private const float COLLISION_MIN = 0.3f;
		private const float DEAD_RANGE_X = 0.3f;
		private const float DEAD_RANGE_Z = 1f;
		public const int ENEMY_ID_NUM = 40;
		/// <summary>
		/// The swing speed and amplitudes below equal the literals 15, 0.1 and 0.2 used for the
		/// shake in UpdateWallAttack.
		/// </summary>
		private const float WALL_ATTACK_SWING_SPEED = 15f;
		private const float WALL_ATTACK_SWING_X = 0.1f;
		private const float WALL_ATTACK_SWING_Y = 0.2f;

		/// <summary>
		/// AI_WALL_ATTACK is swapped in temporarily by UpdateWallAttack, which saves the previous
		/// value in m_TypeOld and restores it when the wall attack ends.
		/// </summary>
		public enum eAIType
		{
			AI_NONE,
			AI_PATTERN1,
			AI_PATTERN2,
			AI_PATTERN3,
			AI_PATTERN4,
			AI_WALL_ATTACK
		}

		/// <summary>
		/// IsAlive treats NONE, DEAD and KILL as not alive. DEAD2 and every other state count as
		/// alive.
		/// </summary>
		public enum eAIState
		{
			AI_STATE_NONE,
			AI_STATE_APPEAR,
			AI_STATE_ACCEL1,
			AI_STATE_ACCEL2,
			AI_STATE_ACCEL3,
			AI_STATE_RUN,
			AI_STATE_DECELE,
			AI_STATE_FALL,
			AI01_STATE_APPEAR,
			AI01_STATE_ACCEL1,
			AI01_STATE_ACCEL2,
			AI01_STATE_ACCEL3,
			AI01_STATE_RUN,
			AI01_STATE_DECELE,
			AI_STATE_REFLECT1,
			AI_STATE_REFLECT2,
			AI02_STATE_APPEAR,
			AI02_STATE_RUN,
			AI02_STATE_DECELE,
			AI02D_STATE_APPEAR,
			AI02D_STATE_ACCEL1,
			AI02D_STATE_ACCEL2,
			AI02D_STATE_ATTACK1,
			AI02D_STATE_DECELE,
			AI_STATE_DEAD,
			AI_STATE_DEAD2,
			AI_STATE_KILL
		}

		protected float m_Alpha;
		/// <summary>
		/// Seconds spent in the race state. UpdateAge accumulates it and compares it with
		/// ENEMY_LIFE_TIME.
		/// </summary>
		public float m_Age;
		protected GameObject m_Object;
		protected GameObject m_ObjControl;
		protected GameObject m_Emitter;
		protected GameObject m_ShadowObj;
		protected GameObject m_WallAttachR;
		protected GameObject m_WallAttachL;
		public GameObject m_Signal;
		protected float m_Xold;
		/// <summary>
		/// m_X is in lane units, and the 2D proxy sits at m_X times the lane size. m_Z is a
		/// distance along the course, set to 10000 by the constructor until a subclass places the
		/// enemy.
		/// </summary>
		public float m_X;
		public float m_Y;
		public float m_Z;
		protected float m_Xadd;
		protected float m_side;
		protected float m_Speed;
		protected cChaseCollision m_Collision;
		protected bool m_Running;
		protected bool m_IsGroup;
		/// <summary>
		/// Seconds left before the enemy appears, taken from the entry delay. While it is above
		/// zero, collision damage and ExecDead are ignored.
		/// </summary>
		protected float m_AppearWait;
		/// <summary>
		/// Children on layer 10 that carry cChaseCollision, collected by SetScanCollision. Stays
		/// null when there are none, and IsLockOn then returns false.
		/// </summary>
		protected cChaseCollision [] m_ScanCollision;
		/// <summary>
		/// Stopped and dropped by UpdateEnemy once the race enters its closing state.
		/// </summary>
		protected AudioSource m_RunSePlayer;
		public int m_EnemyId;
		public eAIType m_Type;
		public eAIType m_TypeOld;
		public eAIState m_State;
		public cChaseItem.eItemKind m_Kind;
		public cChaseStageParam.eStageParamKind m_LastDamageKind;
		public bool m_Earth;
		protected GameObject m_Collision2D;
		protected Rigidbody2D m_Rigidbody2D;
		protected Collider2D[] m_Collider2D;
		protected cChaseMove2D m_Move2D;
		public GameObject m_MakeMapObject;
		public cMakeMap m_MakeMap;
		/// <summary>
		/// HP is kept between 0 and m_MaxHP. SetEntrySub forces m_MaxHP to at least 1, so the gauge
		/// ratio in ExecDamage never divides by zero for regular enemies.
		/// </summary>
		protected long m_CurrentHP;
		protected long m_MaxHP;
		protected bool m_Disappear;
		protected cChaseShadow m_Shadow;
		/// <summary>
		/// Baseline shadow rates captured at setup. SetShadowRate always scales from these, so
		/// repeated alpha changes do not compound.
		/// </summary>
		private float m_ShadowRateYmin;
		private float m_ShadowRateYmax;
		protected GameObject m_LockOnObj;
		protected GameObject m_LockOnBossObj;
		protected GameObject m_GoalMark;
		protected GameObject m_RareMark;
		public GameObject m_Body;

		/// <summary>
		/// m_LockOnOk is true while a lock-on mark exists and has not been destroyed. m_LockOnVis
		/// is the last visibility sent to it, and m_LastLockOn is the last targeted state sent, so
		/// messages go out only on change.
		/// </summary>
		protected bool m_LockOnOk;
		protected bool m_LockOnVis;
		protected bool m_LastLockOn;
		protected int m_LockOnVisCount;
		protected int m_Target;
		protected int m_SubInfo;
		protected Transform m_TargetTrans;
		/// <summary>
		/// Target and dummy hierarchies found by SetupAlphaShader. SwapMaterial exchanges materials
		/// between them, and m_Swaped records which side currently holds the target materials.
		/// </summary>
		protected Transform m_DummyTrans;
		protected Material m_DummyMat;
		protected float m_LastAlpha;
		private bool m_Swaped;
		private float m_BossDistanceOffset;
		protected bool m_Targeted;

		/// <summary>
		/// Reads and writes the same m_DamageType field as the DamageType property below.
		/// </summary>
		public cChaseAttackInfo.eEffectType damageType {
			get {
				return m_DamageType;
			}
			set {
				m_DamageType = value;
			}
		}

		public int IllSize {
			get {
				return m_IllSize;
			}
			set {
				m_IllSize = value;
			}
		}

		public float BossDistanceOffset {
			get {
				return this.m_BossDistanceOffset;
			}
			set {
				this.m_BossDistanceOffset = value;
			}
		}

		/// <summary>
		/// Applies one slip-damage tick from an ailment. It reuses or adds a cChaseAttackInfo on
		/// obj, tags it as SLIP_DAMAGE at level 0 with the slip index, and sets the damage type
		/// first, because the non-boss path passes calcDamageType false. Boss damage goes through
		/// cBossBehaviour on the control object. Other enemies go through ExecuteDamage with hit
		/// effects on.
		/// </summary>
		public void AddIllAttack(GameObject obj, int slipIdx)
		{
			cChaseAttackInfo cChaseAttackInfo = obj.GetComponent<cChaseAttackInfo>();
			if (cChaseAttackInfo == null)
				cChaseAttackInfo = obj.AddComponent<cChaseAttackInfo>();
			
			if (cChaseAttackInfo != null)
			{
				cChaseAttackInfo.m_Level = 0;
				cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.SLIP_DAMAGE;
				cChaseAttackInfo.m_SlipIdx = slipIdx;
				
				this.DamageType = cChaseAttackInfo.GetEffectType(cChaseAttackInfo, m_DefenceParam);
				
				// The boss is recognised by reference equality with the map's current boss, not by
				// kind.
				if (this == m_MakeMap.GetBoss())
				{
					cBossBehaviour component = this.GetControlObject().GetComponent<cBossBehaviour>();
					this.m_CauseOfDeath = eCauseOfDeath.DEATH_BY_DISEASE;
					component.ExecuteDamage(cChaseAttackInfo, false, 1);
					
					// The boss also emits a limit life stream sized by the wall-attack limit
					// point, whatever damage the tick actually did.
					float hp = cBattleParam.limitPointOfWallAttack;
					int num = cBattleParam.GetLimitParticleNum(hp);
					this.EmitLifeStream(this.m_Emitter, 0f, num, hp);
				}
				else
				{
					this.ExecuteDamage(cChaseAttackInfo, true, false, 1);
				}
				// Cleared after damage, matching the other damage paths that reset isCalcDamage
				// once the hit is consumed.
				cChaseAttackInfo.isCalcDamage = false;
			}
		}

		/// <summary>
		/// Spawns objOrg as a child of the enemy, placed halfway to the player in the enemy's local
		/// space. For example, a player 4 units along local x puts the effect at local x 2. When
		/// doDamage is set, the player's own cChaseAttackInfo is reused as a WALL_ATTACK hit.
		/// </summary>
		public void AddWallAttackEffect(GameObject objOrg, bool doDamage, bool first)
		{
			GameObject gameObject = Object.Instantiate(objOrg, this.m_Object.transform.position, this.m_Object.transform.rotation) as GameObject;
			gameObject.transform.parent = this.m_Object.transform;
			gameObject.transform.localScale = Vector3.one;
			GameObject player = this.m_MakeMap.GetPlayer();
			Vector3 position = player.transform.position;
			Vector3 vector = this.m_Object.transform.InverseTransformPoint(position);
			gameObject.transform.localPosition = vector * 0.5f;
			if (doDamage)
			{
				cChaseAttackInfo attackInfo = player.GetComponent<cChaseAttackInfo>();
				// Level 0 marks the first hit and 1 marks the repeats. SetHitEffect plays the
				// wall-slide effects only for a non-zero level.
				attackInfo.m_Level = ((!first) ? 1 : 0);
				if (attackInfo != null)
				{
					attackInfo.m_Kind = cChaseStageParam.eStageParamKind.WALL_ATTACK;
					this.DamageType = cChaseAttackInfo.GetEffectType(attackInfo, m_DefenceParam);

					// m_WallAttackBoss is decided by UpdateWallAttack from the BOSS prefix of the
					// kind name.
					if (this.m_WallAttackBoss)
					{
						cBossBehaviour bossBehaviour = this.GetControlObject().GetComponent<cBossBehaviour>();
						this.m_CauseOfDeath = eCauseOfDeath.HIT_TO_WALL_ATTACK;
						bossBehaviour.ExecuteDamage(attackInfo, false, 0);
						// Only slot 0 of the boss behaviour emits the limit stream, and only when
						// the hit actually did positive damage.
						if (bossBehaviour.m_Slot == 0 && this.LastDamageValue > 0L)
						{
							float hp = cBattleParam.limitPointOfWallAttack;
							int num = cBattleParam.GetLimitParticleNum(hp);
							this.EmitLifeStream(this.m_Emitter, 0f, num, hp);
						}
					}
					else
					{
						this.ExecuteDamage(attackInfo, true, false, 1);
					}
					attackInfo.isCalcDamage = false;
				}
			}
		}

		/// <summary>
		/// Runs the wall attack while m_WallAttacked is set externally. On the first frame it
		/// switches the type to AI_WALL_ATTACK and captures the offsets. A slide phase then lerps x
		/// toward the player's side over WALL_ATTACK_TIME and lands a first hit. A hold phase
		/// repeats soft hits every WALL_ATTACK_INTERVAL while m_WallAttackHit is set. Clearing the
		/// flag restores the old type and stops the loop sound.
		/// </summary>
		private void UpdateWallAttack()
		{
			if (this.m_WallAttacked)
			{
				float laneSize = this.m_MakeMap.GetLaneSize();
				float collision2DScaleY = this.m_MakeMap.GetCollision2DScaleY();
				if (this.m_Type != eAIType.AI_WALL_ATTACK)
				{
					string text = this.m_Kind.ToString();
					// Bosses route wall damage through cBossBehaviour in AddWallAttackEffect. Any
					// kind name beginning with BOSS counts as a boss.
					this.m_WallAttackBoss = (text.Length >= 4 && text.Substring(0, 4) == "BOSS");
					this.m_TypeOld = this.m_Type;
					this.m_Type = eAIType.AI_WALL_ATTACK;
					this.m_WallAttackCount = 0f;
					Vector3 position = this.m_Collision2D.transform.position;
					// Start offset from the player in lane units. For example, with lane size 2,
					// proxy x 3 and player x 0.5, the offset is 3/2 - 0.5 = 1.0.
					this.m_WallAttackOfsX1 = position.x / laneSize - this.m_MakeMap.GetPlayerX();
					// The end offset is the sum of both radii, on the same side as the start. For
					// example, a start of -1 with radii 0.2 and 0.2 gives -0.4.
					this.m_WallAttackOfsX2 = this.m_MakeMap.ChasePlayer.m_WallAttackRadius + this.m_WallAttackRadius;
					if (this.m_WallAttackOfsX1 < 0f)
					{
						this.m_WallAttackOfsX2 = -this.m_WallAttackOfsX2;
					}
					// The distance offset is kept constant, so the enemy stays at the same
					// relative depth as the player moves.
					this.m_WallAttackOfsZ = position.y / collision2DScaleY - this.m_MakeMap.GetPlayerOffset();
					this.m_WallAttackTimeMax = (this.m_WallAttackTime = this.WALL_ATTACK_TIME);
					// A zero or negative configured time is raised to 0.001. The lerp factor
					// divides by m_WallAttackTimeMax, so this prevents a division by zero.
					if (this.m_WallAttackTime <= 0f)
					{
						this.m_WallAttackTimeMax = (this.m_WallAttackTime = 0.001f);
					}
				}
				else
				{
					float value = 0f;
					if (this.m_WallAttackTime > 0f)
					{
						this.m_WallAttackTime -= Time.deltaTime;
						// When the slide timer crosses zero, the first hit lands with the body-hit
						// effect. The interval is set near zero, so the first repeat fires on the
						// next hold-phase frame where m_WallAttackHit is set.
						if (this.m_WallAttackTime < 0f)
						{
							this.AddWallAttackEffect(cChaseEnemy.m_BodyHit_Org, true, true);
							this.m_WallAttackInterval = 0.001f;
							this.m_WallAttackTime = 0f;
						}
						// t grows from 0 to 1. For example, with max 0.2 and 0.05 remaining, t is
						// 0.75. On the crossing frame the time was reset to 0, so t is exactly 1
						// and x reaches the end offset.
						float t = (this.m_WallAttackTimeMax - this.m_WallAttackTime) / this.m_WallAttackTimeMax;
						value = Mathf.Lerp(this.m_WallAttackOfsX1, this.m_WallAttackOfsX2, t);
					}
					else
					{
						value = this.m_WallAttackOfsX2;
						if (this.m_WallAttackHit)
						{
							this.m_WallAttackInterval -= Time.deltaTime;
							if (this.m_WallAttackInterval < 0f)
							{
								this.m_MakeMap.SettingAC.PlayAudio(this.m_MakeMap.SE_MAP_WALL_ATK_LOOP);
								this.AddWallAttackEffect(cChaseEnemy.m_SoftBodyHit_Org, true, false);
								this.m_WallAttackInterval = this.WALL_ATTACK_INTERVAL;
							}
							cPlayer01Behaviour playerBehavior = this.m_MakeMap.GetPlayerBehavior();
							// Consumes the player's wall-hit flag, producing one visual wall-hit
							// effect per flag and no damage.
							if (playerBehavior.m_WallHit)
							{
								this.AddWallAttackEffect(cChaseEnemy.m_WallHit_Org, false, false);
								playerBehavior.m_WallHit = false;
							}
						}
					}
					// The sample point wraps 15 times per second. Perlin output mapped through
					// *2-1 gives a shake of roughly ±0.1 in x and ±0.2 in y.
					float t2 = Mathf.Repeat(this.m_WallAttackCount * 15f, 1f);
					float shakeX = Mathf.PerlinNoise(t2, 0.5f) * 0.1f * 2f - 0.1f;
					float shakeY = Mathf.PerlinNoise(0.5f, t2) * 0.2f * 2f - 0.2f;
					// x tracks the player every frame, so the enemy stays pinned beside the
					// player. m_Y is replaced by the shake alone.
					this.m_X = this.m_MakeMap.GetPlayerX() + value + shakeX;
					this.m_Y = shakeY;
					// The proxy is moved directly, converting lane units back to world by
					// multiplying by the lane size and the collision scale.
					this.m_Collision2D.transform.position = new Vector3(this.m_X * laneSize, (this.m_MakeMap.GetPlayerOffset() + this.m_WallAttackOfsZ) * collision2DScaleY, 0f);
					this.m_WallAttackCount += Time.deltaTime;
				}

			}
			else if (this.m_Type == eAIType.AI_WALL_ATTACK)
			{
				// Leaving the wall attack restores the saved AI type and stops the looping
				// wall-attack sound.
				this.m_Type = this.m_TypeOld;
				this.m_WallAttackCount = 0f;
				m_MakeMap.SettingAC.StopAudio(m_MakeMap.SE_MAP_WALL_ATK_LOOP);
			}
		}

		/// <summary>
		/// Each instance gets a sequence number from the static SnoGen counter, incremented once
		/// per construction.
		/// </summary>
		public cChaseEnemy()
		{
			this.Sno = cChaseEnemy.SnoGen++;
		}

		/// <summary>
		/// The standard constructor. The serial id increments per enemy, resets to 1 if it reaches
		/// zero or wraps negative, and is embedded in the 2D collision name by SetEntrySub. A null
		/// obj falls back to cMakeMap.MapRoot, and the cMakeMap is looked up among its children.
		/// </summary>
		public cChaseEnemy(GameObject obj) : this()
		{
			cChaseEnemy.m_SerialID++;
			if (cChaseEnemy.m_SerialID == 0 || cChaseEnemy.m_SerialID < 0)
			{
				cChaseEnemy.m_SerialID = 1;
			}
			// Loads the shared prefabs on the first construction only. Later calls return
			// immediately because m_Loaded is set.
			cChaseEnemy.preloadCommon();
			this.m_Z = 10000f;
			if (obj == null)
			{
				obj = cMakeMap.MapRoot;
			}
			this.m_MakeMapObject = obj;
			this.m_MakeMap = this.m_MakeMapObject.GetComponentInChildren<cMakeMap>();
			this.m_Object = null;
			this.m_ObjControl = null;
			this.m_Collision = null;
			this.m_Running = false;
			this.m_State = eAIState.AI_STATE_NONE;
			this.m_CauseOfDeath = eCauseOfDeath.NOTHING;
			this.m_Kind = cChaseItem.eItemKind.NONE;
			this.m_Earth = true;
			this.m_Collision2D = null;
			this.m_Rigidbody2D = null;
			this.m_Collider2D = null;
			this.m_Move2D = null;
			this.m_AppearWait = 0f;
			this.m_Course = 0f;
		}

		/// <summary>
		/// Frame time in 30 fps frames. At 60 fps, Time.deltaTime is 1/60, so this returns 0.5.
		/// </summary>
		protected float GetDeltaTime()
		{
			return 30f * Time.deltaTime;
		}

		public cChaseAttackInfo.eEffectType DamageType {
			get {
				return this.m_DamageType;
			}
			set {
				this.m_DamageType = value;
			}
		}

		public float Mass
		{
			get
			{
				// Returns 0 before the 2D proxy exists or after DestroyCollision has cleared the
				// rigidbody.
				if (this.m_Rigidbody2D != null)
				{
					return this.m_Rigidbody2D.mass;
				}
				return 0f;
			}
		}

		public int Target
		{
			get
			{
				return this.m_Target;
			}
		}

		public long CurrentHP
		{
			get
			{
				return this.m_CurrentHP;
			}
		}

		public long MaxHP
		{
			get
			{
				return this.m_MaxHP;
			}
		}

		public bool Disappear
		{
			get
			{
				return this.m_Disappear;
			}
		}

		public cChaseMove2D Move2D
		{
			get
			{
				return this.m_Move2D;
			}
		}

		public GameObject Collision2D
		{
			get
			{
				return this.m_Collision2D;
			}
		}

		public float Collision2DRadius
		{
			get
			{
				return this.m_Collision2DRadius;
			}
		}

		public float Collision2DHeight
		{
			get
			{
				return this.m_Collision2DHeight;
			}
		}

		public GameObject LockOnObj
		{
			get
			{
				return this.m_LockOnObj;
			}
		}

		public GameObject LockOnBossObj
		{
			get
			{
				return this.m_LockOnBossObj;
			}
		}

		public int DataIndex
		{
			get
			{
				return this.m_DataIndex;
			}
			set
			{
				this.m_DataIndex = value;
			}
		}

		public int GroupIndex
		{
			get
			{
				return this.m_GroupIndex;
			}
			set
			{
				this.m_GroupIndex = value;
			}
		}

		public bool Targeted
		{
			get
			{
				return this.m_Targeted;
			}
			set
			{
				this.m_Targeted = value;
			}
		}

		/// <summary>
		/// True during a wall attack or while the thunder freeze timer is still running.
		/// </summary>
		public bool Freezed
		{
			get
			{
				return m_WallAttacked || m_FreezeCount > 0f;
			}
		}

		/// <summary>
		/// Reports 0 while the freeze is cancelled. The underlying timer keeps counting down in
		/// UpdateEnemy.
		/// </summary>
		public float FreezeCount
		{
			get
			{
				return m_FreezeCancel ? 0f : m_FreezeCount;
			}
		}

		public bool FreezeCancel
		{
			get
			{
				return m_FreezeCancel;
			}
			set
			{
				m_FreezeCancel = value;
			}
		}

		/// <summary>
		/// Same rule as FreezeCount: a cancelled suction reads as 0 while m_SuctionCount still runs
		/// down.
		/// </summary>
		public float SuctionCount
		{
			get
			{
				return m_SuctionCancel ? 0f : m_SuctionCount;
			}
		}

		public bool SuctionCancel
		{
			get
			{
				return m_SuctionCancel;
			}
			set
			{
				m_SuctionCancel = value;
			}
		}

		public bool QuakeCancel
		{
			get
			{
				return m_QuakeCancel;
			}
			set
			{
				m_QuakeCancel = value;
			}
		}

		public bool QuakeIgnoreCollision2D
		{
			get
			{
				return m_QuakeIgnoreCollision2D;
			}
			set
			{
				m_QuakeIgnoreCollision2D = value;
			}
		}

		/// <summary>
		/// Loads every shared effect prefab once per load cycle. m_WallAttack_Org is indexed
		/// [set][side]: sets 0 and 1 are the robot S and M slide hits, sets 2 and 3 the animal
		/// ones, and side 0 is left and 1 right. SetWallAttackEffect chooses the set and side.
		/// </summary>
		public static void preloadCommon()
		{
			if (!cChaseEnemy.m_Loaded)
			{
				cChaseEnemy.m_LifeStreamOrg = (cResources.Load("Assets/ABResources/Chase/Effect/Energy/Eff_particle2D.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_RareDrop2D_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Energy/Eff_RareDrop2D_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_RareDrop2D_01Org = (cResources.Load("Assets/ABResources/Chase/Effect/Energy/Eff_RareDrop2D_01.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org = new GameObject[4][];
				for (int i = 0; i < 4; i++)
				{
					cChaseEnemy.m_WallAttack_Org[i] = new GameObject[2];
				}
				string prefix = "Assets/ABResources/Chase/Effect/Hit/";
				cChaseEnemy.m_WallAttack_Org[0][0] = (cResources.Load(prefix + "Eff_RobotEnemyWallSlideHit_S_L_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[0][1] = (cResources.Load(prefix + "Eff_RobotEnemyWallSlideHit_S_R_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[1][0] = (cResources.Load(prefix + "Eff_RobotEnemyWallSlideHit_M_L_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[1][1] = (cResources.Load(prefix + "Eff_RobotEnemyWallSlideHit_M_R_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[2][0] = (cResources.Load(prefix + "Eff_AnimalEnemyWallSlideHit_S_L_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[2][1] = (cResources.Load(prefix + "Eff_AnimalEnemyWallSlideHit_S_R_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[3][0] = (cResources.Load(prefix + "Eff_AnimalEnemyWallSlideHit_M_L_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallAttack_Org[3][1] = (cResources.Load(prefix + "Eff_AnimalEnemyWallSlideHit_M_R_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_BodyHit_Org = (cResources.Load(prefix + "Eff_BodyHit_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_SoftBodyHit_Org = (cResources.Load(prefix + "Eff_SoftBodyHit_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_WallHit_Org = (cResources.Load(prefix + "Eff_Hit_00.prefab", typeof(GameObject)) as GameObject);
				cChaseEnemy.m_Loaded = true;
			}
		}

		/// <summary>
		/// Drops the shared prefab references and clears m_Loaded, so the next preloadCommon
		/// reloads them.
		/// </summary>
		public static void unloadCommon()
		{
			cChaseEnemy.m_WallAttack_Org = null;
			cChaseEnemy.m_BodyHit_Org = null;
			cChaseEnemy.m_SoftBodyHit_Org = null;
			cChaseEnemy.m_WallHit_Org = null;
			cChaseEnemy.m_LifeStreamOrg = null;
			cChaseEnemy.m_RareDrop2D_00Org = null;
			cChaseEnemy.m_RareDrop2D_01Org = null;
			cChaseEnemy.m_Loaded = false;
		}

		/// <summary>
		/// Unloads every enemy and boss type recorded by CreateEnemy, PreloadEnemy and CreateBoss
		/// by calling their static unload through reflection. Names that do not resolve to a type
		/// are skipped. It then empties both id lists and unloads a fixed list of effect and bullet
		/// classes.
		/// </summary>
		public static void unloadAll()
		{
			cChaseEnemy.unloadCommon();
			if (cChaseEnemy.m_EnemyIdx != null)
			{
				for (int i = 0; i < cChaseEnemy.m_EnemyIdx.Count; i++)
				{
					int id = cChaseEnemy.m_EnemyIdx[i];
					// Ids are zero-padded to three digits. For example, id 7 becomes
					// Rebirth1.Chase.cChaseEnemy007.
					System.Type type = System.Type.GetType(string.Format("Rebirth1.Chase.cChaseEnemy{0:D3}", id));
					if (type != null)
					{
						type.InvokeMember("unload", System.Reflection.BindingFlags.InvokeMethod, null, null, null);
					}
				}
				cChaseEnemy.m_EnemyIdx.Clear();
			}
			cBossBehaviour.unloadCommon();
			if (cChaseEnemy.m_BossIdx != null)
			{
				for (int j = 0; j < cChaseEnemy.m_BossIdx.Count; j++)
				{
					int id2 = cChaseEnemy.m_BossIdx[j];
					System.Type type2 = System.Type.GetType(string.Format("Rebirth1.Chase.cChaseBoss{0:D3}", id2));
					if (type2 != null)
					{
						type2.InvokeMember("unload", System.Reflection.BindingFlags.InvokeMethod, null, null, null);
					}
					// The behaviour type is looked up by its bare name, cBoss###Behaviour, with no
					// namespace prefix.
					System.Type type3 = System.Type.GetType(string.Format("cBoss{0:D3}Behaviour", id2));
					if (type3 != null)
					{
						type3.InvokeMember("unload", System.Reflection.BindingFlags.InvokeMethod, null, null, null);
					}
				}
				cChaseEnemy.m_BossIdx.Clear();
			}
			// This fixed list is unloaded unconditionally, whether or not each class was used
			// during the run.
			cChaseLimitBurst003.unload();
			cChaseEscort001.unload();
			cChaseMateria0001010.unload();
			cChaseMateria0001011.unload();
			cChaseMateria0001012.unload();
			cChaseMateria0001013.unload();
			cChaseMateria0002010.unload();
			cChaseMateria0002011.unload();
			cChaseMateria0002012.unload();
			cChaseMateria0002013.unload();
			cChaseMateria0003010.unload();
			cChaseMateria0003020.unload();
			cChaseMateria0003030.unload();
			cChaseMateria0004010.unload();
			cChaseMateria0004011.unload();
			cChaseMateria0004012.unload();
			cChaseMateria0004013.unload();
			cChaseMateria0005010.unload();
			cChaseMateria0005011.unload();
			cChaseMateria0005012.unload();
			cChaseMateria0005013.unload();
			cChaseMateria0006010.unload();
			cChaseMateria0006011.unload();
			cChaseMateria0006100.unload();
			cChaseMateria0007010.unload();
			cChaseMateria0007011.unload();
			cChaseMateria0007012.unload();
			cChaseMateria0008010.unload();
			cChaseMateria0008011.unload();
			cChaseMateria0008012.unload();
			cChaseMateria0008100.unload();
			cChaseMateria0009010.unload();
			cChaseMateria0009011.unload();
			cChaseMateria0010010.unload();
			cChaseMateria0010011.unload();
			cChaseMateria0011010.unload();
			cChaseMateria0011011.unload();
			cChaseMateria0011012.unload();
			cChaseMateria0011013.unload();
			cChaseMateria0012010.unload();
			cChaseMateria0013010.unload();
			cChaseMateria1001010.unload();
			cChaseMateria1002010.unload();
			cChaseMateria1003010.unload();
			cChaseMateria1004010.unload();
			cChaseBulletH001.unload();
			cChaseBulletH002.unload();
		}

		public static GameObject GetLifeStreamObject()
		{
			return cChaseEnemy.m_LifeStreamOrg;
		}

		/// <summary>
		/// Finds the left and right wall-slide anchor children by exact name. If a name repeats,
		/// the last match wins. SetWallAttackEffect falls back to the root when an anchor is
		/// missing.
		/// </summary>
		private void SetupWallAttachNode()
		{
			Transform [] componentsInChildren = this.m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform transform in componentsInChildren)
			{
				if (transform.name == "eff_WallSlideHit_L_00")
				{
					this.m_WallAttachL = transform.gameObject;
				}
				else if (transform.name == "eff_WallSlideHit_R_00")
				{
					this.m_WallAttachR = transform.gameObject;
				}
			}
		}

		/// <summary>
		/// Spawns num homing particles that carry energy toward the player's limit object. Both
		/// count and energy are scaled by a speed-band factor and rounded up. A limit-burst kill
		/// divides both by 5, with a minimum of 1. The energy is then split evenly, and the
		/// remainder goes one unit each to the first particles.
		/// </summary>
		public void EmitLifeStream(GameObject emitter, Vector3 offset, int num, float _hp)
		{
			// Does nothing without the prefab, without an emitter, for a zero count, or for
			// non-positive energy.
			if (cChaseEnemy.m_LifeStreamOrg == null)
			{
				return;
			}
			if (emitter == null)
			{
				return;
			}
			if (num == 0)
			{
				return;
			}
			if (_hp <= 0f)
			{
				return;
			}
			float gearFactor = 1f;
			float[] speedLimitRate = cBattleParam.speedLimitRate;
			if (speedLimitRate != null)
			{
				float gearRate = cChaseCamera.GearRate;
				// Bands of cChaseCamera.GearRate: above 0.999 uses entry 3, from 0.61 entry 2,
				// from 0.31 entry 1, and anything lower entry 0. With no rate table the factor
				// stays 1.
				if (gearRate > 0.999f)
				{
					gearFactor = speedLimitRate[3];
				}
				else if (gearRate >= 0.61f)
				{
					gearFactor = speedLimitRate[2];
				}
				else if (gearRate >= 0.31f)
				{
					gearFactor = speedLimitRate[1];
				}
				else
				{
					gearFactor = speedLimitRate[0];
				}
			}
			num = Mathf.CeilToInt((float)num * gearFactor);
			int energy = Mathf.CeilToInt(_hp * gearFactor);
			// m_LastDamageKind is set by ExecuteDamage before it calls this method, so the
			// reduction applies to the hit that triggered it. For example, 12 particles and 7
			// energy become 2 and 1.
			if (this.m_LastDamageKind == cChaseStageParam.eStageParamKind.LIMIT_BURST)
			{
				num /= 5;
				energy /= 5;
				if (num == 0)
				{
					num = 1;
				}
				if (energy == 0)
				{
					energy = 1;
				}
			}
			// Example: 3 particles carrying 10 energy get 3 each with 1 left over, so they carry
			// 4, 3 and 3.
			int energyEach = energy / num;
			int energyLeft = energy - energyEach * num;
			for (int j = 0; j < num; j++)
			{
				GameObject gameObject = Object.Instantiate(cChaseEnemy.m_LifeStreamOrg, emitter.transform.position, emitter.transform.rotation) as GameObject;
				if (gameObject == null)
				{
					return;
				}
				// Particles are parented to the map, not the enemy, so they outlive the enemy's
				// own object.
				gameObject.transform.parent = this.m_MakeMap.gameObject.transform;
				gameObject.transform.localScale = Vector3.one;
				cChaseHoming2D componentInChildren = gameObject.GetComponentInChildren<cChaseHoming2D>();
				if (componentInChildren == null)
				{
					Logger.info("HOMING 2D null");
				}
				int extra = 0;
				if (energyLeft > 0)
				{
					extra = 1;
					energyLeft--;
				}
				componentInChildren.SetupObject(this.m_Object, this.m_MakeMap.raceView.playerLimitObject, energyEach + extra, this.m_MakeMap);
			}
		}

		/// <summary>
		/// Overload taking only a vertical offset. Calls that pass a float literal such as 0f
		/// resolve here.
		/// </summary>
		public void EmitLifeStream(GameObject emitter, float yAdd, int num, float hp)
		{
			this.EmitLifeStream(emitter, new Vector3(0f, yAdd, 0f), num, hp);
		}

		public bool IsEarth()
		{
			return this.m_Earth;
		}

		/// <summary>
		/// Takes the first transform, the root included, whose name starts with control.
		/// m_ObjControl keeps its old value when none matches.
		/// </summary>
		public void GetObjControl()
		{
			Transform [] componentsInChildren = this.m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform transform in componentsInChildren)
			{
				if (transform.name.Length >= 7 && transform.name.Substring(0, 7) == "control")
				{
					this.m_ObjControl = transform.gameObject;
					break;
				}
			}
		}

		public GameObject GetObject()
		{
			return this.m_Object;
		}

		public GameObject GetControlObject()
		{
			return this.m_ObjControl;
		}

		public GameObject GetEmitter()
		{
			return this.m_Emitter;
		}

		public GameObject GetShadow()
		{
			return this.m_ShadowObj;
		}

		/// <summary>
		/// Walks from obj up through its parents. Returns true when the enemy's root is obj itself
		/// or one of its ancestors.
		/// </summary>
		public bool IsChild(GameObject obj)
		{
			Transform root = this.m_Object.transform;
			for (Transform transform = obj.transform; transform != null; transform = transform.parent)
			{
				if (root == transform)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Destroys the whole GameObject of every cChaseCollision under the enemy, not just the
		/// component.
		/// </summary>
		protected void RemoveCollision()
		{
			cChaseCollision[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cChaseCollision in componentsInChildren)
			{
				UnityEngine.Object.Destroy(cChaseCollision.gameObject);
			}
		}

		protected void SetCollision(bool val)
		{
			Collider [] componentsInChildren = this.m_Object.GetComponentsInChildren<Collider>();
			foreach (Collider collider in componentsInChildren)
			{
				collider.enabled = val;
			}
		}

		public void SetCollision2D(bool val)
		{
			Collider2D[] componentsInChildren = this.m_Collision2D.GetComponentsInChildren<Collider2D>();
			foreach (Collider2D collider2D in componentsInChildren)
			{
				collider2D.enabled = val;
			}
		}

		protected void SetRenderer(bool val)
		{
			Renderer[] componentsInChildren = this.m_Object.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in componentsInChildren)
			{
				renderer.enabled = val;
			}
			this.m_IsVisible = val;
		}

		/// <summary>
		/// Counts enabled 2D colliders on layer 18 only. It is virtual so subclasses can count
		/// differently, while CountCollision2D below counts every enabled collider.
		/// </summary>
		public virtual int CountCollision2D0()
		{
			Collider2D[] componentsInChildren = this.m_Collision2D.GetComponentsInChildren<Collider2D>();
			int num = 0;
			foreach (Collider2D collider2D in componentsInChildren)
			{
				if (collider2D.enabled && collider2D.gameObject.layer == 18)
				{
					num++;
				}
			}
			return num;
		}

		public int CountCollision2D()
		{
			Collider2D[] componentsInChildren = this.m_Collision2D.GetComponentsInChildren<Collider2D>();
			int num = 0;
			foreach (Collider2D collider2D in componentsInChildren)
			{
				num += ((!collider2D.enabled) ? 0 : 1);
			}
			return num;
		}

		/// <summary>
		/// Renames every collider object to bomb and moves it to layer 11. SetCollisionOn below
		/// re-enables the colliders on layer 11.
		/// </summary>
		protected void SetCollisionAttack()
		{
			Collider [] componentsInChildren = this.m_Object.GetComponentsInChildren<Collider>();
			foreach (Collider collider in componentsInChildren)
			{
				collider.gameObject.name = "bomb";
				collider.gameObject.layer = 11;
			}
		}

		protected void SetCollisionOn()
		{
			cChaseCollision[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cChaseCollision in componentsInChildren)
			{
				if (cChaseCollision.gameObject.layer == 11)
				{
					Collider component = cChaseCollision.gameObject.GetComponent<Collider>();
					if (component)
					{
						component.enabled = true;
					}
				}
			}
		}

		public bool IsAlive()
		{
			return this.m_State != eAIState.AI_STATE_NONE && this.m_State != eAIState.AI_STATE_DEAD && this.m_State != eAIState.AI_STATE_KILL;
		}

		public eCauseOfDeath GetCauseOfDeath()
		{
			return this.m_CauseOfDeath;
		}

		/// <summary>
		/// Caches the shadow's starting rates as the baseline that SetShadowRate scales from.
		/// </summary>
		protected void SetupShadow(GameObject obj)
		{
			this.m_ShadowObj = obj;
			this.m_Shadow = obj.GetComponent<cChaseShadow>();
			if (this.m_Shadow != null)
			{
				this.m_ShadowRateYmin = this.m_Shadow.m_RateYmin;
				this.m_ShadowRateYmax = this.m_Shadow.m_RateYmax;
			}
		}

		public void SetShadowRate(float rate)
		{
			if (this.m_Shadow != null)
			{
				this.m_Shadow.m_RateYmin = this.m_ShadowRateYmin * rate;
				this.m_Shadow.m_RateYmax = this.m_ShadowRateYmax * rate;
			}
		}

		/// <summary>
		/// A zero offset uses the body transform itself. Otherwise a LockonBody child is created at
		/// the offset, so m_Body marks the lock-on point.
		/// </summary>
		private void SetBodyObject(Transform body, Vector3 offset)
		{
			if (offset.x == 0f && offset.y == 0f && offset.z == 0f)
			{
				this.m_Body = body.gameObject;
			}
			else
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "LockonBody";
				gameObject.transform.parent = body;
				gameObject.transform.localPosition = offset;
				gameObject.transform.localRotation = Quaternion.identity;
				gameObject.transform.localScale = Vector3.one;
				this.m_Body = gameObject.gameObject;
			}
		}

		/// <summary>
		/// Boss setup. The 2D proxy is named by kind alone and placed at the boss distance, and
		/// both a regular and a boss target mark are created and shown at once. Every renderer
		/// except the panel gets cChaseWillRender, which UpdateAge uses to check visibility.
		/// Wall-attach nodes, the info back-reference and mbChaseTarget are then added.
		/// </summary>
		protected void SetupBossCollision(GameObject targetObj, float radius, float length, Vector3 offset, int slot=0)
		{
			this.m_Collision2DRadius = radius;
			this.m_Collision2DHeight = length;
			this.m_Collision2D = this.m_MakeMap.AddCollision2D(ref this.m_Rigidbody2D, ref this.m_Collider2D, ref this.m_Move2D, radius, length, this.m_Kind.ToString());
			// Boss distance is GetBossZ scaled into collision space. m_X is scaled by the lane
			// size.
			this.m_Collision2D.transform.position = new Vector3(this.m_X * this.m_MakeMap.GetLaneSize(), this.m_MakeMap.GetBossZ() * this.m_MakeMap.GetCollision2DScaleY(), 0f);
			this.m_Collision2D.layer = 18;
			this.SetScanCollision();
			if (targetObj != null)
			{
				this.m_LockOnObj = this.m_MakeMap.raceView.CreateTargetMark(targetObj.transform, offset, true, slot);
				this.m_LockOnBossObj = this.m_MakeMap.raceView.CreateTargetMark(targetObj.transform, offset, false, true, slot);
				this.SetBodyObject(targetObj.transform, offset);
				this.m_LockOnOffset = offset;
				if (this.m_LockOnObj == null)
				{
					Logger.info("OBJ TRANS null");
				}
				else
				{
					this.m_LockOnOk = true;
					this.m_LockOnVis = true;
					this.m_LastLockOn = false;
					this.m_LockOnVisCount = 0;
					// The gauge starts full at 1, and ExecDamage lowers it later.
					this.m_LockOnObj.SendMessage("SetGauge", 1f);
					this.m_LockOnObj.SendMessage("SetVisible", this.m_LockOnVis);
					this.m_LockOnBossObj.SendMessage("SetVisible", this.m_LockOnVis);
				}
			}
			Renderer[] componentsInChildren = this.m_Object.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in componentsInChildren)
			{
				if (!(renderer.gameObject.name == "panel"))
				{
					renderer.gameObject.AddComponent<cChaseWillRender>();
				}
			}
			this.SetupWallAttachNode();
			this.AddEnemyInfo();
			mbChaseTarget mbChaseTarget = this.m_Object.AddComponent<mbChaseTarget>();
		}

		/// <summary>
		/// Two passes over the same array: the first counts the layer 10 collisions, the second
		/// fills an array of exactly that size.
		/// </summary>
		protected void SetScanCollision()
		{
			cChaseCollision[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseCollision>();
			int scanCount = 0;
			foreach (cChaseCollision collision in componentsInChildren)
			{
				if (collision.gameObject.layer == 10)
				{
					scanCount++;
				}
			}
			if (scanCount > 0)
			{
				this.m_ScanCollision = new cChaseCollision[scanCount];
				int scanIndex = 0;
				foreach (cChaseCollision collision in componentsInChildren)
				{
					if (collision.gameObject.layer != 10)
					{
						continue;
					}
					this.m_ScanCollision[scanIndex++] = collision;
				}
			}
		}

		/// <summary>
		/// Entry setup for regular enemies. It caches the first child shadow named shadow and
		/// converts the delay from hundredths to seconds, so 50 gives 0.5 s with renderers hidden
		/// until then. It reads max HP from the stage parameters, creates a hidden lock-on mark
		/// plus optional goal and rare marks, then finishes like the boss setup.
		/// </summary>
		private void SetEntrySub(int delay, string targetName, Vector3 offset, float radius, float height, bool deleteGauge)
		{
			cChaseShadow[] shadows = this.m_Object.GetComponentsInChildren<cChaseShadow>();
			foreach (cChaseShadow cChaseShadow in shadows)
			{
				if (cChaseShadow.gameObject.name == "shadow")
				{
					this.m_Shadow = cChaseShadow;
					break;
				}
			}
			if (this.m_Shadow != null)
			{
				this.m_ShadowRateYmin = this.m_Shadow.m_RateYmin;
				this.m_ShadowRateYmax = this.m_Shadow.m_RateYmax;
			}
			if (delay > 0)
			{
				this.m_AppearWait = (float)delay * 0.01f;
				this.SetRenderer(false);
			}
			else
			{
				this.m_AppearWait = 0f;
				this.m_IsVisible = true;
			}
			this.m_Collision2DRadius = radius;
			this.m_Collision2DHeight = height;
			// The collision name includes the serial id from the constructor, so names differ
			// between enemies of the same kind.
			this.m_Collision2D = this.m_MakeMap.AddCollision2D(ref this.m_Rigidbody2D, ref this.m_Collider2D, ref this.m_Move2D, radius, height, "enemy_" + this.m_Kind.ToString() + "_" + cChaseEnemy.m_SerialID);
			if (this.m_EnemyId > 0)
			{
				string text = "ENEMY_" + string.Format("{0:D3}", this.m_EnemyId) + "_HP";
				// Enum.Parse throws when no member is named ENEMY_###_HP, so every positive
				// m_EnemyId needs a matching stage parameter. For example, id 12 looks up
				// ENEMY_012_HP.
				cChaseStageParam.eStageParamKind eStageParamKind = (cChaseStageParam.eStageParamKind)((int)System.Enum.Parse(typeof(cChaseStageParam.eStageParamKind), text));
				this.m_MaxHP = (long)this.m_MakeMap.GetStageParam(eStageParamKind);
			}
			else
			{
				this.m_MaxHP = 1L;
			}
			// HP below 1 from the stage table is raised to 1, so every enemy needs at least one
			// damaging hit.
			if (this.m_MaxHP < 1L)
			{
				this.m_MaxHP = 1L;
			}
			this.m_CurrentHP = this.m_MaxHP;
			cChaseHP cChaseHP = this.m_Object.AddComponent<cChaseHP>();
			cChaseHP.m_HP = (int)this.m_MaxHP;
			cChaseHP.m_MaxHP = (int)this.m_MaxHP;
			if (this.m_Object.transform == null)
			{
				Logger.info("OBJ TRANS null");
			}
			Transform targetTrans = null;
			Transform [] children = this.m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform child in children)
			{
				if (child.name == targetName)
				{
					targetTrans = child;
					break;
				}
			}
			if (targetTrans != null)
			{
				this.m_LockOnObj = this.m_MakeMap.raceView.CreateTargetMark(targetTrans, offset, false, deleteGauge, 0);
				this.SetBodyObject(targetTrans, offset);
				this.m_LockOnOffset = offset;
				if (this.m_LockOnObj == null)
				{
					Logger.info("OBJ TRANS null");
				}
				else
				{
					this.m_LockOnOk = true;
					// Unlike the boss mark, this mark starts hidden. Visibility is switched on
					// later through SetVisibleLockOn.
					this.m_LockOnVis = false;
					this.m_LastLockOn = false;
					this.m_LockOnVisCount = 0;
					this.m_LockOnObj.SendMessage("SetGauge", 1f);
					this.m_LockOnObj.SendMessage("SetVisible", this.m_LockOnVis);
				}
				if (this.m_MakeMap.IsGoalEnemy(this.m_EnemyId))
				{
					// The goal mark sits 0.5 and the rare-pop mark 1.0 above the lock-on point,
					// and both start hidden.
					Vector3 offset2 = offset + Vector3.up * 0.5f;
					this.m_GoalMark = this.m_MakeMap.raceView.CreateGoalMark(targetTrans, offset2);
					this.m_GoalMark.SendMessage("SetVisible", false);
				}
				if (this.m_RarePop)
				{
					Vector3 offset3 = offset + Vector3.up * 1f;
					this.m_RareMark = this.m_MakeMap.raceView.CreateRarePopMark(targetTrans, offset3);
					this.m_RareMark.SendMessage("SetVisible", false);
				}
			}
			this.SetScanCollision();
			Renderer[] renderers = this.m_Object.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in renderers)
			{
				if (!(renderer.gameObject.name == "panel"))
				{
					renderer.gameObject.AddComponent<cChaseWillRender>();
				}
			}
			this.SetupWallAttachNode();
			this.AddEnemyInfo();
			mbChaseTarget mbChaseTarget = this.m_Object.AddComponent<mbChaseTarget>();
		}

		/// <summary>
		/// These overloads default to a zero offset, radius 1, height 0 and keeping the gauge.
		/// </summary>
		protected void SetEntry(int delay, string targetName)
		{
			this.SetEntrySub(delay, targetName, Vector3.zero, 1f, 0f, false);
		}

		protected void SetEntry(int delay, string targetName, float radius, float height)
		{
			this.SetEntrySub(delay, targetName, Vector3.zero, radius, height, false);
		}

		protected void SetEntry(int delay, string targetName, Vector3 offset)
		{
			this.SetEntrySub(delay, targetName, offset, 1f, 0f, false);
		}

		protected void SetEntry(int delay, string targetName, Vector3 offset, float radius, float height, bool deleteGauge)
		{
			this.SetEntrySub(delay, targetName, offset, radius, height, deleteGauge);
		}

		/// <summary>
		/// Attaches a back-reference, so anything holding the enemy's GameObject can reach this
		/// instance through cChaseEnemyInfo.m_Enemy.
		/// </summary>
		private void AddEnemyInfo()
		{
            cChaseEnemyInfo cChaseEnemyInfo = this.m_Object.AddComponent<cChaseEnemyInfo>();
            cChaseEnemyInfo.m_Enemy = this;
		}

		/// <summary>
		/// Finds the target and dummy transforms by name and stops once both are found. It resets
		/// the alpha state to opaque and unswapped, matching materials that have not yet been
		/// exchanged.
		/// </summary>
		protected void SetupAlphaShader(string dummyName, string targetName)
		{
			Transform [] componentsInChildren = this.m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform transform in componentsInChildren)
			{
				if (transform.name == targetName)
				{
					this.m_TargetTrans = transform;
					if (this.m_DummyTrans != null)
					{
						break;
					}
				}
				if (transform.name == dummyName)
				{
					this.m_DummyTrans = transform;
					if (this.m_TargetTrans != null)
					{
						break;
					}
				}
			}
			this.m_LastAlpha = 1f;
			this.m_Swaped = false;
		}

		/// <summary>
		/// Exchanges material arrays between renderers of the same name in the dummy and target
		/// hierarchies, then flips m_Swaped. Calling it twice restores the original assignment. It
		/// does nothing unless both hierarchies were found.
		/// </summary>
		private void SwapMaterial()
		{
			if (this.m_TargetTrans != null && this.m_DummyTrans != null)
			{
				Transform [] dummyChildren = this.m_DummyTrans.gameObject.GetComponentsInChildren<Transform>();
				Transform [] targetChildren = this.m_TargetTrans.gameObject.GetComponentsInChildren<Transform>();
				foreach (Transform dummyChild in dummyChildren)
				{
					Renderer dummyRenderer = dummyChild.gameObject.renderer;
					if (dummyRenderer != null)
					{
						foreach (Transform targetChild in targetChildren)
						{
							Renderer targetRenderer = targetChild.gameObject.renderer;
							if (targetRenderer != null && dummyChild.name == targetChild.name)
							{
								Material[] materials = targetRenderer.materials;
								targetRenderer.materials = dummyRenderer.materials;
								dummyRenderer.materials = materials;
								materials = null;
							}
						}
					}
				}
				this.m_Swaped = !this.m_Swaped;
			}
		}

		/// <summary>
		/// When alpha changes, a value below 1 makes sure the target holds the dummy materials, and
		/// 1 swaps back. Then the shadow is scaled and every skinned material under the target is
		/// tinted white at that alpha. For example, 0.5 swaps once and halves both shadow rates.
		/// SetupAlphaShader must have found the target first.
		/// </summary>
		protected void SetAlpha(float alpha)
		{
			if (alpha != this.m_LastAlpha)
			{
				if (alpha < 1f)
				{
					if (!this.m_Swaped)
					{
						this.SwapMaterial();
					}
				}
				else if (this.m_Swaped)
				{
					this.SwapMaterial();
				}
				this.m_LastAlpha = alpha;
			}
			this.SetShadowRate(alpha);
			SkinnedMeshRenderer [] componentsInChildren = this.m_TargetTrans.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in componentsInChildren)
			{
				foreach (Material material in skinnedMeshRenderer.materials)
				{
					material.color = new Color(1f, 1f, 1f, alpha);
				}
			}
		}

		/// <summary>
		/// Starts every Eff_EnemyFade2 under the target, reversed when fading out. Fading out also
		/// marks the enemy as disappearing, hides its marks and disables its 2D colliders. It does
		/// nothing without a target.
		/// </summary>
		protected void SetFadeIn(bool val)
		{
			if (this.m_TargetTrans == null)
			{
				return;
			}
			if (!val)
			{
				this.m_Disappear = true;
				this.SetVisibleLockOn(false);
				this.SetCollision2D(false);
			}
			Eff_EnemyFade2 [] componentsInChildren = this.m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 eff_EnemyFade in componentsInChildren)
			{
				eff_EnemyFade.m_DoStart = true;
				eff_EnemyFade.reverse = !val;
			}
		}

		/// <summary>
		/// Reconfigures each fade as a reversed white fade with alpha out. Fades that were already
		/// running are restarted so the new settings take effect.
		/// </summary>
		protected void SetFadeWhite()
		{
			if (this.m_TargetTrans == null)
			{
				return;
			}
			Eff_EnemyFade2 [] componentsInChildren = this.m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 eff_EnemyFade in componentsInChildren)
			{
				bool doStart = eff_EnemyFade.m_DoStart;
				eff_EnemyFade.m_DoStart = true;
				eff_EnemyFade.reverse = true;
				eff_EnemyFade.color_R = 1f;
				eff_EnemyFade.color_G = 1f;
				eff_EnemyFade.color_B = 1f;
				eff_EnemyFade.m_alpha_out = true;
				eff_EnemyFade.m_fade_in = 0.07f;
				eff_EnemyFade.m_start_time = 0f;
				eff_EnemyFade.m_color_start_time = 0f;
				if (doStart)
				{
					eff_EnemyFade.ReStart();
				}
			}
		}

		/// <summary>
		/// Runs once per mark, because m_LockOnOk is cleared. It hides and kills the lock-on mark
		/// and any goal and rare marks. If the player had tapped this enemy, that target is
		/// released.
		/// </summary>
		protected void DestroyLockOn()
		{
			if (this.m_LockOnOk && this.m_LockOnObj != null)
			{
				this.m_LockOnObj.SendMessage("SetVisible", false);
				this.m_LockOnVis = false;
				this.m_LockOnObj.SendMessage("Kill");
				this.m_LockOnOk = false;
				if (this.m_GoalMark != null)
				{
					this.m_GoalMark.SendMessage("Kill");
				}
				if (this.m_RareMark != null)
				{
					this.m_RareMark.SendMessage("Kill");
				}
				if (this.Targeted)
				{
					this.m_MakeMap.ChasePlayer.TappedEnemy = null;
					this.Targeted = false;
				}
			}
		}

		/// <summary>
		/// Destroys the 2D proxy and drops every cached reference to its parts, so later accesses
		/// see null.
		/// </summary>
		protected void DestroyCollision()
		{
			UnityEngine.Object.Destroy(this.m_Collision2D);
			this.m_Collision2D = null;
			this.m_Rigidbody2D = null;
			if (this.m_Collider2D != null)
			{
				for (int i = 0; i < this.m_Collider2D.Length; i++)
				{
					this.m_Collider2D[i] = null;
				}
				this.m_Collider2D = null;
			}
			this.m_Move2D = null;
		}

		/// <summary>
		/// True when any scan collision currently reports a lock-on.
		/// </summary>
		public bool IsLockOn()
		{
			if (this.m_ScanCollision != null)
			{
				for (int i = 0; i < this.m_ScanCollision.Length; i++)
				{
					if (this.m_ScanCollision[i].m_LockOn)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Forwards the Targeted state only when it changes. It goes to the boss mark when one
		/// exists, otherwise to the regular mark.
		/// </summary>
		protected void UpdateLockOn()
		{
			if (this.m_LockOnObj != null)
			{
				bool targeted = this.Targeted;
				if (this.m_LockOnBossObj != null)
				{
					if (targeted != this.m_LastLockOn)
					{
						this.m_LockOnBossObj.SendMessage("LockOn", targeted);
						this.m_LastLockOn = targeted;
					}
				}
				else if (targeted != this.m_LastLockOn)
				{
					this.m_LockOnObj.SendMessage("LockOn", targeted);
					this.m_LastLockOn = targeted;
				}
			}
		}

		/// <summary>
		/// Shows the boss mark when the boss is visible, the boss-relative distance is beyond
		/// limitZ, the restart animation is not playing, the boss is not far and boss HP is
		/// positive. Hiding is delayed: the counter rises from 0 on each failing call, and the mark
		/// hides on the fifth consecutive failing call, when it exceeds 3.
		/// </summary>
		protected void UpdateLockOnBoss(float limitZ)
		{
			if (this.m_LockOnObj != null && this.m_LockOnOk)
			{
				float num = this.m_Z + this.m_MakeMap.GetBossZ();
				cBossBehaviour bossBehaviour = this.m_MakeMap.GetBossBehaviour();
				AnimatorStateInfo currentAnimatorStateInfo = bossBehaviour.m_Anim.GetCurrentAnimatorStateInfo(0);
				bool restarting = currentAnimatorStateInfo.IsName(bossBehaviour.TR_RESTART_ENEMY);
				bool showMarker = this.m_MakeMap.IsBossVisible() && num > limitZ && !restarting && !bossBehaviour.IsFar() && cBattleParam.instance.enemy.hp > 0L;
				if (showMarker)
				{
					this.m_LockOnVisCount = 0;
				}
				if (!this.m_LockOnVis && showMarker)
				{
					this.SetVisibleLockOn(true);
					this.m_LockOnVis = true;
				}
				else if (this.m_LockOnVis && !showMarker)
				{
					if (this.m_LockOnVisCount > 3)
					{
						this.SetVisibleLockOn(false);
						this.m_LockOnVis = false;
						this.m_LockOnVisCount = 0;
					}
					else
					{
						this.m_LockOnVisCount++;
					}
				}
			}
		}

		/// <summary>
		/// Base versions return null. Subclasses override them to spawn their objects.
		/// </summary>
		public virtual GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot=0)
		{
			return null;
		}

		public virtual GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int [] target)
		{
			return null;
		}

		/// <summary>
		/// Per-frame base update that subclasses chain into. It runs the wall attack, then counts
		/// the freeze and suction timers down in seconds and clears the matching movement flags
		/// when they run out. The run sound stops once the race closes, and the goal mark is
		/// destroyed when this enemy stops being a goal enemy.
		/// </summary>
		public virtual void UpdateEnemy(float px, float pz)
		{
            this.UpdateWallAttack();
            if (m_FreezeCount > 0)
            {
                m_FreezeCount -= Time.deltaTime;        
                if (m_FreezeCount < 0)
                {
                    m_FreezeCount = 0;
                    Move2D.m_Freeze = false;
                }
            }
            if (m_SuctionCount > 0)
            {
                m_SuctionCount -= Time.deltaTime;
                if (m_SuctionCount < 0)
                {
                    m_SuctionCount = 0;
                    Move2D.m_Suction = false;
                }
            }
			if (this.m_MakeMap.IsRaceStatClosing() && this.m_RunSePlayer != null)
			{
				this.m_RunSePlayer.Stop();
				this.m_RunSePlayer = null;
			}
			if (this.m_GoalMark != null && !this.m_MakeMap.IsGoalEnemy(this.m_EnemyId))
			{
				UnityEngine.Object.Destroy(this.m_GoalMark);
				this.m_GoalMark = null;
			}
		}

		/// <summary>
		/// Returns true when the caller should skip its normal update: always outside the race
		/// state, and during the race only on the frame the enemy is removed. A wall-attacking
		/// enemy does not age. After ENEMY_LIFE_TIME seconds, removal waits until no
		/// cChaseWillRender reports the enemy as visible.
		/// </summary>
		protected bool UpdateAge()
		{
			if (!this.m_MakeMap.IsRaceStatRace())
			{
				if (this.m_CurrentHP == 0L)
				{
					return true;
				}
				this.UpdateLockOn();
				return true;
			}
			else if (this.m_Type == eAIType.AI_WALL_ATTACK)
			{
				this.UpdateLockOn();
				return false;
			}
			else
			{
				this.m_Age += Time.deltaTime;
				if (this.m_Age > this.ENEMY_LIFE_TIME && this.m_Object != null)
				{
					cChaseWillRender[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseWillRender>();
					bool flag = false;
					foreach (cChaseWillRender cChaseWillRender in componentsInChildren)
					{
						if (cChaseWillRender.m_Visible > 0)
						{
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						this.DestroyLockOn();
						UnityEngine.Object.Destroy(this.m_Object);
						this.m_Object = null;
						this.m_ObjControl = null;
						this.DestroyCollision();
						// After removal the state is NONE, so IsAlive returns false for this enemy
						// from then on.
						this.m_State = eAIState.AI_STATE_NONE;
						return true;
					}
				}
				return false;
			}
		}

		public virtual bool IsSliding()
		{
			return false;
		}

		public virtual bool IsJumping()
		{
			return false;
		}

		public virtual GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			return null;
		}

		/// <summary>
		/// Pushes the auto-kill timer out to 10000 seconds, so the object's timed self-destruction
		/// does not fire during play.
		/// </summary>
		protected void StopSuicide()
		{
			if (this.m_Object != null)
			{
				cChaseAutoKill cChaseAutoKill = this.m_Object.GetComponentInChildren<cChaseAutoKill>();
				if (cChaseAutoKill != null)
				{
					cChaseAutoKill.m_KillTime = 10000f;
				}
			}
		}

		/// <summary>
		/// While the map's damage camera count is positive, the enemy snaps to the target and the
		/// proxy is placed directly. Otherwise each axis steers by distance bands. Example with
		/// range 1 and speed 2: an offset of 3 gives -2, an offset of 1 gives -1 (range*speed*0.5),
		/// and an offset of 0.05 gives 0.
		/// </summary>
		protected void MoveXZ(float targetX, float targetZ, float range, float speedX, float speedZ)
		{
            if (m_MakeMap.DamageCameraCountW > 0)
            {
                m_X = targetX;
                m_Z = targetZ;
                m_Move2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY());
                return;
            }

			float offsetX = this.m_X - targetX;
			float offsetZ = this.m_Z - targetZ;
			float x = 0f;
			float y = 0f;
			if (offsetX > range * 2f)
			{
				x = -speedX;
			}
			else if (offsetX > range * 0.1f)
			{
				x = -range * speedX * 0.5f;
			}
			else if (offsetX < -range * 2f)
			{
				x = speedX;
			}
			else if (offsetX < -range * 0.1f)
			{
				x = range * speedX * 0.5f;
			}
			if (offsetZ > range * 2f)
			{
				y = -speedZ;
			}
			else if (offsetZ > range * 0.1f)
			{
				y = -range * speedZ * 0.5f;
			}
			else if (offsetZ < -range * 2f)
			{
				y = speedZ;
			}
			else if (offsetZ < -range * 0.1f)
			{
				y = range * speedZ * 0.5f;
			}
            m_Move2D.SetDirection(x, y);
		}

		/// <summary>
		/// Returns the union of the skinned mesh bounds in world space. Plain mesh renderers are
		/// used only when there are no skinned ones. It returns zeros when there is no object or no
		/// renderer.
		/// </summary>
		public void GetBounds(ref Vector3 min, ref Vector3 max)
		{
			if (this.m_Object == null)
			{
				min = Vector3.zero;
				max = Vector3.zero;
			}
			else
			{
				SkinnedMeshRenderer [] componentsInChildren = this.m_Object.GetComponentsInChildren<SkinnedMeshRenderer>();
				if (componentsInChildren.Length == 0)
				{
					MeshRenderer [] componentsInChildren2 = this.m_Object.GetComponentsInChildren<MeshRenderer>();
					if (componentsInChildren2.Length == 0)
					{
						min = Vector3.zero;
						max = Vector3.zero;
					}
					else
					{
						MeshRenderer meshRenderer = componentsInChildren2[0];
						Bounds bounds = new Bounds(meshRenderer.bounds.center, meshRenderer.bounds.size);
						foreach (MeshRenderer meshRenderer2 in componentsInChildren2)
						{
							if (!(meshRenderer2 == meshRenderer))
							{
								bounds.Encapsulate(meshRenderer2.bounds.min);
								bounds.Encapsulate(meshRenderer2.bounds.max);
							}
						}
						min = bounds.min;
						max = bounds.max;
					}
				}
				else
				{
					SkinnedMeshRenderer skinnedMeshRenderer = componentsInChildren[0];
					Bounds bounds2 = new Bounds(skinnedMeshRenderer.bounds.center, skinnedMeshRenderer.bounds.size);
					foreach (SkinnedMeshRenderer skinnedMeshRenderer2 in componentsInChildren)
					{
						if (!(skinnedMeshRenderer2 == skinnedMeshRenderer))
						{
							bounds2.Encapsulate(skinnedMeshRenderer2.bounds.min);
							bounds2.Encapsulate(skinnedMeshRenderer2.bounds.max);
						}
					}
					min = bounds2.min;
					max = bounds2.max;
				}
			}
		}

		protected void SetCollisionSingleHit(bool val)
		{
			cChaseCollision[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cChaseCollision in componentsInChildren)
			{
				cChaseCollision.m_SingleHit = val;
			}
		}

		/// <summary>
		/// Disables every collider on collision objects that registered a hit. Returns whether any
		/// had been hit.
		/// </summary>
		protected bool CheckCollisionOff()
		{
			bool result = false;
			cChaseCollision[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cChaseCollision in componentsInChildren)
			{
				if (cChaseCollision.m_Hit)
				{
					Collider[] components = cChaseCollision.gameObject.GetComponents<Collider>();
					foreach (Collider collider in components)
					{
						collider.enabled = false;
					}
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Requires a cMakeMap on obj. It asks the race view for a target mark on obj and sends it
		/// the visibility.
		/// </summary>
		public static void SetLockOnVisible(GameObject obj, bool val)
		{
			cMakeMap component = obj.GetComponent<cMakeMap>();
			GameObject gameObject = component.raceView.CreateTargetMark(obj.transform, Vector3.zero, true, !val, 0);
			if (gameObject != null)
			{
				gameObject.SendMessage("SetVisible", val);
			}
		}

		/// <summary>
		/// Kind names of exactly seven characters starting with BOSS carry a three-digit id. For
		/// example, BOSS012 gives 12 and cChaseBoss012. Escort kinds are built directly:
		/// ESCORT001_02 parses characters 10–11 as 2. Escorts return early after SetEscort and
		/// attribute setup. Bosses also get DataIndex 0. Unknown kinds return null.
		/// </summary>
		public static cChaseEnemy CreateBoss(cChaseItem.eItemKind kind, GameObject obj)
		{
			cChaseEnemy cChaseEnemy = null;
			string text = kind.ToString();
			if (text.Length == 7 && text.Substring(0, 4) == "BOSS")
			{
				if (cChaseEnemy.m_BossIdx == null)
				{
					cChaseEnemy.m_BossIdx = new List<int>();
				}
				int num = int.Parse(text.Substring(4, 3));
				if (!cChaseEnemy.m_BossIdx.Contains(num))
				{
					cChaseEnemy.m_BossIdx.Add(num);
				}
				System.Type type = System.Type.GetType(string.Format("Rebirth1.Chase.cChaseBoss{0:D3}", num));
				if (type != null)
				{
					cChaseEnemy = (cChaseEnemy)type.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance, null, null, new object[]
					{
						obj
					});
				}
			}
			else
			{
				switch (kind)
				{
				case cChaseItem.eItemKind.ESCORT001:
					cChaseEnemy = new cChaseEscort001(obj, 0);
					break;
				case cChaseItem.eItemKind.ESCORT001_01:
				case cChaseItem.eItemKind.ESCORT001_02:
				case cChaseItem.eItemKind.ESCORT001_03:
					cChaseEnemy = new cChaseEscort001(obj, int.Parse(kind.ToString().Substring(10, 2)));
					break;
				case cChaseItem.eItemKind.ESCORT002:
					cChaseEnemy = new cChaseEscort002(obj);
					break;
				}
				if (cChaseEnemy != null)
				{
					cChaseEnemy.m_MakeMap.raceView.SetEscort();
					cChaseEnemy.SetupAttribute(kind, 0);
				}
				return cChaseEnemy;
			}
			// When no boss type resolved, the lock-on mark on obj is hidden.
			if (cChaseEnemy == null)
			{
				cChaseEnemy.SetLockOnVisible(obj, false);
			}
			if (cChaseEnemy != null)
			{
				cChaseEnemy.DataIndex = 0;
				cChaseEnemy.SetupAttribute(kind, 0);
			}
			return cChaseEnemy;
		}

		/// <summary>
		/// Rolls 0–99 and succeeds when the roll is below the stage percentage, so a value of 30
		/// succeeds 30% of the time. Without stage parameters it fails unless always is set.
		/// </summary>
		private static bool Lottery(cChaseStageParam.eStageParamKind kind, bool always)
		{
			bool result = false;
			if (always)
			{
				result = true;
			}
			else
			{
				int roll = UnityEngine.Random.Range(0, 100);
				if (cMakeMap.m_StageParam != null)
				{
					int percent = (int)cMakeMap.m_StageParam.GetValue(kind);
					result = (roll < percent);
				}
			}
			return result;
		}

		/// <summary>
		/// Records the id for unloadAll and runs the subclass's static preload when the type
		/// exists.
		/// </summary>
		public static void PreloadEnemy(int id)
		{
			if (cChaseEnemy.m_EnemyIdx == null)
			{
				cChaseEnemy.m_EnemyIdx = new List<int>();
			}
			if (!cChaseEnemy.m_EnemyIdx.Contains(id))
			{
				cChaseEnemy.m_EnemyIdx.Add(id);
			}
			System.Type type = System.Type.GetType(string.Format("Rebirth1.Chase.cChaseEnemy{0:D3}", id));
			if (type != null)
			{
				type.InvokeMember("preload", System.Reflection.BindingFlags.InvokeMethod, null, null, null);
			}
		}

		/// <summary>
		/// Builds cChaseEnemy### through its constructor taking a single GameObject, and records
		/// the id for unloadAll. It returns null when no such type exists. The NONE kind passed to
		/// SetupAttribute selects the per-enemy defence table.
		/// </summary>
		public static cChaseEnemy CreateEnemy(int id, GameObject obj, bool always)
		{
			cChaseEnemy cChaseEnemy = null;
			if (cChaseEnemy.m_EnemyIdx == null)
			{
				cChaseEnemy.m_EnemyIdx = new List<int>();
			}
			if (!cChaseEnemy.m_EnemyIdx.Contains(id))
			{
				cChaseEnemy.m_EnemyIdx.Add(id);
			}
			System.Type type = System.Type.GetType(string.Format("Rebirth1.Chase.cChaseEnemy{0:D3}", id));
			if (type != null)
			{
				cChaseEnemy = (cChaseEnemy)type.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance, null, null, new object[]
				{
					obj
				});
			}
			if (cChaseEnemy != null)
			{
				cChaseEnemy.SetupAttribute(cChaseItem.eItemKind.NONE, id);
			}
			return cChaseEnemy;
		}

		/// <summary>
		/// The side comes from the sign of m_X: negative x uses the left anchor and column 0,
		/// anything else the right anchor and column 1. The root stands in when an anchor is
		/// missing. id picks the row of m_WallAttack_Org.
		/// </summary>
		private void SetWallAttackEffect(int id)
		{
			Transform transform = null;
			if (this.m_X < 0f)
			{
				if (this.m_WallAttachL != null)
				{
					transform = this.m_WallAttachL.transform;
				}
				else
				{
					transform = this.m_Object.transform;
				}
			}
			else if (this.m_WallAttachR != null)
			{
				transform = this.m_WallAttachR.transform;
			}
			else
			{
				transform = this.m_Object.transform;
			}
			int num = (this.m_X >= 0f) ? 1 : 0;
			GameObject gameObject = Object.Instantiate(cChaseEnemy.m_WallAttack_Org[id][num], transform.position, transform.rotation) as GameObject;
			gameObject.transform.parent = transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Converts the emitter's world position into chase coordinates. z is the boss distance,
		/// when isBoss is set, plus m_Z. The floor matrix at that z and the current time maps the
		/// emitter into floor space. x becomes lanes: a local x of 3, a floor x of 1, direction z 1
		/// and lane size 2 give 1. y is the height above the control object.
		/// </summary>
		public Vector3 GetEmitterPos(GameObject emitter, bool isBoss = true)
		{
			Matrix4x4 m = Matrix4x4.identity;
			cFloorInfo floor = null;
			Vector3 zero = Vector3.zero;
			Vector3 vector = Vector3.zero;
			vector.z = (float)((!isBoss) ? 0 : this.m_MakeMap.GetBossZ()) + this.m_Z;
			Vector3 floorPos = this.m_MakeMap.CalcObjectTrans(ref floor, ref m, ref zero, vector.z, this.m_MakeMap.GetCurrentTime(), 0f, 0f);
			Vector3 emitterLocal = m.inverse.MultiplyPoint(emitter.transform.position);
			float laneSize = this.m_MakeMap.GetLaneSize();
			vector.x = (emitterLocal.x - floorPos.x) / (floor.direction.z * laneSize);
			vector.y = emitter.transform.position.y - this.m_ObjControl.transform.position.y;
			return vector;
		}

		/// <summary>
		/// Returns 0 when the attack is not a bio slip check, so the caller continues to its hit
		/// effect. It returns 1 when the check ran but no ailment was applied, and 2 when the
		/// ailment was attached. The chance is Probability minus defence*0.001: 0.6 with defence
		/// 100 gives 0.5, and a roll of 0.7 resists. A Strong or Invalid attribute in slot 8, or a
		/// duration under 0.05, also resists.
		/// </summary>
		public int CheckIll(cChaseAttackInfo cai)
		{
			int result = 0;
			switch (cai.m_Kind)
			{
			case cChaseStageParam.eStageParamKind.SLIP_CHECK:
				if (cai.m_MateriaAction == eMateriaAction.BIO)
				{
					if (this.m_DefenceParam == null)
					{
						result = 1;
					}
					else
					{
						float defence = this.m_DefenceParam.elementPow[8];
						float chance = (float)cai.materiaAct.Probability - defence * 0.001f;
						float roll = UnityEngine.Random.Range(0f, 1f);
						GameEnum.ElementAttribute elementAttribute = this.m_DefenceParam.elementAtr[8];
						if (elementAttribute == GameEnum.ElementAttribute.Strong || elementAttribute == GameEnum.ElementAttribute.Invalid || chance < roll || (float)cai.materiaAct.Duration < 0.05f)
						{
							result = 1;
						}
						else
						{
							mbChaseIll mbChaseIll = mbChaseIll.AddIll(this);
							if (mbChaseIll != null)
							{
								float value = (float)cai.materiaAct.Value3;
								// The tick damage is at least a quarter of the base value. For
								// example, value 200 against defence 180 gives max(20, 50) = 50.
								float tickDamage = Mathf.Max(value - defence, value * 0.25f);
								mbChaseIll.SetIllTime(8, (float)cai.materiaAct.Duration);
								// Value2 is treated as milliseconds, with a floor of 0.05 s, so 30
								// becomes 0.05.
								mbChaseIll.SetIllInterval(8, Mathf.Max((float)cai.materiaAct.Value2 * 0.001f, 0.05f));
								mbChaseIll.SetIllDamage(8, tickDamage);
								result = 2;
							}
							else
							{
								result = 1;
							}
						}
					}
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// First picks a spawn point. With an emitter, the point moves by bodyRadius along the flat
		/// direction from the emitter toward the player body, with x divided by the lane size and z
		/// by 0.3. For example, radius 0.5 straight ahead adds about 1.67 to z. Without an emitter,
		/// a boss uses the midpoint with the player's x. The attack kind then chooses which effect
		/// object to spawn, if any.
		/// </summary>
		public void SetHitEffect(GameObject emitter, float bodyRadius, cChaseAttackInfo cai, bool isBoss, float attributeEffect = 1f)
		{
			float x;
			float y;
			float z;
			if (emitter != null)
			{
				float laneSize = this.m_MakeMap.GetLaneSize();
				float d = 0.3f;
				Vector3 position = emitter.transform.position;
				GameObject playerBody = this.m_MakeMap.GetPlayerBody();
				Vector3 vector = playerBody.transform.InverseTransformPoint(position);
				Vector3 a = new Vector3(-vector.x, 0f, -vector.z);
				a.Normalize();
				if (isBoss)
				{
					Vector3 emitterPos = this.GetEmitterPos(emitter, true);
					x = emitterPos.x + a.x * bodyRadius / laneSize;
					y = emitterPos.y;
					z = emitterPos.z + a.z * bodyRadius / d;
				}
				else
				{
					x = this.m_X + a.x * bodyRadius / laneSize;
					y = emitter.transform.position.y - this.m_ObjControl.transform.position.y;
					z = this.m_Z + a.z * bodyRadius / d;
				}
			}
			else if (isBoss)
			{
				x = (this.m_MakeMap.GetPlayerX() + this.m_X) * 0.5f;
				y = this.m_Y;
				z = this.m_Z + this.m_MakeMap.GetBossZ();
			}
			else
			{
				x = this.m_X;
				y = this.m_Y + this.m_MateriaHitOffsetY;
				z = this.m_Z;
			}
			cChaseEnemy cChaseEnemy = null;
			switch (cai.m_Kind)
			{
			case cChaseStageParam.eStageParamKind.LIMIT_BURST:
			case cChaseStageParam.eStageParamKind.PLAYER_WEAPON:
				if (isBoss)
				{
					cChaseEnemy = new cChaseBulletH002(this.m_MakeMap.gameObject);
				}
				else
				{
					cChaseEnemy = new cChaseBulletH001(this.m_MakeMap.gameObject);
				}
				break;
			case cChaseStageParam.eStageParamKind.MATERIA_ATTACK:
				switch (cai.m_MateriaAction)
				{
				case eMateriaAction.AERO:
				case eMateriaAction.AERORA:
				case eMateriaAction.AEROGA:
					y += 0.5f;
					cChaseEnemy = new cChaseMateria0001012(this.m_MakeMap.gameObject, attributeEffect);
					break;
				case eMateriaAction.GRAVITY:
					y += 0.5f;
					cChaseEnemy = new cChaseMateria0002012(this.m_MakeMap.gameObject);
					break;
				case eMateriaAction.THUNDER:
				case eMateriaAction.THUNDARA:
				case eMateriaAction.THUNDAGA:
					// Records the thunder sub index, so CheckDamageNG rejects later damage from
					// the same thunder attack.
					this.AddThundaDamage(cai.m_SubIdx);
					y += 0.5f;
					// Thunder freezes a living non-boss enemy for 1.5 s unless freezes are
					// cancelled, and stops its movement at once.
					if (!this.FreezeCancel && this != this.m_MakeMap.GetBoss() && this.CurrentHP > 0L)
					{
						this.Move2D.m_Freeze = true;
						this.Move2D.SetDirection(0f, 0f);
						this.m_FreezeCount = 1.5f;
					}
					cChaseMateria0004012 cChaseEnemy2 = new cChaseMateria0004012(this.m_MakeMap.gameObject, attributeEffect, this);
					cChaseEnemy2.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z);
					this.m_MakeMap.AddBullets(cChaseEnemy2);
					return;
				case eMateriaAction.FIRE:
					y += 0.5f;
					cChaseMateria0005012 cChaseMateria = new cChaseMateria0005012(this.m_MakeMap.gameObject, attributeEffect);
					// The effect variant is 1 when the materia id is the first-tier id for the
					// action, and 2 otherwise. These branches register their own effect and return
					// early.
					cChaseMateria.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Fire01) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseMateria);
					return;
				case eMateriaAction.FIRA:
					y += 0.5f;
					cChaseMateria0005012 cChaseEnemy3 = new cChaseMateria0005012(this.m_MakeMap.gameObject, attributeEffect);
					cChaseEnemy3.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Fire02) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseEnemy3);
					return;
				case eMateriaAction.FIRAGA:
					y += 0.5f;
					cChaseMateria0005012 cChaseEnemy4 = new cChaseMateria0005012(this.m_MakeMap.gameObject, attributeEffect);
					cChaseEnemy4.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Fire03) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseEnemy4);
					return;
				case eMateriaAction.BLIZZARD:
					y += 0.5f;
					cChaseMateria0006011 cChaseEnemy5 = new cChaseMateria0006011(this.m_MakeMap.gameObject, attributeEffect);
					cChaseEnemy5.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Blizzard01) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseEnemy5);
					return;
				case eMateriaAction.BLIZZARA:
					y += 0.5f;
					cChaseMateria0006011 cChaseEnemy6 = new cChaseMateria0006011(this.m_MakeMap.gameObject, attributeEffect);
					cChaseEnemy6.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Blizzard02) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseEnemy6);
					return;
				case eMateriaAction.BLIZZAGA:
					y += 0.5f;
					cChaseMateria0006011 cChaseEnemy7 = new cChaseMateria0006011(this.m_MakeMap.gameObject, attributeEffect);
					cChaseEnemy7.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Blizzard03) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseEnemy7);
					return;
				// Drain spawns nothing here, while DRAIN_HEAL does spawn an effect.
				case eMateriaAction.DRAIN:
					return;
				case eMateriaAction.DRAIN_HEAL:
					y += 0.5f;
					cChaseMateria0007011 cChaseEnemy8 = new cChaseMateria0007011(this.m_MakeMap.gameObject, attributeEffect);
					cChaseEnemy8.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, (cai.m_ID != eMateria.Drain) ? 2 : 1);
					this.m_MakeMap.AddBullets(cChaseEnemy8);
					return;
				case eMateriaAction.POISON:
					y += 0.5f;
					cChaseEnemy = new cChaseMateria0008012(this.m_MakeMap.gameObject);
					break;
				case eMateriaAction.QUAKE:
					y += 0.5f;
					cChaseEnemy = new cChaseMateria0010011(this.m_MakeMap.gameObject, attributeEffect);
					break;
				case eMateriaAction.BIO:
					y += 0.5f;
					cChaseEnemy = new cChaseMateria0011012(this.m_MakeMap.gameObject, cai.m_ID, cai.materiaAct, attributeEffect);
					break;
				default:
					y += 0.5f;
					cChaseEnemy = new cChaseMateriaHitEffect(this.m_MakeMap.gameObject, cai.m_MateriaAction);
					break;
				}
				break;
			case cChaseStageParam.eStageParamKind.SLIP_CHECK:
				break;
			// Wall attacks spawn no bullet. Only repeat hits (non-zero level) on the listed ids
			// play a wall-slide effect. Boss ids use row 1. Enemy ids map to rows 2, 3, 0 or 1,
			// and unlisted ids get no effect.
			case cChaseStageParam.eStageParamKind.WALL_ATTACK:
				if (isBoss)
				{
					int bossId = cChaseItem.GetBossId(this.m_Kind);
					if (cai.m_Level != 0)
					{
						switch (bossId)
						{
						case 1:
						case 2:
						case 3:
						case 4:
						case 19:
						case 21:
						case 72:
							this.SetWallAttackEffect(1);
							return;
						}
					}
				}
				else
				{
					int enemyId = cChaseItem.GetEnemyId(this.m_Kind);
					if (cai.m_Level != 0)
					{
						switch (enemyId)
						{
						case 20:
						case 21:
						case 52:
						case 60:
						case 88:
							this.SetWallAttackEffect(2);
							return;
						case 7:
						case 8:
						case 9:
						case 10:
						case 11:
						case 12:
						case 14:
						case 15:
						case 16:
						case 22:
						case 23:
						case 28:
						case 29:
						case 30:
						case 31:
						case 32:
						case 33:
						case 34:
						case 46:
						case 47:
						case 56:
						case 57:
						case 58:
						case 76:
						case 80:
						case 84:
							this.SetWallAttackEffect(3);
							return;
						case 1:
						case 2:
						case 3:
						case 72:
							this.SetWallAttackEffect(0);
							return;
						case 17:
						case 18:
						case 19:
						case 24:
						case 25:
						case 26:
						case 27:
						case 44:
						case 68:
							this.SetWallAttackEffect(1);
							return;
						}
					}
				}
				break;
			case cChaseStageParam.eStageParamKind.SLIP_DAMAGE:
			    break;
			default:
				if (isBoss)
				{
					cChaseEnemy = new cChaseBulletH001(this.m_MakeMap.gameObject);
				}
				else
				{
					cChaseEnemy = new cChaseBulletH001(this.m_MakeMap.gameObject);
				}
				break;
			}
			// Effects chosen into the local variable share this path: they are placed at the
			// computed point and handed to the map's bullet list.
			if (cChaseEnemy != null)
			{
				cChaseEnemy.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z);
				this.m_MakeMap.AddBullets(cChaseEnemy);
			}
		}

		/// <summary>
		/// Spawns the limit burst at the player's position and resets the map's limit-burst defeat
		/// count. The attack info is tagged LIMIT_BURST with level-1, so level 1 becomes 0. The
		/// burst is registered and the voice played only when an object was created.
		/// </summary>
		public static void FireLimitBurst(int level, GameObject obj)
		{
			cMakeMap component = obj.GetComponent<cMakeMap>();
			cChaseEnemy cChaseEnemy = new cChaseLimitBurst003(obj);
			if (cChaseEnemy != null)
			{
				GameObject gameObject = cChaseEnemy.EntryDirect(obj.transform, component.GetPlayerX(), 0f, component.GetPlayerZ());
				if (gameObject == null)
				{
					cChaseEnemy = null;
				}
				else
				{
					component.m_LimitBurstDefeatCount = 0;
					cChaseAttackInfo cChaseAttackInfo = gameObject.AddComponent<cChaseAttackInfo>();
					cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.LIMIT_BURST;
					cChaseAttackInfo.m_Level = level - 1;
					component.AddBullets(cChaseEnemy);
					component.PlayVoice(cMakeMap.eVoicePlayer.VO_LIMIT_BURST);
				}
			}
		}

		/// <summary>
		/// Stores the raw damage before the mark check, so LastDamageValue is set even without a
		/// mark. Regular enemies update the gauge to current over max: 30 of 120 gives 0.25. The
		/// damage message depends on the effect type. Absorb shows the absolute value, since
		/// absorbed damage arrives negative.
		/// </summary>
		protected virtual void ExecDamage(long damageValue, int flag)
		{
			this.LastDamageValue = damageValue;
			if (this.m_LockOnObj == null)
			{
				return;
			}
			if (this.m_EnemyId > 0)
			{
				this.m_LockOnObj.SendMessage("SetGauge", (float)this.m_CurrentHP / (float)this.m_MaxHP);
			}
			switch (this.m_DamageType)
			{
			case cChaseAttackInfo.eEffectType.WEAK:
				this.m_LockOnObj.SendMessage("SetDamageW1", (int)damageValue);
				break;
			case cChaseAttackInfo.eEffectType.WEAK2:
				this.m_LockOnObj.SendMessage("SetDamageW2", (int)damageValue);
				break;
			case cChaseAttackInfo.eEffectType.RESIST:
				this.m_LockOnObj.SendMessage("SetDamageR1", (int)damageValue);
				break;
			case cChaseAttackInfo.eEffectType.ABSORB:
				this.m_LockOnObj.SendMessage("SetDamageAB", (int)Mathf.Abs((float)damageValue));
				break;
			case cChaseAttackInfo.eEffectType.NO_EFFECT:
				this.m_LockOnObj.SendMessage("SetDamageNE", (int)damageValue);
				break;
			case cChaseAttackInfo.eEffectType.NO_EFFECT2:
				this.m_LockOnObj.SendMessage("SetDamageNE2", (int)damageValue);
				break;
			default:
				this.m_LockOnObj.SendMessage("SetDamage", (int)damageValue);
				break;
			}
		}

		/// <summary>
		/// True when the attack's sub index matches any recorded thunder id. A value of -1 marks an
		/// empty slot and never matches.
		/// </summary>
		private bool CheckDamageNG(cChaseAttackInfo cai)
		{
			for (int i = 0; i < 4; i++)
			{
				if (this.m_ThundaId[i] != -1)
				{
					if (this.m_ThundaId[i] == cai.m_SubIdx)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Overwrites the slot holding the smallest id, taking the first on ties. Empty -1 slots
		/// are filled first: [-1,5,7,-1] writes slot 0. When all are full, the oldest low id goes:
		/// [3,9,4,6] writes slot 0.
		/// </summary>
		private void AddThundaDamage(int value)
		{
			int slot = 0;
			int smallestId = this.m_ThundaId[0];
			for (int i = 1; i < 4; i++)
			{
				if (smallestId > this.m_ThundaId[i])
				{
					smallestId = this.m_ThundaId[i];
					slot = i;
				}
			}
			this.m_ThundaId[slot] = value;
		}

		/// <summary>
		/// Applies one hit. It runs only during the race, skips repeat thunder damage, and skips an
		/// enemy already at zero HP. Invincibility turns the damage into 0. HP is clamped to the
		/// range 0 to max, so a negative (absorbed) hit heals: 100 HP with max 120 and damage -50
		/// gives 120. A non-zero CheckIll result returns early, skipping stats, gauge and
		/// particles.
		/// </summary>
		public void ExecuteDamage(cChaseAttackInfo cai, bool hitEffect, bool calcDamageType, int flag = 0)
		{
			if (!m_MakeMap.IsRaceStatRace())
				return;
			if (CheckDamageNG(cai))
				return;
			if (m_CurrentHP == 0L)
				return;
			long damageValue = cChaseAttackInfo.GetDamage(cai, m_DefenceParam);
			if (calcDamageType)
			{
				this.m_DamageType = cChaseAttackInfo.GetEffectType(cai, this.m_DefenceParam);
			}
			GameObject emitter = this.GetEmitter();
			cChaseHP hpComp = this.m_Object.GetComponent<cChaseHP>();
			long hpBefore = this.m_CurrentHP;
			if (this.m_Invincible)
			{
				damageValue = 0L;
			}

			// HP changes only when the enemy carries cChaseHP. The int copy in that component
			// mirrors m_CurrentHP.
			if (hpComp != null)
			{
				long hpAfter = this.m_CurrentHP - damageValue;
				if (hpAfter < 0L)       
				{
					hpAfter = 0L;
				}
				else if (hpAfter > this.m_MaxHP)
				{
					hpAfter = this.m_MaxHP;
				}
				hpComp.m_HP = (int)hpAfter;
				this.m_CurrentHP = hpAfter;
			}
			int illResult = 0;
			// Hit effects need the enemy to have been alive before this hit, so the killing blow
			// still shows its effect.
			if (hpComp != null && hpBefore > 0L && hitEffect)
			{
				float attributeEffect = cChaseAttackInfo.GetAttributeEffect(cai, this.m_DefenceParam);
				illResult = this.CheckIll(cai);
				if (illResult == 0)
				{
					this.SetHitEffect(emitter, this.m_BodyRadius, cai, false, attributeEffect);
				}
				else
				{
					return;
				}
			}
			// Recorded before ExecDamage and EmitLifeStream, because EmitLifeStream reads it to
			// shrink limit-burst streams.
			this.m_LastDamageKind = cai.m_Kind;
			if (damageValue > 0L)
			{
				cBattleParam.instance.addMaxDamage(damageValue);
				cBattleParam.instance.totalDamageCount += damageValue;
			}
			if (cai.m_Kind == cChaseStageParam.eStageParamKind.LIMIT_BURST)
			{
				this.m_MakeMap.m_LimitBurstDefeatCount++;
			}
			this.ExecDamage(damageValue, flag);
			if (damageValue > 0L)
			{
				// Limit energy is granted only for positive damage. The source is chosen by kind:
				// materia uses its own table, weapon and limit burst use the weapon table, wall
				// attack a fixed value, and other kinds nothing.
				float limitPoint = 0f;
				switch (cai.m_Kind)
				{
				case cChaseStageParam.eStageParamKind.MATERIA_ATTACK:
					if (cai.materiaAct != null)
					{
						limitPoint = cai.materiaAct.GetLimitPoint(this.m_DamageType);
					}
					break;
				case cChaseStageParam.eStageParamKind.LIMIT_BURST:
				case cChaseStageParam.eStageParamKind.PLAYER_WEAPON:
					limitPoint = cBattleParam.GetLimitPointOfWeaponAttack(this.m_DamageType);
					break;
				case cChaseStageParam.eStageParamKind.WALL_ATTACK:
					limitPoint = cBattleParam.limitPointOfWallAttack;
					break;
				}
				if (limitPoint > 0f)
				{
					int particleNum = cBattleParam.GetLimitParticleNum(limitPoint);
					this.EmitLifeStream(this.m_Object, 0f, particleNum, limitPoint);
				}
			}
			cai.isCalcDamage = false;
		}

		/// <summary>
		/// Collision entry point. Hits are ignored while appearing, without attack info, or when
		/// flagged no-hit. Regular enemies are those with a positive id. Otherwise the kind name
		/// must start with BOSS or ESCORT, or the hit is dropped. Regular poison hits attach a
		/// behaviour component instead of dealing damage directly. Bosses and escorts record a
		/// cause of death while the boss has HP, then defer to cBossBehaviour on the control
		/// object.
		/// </summary>
		public void ExecuteDamage(cChaseCollision cc)
		{
			if (this.m_AppearWait > 0f)
			{
				return;
			}
			cChaseAttackInfo fromParent = cChaseAttackInfo.GetFromParent(cc.m_OtherObject);
			if (fromParent != null)
			{
				if (fromParent.m_NoHit)
				{
					return;
				}
				bool hasEnemyId = false;
				bool isBoss = false;
				bool isEscort = false;
				if (this.m_EnemyId > 0)
				{
					hasEnemyId = true;
				}
				else
				{
					string text = this.m_Kind.ToString();
					if (text.Length >= 4 && text.Substring(0, 4) == "BOSS")
					{
						isBoss = true;
					}
					else if (text.Length >= 6 && text.Substring(0, 6) == "ESCORT")
					{
						isEscort = true;
					}
				}
				if (!hasEnemyId && !isBoss && !isEscort)
				{
					return;
				}
				this.m_DamageType = cChaseAttackInfo.GetEffectType(fromParent, this.m_DefenceParam);
				if (hasEnemyId)
				{
					if (fromParent.m_MateriaAction == eMateriaAction.POISON)
					{
						cChaseMateria00081Beh cChaseMateria00081Beh = this.GetObject().AddComponent<cChaseMateria00081Beh>();
						cChaseMateria00081Beh.m_Cai = fromParent;
						cChaseMateria00081Beh.m_Enemy = this;
						cChaseMateria00081Beh.m_Behaviour = null;
					}
					else
					{
						this.ExecuteDamage(fromParent, true, false, 0);
					}
				}
				else
				{
					cBattleParam instance = cBattleParam.instance;
					if (instance.enemy.hp > 0L)
					{
						switch (fromParent.m_Kind)
						{
						case cChaseStageParam.eStageParamKind.MATERIA_ATTACK:
							instance.bossCauseOfDeath = eCauseOfDeath.HIT_TO_MATERIA;
							break;
						case cChaseStageParam.eStageParamKind.LIMIT_BURST:
							instance.bossCauseOfDeath = eCauseOfDeath.HIT_TO_LIMIT_BURST;
							break;
						case cChaseStageParam.eStageParamKind.PLAYER_WEAPON:
							instance.bossCauseOfDeath = eCauseOfDeath.HIT_TO_WEAPON;
							break;
						case cChaseStageParam.eStageParamKind.WALL_ATTACK:
							instance.bossCauseOfDeath = eCauseOfDeath.HIT_TO_WALL_ATTACK;
							break;
						}
					}
					cBossBehaviour bossBehaviour = this.GetControlObject().GetComponent<cBossBehaviour>();
					if (bossBehaviour != null)
					{
						bossBehaviour.ExecuteDamage(cc);
					}
				}
				fromParent.isCalcDamage = false;
			}
		}

		/// <summary>
		/// Spawns the stream that flies from a launched rare-drop panel to the top panel. Definite
		/// boss and raid-boss drops use the second prefab and fly to obj1. Others use the first
		/// prefab and obj2. It does nothing unless DropItem has launched a panel at that index.
		/// </summary>
		public void DropStream(int index)
		{
            if (m_RareDropPanel1[index] == null)
            {
                return;
            }

			GameObject obj = this.m_RareDropPanel1[index].m_Object;
			if (obj == null)
			{
				return;
			}
			mbRareDropPanel component = obj.GetComponent<mbRareDropPanel>();
			if (component == null)
			{
				return;
			}
			// DefiniteBoss and DefiniteRaidBoss drops use the second stream prefab and fly to the first top panel.
			bool flag = this.m_RareDropParam.m_RareDropType[index] == GameEnum.DropType.DefiniteBoss || this.m_RareDropParam.m_RareDropType[index] == GameEnum.DropType.DefiniteRaidBoss;
			GameObject gameObject = Object.Instantiate((!flag) ? cChaseEnemy.m_RareDrop2D_00Org : cChaseEnemy.m_RareDrop2D_01Org, component.m_ItemObj.transform.position, component.m_ItemObj.transform.rotation) as GameObject;
			if (gameObject == null)
			{
				return;
			}
			gameObject.name = "RareStream";
			gameObject.transform.parent = this.m_MakeMap.gameObject.transform;
			gameObject.transform.localScale = Vector3.one;
			cChaseHoming2D componentInChildren = gameObject.GetComponentInChildren<cChaseHoming2D>();
			if (componentInChildren == null)
			{
				return;
			}
			float dy = -130f;
			if (flag)
			{
				componentInChildren.Setup2D(component.m_ItemObj, this.m_MakeMap.raceView.RareDropTopPanel.obj1, dy, cChaseHoming2D.eAFTER.RARE_DROP1);
			}
			else
			{
				componentInChildren.Setup2D(component.m_ItemObj, this.m_MakeMap.raceView.RareDropTopPanel.obj2, dy, cChaseHoming2D.eAFTER.RARE_DROP2);
			}
		}

		/// <summary>
		/// drawRareDrop returns up to two drop indices, with -1 for none, and these index the
		/// two-element panel arrays. Each drop launches a pair of panels, types 21/20 and 11/10,
		/// and only the first panel of each pair gets this enemy. The second drop waits 1 s when a
		/// first exists. Takes are recorded unless this is a rare-pop enemy.
		/// </summary>
		public void DropItem()
		{
			int index;
			int num;
			cChaseDuelCalcAdapter.drawRareDrop(this.m_RareDropParam, this.DataIndex, this.m_RarePop, out index, out num);
			Vector3 pos = Vector3.up * 1.2f;
			float y = -20f;
			if (index >= 0)
			{
				this.m_RareDropPanel1[index] = new cRareDropPanel();
				this.m_RareDropPanel2[index] = new cRareDropPanel();
				this.m_RareDropPanel1[index].launchObj(21, this.m_Object.transform, pos, new Vector3(-126f, 0f, y), this, index, 0f);
				this.m_RareDropPanel2[index].launchObj(20, this.m_Object.transform, pos, new Vector3(2f, 0f, y), null ,index, 0f);
				if (!m_RarePop)
				{
					cBattleParam.instance.AddTakeRare(DataIndex, this.m_RareDropParam.m_RareDropLap[index]);
				}
			}
			if (num >= 0)
			{
				float delay = (index < 0) ? 0f : 1f;
				this.m_RareDropPanel1[num] = new cRareDropPanel();
				this.m_RareDropPanel2[num] = new cRareDropPanel();
				this.m_RareDropPanel1[num].launchObj(11, this.m_Object.transform, pos, new Vector3(-126f, 0f, y), this, num, delay);
				this.m_RareDropPanel2[num].launchObj(10, this.m_Object.transform, pos, new Vector3(2f, 0f, y), null, num, delay);
                if (!m_RarePop)
                {
                    cBattleParam.instance.AddTakeRare(DataIndex, m_RareDropParam.m_RareDropLap[num]);
                }

			}
		}

		/// <summary>
		/// Ignored while the enemy is still appearing. Otherwise it counts the defeat, emits
		/// chain-kill bonus particles, reports the death by id and rolls drops.
		/// </summary>
		protected void ExecDead()
		{
			if (this.m_AppearWait > 0f)
			{
				return;
			}
			cBattleParam.instance.defeatEnemyCount++;
			eChainKill eChainKill = this.m_MakeMap.CountChainKill();
			if (eChainKill != eChainKill.NONE)
			{
				int particleNum = cBattlePlayerParam.getChainKillEffect(eChainKill);

                int energy = cBattlePlayerParam.getChainKillEnergy(eChainKill);
				this.EmitLifeStream(this.m_Object, 0f, particleNum, (float)energy);
			}
            this.m_MakeMap.CountDead(this.m_EnemyId);
			this.DropItem();
		}

		/// <summary>
		/// Showing is refused at zero HP: regular enemies check their own HP, and others check the
		/// boss HP in cBattleParam. The goal mark is activated before it is shown. A hidden,
		/// inactive goal mark receives no message.
		/// </summary>
		public void SetVisibleLockOn(bool f)
		{
			long num = (this.m_EnemyId <= 0) ? cBattleParam.instance.enemy.hp : this.m_CurrentHP;
			if (num == 0L && f)
			{
				f = false;
			}
			if (this.m_LockOnObj != null)
			{
				this.m_LockOnObj.SendMessage("SetVisible", f);
			}

			if (this.m_GoalMark != null)
			{
				bool activeSelf = this.m_GoalMark.activeSelf;
				if (!activeSelf && f)
				{
					this.m_GoalMark.SetActive(true);
				}
				if (activeSelf || f)
				{
					this.m_GoalMark.SendMessage("SetVisible", f);
				}
			}
			if (this.m_RareMark != null)
			{
				this.m_RareMark.SendMessage("SetVisible", f);
			}
		}

		/// <summary>
		/// Ends ailments, stops all audio and effects, and fades the enemy out in white. Only
		/// regular enemies lose their lock-on marks here.
		/// </summary>
		private static void SetEnemyFadeOut(cChaseEnemy enemy)
		{
			if (enemy == null)
			{
				return;
			}
			GameObject @object = enemy.GetObject();
			if (@object == null)
			{
				return;
			}
			mbChaseIll[] componentsInChildren = @object.GetComponentsInChildren<mbChaseIll>();
			foreach (mbChaseIll mbChaseIll in componentsInChildren)
			{
				if (mbChaseIll != null)
				{
					mbChaseIll.SetEnd();
				}
			}
			AudioSource [] componentsInChildren2 = @object.GetComponentsInChildren<AudioSource>();
			foreach (AudioSource audioSource in componentsInChildren2)
			{
				audioSource.Stop();
			}
			Eff_EnemyEffFade [] componentsInChildren3 = @object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade eff_EnemyEffFade in componentsInChildren3)
			{
				eff_EnemyEffFade.m_EffStop = true;
			}
			if (enemy.m_EnemyId > 0)
			{
				enemy.DestroyLockOn();
			}
			enemy.SetFadeWhite();
		}

		/// <summary>
		/// Ends every buff on the map and keeps the best limit-burst defeat count. It fades out
		/// every enemy, plus the boss on boss missions, then destroys all bullet objects and
		/// empties the bullet list.
		/// </summary>
		public static void SetMissionClear(cMakeMap mm)
		{
			mbChaseBuff[] components = mm.gameObject.GetComponents<mbChaseBuff>();
			foreach (mbChaseBuff mbChaseBuff in components)
			{
				if (mbChaseBuff != null)
				{
					mbChaseBuff.SetEnd();
				}
			}
			if (mm.m_LimitBurstDefeatCount > cBattleParam.instance.limitBurstDefeatCount)
			{
				cBattleParam.instance.limitBurstDefeatCount = mm.m_LimitBurstDefeatCount;
			}
            for (int j = 0; j < mm.ChaseEnemies.Count; j++)
            {
                cChaseEnemy enemy = mm.ChaseEnemies[j] as cChaseEnemy;
                SetEnemyFadeOut(enemy);
            }
			if (cMakeMap.m_MissionGoal == eMissionGoal.BOSS)
			{
				SetEnemyFadeOut(mm.GetBoss());
			}
			for (int j = 0; j < mm.GetBullets().Count; j++)
			{
				cChaseEnemy cChaseEnemy = mm.GetBullets()[j] as cChaseEnemy;
				GameObject @object = cChaseEnemy.GetObject();
				if (@object != null)
				{
					UnityEngine.Object.Destroy(@object);
				}
			}
			mm.GetBullets().Clear();
		}

		public bool IsFlyType()
		{
			switch (this.m_EnemyId)
			{
			case 4:
			case 5:
			case 6:
			case 11:
			case 12:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Only non-looping sources count, so a looping run sound alone returns false.
		/// </summary>
		protected bool IsAudioPlaying()
		{
			AudioSource [] componentsInChildren = this.m_Object.GetComponentsInChildren<AudioSource>();
			foreach (AudioSource audioSource in componentsInChildren)
			{
				if (!audioSource.loop)
				{
					if (audioSource.isPlaying)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Toggles only mesh and skinned mesh renderers. Unlike SetRenderer, it leaves other
		/// renderers alone and does not update m_IsVisible.
		/// </summary>
		public void MeshDisp(bool val)
		{
			SkinnedMeshRenderer [] componentsInChildren = this.m_Object.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in componentsInChildren)
			{
				skinnedMeshRenderer.enabled = val;
			}
			MeshRenderer [] componentsInChildren2 = this.m_Object.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in componentsInChildren2)
			{
				meshRenderer.enabled = val;
			}
		}

		public void EffStop()
		{
			Eff_EnemyEffFade[] componentsInChildren = this.m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade eff_EnemyEffFade in componentsInChildren)
			{
				eff_EnemyEffFade.m_EffStop = true;
			}
		}

		/// <summary>
		/// Creates a sound-effect bullet tied to this enemy. It is registered only when its object
		/// was created.
		/// </summary>
		protected void SeSuccession()
		{
			cChaseBulletSE cChaseBulletSE = new cChaseBulletSE(this.m_MakeMap.gameObject);
			if (cChaseBulletSE != null)
			{
				GameObject gameObject = cChaseBulletSE.EntryDirect(this.m_MakeMap.gameObject.transform, this);
				if (gameObject == null)
				{
					cChaseBulletSE = null;
				}
				else
				{
					this.m_MakeMap.AddBullets(cChaseBulletSE);
				}
			}
		}

		public virtual void HitSignal(cChaseCollision cc)
		{
		}

		/// <summary>
		/// The first call wins, since later calls return once a parameter exists. Kind 0, which
		/// CreateEnemy passes as NONE, uses the per-enemy table by id. Any other kind, escorts
		/// included, uses the boss parameters.
		/// </summary>
		public void SetupAttribute(cChaseItem.eItemKind kind, int id)
		{
			if (m_DefenceParam != null)
				return;
			
			if (kind==0)
			{
				m_DefenceParam = cBattleParam.GetEnemyDefenceParam((eChaseEnemy)id);
			}
			else
			{
				m_DefenceParam = cBattleParam.GetBossDefenceParam();
			}
		}

		/// <summary>
		/// Averages the local collider centres, giving capsules double weight. A sphere at (0,1,0)
		/// and a capsule at the origin give (0,1,0)/3, then transformed by obj. With no sphere or
		/// capsule colliders, it returns obj's position.
		/// </summary>
		public static Vector3 GetColliderCenter(GameObject obj)
		{
			int num = 0;
			Vector3 vector = Vector3.zero;
			SphereCollider[] components = obj.GetComponentsInChildren<SphereCollider>();
			if (components != null)
			{
				foreach (SphereCollider sphereCollider in components)
				{
					vector += sphereCollider.center;
					num++;
				}
			}
			CapsuleCollider[] components2 = obj.GetComponentsInChildren<CapsuleCollider>();
			if (components2 != null)
			{
				foreach (CapsuleCollider capsuleCollider in components2)
				{
					vector += capsuleCollider.center * 2f;
					num += 2;
				}
			}
			if (num > 0)
			{
				vector *= 1f / (float)num;
				vector = obj.transform.TransformPoint(vector);
			}
			else
			{
				vector = obj.transform.position;
			}
			return vector;
		}

		/// <summary>
		/// Reports whether the enemy crossed a fence or gate since the previous check. It returns
		/// false while closing, when both hit kinds are off, on the first call and while the
		/// previous position is near the origin, updating the position each time. A detected
		/// crossing returns before the position is updated.
		/// </summary>
		protected bool checkThroughGimmicks()
		{
			if (this.m_MakeMap.IsRaceStatClosing())
			{
				this.m_nearGimmickTrans = null;
				return false;
			}
			if (!(this.m_enableHitFence || this.m_enableHitGate))
			{
				return false;
			}
			Transform transform = this.m_Object.transform;
			if (this.m_roadIndexMem < 0)
			{
				this.getNearGimmick();
				this.m_beforePosition = transform.position;
				return false;
			}
			this.getNearGimmick();
			if (this.m_beforePosition.magnitude < 0.01f)
			{
				this.m_beforePosition = transform.position;
				return false;
			}
			for (int i = 0; i < this.GIMMICK_TRANS_LENGTH; i++)
			{
				for (int j = 0; j < this.GIMMICK_MAX_IN_ROAD; j++)
				{
					if (this.checkThroughGimmick(this.m_nearGimmickTrans[i, j], transform))
					{
						return true;
					}
				}
			}
			this.m_beforePosition = transform.position;
			return false;
		}

		/// <summary>
		/// rhs is this frame's flat movement. A negative dot of gimmick-minus-current with it means
		/// the gimmick now lies behind. A non-negative dot of gimmick-minus-previous means it lay
		/// ahead. Example: moving z 0→2 past z 1 gives -2 and 2, so it counts as crossed if the
		/// gimmick is within half the box width sideways.
		/// </summary>
		private bool checkThroughGimmick(Transform gimmickTrans, Transform objTrans)
		{
			if (gimmickTrans == null)
			{
				return false;
			}
			Vector2 rhs = new Vector2(objTrans.position.x - this.m_beforePosition.x, objTrans.position.z - this.m_beforePosition.z);
			Vector2 lhs = new Vector2(gimmickTrans.position.x - objTrans.position.x, gimmickTrans.position.z - objTrans.position.z);
			if (Vector2.Dot(lhs, rhs) < 0f)
			{
				Vector2 lhs2 = new Vector2(gimmickTrans.position.x - this.m_beforePosition.x, gimmickTrans.position.z - this.m_beforePosition.z);
				if (Vector2.Dot(lhs2, rhs) < 0f)
				{
					return false;
				}
				BoxCollider componentInChildren = gimmickTrans.GetComponentInChildren<BoxCollider>();
				if (componentInChildren == null)
				{
					return false;
				}
				Vector3 vector = objTrans.InverseTransformPoint(componentInChildren.transform.position);
				if (Mathf.Abs(vector.x) < componentInChildren.size.x * 0.5f)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Keeps a window of three road rows around the player's map index and refreshes it only
		/// when that index changes. The first call at index 4 loads road 4 into the last row,
		/// shifts it to row 1 and loads road 5. Later calls shift down and append the next road,
		/// wrapping by map count.
		/// </summary>
		private void getNearGimmick()
		{
			int playerMapIdx = this.m_MakeMap.PlayerMapIdx;
			if (this.m_roadIndexMem == playerMapIdx)
			{
				return;
			}
			if (this.m_nearGimmickTrans == null)
			{
				this.m_nearGimmickTrans = new Transform[this.GIMMICK_TRANS_LENGTH, this.GIMMICK_MAX_IN_ROAD];
				this.getGimmickTrans(this.GIMMICK_TRANS_LENGTH - 1, this.m_MakeMap.GetMaps()[playerMapIdx]);
			}
			for (int i = 0; i < this.GIMMICK_TRANS_LENGTH - 1; i++)
			{
				for (int j = 0; j < this.GIMMICK_MAX_IN_ROAD; j++)
				{
					this.m_nearGimmickTrans[i, j] = this.m_nearGimmickTrans[i + 1, j];
				}
			}
			this.m_roadIndexMem = playerMapIdx;
			this.getGimmickTrans(this.GIMMICK_TRANS_LENGTH - 1, this.m_MakeMap.GetMaps()[(playerMapIdx + 1) % this.m_MakeMap.GetMapNum()]);
		}

		/// <summary>
		/// Fills one row with children whose names start with fence. Their two digits at positions
		/// 5–6 must parse as an integer. Numbers 5 and 6 are skipped, jump-type collisions are
		/// skipped when fence hits are off, and slide-type ones when gate hits are off. Unused
		/// slots are nulled, so stale entries from a shifted row never linger.
		/// </summary>
		private void getGimmickTrans(int arrayNum, GameObject road)
		{
			if (road == null)
			{
				return;
			}
			string text = "fence";
			int gimmickCount = 0;
			foreach (Transform transform in road.transform)
			{
				if (transform.name.Length >= text.Length && transform.name.Substring(0, text.Length) == text)
				{
					int fenceNo = int.Parse(transform.name.Substring(5, 2));
					if (fenceNo != 5 && fenceNo != 6)
					{
						cChaseCollision cChaseCollision = transform.GetComponentInChildren<cChaseCollision>();
						if (cChaseCollision != null)
						{
							if (!this.m_enableHitFence && cChaseCollision.m_Type == cChaseCollision.eType.TYPE_JUMP)
							{
								continue;
							}
							if (!this.m_enableHitGate && cChaseCollision.m_Type == cChaseCollision.eType.TYPE_SLIDE)
							{
								continue;
							}
						}
						this.m_nearGimmickTrans[arrayNum, gimmickCount] = transform;
						gimmickCount++;
					}
				}
			}
			for (int j = gimmickCount; j < this.GIMMICK_MAX_IN_ROAD; j++)
			{
				this.m_nearGimmickTrans[arrayNum, j] = null;
			}
		}

		/// <summary>
		/// Ids recorded by the factories and PreloadEnemy. Shared by all instances and emptied by
		/// unloadAll.
		/// </summary>
		private static List<int> m_EnemyIdx = new List<int>();

		private static List<int> m_BossIdx = new List<int>();

		/// <summary>
		/// Seconds of race time after which UpdateAge may remove the enemy once it is off screen.
		/// </summary>
		public float ENEMY_LIFE_TIME = 50f;

		public float m_LimitBreakDistance = 150f;

		/// <summary>
		/// Distance by which SetHitEffect pushes the hit point toward the player.
		/// </summary>
		protected float m_BodyRadius = 0.5f;

		protected bool m_IsVisible = true;

		private float m_Collision2DRadius = 1f;

		private float m_Collision2DHeight = 1f;

		public Vector3 m_LockOnOffset = Vector3.zero;

		protected ArrayList m_Shaders = new ArrayList();

		/// <summary>
		/// -1 until assigned. CreateBoss sets 0, and DropItem passes it to the rare-drop draw and
		/// take records.
		/// </summary>
		private int m_DataIndex = -1;

		private int m_GroupIndex = -1;

		private Vector3 m_beforePosition = Vector3.zero;

		private int m_roadIndexMem = -1;

		/// <summary>
		/// Road rows kept by getNearGimmick and gimmicks stored per row.
		/// </summary>
		private int GIMMICK_TRANS_LENGTH = 3;

		private int GIMMICK_MAX_IN_ROAD = 5;

		private Transform[,] m_nearGimmickTrans;

		/// <summary>
		/// Extra height added to materia hit effects when no emitter is given.
		/// </summary>
		protected float m_MateriaHitOffsetY;

		protected bool m_enableHitFence = true;

		protected bool m_enableHitGate = true;

		public int Sno = -1;

		/// <summary>
		/// Recent thunder sub indices, with -1 for an empty slot. Filled by AddThundaDamage and
		/// checked by CheckDamageNG.
		/// </summary>
		public int[] m_ThundaId = new int[]
		{
			-1,
			-1,
			-1,
			-1
		};

		private static int SnoGen = 0;

		private static bool m_Loaded = false;

		private static GameObject m_LifeStreamOrg = null;

		private static GameObject m_RareDrop2D_00Org = null;

		private static GameObject m_RareDrop2D_01Org = null;

		/// <summary>
		/// Public and static, so every enemy shares the counter that makes collision names unique.
		/// </summary>
		public static int m_SerialID = 0;

		/// <summary>
		/// Seconds between repeat hits in the hold phase, and the duration of the slide phase.
		/// </summary>
		public float WALL_ATTACK_INTERVAL = 0.2f;

		public float WALL_ATTACK_TIME = 0.2f;

		/// <summary>
		/// Added to the player's wall-attack radius to set the hold distance beside the player.
		/// </summary>
		public float m_WallAttackRadius = 0.2f;

		public float m_WallAttackLimit = 5f;

		private static GameObject[][] m_WallAttack_Org = null;

		private static GameObject m_BodyHit_Org = null;

		private static GameObject m_SoftBodyHit_Org = null;

		private static GameObject m_WallHit_Org = null;

		public bool m_Unconscious;

		/// <summary>
		/// Set externally to start a wall attack. m_WallAttackHit enables the repeat hits in the
		/// hold phase.
		/// </summary>
		public bool m_WallAttacked;

		public bool m_WallAttackHit;

		public float m_WallAttackCount;

		public float m_WallAttackInterval;

		private float m_WallAttackOfsX1;

		private float m_WallAttackOfsX2;

		private float m_WallAttackOfsZ;

		private float m_WallAttackTime;

		private float m_WallAttackTimeMax;

		private bool m_WallAttackBoss;

		/// <summary>
		/// Marks a rare-pop enemy: SetEntrySub gives it a rare mark, and DropItem does not record
		/// its takes.
		/// </summary>
		public bool m_RarePop;

		private AudioSource m_WallAttackAS;

		private bool m_ForceEnd;

		public cRareDropParam m_RareDropParam = new cRareDropParam();

		/// <summary>
		/// Two-element arrays indexed by drop index. DropStream reads the first array.
		/// </summary>
		private cRareDropPanel[] m_RareDropPanel1 = new cRareDropPanel[2];

		private cRareDropPanel[] m_RareDropPanel2 = new cRareDropPanel[2];

		public bool m_FreezeCancel;

		/// <summary>
		/// Seconds left on the thunder freeze, counted down in UpdateEnemy.
		/// </summary>
		public float m_FreezeCount;

		public bool m_SuctionCancel;

		public float m_SuctionCount;

		private bool m_QuakeCancel;

		private bool m_QuakeIgnoreCollision2D;

		private cChaseAttackInfo.eEffectType m_DamageType;

		private int m_IllSize;

        public eCauseOfDeath m_CauseOfDeath;
        public float m_Course;

        public bool m_Invincible;
        public long m_Defense;
        /// <summary>
        /// Null until SetupAttribute. GetDamage, GetEffectType and CheckIll read it.
        /// </summary>
        public cDefenceParam m_DefenceParam;

        /// <summary>
        /// The last raw damage passed to ExecDamage. AddWallAttackEffect checks it for boss limit
        /// streams.
        /// </summary>
        public long LastDamageValue { get; set; }

        public float avs;
        public long avt;
        public GameObject avu;
        public int avv;
	}
}
