/*
 * Drives a boss shot that glides in a straight line from its entry point toward the player's lane,
 * and spawns a cChaseBullet0177 laser burst when it passes the player. EntryDirect instantiates
 * the shared prefab, fixes the start and end points, and sets the APPEAR state. UpdateEnemy then
 * runs each frame and moves the shot by linear interpolation on elapsed time through GetPos. In
 * ACCEL1 the shot ends when its travel completes, or shortly after it crosses the player. REFLECT1
 * moves along the same path on the LIFE_LIMIT2 clock and leaves a motionless reflection burst
 * behind. The constructor calls preload, so the prefab is loaded before EntryDirect instantiates
 * it.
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
// 台座のレーザー
// ---------------------------------------------------------------
public class cChaseBullet0176 : cChaseEnemy
{
	/// <summary>
	/// Times in seconds: the full normal flight (LIFE_LIMIT1), the delay from the player crossing
	/// to removal (LIFE_LIMIT1A), the reflected flight time at which the burst drops (LIFE_LIMIT2),
	/// and the reflected lifetime (LIFE_LIMIT2A).
	/// </summary>
	const float LIFE_LIMIT1 = 2.5f;
	const float LIFE_LIMIT1A = 0.3f;
	const float LIFE_LIMIT2 = 1.0f;
	const float LIFE_LIMIT2A = 1.2f;
	const float BOSS_Y = 3.0f;
	
	private static GameObject m_Eff_00Org;
	
	private static bool m_Loaded = false;

	private float m_time1;
	private Vector3[] m_Pos;
	private bool m_Bomb;
	private float m_DelayCount;

	public cChaseBullet0176(GameObject obj) : base(obj)
	{
		preload();
		m_Pos = new Vector3[2];
	}
	
	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";
	
	public static void preload()
	{
		if (!m_Loaded) {
			// ロード
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_BigRayBall_00.prefab", typeof(GameObject)) as GameObject;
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

	~cChaseBullet0176()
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
		// The end point takes the player's x and offset from this moment only, with z 10 units
		// below the offset. The shot aims where the player was at entry and does not follow later
		// moves.
		m_Pos[1] = new Vector3(m_MakeMap.GetPlayerX(), v1.y, m_MakeMap.GetPlayerOffset()-10.0f);

		// 座標確定
		m_X = v1.x;
		m_Y = v1.y;
		m_Z = v1.z;
		
		m_time1 = 0.0f;

		GetObjControl();
		
		// 移動
		m_State = eAIState.AI_STATE_APPEAR;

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

		UpdateLockOn();
		
		switch (m_State)
		{
		case eAIState.AI_STATE_APPEAR:
			m_State = eAIState.AI_STATE_ACCEL1;
			m_time1 += dt;
			
			Vector3 pos = GetPos(m_time1/LIFE_LIMIT1);
			m_X = pos.x;
			m_Y = pos.y;
			m_Z = pos.z;
			
			// 可視状態に設定する
			if (avu != null) {
				avu.SendMessage("SetVisible", true);
			}
			break;
		case eAIState.AI_STATE_ACCEL1:
			bool bDestroy = false;
			
			float tOld = m_time1; 
			m_time1 += dt;
			
			float t = m_time1/LIFE_LIMIT1;
			if (t >= 1.0f) {
				bDestroy = true;
			}
			
			Vector3 posB = GetPos(t);	
			float zOld = m_Z;
			
			m_X = posB.x;
			m_Y = posB.y;
			m_Z = posB.z;
			
			// Crossing test: the player's z must lie in [new z, old z), the span this frame
			// covered, and x must be within 1 unit. For example, old z 12, new z 9.5, pz 10, px
			// 0.4 and m_X 0 trigger it.
			if (m_Z <= pz && pz < zOld && Mathf.Abs(px - m_X) < 1.0f) {
				m_Bomb = true;
				m_DelayCount = LIFE_LIMIT1A;
				
				// 当たり判定を出す
				this.m_MakeMap.SetCollisionLayer(m_Object, 0);
				
				cChaseBullet0177 cs = new cChaseBullet0177(m_MakeMap.gameObject);
				
				// エントリー
				if (cs != null) {
					GameObject vObj1 = cs.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);

					if (vObj1 != null) {
						cChaseAttackInfo cAttackInfo = vObj1.AddComponent<cChaseAttackInfo>();
						cAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_F;
						
						cAttackInfo.m_SpeedDeceleration = (int) m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_F);
						
						// 登録
						m_MakeMap.AddBullets(cs);
					}
				}
			}
			
			if (m_Bomb && m_DelayCount > 0) {
				m_DelayCount -= Time.deltaTime;
				if (m_DelayCount <= 0) {
					bDestroy = true;
				}
			}
				
			// 終了チェック
			if (bDestroy) {
				GameObject.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				m_State = eAIState.AI_STATE_NONE;
				DestroyLockOn();
			}
			break;
		case eAIState.AI_STATE_REFLECT1:
			float tOld2 = m_time1; 
			m_time1 += dt;
			
			Vector3 pos2 = GetPos(m_time1/LIFE_LIMIT2);
			
			m_X = pos2.x;
			m_Y = pos2.y;
			m_Z = pos2.z;
			
			// This is true in exactly one frame, the one where the clock first reaches
			// LIFE_LIMIT2, so only one stationary burst is spawned.
			if (tOld2 < LIFE_LIMIT2 && m_time1 >= LIFE_LIMIT2) {
				cChaseBullet0177 cs = new cChaseBullet0177(m_MakeMap.gameObject);
				
				// エントリー
				if (cs != null) {
					// バレットスピード設定
					cs.BULLET_SPEED = 0.0f;
					
					GameObject vObj1 = cs.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);

					if (vObj1 != null) {
						cChaseAttackInfo cAttackInfo = vObj1.AddComponent<cChaseAttackInfo>();
						cAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.REFLECTION_BULLET;
						cAttackInfo.m_Level = 1;
						cAttackInfo.m_Speed = 1;
						
						// 当たり判定を出す
						this.m_MakeMap.SetCollisionLayer(vObj1, 13);
						
						// 登録
						m_MakeMap.AddBullets(cs);
					}
				}
			}
				
			// 終了チェック
			if (m_time1 >= LIFE_LIMIT2A) {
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
