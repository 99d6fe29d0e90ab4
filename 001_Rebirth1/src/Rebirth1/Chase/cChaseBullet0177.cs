/*
 * Runs a short-lived laser burst spawned by cChaseBullet0176. EntryDirect places a fresh copy of
 * the shared prefab at the given point, and UpdateEnemy pushes it along negative z at BULLET_SPEED
 * until the LIFE_SPAN countdown in avs runs out.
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
// レーザー
// ---------------------------------------------------------------
public class cChaseBullet0177 : cChaseEnemy
{
	const float LIFE_SPAN = 2.0f;
	
	private static GameObject m_Eff_00Org;
	
	private static bool m_Loaded = false;

	public bool m_Wait;
	// バレットスピード
	public float BULLET_SPEED = 15.0f;

	public cChaseBullet0177(GameObject obj) : base(obj)
	{
		preload();
	}
	
	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";
	
	public static void preload()
	{
		if (!m_Loaded) {
			// ロード
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_BigRayBurst_00.prefab", typeof(GameObject)) as GameObject;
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

	~cChaseBullet0177()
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
			// The countdown starts on the first update, not at entry, so the span is measured from
			// the first frame.
			avs = LIFE_SPAN;
			break;
		case eAIState.AI_STATE_ACCEL1:
			// Moves BULLET_SPEED units per second toward lower z. At the default of 15 over the 2
			// second span, that is 30 units. The reflection case sets the speed to 0, so that
			// burst stays in place.
			m_Z -= BULLET_SPEED * dt;
			
			if (avs > 0) {
				avs -= dt;
				if (avs < 0) {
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
