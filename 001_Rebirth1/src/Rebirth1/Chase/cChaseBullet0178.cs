/*
 * Moves a kill-zone effect in a straight line from its entry point to a point fixed from the
 * player's position at entry, then removes it. EntryDirect fixes both ends and a tiny APPEAR hold
 * in avs. UpdateEnemy keeps the effect at the start until that hold runs out. It then advances the
 * clock, interpolates over LIFE_LIMIT1 seconds through GetPos, and destroys the object when the
 * path is complete.
 */
using UnityEngine;
using Rebirth1.Sys;

// ---------------------------------------------------------------
// ボス
// ホーンビーム
// ---------------------------------------------------------------
namespace Rebirth1.Chase
{
// ---------------------------------------------------------------
// キルゾーン
// ---------------------------------------------------------------
public class cChaseBullet0178 : cChaseEnemy
{
	/// <summary>
	/// LIFE_LIMIT0 is the hold before movement starts, and LIFE_LIMIT1 is the travel time. At 0.9 s
	/// into ACCEL1, the effect is halfway between the two points.
	/// </summary>
	const float LIFE_LIMIT0 = 0.01f;
	const float LIFE_LIMIT1 = 1.8f;
	
	private static GameObject m_Eff_00Org;
	
	private static bool m_Loaded = false;

	private float m_time1;
	private Vector3[] m_Pos;
	private float m_DelayCount;

	public cChaseBullet0178(GameObject obj) : base(obj)
	{
		preload();
		m_Pos = new Vector3[2];
	}
	
	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";
	
	public static void preload()
	{
		if (!m_Loaded) {
			// ロード
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_NearTailAttack_00.prefab", typeof(GameObject)) as GameObject;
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

	~cChaseBullet0178()
	{
	}
	
	// 登場
	public GameObject EntryDirect(Transform parent, Vector3 v1)
	{
		m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
		// 当たり判定のレイヤー変更
		this.m_MakeMap.SetCollisionLayer(m_Object, -1);
		// ペアレントを設定
		m_Object.transform.parent = parent;
		m_Pos[0] = v1;
		m_Pos[1] = new Vector3(m_MakeMap.GetPlayerX(), v1.y, m_MakeMap.GetPlayerOffset()-10.0f);

		// 座標確定
		m_X = v1.x;
		m_Y = v1.y;
		m_Z = v1.z;
		
		m_time1 = 0.0f;

		GetObjControl();
		
		// 移動
		m_State = eAIState.AI_STATE_APPEAR;
		avs = LIFE_LIMIT0;

		return m_Object;
	}
	
	private Vector3 GetPos(float rate)
	{
		rate = Mathf.Clamp01(rate);
		return Vector3.Lerp(m_Pos[0], m_Pos[1], rate);
	}

	// 更新
	public override void UpdateEnemy(float px, float pz)
	{
		float dt = Time.deltaTime;

		switch (m_State)
		{
		case eAIState.AI_STATE_APPEAR:
			avs -= dt;
			// 座標の反映
			Vector3 pos = GetPos(m_time1/LIFE_LIMIT1);
			m_X = pos.x;
			m_Y = pos.y;
			m_Z = pos.z;
			if (avs < 0) {
				m_State = eAIState.AI_STATE_ACCEL1;
			}
			break;
		case eAIState.AI_STATE_ACCEL1:
			float tOld = m_time1;
			m_time1 += dt;
			
			float t = m_time1/LIFE_LIMIT1;
			// 座標の反映
			Vector3 pos2 = GetPos(t);	
			float zOld = m_Z;
			
			m_X = pos2.x;
			m_Y = pos2.y;
			m_Z = pos2.z;
				
			// 終了チェック
			if (t >= 1.0f) {
				GameObject.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				m_State = eAIState.AI_STATE_NONE;
			}
			break;
		default:
			break;
		}
	}

}// END class

} // namespace Chase
