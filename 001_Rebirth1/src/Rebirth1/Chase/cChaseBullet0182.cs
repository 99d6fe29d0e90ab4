/*
 * Runs the burst left where a plasma ball lands, and reports how close it comes to the player
 * while it lives. EntryDirect instantiates the prefab, finds the child collision object named
 * "bomb", and counts itself in the boss behaviour's m_BulletNum. It also plays the hit sound and
 * scales the effect. UpdateEnemy moves the burst along negative z and lowers the shared
 * DistanceMin. After LIFE_SPAN seconds it removes the burst and takes it off the count.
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
// プラズマボール
// ---------------------------------------------------------------
public class cChaseBullet0182 : cChaseEnemy
{
	const float LIFE_SPAN = 1.0f;
	
	private static GameObject m_Eff_00Org;
	
	private static bool m_Loaded = false;

	public bool m_Wait;
	/// <summary>
	/// This field has no initializer, so it stays 0 and the burst does not move unless the creator
	/// sets it.
	/// </summary>
	public float BULLET_SPEED;
	private GameObject m_Bomb;
	
	private cBoss018Behaviour m_Beh;

	public cChaseBullet0182(GameObject obj) : base(obj)
	{
		preload();
	}
	
	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type002/";
	
	public static void preload()
	{
		if (!m_Loaded) {
			// ロード
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type002_BitBurst_00.prefab", typeof(GameObject)) as GameObject;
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

	~cChaseBullet0182()
	{
	}
	
	// 登場
	public GameObject EntryDirect(Transform parent, float x, float y, float z)
	{
		m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
		// 当たり判定のレイヤー変更
		this.m_MakeMap.SetCollisionLayer(m_Object, -1);
		// ペアレントを設定
		m_Object.transform.parent = parent;

		// 座標確定
		m_X = x;
		m_Y = y;
		m_Z = z;

		GetObjControl();
		
		// 移動
		m_State = eAIState.AI_STATE_APPEAR;
		
		cChaseCollision[] cSub = m_Object.GetComponentsInChildren<cChaseCollision>();
		int ci;
		for (ci = 0; ci < cSub.Length; ci++) {
			if (cSub[ci].gameObject.name == "bomb") {
				m_Bomb = cSub[ci].gameObject;
				break;
			}
		}
				
		m_Beh = (cBoss018Behaviour)m_MakeMap.GetBossBehaviour();
		
		m_Beh.m_BulletNum++;
		
		m_Beh.PlayAudio(m_Beh.SE_BIT_HIT, m_Object);
		
		m_ObjControl.transform.localScale = Vector3.one * m_Beh.ATK_A_EF_SCALE;
		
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
			
			avs = LIFE_SPAN;
			break;
		case eAIState.AI_STATE_ACCEL1:
			m_Z -= BULLET_SPEED * dt;
			
			// Distance is taken only while the player can be hit, the bomb collider is enabled,
			// and DistanceMin is still positive.
			if (m_Bomb != null &&  !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0) {
				Collider cCol = m_Bomb.GetComponent<Collider>();
				if (cCol.enabled == true) {
					float P_LANE = m_MakeMap.GetLaneSize();
					float P_Z_FACTOR = 0.3f;

					// x is scaled by lane size and z by 0.3, while y is kept as is. For example,
					// lane size 2, x apart by 1 and z apart by 10 give sqrt(2² + 3²) ≈ 3.6.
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
			
			// Setting DistanceMin to 0 while the damage camera or barrier wait runs also stops the
			// tracking above, since that tracking needs a positive value.
			if (m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0) {
				m_Beh.DistanceMin = 0.0f;
			}
			
			if (avs > 0) {
				avs -= dt;
				if (avs < 0) {
					m_Beh.m_BulletNum--;
					
					avs = 0;
					
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
			}
			break;
		default:
			break;
		}
	}

}// END class

} // namespace Chase
