/*
 * Implements the three stages of the drain attack. cChaseMateria0007012 is the hit effect placed
 * on the struck enemy or boss. After a short delay it deals damage once and launches a
 * cChaseMateria0007010, whose attack info holds a heal amount derived from that damage. That
 * projectile follows an arc from the victim back to the player over LIFE_TIME, then heals the
 * player and spawns a cChaseMateria0007011 pickup effect. Each class caches its prefabs in static
 * fields through preload, clears them in unload, and advances through m_State in UpdateEnemy until
 * it destroys its object and reaches AI_STATE_NONE.
 */
using UnityEngine;
using System;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Chase;

namespace Rebirth1.Chase
{
	/// <summary>
	/// Projectile that carries drained health to the player. EntryDirect sets the spline start at
	/// the victim and the control point between the victim and the launch point. UpdateEnemy then
	/// moves the projectile along the spline toward the player's current position.
	/// </summary>
	public class cChaseMateria0007010 : cChaseEnemy
	{
		private enum eACID : int
		{
			SE_FIRE = 0,
			SE_FIRE_LOOP = 1,
		}

		private const float LIFE_TIME = 0.75f;
		private const float HORMING_RATE = 1.0f;
		private const float BULLET_SPEED1 = 10.0f;
		private const float ANGLE_RANGE = 60.0f;
		private const float WALL_LIMIT = 2.7f;
		private const float BULLET_CYCLE = 1.0f;
		private const float BULLET_SCALE_WAIT = 1.0f;
		private const float EARTH_Y = 0.5f;
		/// <summary>
		/// Per-axis weights applied before a direction is normalised, so lateral, vertical and
		/// depth distances count differently. The constructor replaces X with the lane size. When
		/// moving along a direction, BULLET_SPEED1 is divided by the same weights.
		/// </summary>
		private float BULLET_SCALE_X = 2.6f;
		private float BULLET_SCALE_Y = 1.0f;
		private float BULLET_SCALE_Z = 0.3f;

		private eMateriaBranch m_MateriaBranch;
		/// <summary>
		/// Prefab cache shared by every instance and indexed by the branch value. It is created
		/// with 9 slots, so the branch's integer value must be below 9.
		/// </summary>
		private static GameObject[] s_BulletOrgs = null;
		private float m_BulletSpeed;
		private float m_AddX, m_AddY, m_AddZ;
		
		private bool m_TargetIsBoss;
		private cChaseEnemy m_Target;
		private float m_TargetX, m_TargetY, m_TargetZ, m_TargetYOfs;
		private cChaseAudioClip m_AudioClip;
		
		private Vector3 m_SplinePivot, m_SplineStart, m_SplineEnd;
		/// <summary>
		/// True steers along the spline toward the player in ACCEL1. False homes on m_Target
		/// instead.
		/// </summary>
		private bool m_AimPlayer = true;
		
		public cChaseMateria0007010(GameObject obj, eMateriaBranch branch) : base(obj)
		{
			//オブジェクトの起動
			m_MateriaBranch = branch;
			preload(branch);
			
			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z = 0.3f;
		}

		/// <summary>
		/// Loads each branch's prefab once. The six Base and All 01–03 branches use Drain_01, and
		/// any other branch, such as Burst01, uses Drain_02.
		/// </summary>
		public static void preload(eMateriaBranch branch)
		{
			string path = null;
			if (s_BulletOrgs == null) s_BulletOrgs = new GameObject[9];
			if (s_BulletOrgs[(int)branch] == null)
			{
				switch(branch)
				{
				case eMateriaBranch.Base01:
				case eMateriaBranch.All01:
				case eMateriaBranch.Base02:
				case eMateriaBranch.All02:
				case eMateriaBranch.Base03:
				case eMateriaBranch.All03:
					path = "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Drain/Drain_01.prefab";
					break;
				default:
					path = "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Drain/Drain_02.prefab";
					break;
				}
				s_BulletOrgs[(int)branch] = Sys.cResources.Load(path, typeof(GameObject)) as GameObject;
			}
		}

		public static void unload()
		{
			if (s_BulletOrgs != null){
				for(int i = 0; i < s_BulletOrgs.Length; i++)
				{
					s_BulletOrgs[i] = null;
				}
			}
			s_BulletOrgs = null;
		}

		~cChaseMateria0007010()
		{
		}
		
		/// <summary>
		/// Copies the boss emitter position into the target coordinates. With no target or no
		/// emitter, the previous target coordinates are kept.
		/// </summary>
		private void UpdateBossPos()
		{
			if (m_Target != null){
				GameObject emitter = m_Target.GetEmitter();
				if (emitter != null){
					Vector3 pos = m_Target.GetEmitterPos(emitter, true);
					m_TargetX = pos.x;
					m_TargetY = pos.y;
					m_TargetZ = pos.z;
				}
			}
		}
		
		/// <summary>
		/// A target of -2 means no target, -1 means the boss, and any other value is an index into
		/// ChaseEnemies, which must be in range because m_Z is read at once. Returns null if
		/// nothing has been preloaded.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, int target)
		{
			//バレットを再生
			if (s_BulletOrgs == null) return null;
			
			// With no target, the spline starts 40 units ahead of the launch point.
			if (target == -2){
				m_AddX = 0;
				m_AddY = 0;
				m_AddZ = -1.0f;
				m_Target = null;
			}
			else if (target == -1){
				// If there is no boss, m_Target stays null and the no-target start point below is
				// used.
				m_Target = m_MakeMap.GetBoss();
				if (m_Target != null){
					m_TargetIsBoss = true;
					m_TargetZ = m_MakeMap.GetBossZ() + m_Target.m_Z;
				}
			}
			else{
				m_Target = m_MakeMap.ChaseEnemies[target] as cChaseEnemy;
				m_TargetIsBoss = false;
				m_TargetZ = m_Target.m_Z;
			}

			if (m_Target != null)
			{
				GameObject emitter = m_Target.GetEmitter();
				if (emitter != null && m_TargetIsBoss){
					UpdateBossPos();
				}
				else if (emitter != null){
					//emitterがnullでない場合はタンゲティング箇所はemitter
					m_TargetYOfs = emitter.transform.position.y - m_Target.GetControlObject().transform.position.y;
					m_TargetX = m_Target.m_X;
					m_TargetY = m_Target.m_Y + m_TargetYOfs;
				}
				else{
					// Without an emitter, the aim height is the vertical centre of the target's
					// bounds, kept as an offset from the control object. Example: bounds y from 0
					// to 2 with the object at 0.2 gives an offset of 0.8.
					Vector3 bmin = Vector3.zero;
					Vector3 bmax = Vector3.zero;
					float ty = m_Target.GetControlObject().transform.position.y;
					
					m_Target.GetBounds(ref bmin, ref bmax);
					m_TargetX = m_Target.m_X;
					m_TargetYOfs = (bmin.y + bmax.y) * 0.5f - ty;
					m_TargetY = m_Target.m_Y + m_TargetYOfs;
				}
				
				// Initial direction in weighted space. Example: with lane size 2 and the target 1
				// unit right and 10 ahead, this gives (2, 0, 3), normalised to about (0.55, 0,
				// 0.83).
				Vector3 ad = new Vector3((m_TargetX-x)*BULLET_SCALE_X, (m_TargetY-y)*BULLET_SCALE_Y, (m_TargetZ-z)*BULLET_SCALE_Z);
				ad.Normalize();
				m_AddX = ad.x;
				m_AddY = ad.y;
				m_AddZ = ad.z;
			}
			else{
				m_TargetX = x; m_TargetY = y; m_TargetZ = z + 40.0f;
			}
			m_X = m_TargetX;
			m_Y = m_TargetY;
			m_Z = m_TargetZ;
			m_SplineStart = new Vector3(m_X, m_Y, m_Z);
			m_SplineEnd = new Vector3(x, y, z);
			// The control point is the midpoint, shifted sideways by a random amount between -2
			// and 2 and raised 5 units, which bends the path into an arc.
			m_SplinePivot = (m_SplineEnd+m_SplineStart)/2;
			m_SplinePivot.x += UnityEngine.Random.value * 4.0f-2.0f;
			m_SplinePivot.y += 5.0f;

			GameObject prefab = s_BulletOrgs[(int)m_MateriaBranch];
			m_Object = GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
			
			SetCollisionSingleHit(true);
			GetObjControl();
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

		/// <summary>
		/// Spline progress is 1 - avs/LIFE_TIME. Example: with 0.25 of the 0.75 seconds left, the
		/// bullet is two thirds of the way along. The heal fires only once avs reaches zero while
		/// the object still exists.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			bool isHomingArea = false;
			switch(m_State)
			{
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				break;
			case eAIState.AI_STATE_ACCEL1:
				// The end point is re-read from the player every frame, so the arc bends toward
				// wherever the player has moved. The direction fields are updated, but in this
				// branch the position comes only from the spline.
				if (m_AimPlayer){
					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetY = m_MakeMap.GetPlayerY();
					m_TargetZ = m_MakeMap.GetPlayerZ();
					m_SplineEnd = new Vector3(m_TargetX, m_TargetY, m_TargetZ);
					Vector3 pos = cAssist.CalcSpline2(m_SplineStart, m_SplinePivot, m_SplineEnd, 1.0f-avs/LIFE_TIME);
					m_X = pos.x;
					m_Y = pos.y;
					m_Z = pos.z;
					Vector3 ad = new Vector3((m_TargetX-m_X)*BULLET_SCALE_X, (m_TargetY-m_Y)*BULLET_SCALE_Y, (m_TargetZ-m_Z)*BULLET_SCALE_Z);
					ad.Normalize();
					m_AddX = ad.x;
					m_AddY = ad.y;
					m_AddZ = ad.z;
				}
				else if (!m_TargetIsBoss && m_Target != null && !m_MakeMap.CheckEnemy(m_Target)){
					m_Target = null;
				}
				
				if (m_Target == null){
					m_SplineEnd = new Vector3(m_TargetX, m_TargetY, m_TargetZ);
					Vector3 pos = cAssist.CalcSpline2(m_SplineStart, m_SplinePivot, m_SplineEnd, 1.0f-avs/LIFE_TIME);
					m_X = pos.x;
					m_Y = pos.y;
					m_Z = pos.z;
				}
				else if (!m_AimPlayer){
					// When homing, the heading turns toward the target by at most HORMING_RATE
					// radians per second. The bullet then advances BULLET_SPEED1 per second
					// divided by each axis weight, which undoes the weighting in the direction.
					Vector3 ad = new Vector3(m_AddX, m_AddY, m_AddZ);
					
					if (m_TargetIsBoss)
					{
						GameObject emitter = m_Target.GetEmitter();
						if (emitter != null){
							UpdateBossPos();
						}
						else{
							m_TargetX = m_Target.m_X; m_TargetY = m_Target.m_Y + m_TargetYOfs; m_TargetZ = m_MakeMap.GetBossZ() + m_Target.m_Z;
						}
					}
					else{
						m_TargetX = m_Target.m_X; m_TargetY = m_Target.m_Y + m_TargetYOfs; m_TargetZ = m_Target.m_Z;
					}
					Vector3 ad2 = new Vector3((m_TargetX-m_X)*BULLET_SCALE_X, (m_TargetY-m_Y)*BULLET_SCALE_Y, (m_TargetZ-m_Z)*BULLET_SCALE_Z);
					ad2.Normalize();
					ad = Vector3.RotateTowards(ad, ad2, HORMING_RATE * deltaTime, 0.0f);
					ad.Normalize();
						
					m_AddX = ad.x;
					m_AddY = ad.y;
					m_AddZ = ad.z;
					m_X += m_AddX * (BULLET_SPEED1/BULLET_SCALE_X) * deltaTime;
					m_Y += m_AddY * (BULLET_SPEED1/BULLET_SCALE_Y) * deltaTime;
					m_Z += m_AddZ * (BULLET_SPEED1/BULLET_SCALE_Z) * deltaTime;
				}

				
				if (avs > 0.0f) avs -= deltaTime;
				if (avs <= 0.0f){
					avs = 0.0f;
					if(m_Object != null)
					{
						if (m_AimPlayer){
							// This attack info is added by cChaseMateria0007012 after EntryDirect,
							// and its m_Attack holds the heal amount computed from the damage
							// dealt.
							cChaseAttackInfo ai = m_Object.GetComponent<cChaseAttackInfo>();
							if (ai != null){
								m_MakeMap.ChasePlayer.HealHP(ai.m_Attack);
							
								// エフェクト出力
								cChaseMateria0007011 mtr = new cChaseMateria0007011(m_MakeMap.gameObject, 1);
								// Drain selects level 1, the Drain_01_get effect. Any other
								// materia ID selects level 2.
								mtr.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z, (ai.m_ID==eMateria.Drain)?1:2);
								m_MakeMap.AddBullets(mtr);
							}
						}
						GameObject.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Pickup effect shown where the drain projectile reaches the player. It plays its hit sound on
	/// the first update and destroys itself after LIFE_TIME seconds.
	/// </summary>
	public class cChaseMateria0007011 : cChaseEnemy
	{
		private const float LIFE_TIME = 10.0f;
		private const float WALL_LIMIT = 2.7f;
		private static GameObject m_Bullet01Org = null;
		private static GameObject m_Bullet02Org = null;
		private static bool m_Loaded = false;
		private float m_AttributeEffect = 1;
		/// <summary>
		/// Passes m_AttributeEffect to the mbChaseLoadAudio hit sound. Does nothing if the object
		/// or the component is missing.
		/// </summary>
		private void PlayAttributeEffect()
		{
			if (m_Object == null){ return; }
			mbChaseLoadAudio mb_load = m_Object.GetComponent<mbChaseLoadAudio>();
			if (mb_load != null){
				mb_load.PlayHit(m_AttributeEffect);
			}
		}

		public cChaseMateria0007011(GameObject obj, float AttributeEffect) : base(obj)
		{
			preload();
			m_AttributeEffect = AttributeEffect;
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
				m_Bullet01Org = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Drain/Drain_01_get.prefab", typeof(GameObject)) as GameObject;
				m_Bullet02Org = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Drain/Drain_02_get.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Bullet01Org = null;
			m_Bullet02Org = null;
			m_Loaded = false;
		}

		~cChaseMateria0007011()
		{}

		/// <summary>
		/// A level of 1 or lower selects the first prefab, and anything higher selects the second.
		/// The object spawns at the parent's transform, so x, y and z only set the stored
		/// coordinates.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, int level)
		{
			//バレットを再生
			m_X = x;
			m_Y = y;
			m_Z = z;
			if (level <= 1) {
				m_Object = GameObject.Instantiate(m_Bullet01Org, parent.position, parent.rotation) as GameObject;
			} else {
				m_Object = GameObject.Instantiate(m_Bullet02Org, parent.position, parent.rotation) as GameObject;
			}
			m_Object.transform.parent = parent;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;

			switch(m_State)
			{
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				PlayAttributeEffect();	// 属性SE更新(Updataに移行)
				break;
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f) avs -= deltaTime;
				if (avs <= 0.0f)
				{
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Hit effect placed on the drain target. It waits DAMAGE_TIME, deals damage once, launches the
	/// returning projectile, then stays for LIFE_TIME before removing itself.
	/// </summary>
	public class cChaseMateria0007012 : cChaseEnemy
	{
		private const float LIFE_TIME = 5;
		private const float DAMAGE_TIME = 0.66f;
		private const float WALL_LIMIT = 2.7f;
		private static GameObject m_Bullet01Org = null;
		private static GameObject m_Bullet02Org = null;
		private static bool m_Loaded = false;
		private eMateriaBranch m_Branch;
		private cChaseEnemy m_TargetEnemy = null;
		private cBossBehaviour m_TargetBoss = null;
		/// <summary>
		/// Copy of the caster's attack info, attached to this effect's object. It is the damage
		/// source and the template for the heal projectile's info.
		/// </summary>
		private cChaseAttackInfo m_Cai = null;
		private float m_AttributeEffect = 1;
		private void PlayAttributeEffect()
		{
			if (m_Object == null){ return; }
			mbChaseLoadAudio mb_load = m_Object.GetComponent<mbChaseLoadAudio>();
			if (mb_load != null){
				mb_load.PlayHit(m_AttributeEffect);
			}
		}

		public cChaseMateria0007012(GameObject obj, float AttributeEffect, eMateriaBranch branch) : base(obj)
		{
			m_Branch = branch;
			preload();
			m_AttributeEffect = AttributeEffect;
		}
	
		public static void preload()
		{
			if (!m_Loaded)
			{
				m_Bullet01Org = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Drain/Drain_01_hit.prefab", typeof(GameObject)) as GameObject;
				m_Bullet02Org = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Drain/Drain_02_hit.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Bullet01Org = null;
			m_Bullet02Org = null;
			m_Loaded = false;
		}

		~cChaseMateria0007012()
		{}

		/// <summary>
		/// Logs an error and returns null if target, cai or mm is null. A null boss means a normal
		/// enemy. The prefab depends on the materia ID, not on the branch.
		/// </summary>
		public GameObject EntryDirect(cMakeMap mm, cChaseEnemy target, cBossBehaviour boss ,cChaseAttackInfo cai)
		{
			//バレットを再生
			if (target == null || cai == null || mm == null)
			{
				Logger.error("Drain Error.");
				return null;
			}
			m_MakeMap = mm;
			Vector3 bulletScale = new Vector3(m_MakeMap.GetLaneSize(), 1.0f, 0.3f);
			Vector3 pos = cChaseMateriaMisc.GetPosition(target, m_MakeMap, bulletScale, boss!=null);
			Transform trans = mm.gameObject.transform;
			if (cai.m_ID == eMateria.Drain)
			{
				m_Object = GameObject.Instantiate(m_Bullet01Org, pos, trans.rotation) as GameObject;
			}
			else
			{
				m_Object = GameObject.Instantiate(m_Bullet02Org, pos, trans.rotation) as GameObject;
			}
			m_TargetEnemy      = target;
			m_TargetBoss       = boss;
			m_Cai              = m_Object.AddComponent<cChaseAttackInfo>();
			m_Cai.Import(cai);

			m_X = pos.x;
			// Half a unit is added here and again in the per-frame update, so the effect sits
			// above the computed position.
			m_Y = pos.y + 0.5f;
			m_Z = pos.z;
			m_Object.transform.parent = trans;
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			
			switch(m_State)
			{
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI01_STATE_ACCEL1;
				avs = DAMAGE_TIME;
				break;
			case eAIState.AI01_STATE_ACCEL1:				// ダメージを与えるコルーチン
				avs -= deltaTime;	// ダメージが与えられるまで
				if (avs <= 0)
				{
					m_State = eAIState.AI_STATE_ACCEL2;
					avs = LIFE_TIME;	/// エフェクトが消えるまで
					PlayAttributeEffect();	// 属性SE更新(Updataに移行)

					bool flag = false;						// 生きているかどうか判定するフラグ
					long damage = 0;						// どのくらいダメージを与えたか保存

					// ダメージを与える
					if (m_TargetBoss != null){
						long hp = GM.cBattleParam.instance.enemy.hp;
						if (hp > 0){
							// ダメージを与える(コールバック関数呼び出し)
							m_TargetBoss.ExecuteDamage(m_Cai, true, 0);
							damage = m_TargetEnemy.LastDamageValue;
							flag = true;
						}
					}else{
						// A normal enemy is hit only if its object exists, its HP is above zero
						// and it is not disappearing. Otherwise nothing is dealt and no projectile
						// is launched.
						if (m_TargetEnemy.GetObject() != null && 0 < m_TargetEnemy.CurrentHP && !m_TargetEnemy.Disappear)
						{
							// ダメージを与える(コールバック関数呼び出し)
							m_TargetEnemy.ExecuteDamage(m_Cai, true, true, 0);
							damage = m_TargetEnemy.LastDamageValue;
							flag = true;
						}
					}
				
					// 生きていたら弾を生成する
					if (flag){
						cChaseMateria0007010 materia0007010 = new cChaseMateria0007010(m_MakeMap.gameObject, m_Branch);
						// -1 makes the projectile target the boss. For a normal enemy, its current
						// index in ChaseEnemies is passed.
						int targetIdx = -1;
						if (m_TargetBoss == null){
							ArrayList enemies = m_MakeMap.ChaseEnemies;
							targetIdx = enemies.IndexOf(m_TargetEnemy);
						}
						if (materia0007010 != null)
						{
							GameObject obj = materia0007010.EntryDirect(m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), 1.0f, m_MakeMap.GetPlayerZ(), targetIdx);
							if (obj == null){
								materia0007010 = null;
							}
							else{
								// Added after EntryDirect because it goes on the projectile's
								// newly created object, which the projectile reads when it reaches
								// the player.
								cChaseAttackInfo newCai = obj.AddComponent<cChaseAttackInfo>();
								newCai.Import(m_Cai);
								newCai.m_MateriaAction = eMateriaAction.DRAIN_HEAL;

								// ドレインマテリアが出す弾の回復力を算出(デフォルト値100%)
								float heal_ratio = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.DRAIN_HEAL_RATIO);

								// Negative ratios become 0, and 0 is treated as 1. Example: damage
								// 250 with ratio 0.4 heals 100, and with ratio 0 it heals 250. The
								// cast to long truncates, so 99.9 becomes 99.
								if (heal_ratio < 0){
									heal_ratio = 0;
								}else if(0 == heal_ratio){
									heal_ratio = 1;
								}
								newCai.m_Attack = (long)(damage * heal_ratio);

								m_MakeMap.AddBullets(materia0007010);
							}
						}
					}
				}
				
				// 追跡対象の位置を更新する
				GameObject emitter = m_TargetEnemy.GetEmitter();
				// This runs on every ACCEL1 frame, including the one that deals damage. The effect
				// therefore follows its target only during the damage delay, and ACCEL2 no longer
				// moves it.
				if (emitter != null)
				{
					Vector3 pos2 = m_TargetEnemy.GetEmitterPos(emitter, m_TargetBoss != null);
					m_X = pos2.x;
					m_Y = pos2.y;
					m_Z = pos2.z;
				}
				else{
					Vector3 bulletScale = new Vector3(m_MakeMap.GetLaneSize(), 1.0f, 0.3f);
					Vector3 pos2 = cChaseMateriaMisc.GetPosition(m_TargetEnemy, m_MakeMap, bulletScale, m_TargetBoss != null);
					m_X = pos2.x;
					m_Y = pos2.y + 0.5f;
					m_Z = pos2.z;
				}
				break;
			case eAIState.AI_STATE_ACCEL2: 					// エフェクトが消えるまでのコルーチン
				if (avs > 0.0f) avs -= deltaTime;
				if (avs <= 0.0f)
				{
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
