/*
 * Builds and drives a heavy chase boss with a foot-spark effect that follows its run animation.
 * Static fields cache the boss prefab and a separate effect prefab, loaded once by preload and
 * dropped by unload; the constructor preloads unconditionally. EntryEnemy clones the boss, hangs a
 * spark clone under the shadow node, sets physics, collision and wall-attack limits, and finds an
 * Animator under m_ObjControl. UpdateEnemy then runs the base update and lock-on, flips the spark
 * emitters when the layer-0 run state starts or ends, and, unless wall attack is active, copies
 * position values from cBossBehaviour.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBoss054 : cChaseEnemy
	{
		private const float	BOSS_MASS			= 10.0f;
		private const float	DISTANCE_OFFSET		= 17.0f;
		private const float	JUMP_WAIT_TIME		= 0.5f;
		
		/// <summary>
		/// Prevents reloading both prefabs per instance; unload clears the flag and both caches
		/// together.
		/// </summary>
		private static bool m_Loaded = false;
		
		private static GameObject	m_Enemy01Org = null;
		private static GameObject	m_Eff_FootSpark_00Org = null;
		
		private cBossBehaviour			m_Behaviour;
		private cBoss054Behaviour		m_Beh;
		
		private GameObject m_FootSparkObj;
		private Animator m_FootSparkAnim;
		/// <summary>
		/// Tracks the emitters' last setting. It begins true, so leaving the run state on the first
		/// frame turns sparks off.
		/// </summary>
		private bool m_FootSparkActive = true;
		
		public cChaseBoss054(GameObject obj)
			: base(obj)
		{
			// Runs even without a map; the map checks in EntryEnemy and UpdateEnemy stop further
			// work.
			preload();
			BossDistanceOffset = DISTANCE_OFFSET;
		}
		
		public static void preload(){
			if(!m_Loaded){
				m_Enemy01Org	= Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss054.prefab") as GameObject;
				// A failed load leaves this null, and the boss then spawns with no spark effect.
				m_Eff_FootSpark_00Org = (Sys.cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_FootSpark_00.prefab", typeof( GameObject )) as GameObject);
				
				m_Loaded = true;
			}
		}
		public static void unload(){
			m_Enemy01Org	= null;
			m_Eff_FootSpark_00Org = null;
			m_Loaded = false;
		}
		
		~cChaseBoss054()
		{
		}
		
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX,bool group, int delay,int target, int slot = 0)
		{
			
			if(m_MakeMap == null){
				return null;
			}
			
			// Bossの防御力ステータスをステージパラメータから取得。
			this.m_Defense	= 	(int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
			
			// m_Defense is already assigned at this point even if the prefab is missing.
			if (m_Enemy01Org == null) 	return null;
			
			this.m_Object = null;
			switch (kind)
			{
			case cChaseItem.eItemKind.BOSS054:
			{
				
				//--- Objectを取得 ---
				m_Kind	= kind;
				this.m_Type = eAIType.AI_NONE;
				
				m_Object = MonoBehaviour.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
				m_Beh = this.m_Object.GetComponentInChildren<cBoss054Behaviour>();
				m_Object.transform.parent = parent;
				
				GetObjControl();
				
				Transform[] trs = m_Object.GetComponentsInChildren<Transform>();
				// Here the collision node is the child named Emitter, and each node named shadow
				// also receives a spark clone.
				foreach (Transform child in trs)
				{
					if (child.name == "signal")
					{
						this.m_Signal = child.gameObject;
					}
					else if (child.name == "shadow")
					{
						SetupShadow(child.gameObject);
						if( m_Eff_FootSpark_00Org != null ){
							// Parenting keeps the clone at the effect prefab's world pose. With
							// several shadow nodes, only the last clone stays referenced and is
							// toggled.
							m_FootSparkObj = GameObject.Instantiate( m_Eff_FootSpark_00Org, m_Eff_FootSpark_00Org.transform.position, m_Eff_FootSpark_00Org.transform.rotation ) as GameObject;
							m_FootSparkObj.transform.parent = child.gameObject.transform;
						}
					}
					else if (child.name == "Emitter")
					{
						this.m_Emitter = child.gameObject;
					}
					
				}
				Rigidbody[] rigs = m_Object.GetComponentsInChildren<Rigidbody>();
				foreach (Rigidbody child in rigs)
				{
					child.interpolation = RigidbodyInterpolation.Interpolate;
					child.collisionDetectionMode = CollisionDetectionMode.Continuous;
				}
				m_MakeMap.SetCollisionLayer (m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				
				m_ObjControl = null;
				GetObjControl();
				m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
				m_Behaviour.m_X		= 2.0f;
				
				// If m_ObjControl holds no Animator, this stays null and the spark toggling never
				// runs.
				m_FootSparkAnim	= m_ObjControl.GetComponentInChildren<Animator>( );
				
				SetupBossCollision(m_Emitter, 1.5f, 2.5f, new Vector3(0.0f, 0.0f, 0.0f), 0);
				// Mass 10.0, with the larger collision sizes above, makes this boss heavier than
				// the 3.0 variants.
				this.m_Rigidbody2D.mass = BOSS_MASS;
				
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				
				
				break;
			}
			}
			
			return m_Object;
		}
		
		
		
		private void UpdateA ( float px, float pz )
		{
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			if(m_MakeMap == null){
				return;
			}
			
			base.UpdateEnemy(px, pz);
			UpdateLockOn();
			// Uses -100.0 where the lighter bosses pass 15.0.
			UpdateLockOnBoss(-100.0f);
			
			if ( m_FootSparkAnim != null && m_FootSparkObj != null ){
				
				AnimatorStateInfo state = m_FootSparkAnim.GetCurrentAnimatorStateInfo( 0 );
				// The run state name comes from the boss component, so the prefab decides when
				// sparks show.
				if ( state.IsName( m_Beh.BASE_RUN ) ) {
					// 炎エフェクトあり
					if ( ! m_FootSparkActive ) {
						Eff_BOXAreaRandomInstance_Repeat01[] es = m_FootSparkObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>( );
						foreach ( var e in es ) {
							e.Active = true;
						}
						m_FootSparkActive = true;
					}
				} else {
					// 炎エフェクトなし
					
					if ( m_FootSparkActive ) {
						Eff_BOXAreaRandomInstance_Repeat01[] es = m_FootSparkObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>( );
						foreach ( var e in es ) {
							e.Active = false;
						}
						m_FootSparkActive = false;
					}
				}
			}
			
			
			
			// Sparks and lock-on above still update during wall attack; only the position copy is
			// skipped.
			if ( m_Type == eAIType.AI_WALL_ATTACK ) return;	// 自分が壁張り付き状態なら上書きしない
			m_X = m_Behaviour.m_X;
			m_Y = m_Behaviour.m_Y;
			m_Z = m_Behaviour.m_Z;
		}

	}
}
