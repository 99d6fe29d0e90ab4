/*
 * Fires a fire bullet that homes on an enemy or boss, or flies straight ahead when it has no
 * target. EntryDirect picks the target and an aim point, sets the first direction and spawns the
 * prefab for the branch. UpdateEnemy then turns the stored direction toward the target each frame
 * and snaps onto the target once it is within one frame's travel. It applies damage on the
 * following frame and then destroys the object. Distances and turning use a weighted space where X
 * is scaled by the map's lane size and Z by 0.3, and movement divides speed by the same weights.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseMateria0005010 : cChaseEnemy
	{
		const float			LIFE_TIME = 3.0f;

		const float			HORMING_RATE = 1.0f;

		const float			BULLET_SPEED1 = 30.0f;
		const float			ANGLE_RANGE = 60.0f;
		const float			WALL_LIMIT = 2.7f;
		const float			WALL_LIMIT_Y = 1.5f;

		const float			BULLET_CYCLE = 1.0f;
		const float			BULLET_SCALE_WAIT = 1.0f;
		const float			EARTH_Y = 0.5f;

		eMateriaBranch			m_MateriaBranch;

		/// <summary>
		/// Axis weights of the steering space; the constructor replaces X with the lane size.
		/// </summary>
		float					BULLET_SCALE_X = 2.6f;
		float					BULLET_SCALE_Y = 1.0f;
		float					BULLET_SCALE_Z = 0.3f;

		float					m_BulletSpeed;
		
		float					m_AddX;
		float					m_AddY;
		float					m_AddZ;

		bool					m_TargetIsBoss;
		float					m_DistanceMin = 100000;
		cChaseEnemy				m_Target;
		float					m_TargetX;
		float					m_TargetY;
		float					m_TargetZ;

		/// <summary>
		/// Height of the aim point above the target's control object. It is fixed in EntryDirect
		/// and added to the moving m_Y whenever the target is tracked without an emitter position.
		/// </summary>
		float					m_TargetYOfs;

		cBossBehaviour			m_TargetBeh;
		
		/// <summary>
		/// Set when the bullet has snapped onto the target; the next ACCEL1 update applies damage.
		/// </summary>
		bool					m_TargetHit;


		//	初期化
		static GameObject[]		s_BulletOrgs = null;
		
		/// <summary>
		/// Nine paths, one per branch index.
		/// </summary>
		static string[] s_Paths = new string[] {
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_02.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01_ALL_bullet.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_02.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01_ALL_bullet.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_02.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Fire01/Fire01_01_ALL_bullet.prefab",
		};

		public static void preload(eMateriaBranch branch)
		{
			cChaseMateriaMisc.loadPrefab (ref s_BulletOrgs, s_Paths, (int)branch);
		}
		
		public static void unload()
		{
			cChaseMateriaMisc.unloadPrefab (ref s_BulletOrgs);
		}
		
		//------------------ コンストラクタ＆デストラクタ
		public cChaseMateria0005010( GameObject obj, eMateriaBranch branch ) : base(obj)
		{
			m_MateriaBranch = branch;
			preload(m_MateriaBranch);
			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z = 0.3f;
		}
		
		//デストラクタ
		~cChaseMateria0005010()
		{
		}
		
		/// <summary>
		/// Moves the aim point to the target's emitter position; leaves it unchanged when there is
		/// no target or no emitter.
		/// </summary>
		void UpdateBossPos()
		{
			if ( m_Target == null )
			{
				return;
			}

			GameObject		emitter = m_Target.GetEmitter();
			if( emitter != null )
			{
				Vector3		boss_pos = m_Target.GetEmitterPos(emitter,true);
				m_TargetX = boss_pos.x;
				m_TargetY = boss_pos.y;
				m_TargetZ = boss_pos.z;
			}
		}

		//	発射処理
		public GameObject EntryDirect( Transform parent, float x, float y, float z, int target, int slot )
		{
			// target -2 means no target, and the direction is straight along +Z. -1 means the boss
			// in ChaseBosses[slot], whose Z is offset by GetBossZ. Any other value indexes
			// ChaseEnemies.
			if( target == -2 )
			{
				m_AddX = 0;
				m_AddY = 0;
				m_AddZ = 1;
				m_Target = null;
			}
			else if( target == -1 )
			{
				m_Target = m_MakeMap.ChaseBosses[slot];
				m_TargetBeh = m_Target.GetControlObject().GetComponent<cBossBehaviour>();
				m_TargetIsBoss = true;

				m_TargetZ = m_MakeMap.GetBossZ() + m_Target.m_Z;
			}
			else
			{
				m_Target = m_MakeMap.ChaseEnemies[target] as cChaseEnemy;
				m_TargetIsBoss = false;
				
				m_TargetZ = m_Target.m_Z;
			}
			
			if( m_Target != null )
			{
				GameObject			emitter = m_Target.GetEmitter();
				if( emitter != null && m_TargetIsBoss )
				{
					UpdateBossPos();
				}
				else if( emitter != null )
				{
					// Aims at the emitter height, kept as an offset from the control object so
					// later frames can add it to the moving m_Y.
					m_TargetYOfs = emitter.transform.position.y - m_Target.GetControlObject().transform.position.y;

					m_TargetX = m_Target.m_X;
					m_TargetY = m_Target.m_Y + m_TargetYOfs;
				}
				else
				{
					Vector3		min = Vector3.zero, max = Vector3.zero;
					float		ctrl_y;
					ctrl_y = m_Target.GetControlObject().transform.position.y;
					m_Target.GetBounds( ref min, ref max );
					m_TargetX = m_Target.m_X;
					// Without an emitter, aims at the vertical centre of the target's bounds,
					// again stored as an offset from the control object.
					m_TargetYOfs = (min.y + max.y) * 0.5f - ctrl_y;
					m_TargetY = m_Target.m_Y + m_TargetYOfs;
				}
				
				// The first direction is the normalized weighted difference. With lane size 2.6, a
				// target 1 unit to the side and 3 units ahead gives (2.6, 0, 0.9) before
				// normalizing, so in this space the bullet leaves mostly sideways.
				Vector3				dist = new Vector3( (m_TargetX - x) * BULLET_SCALE_X, (m_TargetY - y) * BULLET_SCALE_Y, (m_TargetZ - z) * BULLET_SCALE_Z );
				dist.Normalize();
				m_AddX = dist.x;
				m_AddY = dist.y;
				m_AddZ = dist.z;
			}
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			// The prefab array is indexed by branch, so preload for this branch must already have
			// filled that slot.
			GameObject g = s_BulletOrgs[(int)m_MateriaBranch];
			
			m_Object = UnityEngine.Object.Instantiate(g, g.transform.position, g.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			SetCollisionSingleHit (true);

			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}
		
		
		//------------------ 敵の毎フレームの処理
		public override void UpdateEnemy( float px, float pz )
		{
			float		delta_time = Time.deltaTime;
			bool		is_hit = false;

			switch( m_State )
			{
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				break;
			case eAIState.AI_STATE_ACCEL1:
				//---------------------------------------------------
				//	当たり判定オフ?
				is_hit = CheckCollisionOff();
				
				// Drops a target the map no longer lists, or a boss whose behaviour is dead; the
				// bullet then keeps flying on its last direction.
				if (!m_TargetIsBoss) {
					if (m_Target != null && !m_MakeMap.CheckEnemy (m_Target)) {
						m_Target = null;
					}
				} else if (m_TargetBeh != null && m_TargetBeh.m_Action == cBossBehaviour.eAction.ACTION_DEAD) {
					m_Target = null;
				}
					
				if (is_hit) {

				} else if (m_Target == null) {
					// Dividing by each weight keeps the step at BULLET_SPEED1 in the weighted
					// space. With weight 0.3, one unit of Z direction moves 100 units per second.
					m_X += m_AddX * (BULLET_SPEED1 / BULLET_SCALE_X) * delta_time;
					m_Y += m_AddY * (BULLET_SPEED1 / BULLET_SCALE_Y) * delta_time;
					m_Z += m_AddZ * (BULLET_SPEED1 / BULLET_SCALE_Z) * delta_time;
				} else if (m_TargetHit) {
					// Damage goes through the target's first child collision on layer 10, pointed
					// back at this bullet's collision object. If that layer-10 collision is
					// missing, the bullet is still removed without damage. If the bullet or the
					// target has no collision object, it returns to straight flight instead.
					cChaseCollision cc = m_Object.GetComponentInChildren<cChaseCollision> ();
					if (cc != null) {

						//	攻撃力を反映
						GameObject enemyobj = m_Target.GetObject ();
						if (enemyobj != null) {
							cChaseCollision[] collisions = m_Target.GetObject ().GetComponentsInChildren<cChaseCollision> ();
							cChaseCollision enemy = null;
							foreach (cChaseCollision col in collisions) {
								if (col.gameObject.layer == 10) {
									col.m_OtherObject = cc.gameObject;
									enemy = col;
									break;
								}
							}
							if (enemy != null) {
								m_Target.ExecuteDamage (enemy);
								m_Target.HitSignal (enemy);
							}
							is_hit = true;
						} else {
							m_TargetHit = false;
							m_Target = null;
						}
					} else {
						m_TargetHit = false;
						m_Target = null;
					}
				} else {
					Vector3 v = new Vector3 (m_AddX, m_AddY, m_AddZ);
					if (m_TargetIsBoss) {
						GameObject emitter = m_Target.GetEmitter ();
						if (emitter != null) {
							UpdateBossPos ();
						} else {
							m_TargetX = m_Target.m_X;
							m_TargetY = m_Target.m_Y + m_TargetYOfs;
							m_TargetZ = m_MakeMap.GetBossZ () + m_Target.m_Z;
						}
					} else {
						m_TargetX = m_Target.m_X;
						m_TargetY = m_Target.m_Y + m_TargetYOfs;
						m_TargetZ = m_Target.m_Z;
					}
					Vector3 targetvec = new Vector3 ((m_TargetX - m_X) * BULLET_SCALE_X, (m_TargetY - m_Y) * BULLET_SCALE_Y, (m_TargetZ - m_Z) * BULLET_SCALE_Z);

					float distance = targetvec.magnitude;
					targetvec.Normalize ();

					// Turn limit in radians per frame is HORMING_RATE times delta time. While more
					// than 0.5 s of life remain, it is multiplied by twice the remaining life and
					// capped at 1. At avs 3 with a 0.016 s frame that gives 0.096 rad, falling to
					// the plain 0.016 rad from avs 0.5 on.
					float rate = HORMING_RATE * delta_time;
					if (avs > 0.5f) {
						rate = Mathf.Clamp01 (rate * (avs) * 2.0f);
					}

					v = Vector3.RotateTowards (v, targetvec, rate, 0.0f);
					v.Normalize ();

					float speed_rate = BULLET_SPEED1 * delta_time;
					// Within one frame's travel in the weighted space, the bullet lands exactly on
					// the aim point instead of overshooting it.
					if (distance < speed_rate) {
						m_AddX = targetvec.x;
						m_AddY = targetvec.y;
						m_AddZ = targetvec.z;
						m_X = m_TargetX;
						m_Y = m_TargetY;
						m_Z = m_TargetZ;
						m_TargetHit = true;
					} else {
						m_AddX = v.x;
						m_AddY = v.y;
						m_AddZ = v.z;
						m_X += m_AddX * (BULLET_SPEED1 / BULLET_SCALE_X) * delta_time;
						m_Y += m_AddY * (BULLET_SPEED1 / BULLET_SCALE_Y) * delta_time;
						m_Z += m_AddZ * (BULLET_SPEED1 / BULLET_SCALE_Z) * delta_time;
					}
				}
				if (avs > 0) {
					avs -= delta_time;
				}
				// Removed when its life runs out, when it is beyond ±WALL_LIMIT in X while below
				// WALL_LIMIT_Y, or on a hit.
				if (avs <= 0 || 
					((m_X > WALL_LIMIT || m_X < -WALL_LIMIT) && m_Y < WALL_LIMIT_Y) || is_hit) {
					avs = 0;
					Object.Destroy (m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}

		}
	}
}
