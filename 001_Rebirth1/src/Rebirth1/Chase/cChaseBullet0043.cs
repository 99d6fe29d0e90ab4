/*
 * Places one boss smoke effect with a BOSS_ATTACK_B cChaseAttackInfo at a given position and
 * scale. The prefab is loaded once into shared static fields, and the constructor calls preload
 * before EntryDirect clones it. EntryDirect starts the BULLET_WAIT countdown in avs, and
 * UpdateEnemy counts it down while it is positive and changes nothing else.
 */
namespace Rebirth1.Chase
{
	public class cChaseBullet0043 : cChaseEnemy
	{
		private const float BULLET_WAIT = 3.5f;
		
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type002/";
		private static UnityEngine.GameObject	m_Eff_00Org		= null;
		private static bool m_Loaded = false;
	
		public bool m_Wait = false;
		public float m_AddX = 0.0f;
		public float m_AddY = 0.0f;
		public float m_AddZ = 0.0f;

		public cChaseBullet0043(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		
		/// <summary>
		/// Only the first call after start or after unload loads the prefab; later calls reuse the
		/// static reference.
		/// </summary>
		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type002_Rush_smoke_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0043()
		{
		}
		
		public UnityEngine.GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z, float scale)
		{
			// 登録
			m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as UnityEngine.GameObject;	// オブジェクト
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			m_Object.transform.parent = parent;
			
			m_X = x;	// 位置
			m_Y = y;	// 位置
			m_Z = z;	// 位置
			GetObjControl();
			m_ObjControl.transform.localScale = UnityEngine.Vector3.one * scale;
			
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
				// Once avs is zero or below, this case does nothing further; the last step is not
				// clamped, so avs may end slightly negative.
				if(avs > 0.0f)
				{
					avs -= dt;
				}
				break;
			}
		}
	}
}
