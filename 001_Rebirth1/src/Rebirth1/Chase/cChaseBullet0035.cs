/*
 * Runs one boss rush effect for BULLET_WAIT seconds and then destroys it. The prefab is loaded
 * once into shared static fields, and the constructor calls preload before EntryDirect clones it.
 * EntryDirect tags the clone with a BOSS_ATTACK_B cChaseAttackInfo, parents and places it at its
 * prefab scale, and starts the countdown; UpdateEnemy only counts down and cleans up.
 */
namespace Rebirth1.Chase
{
	public class cChaseBullet0035 : cChaseEnemy
	{
		private const float BULLET_WAIT = 3.5f;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type001/";
		private static UnityEngine.GameObject	m_Eff_00Org		= null;
		private static bool m_Loaded = false;

		public bool m_Wait = false;

		private cBoss003Behaviour	m_Beh = null;
	
		public cChaseBullet0035(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type001_Rush_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0035()
		{
		}
		
		public UnityEngine.GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z)
		{
			// 登録
			m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as UnityEngine.GameObject;	// オブジェクト
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			// The stage's deceleration parameter is truncated to int when stored.
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			m_Object.transform.parent = parent;
			
			m_X = x;	// 位置
			m_Y = y;	// 位置
			m_Z = z;	// 位置
			GetObjControl();
			
			m_State = eAIState.AI_STATE_ACCEL1;	// 爆発開始
			avs = BULLET_WAIT;	// 時間

			return m_Object;
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = UnityEngine.Time.deltaTime;
			
			switch(m_State)
			{
			case eAIState.AI_STATE_ACCEL1:	// 爆発開始
				if(avs > 0.0f)
				{
					avs -= dt;
					// The object is destroyed and the state set to NONE on the frame avs goes
					// below zero; with 3.5 s at 60 frames per second that is after roughly 210
					// frames.
					if(avs < 0.0f)
					{
						avs = 0.0f;
						UnityEngine.Object.Destroy(m_Object);	// 自身を削除
						m_Object = null;	// ゼロで初期化
						m_ObjControl = null;	// ゼロで初期化
						m_State = eAIState.AI_STATE_NONE;	// 終了
					}
				}
				break;
			}
		}
	}
}
