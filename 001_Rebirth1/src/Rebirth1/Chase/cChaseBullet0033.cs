/*
 * Spawns and runs one boss explosion effect that lasts BULLET_WAIT seconds. The prefab is loaded
 * once into static fields shared by all instances, and the constructor calls preload so
 * EntryDirect has something to clone. EntryDirect clones it under the given parent, tags it with a
 * BOSS_ATTACK_B cChaseAttackInfo, places and scales it, starts the countdown in avs and plays the
 * boss's bomb sound. Each UpdateEnemy call then counts down, feeds the nearest player distance
 * into the boss behaviour's shared m_DistanceMin, and destroys the object when the time runs out.
 */
namespace Rebirth1.Chase
{
	public class cChaseBullet0033 : cChaseEnemy
	{
		private const float BULLET_WAIT = 3.5f;
	
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type001/";
		private static UnityEngine.GameObject	m_Eff_00Org		= null;
		private static bool m_Loaded = false;
	
		public bool m_Wait = false;
		public float m_AddX = 0.0f;
		public float m_AddY = 0.0f;
		public float m_AddZ = 0.0f;

		/// <summary>
		/// Set in EntryDirect and dereferenced by UpdateEnemy, so EntryDirect has to run before the
		/// first update.
		/// </summary>
		private cBoss003Behaviour	m_Beh = null;

		public cChaseBullet0033(UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		
		/// <summary>
		/// Loads the prefab only on the first call after start or after unload; later calls reuse
		/// the static reference.
		/// </summary>
		public static void preload()
		{
			if(m_Loaded == false)
			{
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss002_Type001_Explosives_Burst_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
				m_Loaded = true;
			}
		}
		
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0033()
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
			
			m_Beh = (cBoss003Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.PlayAudio(m_Beh.SE_BOMB_EXPLO, null);
			
			return m_Object;
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = UnityEngine.Time.deltaTime;
			float laneSize = m_MakeMap.GetLaneSize();
			float h2DScale = m_MakeMap.GetCollision2DScaleY();
			
			switch(m_State)
			{
			case eAIState.AI_STATE_ACCEL1:	// 爆発開始
				if(avs > 0.0f)
				{
					avs -= dt;
					
					if(m_MakeMap.PlayerInvincible == false && m_Beh.m_DistanceMin > 0.0f)
					{
						// Distance is measured on the XZ plane in scaled units, ignoring height.
						// Example: laneSize 2, scale 0.5, bullet at X 1, Z 10 and player at X 0, Z
						// 4 give offsets (-2, -3) and a distance of about 3.61.
						float thisX = m_X * laneSize;	// X測定
						float thisY = m_Z * h2DScale;	// Z測定
						float targetX = m_MakeMap.GetPlayerX() * laneSize;
						float targetY = m_MakeMap.GetPlayerY();
						float targetZ = m_MakeMap.GetPlayerZ() * h2DScale;	// Z測定
						
						UnityEngine.Vector3 dist = new UnityEngine.Vector3(targetX - thisX, 0.0f, targetZ - thisY);
						float distance = dist.magnitude;
						
						// m_DistanceMin only shrinks here, so it holds the closest approach over
						// every bullet that writes it; the guard above stops tracking once it is
						// zero.
						if(m_Beh.m_DistanceMin > distance) m_Beh.m_DistanceMin = distance;		// 距離
					}
					
					// ダメージ
					if(m_MakeMap.DamageCameraCount > 0.0f) m_Beh.m_DistanceMin = 0.0f;	// 距離(無効化)
					
					// Either counter being positive forces the shared distance to zero, which also
					// switches off the tracking above on later frames.
					if(m_MakeMap.BarrierWaitCount > 0.0f) m_Beh.m_DistanceMin = 0.0f;	// 距離(無効化)

					// Cleanup runs on the frame the countdown first goes below zero; after that
					// the state is NONE and the switch does nothing.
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
