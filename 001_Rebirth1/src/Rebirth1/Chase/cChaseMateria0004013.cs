/*
 * Draws one link of a chained lightning strike: a beam stretched from a start point (a previous
 * enemy, or the player when none is given) to a target enemy or boss, which deals damage once and
 * then fades. EntryDirect must run first to store the endpoints and spawn the prefab loaded by
 * preload. UpdateEnemy then steps through APPEAR, ACCEL1, ACCEL2 and NONE each frame. While ACCEL1
 * runs, the beam grows toward the target. When ACCEL1 ends, the attack info found on the spawned
 * object is applied and IsHit turns true, so a caller can poll IsHit before reading TargetPoint.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseMateria0004013 : cChaseEnemy
	{
		const float			APPROACH_TIME = 0.15f;
		const float			REMNANT_TIME = 0.5f;

		/// <summary>
		/// Set true in the same frame the damage step runs; EntryDirect resets it to false.
		/// </summary>
		public bool IsHit
		{
			get; set;
		}
		/// <summary>
		/// Target position from cChaseMateriaMisc.GetPosition. It is refreshed each frame only
		/// while the target's object exists, so after the target vanishes it keeps its last value.
		/// </summary>
		public Vector3 TargetPoint
		{
			get; set;
		}
		public Vector3 TargetPosition
		{
			get; set;
		}

		static bool					m_Loaded = false;
		cChaseAudioClip				m_AudioClip;

		//===============================================================
		static GameObject			m_BulletOrg = null;

		/// <summary>
		/// Loads the shared beam prefab once; later calls are skipped until unload clears the flag.
		/// </summary>
		public static void preload()
		{
			if (!m_Loaded) {
				m_BulletOrg = Rebirth1.Sys.cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Thunder01/Thunder01_01_All.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_BulletOrg = null;
			m_Loaded = false;
		}
	
		cChaseEnemy				m_TargetEnemy;
		cBossBehaviour			m_TargetBoss;
		cChaseEnemy				m_StartEnemy;

		Animation				m_FadeOutAnimation;

		float					m_ScaleRatio;

		public cChaseMateria0004013(GameObject obj) : base(obj)
		{
			preload();
			m_EnemyId = -1;
		}

		~cChaseMateria0004013()
		{
		}

		/// <summary>
		/// Returns null without touching any field when the prefab is not loaded. The start point
		/// comes from start, or from the player raised by 0.5 when start is null.
		/// </summary>
		public GameObject EntryDirect( Transform parent, cChaseEnemy start, cChaseEnemy target, cBossBehaviour boss )
		{
			if (m_BulletOrg == null) {
				return null;
			}

			m_StartEnemy = start;
			m_TargetEnemy = target;
			m_TargetBoss = boss;
			IsHit = false;
			Vector3		pos = getStartPoint ();
			m_X = pos.x;
			m_Y = pos.y;
			m_Z = pos.z;

			m_Object = UnityEngine.Object.Instantiate (m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			m_Object.transform.position = pos;
			GetObjControl ();
		
			m_State = eAIState.AI_STATE_APPEAR;

			GameObject			ctrl = GetControlObject ();
			m_FadeOutAnimation = m_Object.GetComponentInChildren<Animation>();
			return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float				delta_time = Time.deltaTime;
			// Accumulates from the first update, including the APPEAR frame, and sets the beam
			// length below.
			m_ScaleRatio += delta_time;

			if (m_TargetEnemy != null) {
				GameObject obj = m_TargetEnemy.GetObject();
				if (obj != null) {
					TargetPoint = cChaseMateriaMisc.GetPosition(m_TargetEnemy, m_MakeMap, Vector3.one, (m_TargetBoss != null));
					TargetPosition = obj.transform.position;
				}
			}
			if (checkStartAlive () && checkTargetAlive ()) {
				// Grows the beam to full length over APPROACH_TIME. 0.075 s after the first update
				// the ratio is 0.5, so a target 4 units away gives a Z scale of 2; after 0.15 s it
				// stays at 1.
				float			ratio = m_ScaleRatio / APPROACH_TIME;
				if (ratio > 1) {
					ratio = 1.0f;
				}

				GameObject		ctrl = GetControlObject ();
				if( ctrl != null ) {
					Vector3		start_point = getStartWorldPosition ();
					// The root is pinned back to the start each frame so the beam follows a moving
					// start enemy or the player.
					m_Object.transform.position = start_point;
					Vector3		v = TargetPosition - start_point;
					ctrl.transform.localScale = new Vector3( 1.0f, 1.0f, v.magnitude * ratio );
					
					//		ターゲットに向かい合わせる
					Vector3 target_pos = cChaseMateriaMisc.GetWorldPosition(m_TargetEnemy);
					ctrl.transform.LookAt(target_pos);
				}
			}

			switch( m_State ) {
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = APPROACH_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:			//	突入
					if (avs > 0) {
						avs -= delta_time;
					}
					// The hit resolves once APPROACH_TIME has elapsed, or as soon as the target
					// object is gone; in that second case a non-boss target takes no damage,
					// because of the GetObject check below.
					if (avs <= 0 || !checkTargetAlive()) {
						m_State = eAIState.AI_STATE_ACCEL2;
						avs = REMNANT_TIME;

						if (m_FadeOutAnimation != null) {
							m_FadeOutAnimation.Play ();
						}

						//	攻撃力を反映
						cChaseAttackInfo attackinfo = m_Object.GetComponentInChildren<cChaseAttackInfo> ();
						if (attackinfo != null) {
							if (m_TargetBoss != null) {
								// A boss is damaged only while the battle's global enemy HP is
								// positive; other targets also need a live object, positive HP and
								// Disappear unset.
								long hp = Rebirth1.GM.cBattleParam.instance.enemy.hp;
								if (hp > 0) {
									m_TargetBoss.ExecuteDamage(attackinfo, true, 0);
								}
							}
							else if (m_TargetEnemy.GetObject() != null && m_TargetEnemy.CurrentHP > 0 && !m_TargetEnemy.Disappear) {
								m_TargetEnemy.ExecuteDamage (attackinfo, true, true, 0);
							}
						}
						IsHit = true;
					}
					break;
				case eAIState.AI_STATE_ACCEL2:			//	残像徐々に消える
					if (avs > 0) {
						avs -= delta_time;
					}
					// After REMNANT_TIME of fading, the spawned object is destroyed and the state
					// becomes NONE.
					if (avs <= 0) {
						Object.Destroy (m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}

		bool checkTargetAlive()
		{
			if (m_TargetEnemy == null) {
				return false;
			}
			GameObject			target_obj = m_TargetEnemy.GetObject();
			if (target_obj == null) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when no start enemy was given (the player is the start) or when the start enemy
		/// still has its object.
		/// </summary>
		bool checkStartAlive()
		{
			if (m_StartEnemy != null && m_StartEnemy.GetObject () == null) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Start point in the same coordinate form as cChaseMateriaMisc.GetPosition; EntryDirect
		/// uses it for the spawn position.
		/// </summary>
		Vector3 getStartPoint()
		{
			if (m_StartEnemy != null) {
				return cChaseMateriaMisc.GetPosition(m_StartEnemy, m_MakeMap, Vector3.one, false);
			}
			return new Vector3 (m_MakeMap.GetPlayerX (), m_MakeMap.GetPlayerY() + 0.5f, m_MakeMap.GetPlayerZ ());
		}

		/// <summary>
		/// World-space counterpart of getStartPoint, used each frame to place and measure the beam.
		/// </summary>
		Vector3 getStartWorldPosition()
		{
			if (m_StartEnemy != null) {
				return cChaseMateriaMisc.GetWorldPosition(m_StartEnemy);
			}
			Vector3 pos = m_MakeMap.GetPlayer().transform.position;
			pos.y += 0.5f;
			return pos;
		}
	}
}
