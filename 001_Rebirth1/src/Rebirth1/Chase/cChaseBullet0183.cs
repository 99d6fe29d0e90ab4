/*
 * Drives a plasma ball that is fired at an angle and drops in a straight line, reaching LAND_Y as
 * it reaches the player's z. It is removed when its time runs out or when it passes LIMIT_Z.
 * EntryDirect instantiates the prefab with attack info, converts the angle to radians, and counts
 * the ball in the boss behaviour's m_BulletNum. UpdateEnemy sets the velocity on its first frame,
 * then moves the ball and tracks its nearest approach to the player in the shared DistanceMin. It
 * also fades the ball's effects for the last second and takes it off the count once, through
 * m_OutSide.
 */
using UnityEngine;
using Rebirth1.Sys;

// ---------------------------------------------------------------
// ボス
// プラズマボール
// ---------------------------------------------------------------
namespace Rebirth1.Chase
{
// ---------------------------------------------------------------
// プラズマボール３
// ---------------------------------------------------------------
public class cChaseBullet0183 : cChaseEnemy
{
	const float LAND_Y = 0.3f;
	const float WALL_Y = 2.5f;
	const float LIFE_SPAN = 10.0f;		// 生き残り時間 
	const float BULLET_SCALE_X = 1.0f;
	/// <summary>
	/// z moves ten times faster than x for the same BULLET_SPEED.
	/// </summary>
	const float BULLET_SCALE_Z = 10.0f;
	const float LIMIT_Z = 5.0f;
	const float LIMIT_X = 2.9f;
	const float FADE_TIME = 1.0f;
	
	private static GameObject m_Eff_00Org;
	
	private static bool m_Loaded = false;

	public float m_AddX;
	public float m_AddY;
	public float m_AddZ;
	public float m_Angle;
	public float BULLET_SPEED = 5.0f;
	public float BULLET_SCALE = 1.0f;
	public float BULLET_SCALE_Y = 3f;
	private cBoss018Behaviour m_Beh;
	private GameObject m_Bomb;
	/// <summary>
	/// Set once the ball has been taken off m_BulletNum, either by leaving the x range or on
	/// removal, so the count drops only once.
	/// </summary>
	private bool m_OutSide;
	
	public cChaseBullet0183(GameObject obj) : base(obj)
	{
		preload();
	}
	
	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type002/";
	
	public static void preload()
	{
		if (!m_Loaded) {
			// ロード
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type002_Attack02_03.prefab", typeof(GameObject)) as GameObject;
			// ロード完了
			m_Loaded = true;
		}
	}
	
	public static void unload()
	{
		// リソース
		m_Eff_00Org = null;
		// ロードしていない状態に
		m_Loaded = false;
	}

	~cChaseBullet0183()
	{
	}
	
	// 登場
	public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle)
	{
		m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
		
		cChaseAttackInfo cAttackInfo = m_Object.AddComponent<cChaseAttackInfo>();
		cAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
		cAttackInfo.m_SpeedDeceleration = (int) m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
		
		// ペアレントを設定
		m_Object.transform.parent = parent;

		// 座標確定
		m_X = x;
		m_Y = y;
		m_Z = z;
		
		m_Angle = angle * Mathf.Deg2Rad;

		GetObjControl();
		
		m_ObjControl.transform.localScale = Vector3.one * this.BULLET_SCALE;
		
		// 移動
		m_State = eAIState.AI_STATE_APPEAR;
		
		m_Beh = (cBoss018Behaviour)m_MakeMap.GetBossBehaviour();
		m_Beh.m_BulletNum++;
		
		cChaseCollision cSub = m_Object.GetComponentInChildren<cChaseCollision>();
		if (cSub != null) {
			m_Bomb = cSub.gameObject;
		}
				
		return m_Object;
	}
	
	// 更新
	public override void UpdateEnemy(float px, float pz)
	{
		float dt = Time.deltaTime;

		switch (m_State)
		{
		case eAIState.AI_STATE_APPEAR:
			m_State = eAIState.AI_STATE_ACCEL1;
			m_AddX = 0.0f;
			m_AddY = 0.0f;
			m_AddZ = -1.0f;
			
			float c = Mathf.Cos(m_Angle);
			float s = Mathf.Sin(m_Angle);
			
			// ボールの進行方向を回転
			float newZ = (m_AddZ * c) - (m_AddX * s);
			float newX = (m_AddZ * s) + (m_AddX * c);
			
			m_AddZ = newZ;
			m_AddX = newX;
			
			// time is negative while the ball is ahead of the player, and the minus sign in m_AddY
			// cancels that. From z 50 and y 3.3 at angle 0, with the player at z 0, time is -1 and
			// m_AddY is -3. After 1 s the ball is at z 0 and y 0.3.
			float time = (m_Z - m_MakeMap.GetPlayerZ()) / (m_AddZ * BULLET_SPEED * BULLET_SCALE_Z);
			m_AddY = - (LAND_Y - m_Y) / time;
			
			avs = LIFE_SPAN;
			break;
		case eAIState.AI_STATE_ACCEL1:
			float boss_radius = 0.5f * BULLET_SCALE / m_MakeMap.GetLaneSize();		// BOSSの半径を算出
			float oldX = m_X;
			m_X += m_AddX * BULLET_SPEED * BULLET_SCALE_X * dt;
			m_Z += m_AddZ * BULLET_SPEED * BULLET_SCALE_Z * dt;
			m_Y += m_AddY * dt;
			
			if (m_Beh.DistanceMin > 0) {
				if (m_Bomb != null && !m_MakeMap.PlayerInvincible) {
					Collider cCol = m_Bomb.GetComponent<Collider>();
					if (cCol.enabled == true) {
						float P_LANE = m_MakeMap.GetLaneSize();
						float P_Z_FACTOR = LAND_Y;

						float dx = m_X * P_LANE;
						float dy = m_Y;
						float dz = m_Z * P_Z_FACTOR;
			
						float ex = m_MakeMap.GetPlayerX() * P_LANE;
						float ey = m_MakeMap.GetPlayerY();
						float ez = m_MakeMap.GetPlayerZ() * P_Z_FACTOR;
						
						Vector3 vec1 = new Vector3((ex-dx), (ey-dy), (ez-dz));			// ベクトル1
						float vecLen = vec1.magnitude;									// ベクトルの長さ
						
						if (m_Beh.DistanceMin > vecLen) {
							m_Beh.DistanceMin = vecLen;
						}
					}
				}
				
				if (m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0) {
					m_Beh.DistanceMin = 0.0f;
				}
			}
			
			if (avs > 0) {
				float oldTime = avs;
				avs -= dt;
				// Fires once, on the frame the countdown crosses FADE_TIME, and tells each fade
				// component to stop its effect.
				if (oldTime >= FADE_TIME && avs < FADE_TIME) {
					Eff_EnemyEffFade[] cSub = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
					foreach (Eff_EnemyEffFade cSub2 in cSub) {
						cSub2.m_EffStop = true;
					}
				}
				// From z 50 at angle 0, the ball passes z 5 after 0.9 s, long before the 10 s span
				// ends.
				if (avs < 0 || m_Z < LIMIT_Z) {
					
					avs = 0;
					
					if (!m_OutSide) {
						m_OutSide = true;
						m_Beh.m_BulletNum-=1;
					}
					
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				
				// 打ち出せる範囲から出たら爆破出来ないようにする
				if (!m_OutSide) {
					if (m_X < -LIMIT_X || m_X > LIMIT_X) {
						m_OutSide = true;
						m_Beh.m_BulletNum-=1;
					}
				}
			}
			break;
		default:
			break;
		}
	}

}// END class 

} // namespace Chase
