/*
 * Shows a warning-area effect for LIFE_SPAN seconds and then removes it. The prefab is loaded once
 * into shared static fields. EntryDirect clones, parents, places and scales it and sets the APPEAR
 * state; unlike the other bullets here it attaches no cChaseAttackInfo. The first UpdateEnemy call
 * moves to ACCEL1 and starts the countdown, and setting m_Fade from outside makes the next update
 * tell the child fade components to stop.
 */
namespace Rebirth1.Chase
{
	public class cChaseBullet0034 : cChaseEnemy
	{
		private const float BULLET_SPEED = 15.0f;


		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type001/";
		private static UnityEngine.GameObject m_Eff_00Org = null;
		private static bool m_Loaded = false;
	
		public bool m_Wait = false;
		public bool m_Fade = false;
		/// <summary>
		/// Read when the first update leaves APPEAR, so a caller can still change it after
		/// EntryDirect and before that update.
		/// </summary>
		public float LIFE_SPAN = 5.0f;

		public cChaseBullet0034(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		
		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type001_WarningArea_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0034()
		{
		}
		
		public UnityEngine.GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z, float scale)
		{
			// 登録
			m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as UnityEngine.GameObject;	// オブジェクト
			m_Object.transform.parent = parent;
			
			m_X = x;	// 位置
			m_Y = y;	// 位置
			m_Z = z;	// 位置
			GetObjControl();
			m_ObjControl.transform.localScale = UnityEngine.Vector3.one * scale;
			
			m_State = eAIState.AI_STATE_APPEAR;	// 出現
			
			return m_Object;
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = UnityEngine.Time.deltaTime;
			
			switch(m_State)
			{
			case eAIState.AI_STATE_APPEAR:	// 出現
				m_State = eAIState.AI_STATE_ACCEL1;	// 危険地帯
				avs = LIFE_SPAN;	// 時間
				break;

			case eAIState.AI_STATE_ACCEL1:	// 危険地帯
				if(avs > 0.0f)
				{
					avs -= dt;
					
					// 危険地帯
					if(m_Fade)
					{
						// m_Fade works as a one-shot request: every Eff_EnemyEffFade under the
						// object gets m_EffStop set, then the flag is cleared so the child search
						// runs once per request.
						Eff_EnemyEffFade[] clist = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
						foreach(Eff_EnemyEffFade eff in clist)
						{
							eff.m_EffStop = true;		// 薄くする
						}
						m_Fade = false;
					}

					// Removal happens on the frame avs first drops below zero, after which the
					// state is NONE.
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
