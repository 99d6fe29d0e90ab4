/*
 * Throws a boss mine in an arc to a target point; when the throw ends it spawns a cChaseBullet0045
 * at its position, then hides and destroys itself. EntryDirect solves the same parabola as the
 * other thrown bullets and sets constant X/Z velocities that reach (tx, tz) after LIFE_SPAN1
 * seconds. UpdateEnemy advances one timer and reacts when it crosses LIFE_SPAN1 (spawn the
 * follow-up bullet and register it with the map through AddBullets) and LIFE_SPAN2 (turn off all
 * renderers), destroying the object once both have passed.
 */
namespace Rebirth1.Chase
{
	public class cChaseBullet0044 : cChaseEnemy
	{
		private const float WALL_LIMIT = 2.7f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type002/";
		private static UnityEngine.GameObject	m_Eff_00Org		= null;
		private static bool m_Loaded = false;
	
		public bool m_Wait = false;		
		public float m_AddX = 0.0f;
		public float m_AddY = 0.0f;
		public float m_AddZ = 0.0f;

		public float TOP_Y = 3.0f;
		public float LIFE_SPAN1 = 1.5f;
		public float LIFE_SPAN2 = 2.0f;
		public float BULLET_SPEED = 30.0f;

		private float m_pA = 0.0f;
		private float m_pK = 0.0f;
		private float m_time1;
		
		public cChaseBullet0044(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type002_Mine_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0044()
		{
		}
		
		public UnityEngine.GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z, float tx, float tz)
		{
			// 登録
			m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as UnityEngine.GameObject;	// オブジェクト
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
			m_Object.transform.parent = parent;
			
			m_X = x;	// 位置
			m_Y = y;	// 位置
			m_Z = z;	// 位置
			GetObjControl();
			
			// y軸を求める(tg0 = 1, 頂上 = top, 底 = bottom, t = y, t = 1 - 2x*x, 底 = (top - bottom)y*y + ((bottom - top)x + bottom)y = 0, y <= 0)
			float a = y;
			float b = 2.0f * (y - TOP_Y);
			float c = (y - TOP_Y);
			float D = UnityEngine.Mathf.Sqrt(b*b - 4.0f*a*c);
			float tg1 = (-b+D)/(2.0f*a);
			float tg2 = (-b-D)/(2.0f*a);
			// The root in [-1, 0] keeps the peak inside the throw; the arc starts at height y and
			// reaches 0 at rate 1.
			m_pK = (tg2 <= 0 && tg2 >= -1.0f) ? tg2 : tg1;
			m_pA = (y - TOP_Y) / (m_pK * m_pK);
			
			avs = LIFE_SPAN1;		// Z軸停止
			m_AddX = (tx - m_X) / avs;	// x移動
			m_AddZ = (tz - m_Z) / avs;	// z移動

			m_State = eAIState.AI_STATE_ACCEL1;	// 爆発開始
						
			m_time1 = 0.0f;	// 時間
			
			return m_Object;
		}
		
		private float GetPosY(float rate)
		{
			// Not clamped, so past rate 1 the height keeps falling along the parabola.
			return m_pA * (rate + m_pK) * (rate + m_pK) + TOP_Y;
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = UnityEngine.Time.deltaTime;
			
			switch(m_State)
			{
			case eAIState.AI_STATE_ACCEL1:	// 爆発開始
				float time0 = m_time1;
				m_time1 += dt;
				m_X += m_AddX * dt;
				m_Y = GetPosY(m_time1 / LIFE_SPAN1);
				m_Z += m_AddZ * dt;

				// LIFE_SPAN1を超えたら
				if(time0 < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1)
				{
					// Runs on the single frame the timer crosses LIFE_SPAN1; the new bullet
					// inherits BULLET_SPEED, starts at this bullet's current position, and is
					// registered only if its EntryDirect returns an object.
					cChaseBullet0045 cbullet = new cChaseBullet0045(m_MakeMap.gameObject);
					if(cbullet != null)
					{
						cbullet.BULLET_SPEED = BULLET_SPEED;
						UnityEngine.GameObject ret = cbullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
						if(ret != null)
						{
							m_MakeMap.AddBullets(cbullet);	// 弾登録
						}
					}
				}
				
				// Edge test on LIFE_SPAN2: the renderers are switched off once, on the frame it is
				// crossed.
				if(time0 < LIFE_SPAN2 && m_time1 >= LIFE_SPAN2)
				{
					// LIFE_SPAN2を超えたら
					UnityEngine.Renderer[] renlist = m_Object.GetComponentsInChildren<UnityEngine.Renderer>();
					foreach(UnityEngine.Renderer ren in renlist)
					{
						ren.enabled = false;	// ゲームオブジェクトの有効化・非有効化
					}
				}
				
				// Removal waits until both spans have passed. With the defaults 1.5 and 2.0, the
				// spawn happens at 1.5 s, and the hide and the destroy fall on the same frame at
				// 2.0 s.
				if(m_time1 >= LIFE_SPAN1 && m_time1 >= LIFE_SPAN2)
				{
					UnityEngine.Object.Destroy(m_Object);	// 自身を削除
					m_Object = null;	// ゼロで初期化
					m_ObjControl = null;	// ゼロで初期化
					m_State = eAIState.AI_STATE_NONE;	// 終了
				}
				break;
			}
		}
	}
}
