/*
 * Moves a ground fire effect straight toward negative z at 90 units per second and destroys it
 * once z falls below WALL_LIMIT_Z. EntryDirect clones the shared prefab, tags it with the NB
 * attack kind and its deceleration value, and may attach boss sounds to it. UpdateEnemy sets the
 * velocity on the first frame and moves the object on later frames.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	public class cChaseBullet0204 : cChaseEnemy
	{
		const float BULLET_SPEED = -90.0f;
		const float WALL_LIMIT=5.7f;

		const float WALL_LIMIT_Z=-7.0f;

		static GameObject m_Eff_00Org = null;
		static bool m_Loaded = false;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type004/";

		public cChaseBullet0204( GameObject obj):base(obj){
			preload ();
		}

		public static void preload(){
			if (m_Loaded) return;
			m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss005_Type004_GroundFire_00.prefab", typeof(UnityEngine.GameObject)) as GameObject;
			m_Loaded = true;
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0204()
		{
		}
		public bool m_Wait = false;

		public float m_AddX = 0;
		public float m_AddY = 0;
		public float m_AddZ = 0;
		public float m_Angle = 0;
		private Transform m_BulletTrans = null;

		public GameObject EntryDirect( Transform parent , float x , float y , float z ,float angle= 0 )
		{
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;
			cChaseAttackInfo CAI = m_Object.AddComponent<cChaseAttackInfo>();
			CAI.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
			CAI.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
			m_Object.transform.parent = parent;
			GameObject bossObj = m_MakeMap.GetBossObj();
			if ( bossObj != null ){
				cBoss020Behaviour bossBeh = bossObj.GetComponentInChildren<cBoss020Behaviour>();
				// Both sounds are attached to this effect, and only when a cBoss020Behaviour is
				// found under the boss object and x lies strictly between 0 and 1.
				if ( bossBeh != null && x > 0 && x < 1 ){
					bossBeh.PlayAudio( bossBeh.SE_NAPALM_HIT , m_Object );
					bossBeh.PlayAudio( bossBeh.SE_FIREWALL_LOOP , m_Object );

				}
			}
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Angle = (angle+180)*Mathf.Deg2Rad;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			switch ( m_State ){
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				m_AddX = 0;
				// Only z changes during flight; x and y keep their spawn values.
				m_AddZ = BULLET_SPEED;
				break;

			case eAIState.AI_STATE_ACCEL1:
				m_Z += m_AddZ*dt;
				// Example: a fire spawned at z 20 passes −7 after 0.3 s.
				if ( m_Z < WALL_LIMIT_Z ){
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
