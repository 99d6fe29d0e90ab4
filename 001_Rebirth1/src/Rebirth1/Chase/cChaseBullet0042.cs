/*
 * Throws a boss projectile in an arc to a target point, then sweeps it toward negative Z until it
 * passes Z_LIMIT. EntryDirect solves a parabola for the height, sets constant X/Z velocities so
 * the throw lands on (tx, tz) after LIFE_SPAN1 seconds, shrinks the object almost to nothing and
 * raises the boss's m_BulletCount. In ACCEL1 UpdateEnemy follows the arc; in ACCEL2 it grows the
 * object, feeds the nearest player distance into the boss's shared m_DistanceMin, may set an ill
 * time on the player from the boss's slip rate and time, and finally destroys the object and
 * lowers the count.
 */
namespace Rebirth1.Chase
{
	public class cChaseBullet0042 : cChaseEnemy
	{
		private const float LARGE_NUM = 10000000.0f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type002/";
		private static UnityEngine.GameObject	m_Eff_00Org		= null;
		private static bool m_Loaded = false;
	
		public bool m_Wait = false;		
		public float m_AddX = 0.0f;
		public float m_AddY = 0.0f;
		public float m_AddZ = 0.0f;
		private bool m_SemiAuto = false;

		public float TOP_Y = 3.0f;
		public float BOTTOM_Y = 0.5f;
		public float LIFE_SPAN1 = 1.5f;
		public float LIFE_SPAN2 = 20.0f;
		public float BULLET_SPEED = 30.0f;
		public float BULLET_SCALE = 1.0f;
		public float SCALE_TIME = 0.5f;
		public cChaseInterpolate.EaseType EASE_TYPE = cChaseInterpolate.EaseType.EaseInOutQuad;
		public float Z_LIMIT = 10.0f;

		/// <summary>
		/// Parabola parameters: height = m_pA * (rate + m_pK)^2 + TOP_Y, with rate running 0..1
		/// over the throw.
		/// </summary>
		private float m_pA = 0.0f;
		private float m_pK = 0.0f;
		private float m_time1;
		
		private cBoss004Behaviour m_Beh = null;

		public cChaseBullet0042(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type002_Makibishi_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0042()
		{
		}
		
		public UnityEngine.GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z, float tx, float tz)
		{
			if(m_Eff_00Org == null) return null;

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
			
			// y軸を求める(tg0 = 1, 頂上 = top, 底 = bottom, t = y, t = 1 - 2x*x, 底 = (top - bottom)y*y + ((bottom - top)x + bottom)y = 0, y <= 0)
			float a = y;
			// Requiring height y at rate 0 and height 0 at rate 1, and substituting m_pA = (y -
			// TOP_Y) / k^2, gives y*k^2 + 2(y - TOP_Y)k + (y - TOP_Y) = 0, which these
			// coefficients encode.
			float b = 2.0f * (y - TOP_Y);
			float c = (y - TOP_Y);
			float D = UnityEngine.Mathf.Sqrt(b*b - 4.0f*a*c);
			float tg1 = (-b+D)/(2.0f*a);
			float tg2 = (-b-D)/(2.0f*a);
			// The root in [-1, 0] is preferred so the peak TOP_Y falls at rate -k inside the
			// throw. Example: y 1, TOP_Y 3: D = sqrt(24), about 4.90, roots about 4.45 and -0.45,
			// so k is about -0.45 and m_pA about -9.9; the arc tops out at 3 near rate 0.45 and is
			// back at 0 at rate 1.
			m_pK = (tg2 <= 0 && tg2 >= -1.0f) ? tg2 : tg1;
			m_pA = (y - TOP_Y) / (m_pK * m_pK);
			
			avs = LIFE_SPAN1;		// Z軸停止
			// Constant velocities chosen so X/Z reach (tx, tz) exactly when LIFE_SPAN1 has
			// elapsed.
			m_AddX = (tx - m_X) / avs;	// x移動
			m_AddZ = (tz - m_Z) / avs;	// z移動

			m_State = eAIState.AI_STATE_ACCEL1;	// 爆発開始
						
			// Starts nearly invisible; ACCEL2 grows it to BULLET_SCALE.
			m_ObjControl.transform.localScale = UnityEngine.Vector3.one * 0.01f;
			
			m_time1 = 0.0f;	// 時間
			
			m_Beh = (cBoss004Behaviour)m_MakeMap.GetBossBehaviour();	// ボスの動作
			// Paired with the decrement when the object passes Z_LIMIT.
			m_Beh.m_BulletCount ++;
			
			return m_Object;
		}
		
		private float GetPosY(float rate)
		{
			// Clamped at BOTTOM_Y, so the object rests at that height instead of following the arc
			// down to 0.
			return UnityEngine.Mathf.Max(m_pA * (rate + m_pK) * (rate + m_pK) + TOP_Y, BOTTOM_Y);
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = UnityEngine.Time.deltaTime;
			float laneSize = m_MakeMap.GetLaneSize();
			// A fixed Z scale is used for the distance measurement in this class.
			float h2DScale = 0.3f;
			
			switch(m_State)
			{
			case eAIState.AI_STATE_ACCEL1:	// 爆発開始
				float time0 = m_time1;
				m_time1 += dt;
				m_X += m_AddX * dt;
				m_Y = GetPosY(m_time1 / LIFE_SPAN1);
				m_Z += m_AddZ * dt;

				// Edge test: fires on the one frame m_time1 crosses LIFE_SPAN1, then resets the
				// timer so ACCEL2 counts from zero.
				if(time0 < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1)
				{
					m_time1 = 0.0f;	// 時間
					m_State = eAIState.AI_STATE_ACCEL2;	// 爆発開始
					m_Beh.PlayAudio(m_Beh.SE_LIGHTNING, null);		// サウンド
					m_Beh.PlayAudio(m_Beh.SE_LIGHTNING_LOOP, null);
				}
				break;

			case eAIState.AI_STATE_ACCEL2:	// 爆発開始
				float time1 = m_time1;
				m_time1 += dt;
				
				// Testing the time from before this frame's step lets the frame that crosses
				// SCALE_TIME still run, with the rate clamped to 1, so the full BULLET_SCALE is
				// reached.
				if(time1 < SCALE_TIME)
				{
					// 拡大
					float rate = UnityEngine.Mathf.Clamp01(m_time1 / SCALE_TIME);
					cChaseInterpolate.Function func = cChaseInterpolate.Ease(EASE_TYPE);
					rate = func(0.0f, 1.0f, rate, 1.0f);
					
					m_ObjControl.transform.localScale = UnityEngine.Vector3.one * BULLET_SCALE * rate;	// サイズ
				}
				
				// 手動による設定
				if(m_SemiAuto == false)
				{
					if(m_MakeMap.PlayerInvincible == false && m_Beh.m_DistanceMin > 0.0f)
					{
						
						float thisX = m_X * laneSize;	// X測定
						float thisY = m_Z * h2DScale;	// Z測定
						float targetX = m_MakeMap.GetPlayerX() * laneSize;
						float targetY = m_MakeMap.GetPlayerY();
						float targetZ = m_MakeMap.GetPlayerZ() * h2DScale;	// Z測定
						
						UnityEngine.Vector3 dist = new UnityEngine.Vector3(targetX - thisX, 0.0f, targetZ - thisY);
						float distance = dist.magnitude;
						
						if(m_Beh.m_DistanceMin > distance) m_Beh.m_DistanceMin = distance;		// 距離
					}
					
					// ジャンプ
					if(m_Beh.m_DistanceMin > 0.0f && m_MakeMap.IsJumping() && m_MakeMap.InputSemiAuto)	// ジャンプ
					{
						// Jumping with semi-auto input takes the dodge: the distance is pushed far
						// out and m_SemiAuto latches so this bullet stops measuring.
						m_Beh.m_DistanceMin = LARGE_NUM;	// 距離
						m_SemiAuto = true;
					}
				}
				
				// ダメージ
				if(m_MakeMap.DamageCameraCount > 0.0f && m_Beh.m_DistanceMin > 0.0f)
				{
					// The ill roll runs before the distance is zeroed below, so it only happens
					// while m_DistanceMin is still positive; comparing against Random.Range(0,
					// 100) makes the rate act as a percent chance.
					float rate = cChaseAttackInfo.GetPlayerIllRate(m_Beh.ATK_B_SLIP_RATE, GameEnum.Element.None);	// 割合計算
					if(UnityEngine.Random.Range(0.0f, 100.0f) < rate)	// ランダム
					{
						cChasePlayer.SetIllTime((int)GameEnum.Element.None, m_Beh.ATK_B_SLIP_TIME);	// 体調不良設定
					}
				}
				
				// ダメージ
				if(m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f) m_Beh.m_DistanceMin = 0.0f;	// 距離(無効化)

				// Moves toward negative Z at BULLET_SPEED units per second; at 30, starting from Z
				// 40, it passes Z_LIMIT 10 after 1 second.
				m_Z -= BULLET_SPEED * dt;
				
				if(m_Z < Z_LIMIT)
				{
					m_Beh.StopAudio(m_Beh.SE_LIGHTNING_LOOP);
					m_Beh.m_BulletCount --;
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
