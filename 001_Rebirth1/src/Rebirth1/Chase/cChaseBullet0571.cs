// ChaseEnemyBullet
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//	------------------------------------------
	//	ボス 015 Type1 爆弾
	//	------------------------------------------
	public class cChaseBullet0571 : cChaseEnemy {
		private const float WALL_LIMIT = 2.7f;

		private static GameObject m_Eff_00Org = null;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/";
		
		private static bool m_Loaded = false;
		
		/// <summary>
		/// Apex height of the arc; the start height y must not exceed it, or the square root in
		/// EntryDirect has a negative argument.
		/// </summary>
		public float TOP_Y = 3.0f;
		public float LIFE_SPAN1 = 1.5f;
		/// <summary>
		/// Total life; the bullet lingers LIFE_SPAN2 − LIFE_SPAN1 = 0.5 s after reaching the
		/// target, still moving, before it is destroyed.
		/// </summary>
		public float LIFE_SPAN2 = 2.0f;
		public float BULLET_SPEED = 30f;

		public bool m_Wait;
		public float m_AddX;
		public float m_AddY;
		public float m_AddZ;
		private float m_pA;
		private float m_pK;
		private float m_time1;
		
		private cBoss057Behaviour m_Beh;

		//	コンストラクタ
		public cChaseBullet0571(GameObject obj) : base(obj)
		{
			preload();	//	NGUIツールから呼ばれるのでここで preload する
		}
		
		public static void preload()
		{
			if (!m_Loaded) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_Boss015_Type001_Explosives_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{	//ロードの順番とLSのカウントに注意
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//	デコンストラクタ
		~cChaseBullet0571()
		{
		}
		
		/// <summary>
		/// Fits a parabola with GetPosY(0) = y and GetPosY(1) = 0 whose apex is TOP_Y, by solving
		/// y·k² + 2(y−TOP_Y)·k + (y−TOP_Y) = 0 for the shift k. y must be nonzero and at most
		/// TOP_Y.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, float tx, float tz)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			
			//	攻撃ステートを持たせておく（属性と攻撃力）
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
			
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl ();
			
			float a = y;
			float b = 2.0f * (y - TOP_Y);
			float c = y - TOP_Y;
			float square = Mathf.Sqrt(b * b - 4.0f * a * c);
			float k1 = (-b + square) / (2.0f * a);
			float k2 = (-b - square) / (2.0f * a);
			// The root in [−1, 0] puts the apex, at rate −k, inside the flight. For y 1 and TOP_Y
			// 3 the roots are 4.449 and −0.449, so k is −0.449, m_pA is about −9.9 and the peak
			// comes at rate 0.449.
			m_pK = ((k2 <= 0f && k2 >= -1f) ? k2 : k1);
			m_pA = (y - TOP_Y) / (m_pK * m_pK);
			avs = LIFE_SPAN1;
			// Constant horizontal velocity that reaches tx, tz exactly when LIFE_SPAN1 has
			// elapsed.
			m_AddX = (tx - m_X) / avs;
			m_AddZ = (tz - m_Z) / avs;
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_time1 = 0f;
				
			m_Beh = (cBoss057Behaviour)m_MakeMap.GetBossBehaviour();

			return m_Object;
		}
		
		/// <summary>
		/// Rate 0 gives the start height and rate 1 gives 0; rates past 1 keep descending below 0.
		/// </summary>
		private float GetPosY(float rate)
		{
			return m_pA * (rate + m_pK) * (rate + m_pK) + TOP_Y;
		}

		/// <summary>
		/// APPEAR only uses up one frame. ACCEL1 then advances X and Z linearly, takes Y from the
		/// parabola by elapsed time, reports the landing point, and destroys the bullet at
		/// LIFE_SPAN2.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;
			
			switch (m_State) {
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					break;
					
				case eAIState.AI_STATE_ACCEL1:
					float oldTime = m_time1;
					m_time1 += dt;
					m_X += m_AddX * dt;
					m_Y = GetPosY(m_time1 / LIFE_SPAN1);
					m_Z += m_AddZ * dt;
					// 山なりの弾に着弾点を知らせる
					if (oldTime < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1) {
						m_Beh.m_BombFlag = true;
						m_Beh.m_BombX = m_X;
						m_Beh.m_BombZ = m_Z;
					}
					
					if (m_time1 >= LIFE_SPAN2) {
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
