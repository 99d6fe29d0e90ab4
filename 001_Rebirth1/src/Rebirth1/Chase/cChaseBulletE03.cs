/*
 * Defines short-lived enemy projectiles and effects for the chase mode, each a cChaseEnemy
 * subclass that clones a cached prefab and removes the clone after a timer. Each class keeps its
 * prefabs in static fields. preload fills them once (the constructor calls it) and unload clears
 * them, so all instances of a class share the same prefabs until unload runs. EntryDirect clones
 * the prefab under a parent, stores the position in m_X, m_Y and m_Z, and sets APPEAR. Each
 * UpdateEnemy call then moves APPEAR to ACCEL1, loads the lifetime into avs and destroys the clone
 * once avs drops below zero.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	/// <summary>
	/// Clones the ne005_003 destruct prefab with an ENEMY_030_ATTACK1 attack info, scales it by
	/// BULLET_SCALE and removes it LIFE_SPAN seconds after its first update.
	/// </summary>
	public class cChaseBulletE0303 : cChaseEnemy
	{
		/// <summary>
		/// Seconds counted down in avs after the first update; at about 60 frames per second (dt ≈
		/// 0.0167) 4.0 lasts roughly 240 frames.
		/// </summary>
		private const float LIFE_SPAN = 4.0f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_003/";
		
		/// <summary>
		/// Static, so it is shared by every instance; it is null until preload runs and again after
		/// unload, and EntryDirect returns null while it is null.
		/// </summary>
		private static GameObject m_Eff_02Org;

		/// <summary>
		/// Set to true even when the load returns null, so preload does not try again until unload
		/// clears it.
		/// </summary>
		private static bool m_Loaded = false;
		
		/// <summary>
		/// Copied into cChaseAttackInfo.m_SpeedDeceleration at entry; changing it later does not
		/// affect clones already made.
		/// </summary>
		public float SPEED_DECELERATION = 10;
		/// <summary>
		/// Uniform scale for the control object: 1 keeps the prefab size and 2 doubles it on every
		/// axis.
		/// </summary>
		public float BULLET_SCALE = 1;

		public cChaseBulletE0303(GameObject obj)
		 : base(obj)
		{
			// Every construction calls preload, but the m_Loaded guard means only the first one
			// after start or after unload reaches the resource loader.
			preload();
		}
		
		public static void preload()
		{
			if (m_Loaded == false)
			{
				// The result is cast with as, so a missing asset or an asset of another type both
				// leave the field null.
				m_Eff_02Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_003_Destruct_02.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		/// <summary>
		/// Clearing m_Loaded lets the next preload or constructor load again; clones already in the
		/// scene are not destroyed here.
		/// </summary>
		public static void unload()
		{
			m_Eff_02Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0303()
		{
		}
		
		/// <summary>
		/// Returns the new clone, or null when the prefab is absent; x, y and z are only stored in
		/// m_X, m_Y and m_Z here.
		/// </summary>
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_02Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_02Org, m_Eff_02Org.transform.position, m_Eff_02Org.transform.rotation) as GameObject;
			// 攻撃情報
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			// m_Kind is what a collision check such as HitSignal in cChaseBulletE0314 reads from
			// the other object's attack info.
			ai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_030_ATTACK1;
			ai.m_SpeedDeceleration = SPEED_DECELERATION;

			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			// GetObjControl must run before the next line, which dereferences m_ObjControl.
			GetObjControl();
			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

            // ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		/// <summary>
		/// px and pz are not used; only the timer drives this bullet, and a state of NONE matches
		/// no case, so calls after removal do nothing.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_SPAN;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						// Example: avs 0.01 minus dt 0.0167 gives -0.0067, which triggers removal;
						// avs is clamped to 0 so the avs > 0 guard stops any further countdown.
						if (avs < 0)
			            {
			            	avs = 0;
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
	/// Timed ne005_005 destruct effect with no attack info, turned to the world rotation in
	/// m_Angle; Kill cuts its remaining time short.
	/// </summary>
	public class cChaseBulletE0311 : cChaseEnemy
	{
		private const float LIFE_SPAN = 4.0f;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_005/";

		private static GameObject m_Eff_00Org;
		
		private static bool m_Loaded = false;
		
		/// <summary>
		/// Must be set before EntryDirect, where it is applied once as Euler angles in degrees; for
		/// example, (0, 90, 0) turns the clone a quarter turn about the vertical axis.
		/// </summary>
		public Vector3 m_Angle;

		public cChaseBulletE0311(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		/// <summary>
		/// Leaves 0.01 seconds, so the next ACCEL1 update with a dt over 0.01 pushes avs below zero
		/// and removes the clone through the normal path. Does nothing once avs is 0, and before
		/// the first update the APPEAR case overwrites whatever is set here.
		/// </summary>
		public void Kill()
		{
			if (avs > 0)
			{
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_005_Destruct_00.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0311()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_00Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			
			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
			
			// eulerAngles is world-space and is set after parenting, so the parent's rotation does
			// not add to m_Angle.
			m_Object.transform.eulerAngles = m_Angle;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_SPAN;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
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
	/// Same timed effect as cChaseBulletE0311, but using the Destruct_01 prefab and no rotation
	/// override.
	/// </summary>
	public class cChaseBulletE0312 : cChaseEnemy
	{
		private const float LIFE_SPAN = 4.0f;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_005/";
		
		private static GameObject m_Eff_01Org;
		
		private static bool m_Loaded = false;
		

		public cChaseBulletE0312(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public void Kill()
		{
			if (avs > 0)
			{
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_01Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_005_Destruct_01.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_01Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0312()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_01Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation) as GameObject;
			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			
			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_SPAN;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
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
	/// Same as cChaseBulletE0303, but with the ne005_005 Destruct_02 prefab and the
	/// ENEMY_031_ATTACK1 kind.
	/// </summary>
	public class cChaseBulletE0313 : cChaseEnemy
	{
		private const float LIFE_SPAN = 4.0f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_005/";
		
		private static GameObject m_Eff_02Org;

		private static bool m_Loaded = false;
		
		public float SPEED_DECELERATION = 10;
		public float BULLET_SCALE = 1;

		public cChaseBulletE0313(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_02Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_005_Destruct_02.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_02Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0313()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_02Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_02Org, m_Eff_02Org.transform.position, m_Eff_02Org.transform.rotation) as GameObject;
			// 攻撃情報
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_031_ATTACK1;
			ai.m_SpeedDeceleration = SPEED_DECELERATION;

			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;
			
			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_SPAN;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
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
	/// Fire wall that slides toward decreasing Z at BULLET_SPEED. Only a fire-type materia attack,
	/// or a collider without attack info, breaks it; it is then replaced by a crash effect that
	/// keeps moving for another LIFE_TIME.
	/// </summary>
	public class cChaseBulletE0314 : cChaseEnemy
	{
		/// <summary>
		/// At BULLET_SPEED 6, 7 seconds moves the wall 42 units along -Z before it expires.
		/// </summary>
		private const float LIFE_TIME = 7.0f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_005/";
		
		private static GameObject m_Eff_00Org;
		private static GameObject m_Eff_01Org;

		private static bool m_Loaded = false;
		
		public float BULLET_SPEED = 6;
		/// <summary>
		/// Name of the child transform that gets cChaseWillRender at entry.
		/// </summary>
		private string WILL_RENDER_TARGET = "col";

		/// <summary>
		/// When the wall breaks, the cChaseAudioClip on this object plays m_SeName; the sound is
		/// skipped if m_SeBody is null or has no such component.
		/// </summary>
		public GameObject m_SeBody;
		public string m_SeName;
		
		public cChaseBulletE0314(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if (m_Loaded == false)
			{
				// Two prefabs: the intact wall, cloned in EntryDirect, and the crash effect,
				// cloned in HitSignal.
				m_Eff_00Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_005_NearFireWall_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_01Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_005_NearFireWallCrash_00.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Eff_01Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0314()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			// Only the wall prefab is checked here; a missing crash prefab is handled in
			// HitSignal.
			if (m_Eff_00Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			// 攻撃情報
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_031_ATTACK1;
			// The deceleration comes from the stage parameter table, and the cast to int drops any
			// fraction, e.g. 12.7 becomes 12.
			ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			
			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// 弾
			Transform[] ts = m_Object.GetComponentsInChildren<Transform>();
			// If several children are named "bomb", the last one visited becomes m_Emitter.
			foreach (Transform t in ts)
			{
				if (t.name == "bomb")
				{
					m_Emitter = t.gameObject;
				}
				else if (t.name == WILL_RENDER_TARGET)
				{
		            //毎フレームチェックしてくるやつ（描画範囲チェック用）
					t.gameObject.AddComponent<cChaseWillRender>();
				}
			}

			// Links the clone back to this instance, so code that holds only the GameObject can
			// reach this enemy object.
			cChaseEnemyInfo einfo = m_Object.AddComponent<cChaseEnemyInfo>();
			einfo.m_Enemy = this;
			// avt gets this value here and is set to 0 in HitSignal when the wall breaks.
			avt = 100000000L;

			m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			// After the wall or crash effect is removed, or when the crash prefab was missing,
			// m_Object stays null and every call returns here.
			if (m_Object == null)
			{
				return;
			}
            // When the race is closing the clone is destroyed and m_Object is nulled, so the next
            // call stops at the check above.
            if (m_MakeMap.IsRaceStatClosing())
            {
            	GameObject.Destroy(m_Object);
            	m_Object = null;
            }

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_TIME;

					break;

				case eAIState.AI_STATE_ACCEL1:

					// m_Z moves before the timer check, so the wall also advances on the frame it
					// expires; at speed 6, a dt of 0.0167 moves it about 0.1 units.
					m_Z -= BULLET_SPEED * dt;
					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
							GameObject.Destroy(m_Object);
			            	m_Object = null;
			            	m_ObjControl = null;
			            	m_State = eAIState.AI_STATE_NONE;
			            }
					}

					break;

				// ACCEL2 is the crash effect from HitSignal: it has the same motion and countdown,
				// starting from a fresh LIFE_TIME and from the m_Z the wall had reached.
				case eAIState.AI_STATE_ACCEL2:

					m_Z -= BULLET_SPEED * dt;
					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
							GameObject.Destroy(m_Object);
			            	m_Object = null;
			            	m_ObjControl = null;
			            	m_State = eAIState.AI_STATE_NONE;
			            }
					}

					break;
			}
		}

		/// <summary>
		/// Only an intact wall in ACCEL1 reacts; a hit during APPEAR, before the first update, or
		/// on the crash effect in ACCEL2 is ignored.
		/// </summary>
		public override void HitSignal(cChaseCollision cc)
		{
			if (m_State == eAIState.AI_STATE_ACCEL1)
			{
				// If GetFromParent finds no attack info, the filters below are skipped and the
				// wall breaks.
				cChaseAttackInfo ai = cChaseAttackInfo.GetFromParent(cc.m_OtherObject);
				if (ai != null)
				{
					// An attack flagged m_NoHit, or of any kind other than MATERIA_ATTACK, leaves
					// the wall intact.
					if (ai.m_NoHit == true)
					{
						return;
					}

					if (ai.m_Kind != cChaseStageParam.eStageParamKind.MATERIA_ATTACK)
					{
						return;
					}
					// 炎のみで攻撃するので、他の攻撃ではパーフェクトバリア
					if (ai.m_MateriaAction != GM.eMateriaAction.FIRE && ai.m_MateriaAction != GM.eMateriaAction.FIRA && ai.m_MateriaAction != GM.eMateriaAction.FIRAGA)
					{
						return;
					}
				}
					
				// The parent is read before the wall is destroyed and m_Object cleared, so the
				// crash effect can go under the same parent.
				Transform parent = m_Object.transform.parent;

				// State and timer are set before the crash prefab check, so if that prefab is
				// missing the wall is still gone and UpdateEnemy returns early from then on.
				m_State = eAIState.AI_STATE_ACCEL2;
				
				avs = LIFE_TIME;

				GameObject.Destroy(m_Object);
				m_Object = null;
				avt = 0;

				if (m_Eff_01Org == null)
				{
					return;
				}

				// The crash clone gets no cChaseAttackInfo, so unlike the wall it carries no
				// attack kind.
				m_Object = GameObject.Instantiate(m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation) as GameObject;

				m_Object.transform.parent = parent;

				GetObjControl();

				if (m_SeBody != null)
				{
					cChaseAudioClip aud = m_SeBody.GetComponent<cChaseAudioClip>();
					if (aud != null)
					{
						aud.PlayAudioTarget(m_SeName, null, false);
					}
				}
			}
		}
	}


	/// <summary>
	/// Same timed, rotatable effect as cChaseBulletE0311, using the ne005_006 Destruct_00 prefab.
	/// </summary>
	public class cChaseBulletE0321 : cChaseEnemy
	{
		private const float LIFE_SPAN = 4.0f;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";

		private static GameObject m_Eff_00Org;
		
		private static bool m_Loaded = false;
		
		public Vector3 m_Angle;

		public cChaseBulletE0321(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public void Kill()
		{
			if (avs > 0)
			{
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_006_Destruct_00.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0321()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_00Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			
			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
			
			m_Object.transform.eulerAngles = m_Angle;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_SPAN;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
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
	/// Same as cChaseBulletE0312, using the ne005_006 Destruct_01 prefab.
	/// </summary>
	public class cChaseBulletE0322 : cChaseEnemy
	{
		private const float LIFE_SPAN = 4.0f;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";
		
		private static GameObject m_Eff_01Org;
		
		private static bool m_Loaded = false;
		

		public cChaseBulletE0322(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public void Kill()
		{
			if (avs > 0)
			{
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_01Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_006_Destruct_01.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_01Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0322()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_01Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation) as GameObject;
			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			
			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					avs = LIFE_SPAN;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
			            {
			            	avs = 0;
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
	/// Spark placed under a host mbChaseEnemy032 found on its parent's parent. It is pinned to its
	/// parent's origin, copies the host's X and Z every frame, and runs SPARK_TIME both on its own
	/// timer and in the cChaseAutoKill on its "bomb" child.
	/// </summary>
	public class cChaseBulletE0323 : cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";
		
		private static GameObject m_Eff_02Org;

		private static bool m_Loaded = false;
		
		public float SPEED_DECELERATION = 10;
		/// <summary>
		/// Used twice: as the avs countdown and as the bomb child's m_KillTime, so both removals
		/// share one duration.
		/// </summary>
		public float SPARK_TIME = 5.0f;
		public float SPARK_SCALE = 1;

		public cChaseBulletE0323(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_02Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_006_Destruct_02.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_02Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0323()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_02Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_02Org, m_Eff_02Org.transform.position, m_Eff_02Org.transform.rotation) as GameObject;
			// 攻撃情報
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK1;
			ai.m_SpeedDeceleration = SPEED_DECELERATION;
			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// Needs GetObjControl above; SPARK_SCALE scales the control object uniformly.
			m_ObjControl.transform.localScale = Vector3.one * SPARK_SCALE;

			Transform[] ts = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform t in ts)
			{
				if (t.name == "bomb")
				{
					// The first "bomb" child must carry cChaseAutoKill, or this dereferences null
					// and throws; the loop stops at that first match.
					t.gameObject.GetComponent<cChaseAutoKill>().m_KillTime = SPARK_TIME;
					break;
				}
			}

			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;

			// Returns early once the spark has destroyed itself (m_Object null).
			if (m_Object == null)
			{
				return;
			}
			// Reset to the parent's origin every frame, so no offset from entry lasts.
			m_Object.transform.localPosition = Vector3.zero;
			// XとZは憑依先に合わせる
			mbChaseEnemy032 pm = m_Object.transform.parent.parent.gameObject.GetComponent<mbChaseEnemy032>();
			m_X = pm.m_X;
			m_Z = pm.m_Z;
				
			Transform[] ts = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform t in ts)
			{
				if (t.name == "bomb")
				{
					// 当たり足元にいないと表示しない
					if (t.localPosition.y < 1)
					{
						// A bomb child below local y 1 is moved to y 1000, and one at or above 1
						// is set back to zero. With no other code moving it, a child starting at 0
						// would switch between 0 and 1000 on alternate frames.
						t.localPosition = new Vector3(0, 1000, 0);
					}
					else
					{
						t.localPosition = Vector3.zero;
					}
				}
			}

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					// Unlike the bullets above, the countdown starts from SPARK_TIME, 5.0 seconds
					// by default.
					avs = SPARK_TIME;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
						{
							avs = 0;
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
	/// Thunder line that links a host mbChaseEnemy032 to another object. It is raised to the host's
	/// Hips height, its ThunderControl children are aimed at child, and it follows the host until
	/// SPARK_TIME runs out or the race closes.
	/// </summary>
	public class cChaseBulletE0324 : cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";
		
		private static GameObject m_Eff_03Org;

		private static bool m_Loaded = false;
		
		public float SPEED_DECELERATION = 10;
		public float SPARK_TIME = 5.0f;
		public float SPARK_SCALE = 1;

		public cChaseBulletE0324(GameObject obj)
		 : base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_03Org = Sys.cResources.Load(EFFPATH + "Eff_ne005_006_ThunderLine_00.prefab", typeof(GameObject)) as GameObject;
	        	m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_03Org = null;
			m_Loaded = false;
		}
		
		~cChaseBulletE0324()
		{
		}
		
		/// <summary>
		/// A separate five-argument overload, not an override of the four-argument EntryDirect, so
		/// callers must use it on this type to pass child.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, GameObject child)
		{
			if (m_Eff_03Org == null)
			{
				return null;
			}

			// 自身生成
			m_Object = GameObject.Instantiate(m_Eff_03Org, m_Eff_03Org.transform.position, m_Eff_03Org.transform.rotation) as GameObject;
			
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK2;
			ai.m_SpeedDeceleration = SPEED_DECELERATION;

			// 親機設定
			m_Object.transform.parent = parent;
			
			// 位置設定
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// Searches the parent's hierarchy, which now includes the new clone, and uses only the
			// first transform named Hips.
			Transform[] ts = parent.GetComponentsInChildren<Transform>();
			foreach (Transform t in ts)
			{
				// 憑依体の位置に合わせる
				if (t.name == "Hips")
				{
					Transform p1 = t;
					while (true)
					{
						// Example: Hips at local y 0.9 under a transform at 0.1 directly below
						// parent gives m_Y = y + 0.9 + 0.1 = y + 1.0; the walk stops at the first
						// ancestor named like the parent, or at the root.
						m_Y += p1.localPosition.y;
						p1 = p1.parent;

						if (p1 == null || p1.name == parent.name)
						{
							break;
						}
					}
					break;
				}
			}

			ts = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform t in ts)
			{
				if (t.name == "ThunderControl")
				{
					// Each "ThunderControl" child must carry mbChaseColliderResize, or this throws. child
					// is the object the line is resized toward.
					t.gameObject.GetComponent<mbChaseColliderResize>().m_Target = child;
				}
			}

			// ステートを出現へ
            m_State = eAIState.AI_STATE_APPEAR;
				
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (m_Object == null)
			{
				return;
			}
            // Unlike cChaseBulletE0314, this returns right after destroying, so the rest of the
            // update never sees a null m_Object.
            if (m_MakeMap.IsRaceStatClosing())
            {
            	GameObject.Destroy(m_Object);
            	m_Object = null;
            	return;
            }

			float dt = Time.deltaTime;

			// Follows the parent every frame; as in cChaseBulletE0323, the parent's parent must
			// carry mbChaseEnemy032, or pm is null and the next line throws.
			m_Object.transform.position = m_Object.transform.parent.position;
			m_Object.transform.localPosition = Vector3.zero;
			// XとZは憑依先に合わせる
			mbChaseEnemy032 pm = m_Object.transform.parent.parent.gameObject.GetComponent<mbChaseEnemy032>();
			m_X = pm.m_X;
			m_Z = pm.m_Z;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:

					m_State = eAIState.AI_STATE_ACCEL1;
					
					// The line reuses SPARK_TIME as its lifetime; at the default 5.0 it is removed
					// after about 5 seconds of updates.
					avs = SPARK_TIME;

					break;

				case eAIState.AI_STATE_ACCEL1:

					if (avs > 0)
					{
						avs -= dt;
						if (avs < 0)
						{
							avs = 0;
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
}
