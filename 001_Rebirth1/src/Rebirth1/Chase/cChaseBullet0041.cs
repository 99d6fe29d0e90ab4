/*
 * Drives a boss weapon that flies out to where the player stood at launch and loops back to its
 * start along a smooth closed curve. EntryDirect builds five control points, smooths them with
 * cChaseInterpolate.NewCatmullRom into smoothTipList, sets the flight time in avs and starts the
 * boss's spin loop sound. Each UpdateEnemy call counts avs down, mirrors it into the boss's
 * m_WaitCount, samples the curve through GetPos and converts the point back to lane units. It also
 * feeds the nearest player distance into the shared m_DistanceMin unless the player slides, and
 * stops the sound and destroys the object when time is up.
 */
using System.Collections.Generic;

namespace Rebirth1.Chase
{
	public class cChaseBullet0041 : cChaseEnemy
	{
		/// <summary>
		/// Put into the shared m_DistanceMin when the player dodges by sliding, far above any
		/// measured distance.
		/// </summary>
		private const float LARGE_NUM = 10000000.0f;
		
		public const float ORBIT_WAIT = 5.0f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type002/";
		private static UnityEngine.GameObject	m_Eff_00Org		= null;
		private static bool m_Loaded = false;
	
		public bool m_Wait = false;
		/// <summary>
		/// Latched true once the slide dodge is taken; from then on this bullet stops measuring
		/// distance and stops checking for the dodge.
		/// </summary>
		private bool m_SemiAuto = false;
		private float m_WaitMax = 0.0f;

		private cBoss004Behaviour m_Beh = null;

		public float BULLET_SPEED = 3.0f;
		public float ORBITAL_RATE = 0.7f;
		public float ORBITAL_ASPECT = 0.2f;
		public int SUVDIVISIONS = 40;
		public cChaseInterpolate.EaseType EASE_TYPE = cChaseInterpolate.EaseType.EaseInOutQuad;

		private List<UnityEngine.Vector3> smoothTipList;
		private float m_Distance = 1.0f;
		
		public cChaseBullet0041(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		
		/// <summary>
		/// Also preloads cChaseBulletH001, and unload releases it, so both are loaded and released
		/// together.
		/// </summary>
		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type002_Gun_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;

				cChaseBulletH001.preload();
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			
			cChaseBulletH001.unload();

			m_Loaded = false;
		}

		~cChaseBullet0041()
		{
		}
		
		public UnityEngine.GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z)
		{
			// Returns null without creating anything when the prefab is not loaded, for example
			// after unload.
			if(m_Eff_00Org == null) return null;

			// 登録
			m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as UnityEngine.GameObject;	// オブジェクト
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
			m_Object.transform.parent = parent;
			
			StopSuicide();		// 自殺防止
			
			m_X = x;	// 位置
			m_Y = y;	// 位置
			m_Z = z;	// 位置

			float laneSize = m_MakeMap.GetLaneSize();
			float h2DScale = m_MakeMap.GetCollision2DScaleY();
			
			UnityEngine.Vector3[] path = new UnityEngine.Vector3[5];
			UnityEngine.Vector3 s0 = new UnityEngine.Vector3(x * laneSize,        y, z * h2DScale);				// スタート

			float targetX = m_MakeMap.GetPlayerX();
			float targetZ = m_MakeMap.GetPlayerZ();
			UnityEngine.Vector3 s1 = new UnityEngine.Vector3(targetX * laneSize,  y, targetZ * h2DScale);			// ターゲット

			UnityEngine.Vector3 s01 = s1 - s0;
			// If start and target coincide, the direction falls back to (0, 0, -1) with unit
			// length, avoiding a division by zero.
			m_Distance = s01.magnitude;
			if(m_Distance <= 0.00001f)
			{
				s01 = new UnityEngine.Vector3(0.0f, 0.0f, -1.0f);
				m_Distance = 1.0f;
			}
			else
			{
				s01 /= m_Distance;
			}
			
			UnityEngine.Vector3 s2 = UnityEngine.Vector3.Lerp(s0, s1, ORBITAL_RATE);			// 補間
			// (-z, 0, x) turns the unit direction 90 degrees in the XZ plane, giving the sideways
			// axis of the loop.
			UnityEngine.Vector3 xv = new UnityEngine.Vector3(-s01.z, 0.0f, s01.x);				// 垂直方向（X軸, Z軸を入れ替え）

			// 水平位置
			xv *= m_Distance * ORBITAL_ASPECT * 0.5f;

			// Example: start (0,0,0), target (0,0,10): distance 10, s2 = (0,0,7), xv = (-1,0,0)
			// since 10 * 0.2 * 0.5 = 1, so the path is (0,0,0), (-1,0,7), (0,0,10), (1,0,7),
			// (0,0,0): out on one side, back on the other, ending where it began.
			path[0] = s0;
			path[1] = s2 + xv;
			path[2] = s1;
			path[3] = s2 - xv;
			path[4] = s0;
			
			System.Collections.Generic.IEnumerable<UnityEngine.Vector3> points = cChaseInterpolate.NewCatmullRom(path, SUVDIVISIONS, false);
			smoothTipList = new System.Collections.Generic.List<UnityEngine.Vector3>(points);
			
			// With the defaults the whole loop takes 5 / 3, about 1.67 seconds; raising
			// BULLET_SPEED shortens it.
			avs = ORBIT_WAIT / BULLET_SPEED;		// 軌道時間[秒]
			m_WaitMax = avs;		// 最大値
			
			m_Beh = (cBoss004Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.PlayAudio(m_Beh.SE_WEAPON_SPIN_LOOP, null);
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_ACCEL1;	// 爆発開始
			
			return m_Object;
		}
		
		/// <summary>
		/// Maps progress 0..1 to a point on smoothTipList: clamps the ends, applies the easing
		/// curve, then interpolates between the two neighbouring samples. Example: 11 samples and
		/// an eased rate of 0.35 give pos 3.5, so the result lies halfway between samples 3 and 4.
		/// </summary>
		private UnityEngine.Vector3 GetPos(float rate)
		{
            // 変換前に、範囲チェック
			if (1.0f <= rate)
			{
				return smoothTipList[smoothTipList.Count-1];
			}
                    
			if (rate <= 0.0f)
            {
				return smoothTipList[0];
            }

			cChaseInterpolate.Function func = cChaseInterpolate.Ease(EASE_TYPE);
			rate = func(0.0f, 1f, rate, 1.0f);
			
			float pos = (smoothTipList.Count - 1) * rate;
			int numPoint = (int)pos;
			// Guards an eased rate of 1, where numPoint + 1 would index past the end of the list.
			if(numPoint >= smoothTipList.Count - 1)
			{
				return smoothTipList[smoothTipList.Count-1];
			}
			float rateBt = pos - numPoint;
			
			return UnityEngine.Vector3.Lerp(smoothTipList[numPoint], smoothTipList[numPoint+1], rateBt);
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = UnityEngine.Time.deltaTime;
			float laneSize = m_MakeMap.GetLaneSize();
			float h2DScale = m_MakeMap.GetCollision2DScaleY();
			UnityEngine.Vector3 pos;
			
			switch(m_State)
			{
			// EntryDirect sets ACCEL1 itself; this case only moves APPEAR on to ACCEL1 without
			// starting any timer.
			case eAIState.AI_STATE_APPEAR:	// 出撃
				m_State = eAIState.AI_STATE_ACCEL1;	// 爆発開始
				break;

			case eAIState.AI_STATE_ACCEL1:	// 爆発開始
				if(avs > 0.0f)
				{
					avs -= dt;
					m_Beh.m_WaitCount = avs;
				}
				
				// Progress is elapsed over total time, e.g. avs 0.5 of 1.67 gives about 0.70;
				// dividing by laneSize and the collision scale undoes the scaling applied when the
				// path was built.
				pos = GetPos((m_WaitMax - avs) / m_WaitMax);
				m_X = pos.x / laneSize;
				m_Y = pos.y;
				m_Z = pos.z / h2DScale;
				
				if(m_SemiAuto == false)
				{
					// No distance is measured while the player slides, so a slide leaves
					// m_DistanceMin unchanged here.
					if(m_MakeMap.PlayerInvincible == false && m_Beh.m_DistanceMin > 0.0f && !m_MakeMap.IsSliding())	// スライディングしていなければ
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
					
					// スライディング
					if(m_Beh.m_DistanceMin > 0.0f && m_MakeMap.IsSliding() && m_MakeMap.InputSemiAuto)	// スライディング
					{
						m_Beh.m_DistanceMin = LARGE_NUM;	// 距離
						m_SemiAuto = true;
					}
				}
				
				// ダメージ
				if(m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f) m_Beh.m_DistanceMin = 0.0f;	// 距離(無効化)

				// Cleanup uses <= here, so it also runs when avs lands exactly on zero.
				if(avs <= 0.0f)
				{
					m_Beh.StopAudio(m_Beh.SE_WEAPON_SPIN_LOOP);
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
