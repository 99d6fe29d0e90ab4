/*
 * Flies a boss plasma ball along a smoothed Catmull-Rom curve through three points, at constant
 * speed along the curve. Where it drops through y = 0, it leaves a cChaseBullet0182 burst.
 * EntryDirect builds the curve, precomputes cumulative segment lengths and plays the flight sound.
 * GetPos maps a 0..1 time fraction to a distance along the curve. UpdateEnemy moves through
 * APPEAR, then ACCEL1, which waits for the ground crossing, then ACCEL2, which removes the ball
 * once LIFE_LIMIT1 seconds have passed.
 */
using System.Collections.Generic;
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
public class cChaseBullet0181 : cChaseEnemy
{
	/// <summary>
	/// This is public so the creator can change the flight time before updates begin. GetPos is fed
	/// m_time1 divided by it.
	/// </summary>
	public float LIFE_LIMIT1 = 2.0f;
	const float BOMB_Y = 0.0f;

	private const int SUVDIVISIONS = 40;
	
	private static GameObject m_Eff_00Org;
	
	private static bool m_Loaded = false;

	public bool m_Wait;
	private int m_index;

	/// <summary>
	/// Holds the curve points, the arc length from the first point to each point, and the whole
	/// length.
	/// </summary>
	private List<Vector3> smoothTipList;
	private float[] sum;
	private float totalSum;
	private float m_time1;
	private Vector3 m_v2;
	private cBoss018Behaviour m_Beh;

	public cChaseBullet0181(GameObject obj) : base(obj)
	{
		preload();
	}
	
	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type002/";
	
	public static void preload()
	{
		if (!m_Loaded) {
			// ロード
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type002_Bit_00.prefab", typeof(GameObject)) as GameObject;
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

	~cChaseBullet0181()
	{
	}
	
	// 登場
	public GameObject EntryDirect(Transform parent, Vector3 v1, Vector3 v2, Vector3 v3)
	{
		m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
		// 当たり判定のレイヤー変更
		this.m_MakeMap.SetCollisionLayer(m_Object, -1);
		// ペアレントを設定
		m_Object.transform.parent = parent;

		// 座標確定
		m_X = v1.x;
		m_Y = v1.y;
		m_Z = v1.z;
		
		Vector3[] cPos = new Vector3[3];

		m_v2 = v2;
		
		cPos[0] = v1;
		cPos[1] = v2;
		cPos[2] = v3;

		var result = cChaseInterpolate.NewCatmullRom(cPos, SUVDIVISIONS, false);
		m_index = 0;
		// 中間点をリストに格納
		smoothTipList = new List<Vector3>(result);
		sum = new float[smoothTipList.Count];
		totalSum = 0;
		// Each sum entry is set before its segment is added, so sum[0] is 0. The last entry,
		// filled after the loop, equals totalSum.
		for (var i = 0; i < smoothTipList.Count - 1; i++) {
			sum[i] = totalSum;
			totalSum += Vector3.Distance(smoothTipList[i + 1], smoothTipList[i]);
		}
		sum[smoothTipList.Count-1] = totalSum;

		m_time1 = 0.0f;
		
		GetObjControl();
		m_ObjControl.transform.localRotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
		
		m_Beh = (cBoss018Behaviour)m_MakeMap.GetBossBehaviour();
		
		m_Beh.PlayAudio(m_Beh.SE_BIT_FLY, m_Object);
		
		// 移動
		m_State = eAIState.AI_STATE_APPEAR;

		return m_Object;
	}
	
	private Vector3 GetPos(float rate)
	{
		if (rate >= 1.0f) {
			m_index = smoothTipList.Count-1;
			return smoothTipList[m_index];
		}
		
		float s = totalSum * rate;
		
		// m_index only moves forward, so rates must not decrease between calls; this holds because
		// m_time1 only grows. Example: sums 0, 1, 3 with rate 0.5 give s = 1.5, index 1, and lt =
		// (1.5 - 1) / (3 - 1) = 0.25.
		while(s >= sum[m_index + 1]) {
			m_index++;
		}
		
		var lt = (s - sum[m_index]) / (sum[m_index + 1] - sum[m_index]);
		return Vector3.Lerp(smoothTipList[m_index], smoothTipList[m_index+1], lt);
	}

	// 更新
	public override void UpdateEnemy(float px, float pz)
	{
		float dt = Time.deltaTime;

		switch (m_State)
		{
		case eAIState.AI_STATE_APPEAR:
			m_State = eAIState.AI_STATE_ACCEL1;
			m_time1 += dt;

			Vector3 pos1 = GetPos(m_time1/LIFE_LIMIT1);
			m_X = pos1.x;
			m_Y = pos1.y;
			m_Z = pos1.z;
			break;
		case eAIState.AI_STATE_ACCEL1:
			float tOld = m_time1;
			m_time1 += dt;
			
			float t = m_time1/LIFE_LIMIT1;
			// 座標の反映
			Vector3 pos2 = GetPos(t);	
			float yOld = m_Y;
			
			m_X = pos2.x;
			m_Y = pos2.y;
			m_Z = pos2.z;
				
			// 着地チェック
			if (yOld > BOMB_Y && m_Y <= BOMB_Y) {
				// 当たり判定を出す（一番最初の１つめに当たり判定を出すようにする)
				this.m_MakeMap.SetCollisionLayer(m_Object, 0);

				cChaseBullet0182 cs = new cChaseBullet0182(m_MakeMap.gameObject);
				
				// エントリー
				if (cs != null) {
					GameObject vObj1 = cs.EntryDirect(m_MakeMap.gameObject.transform, m_X, yOld, m_Z);

					if (vObj1 != null) {
						cChaseAttackInfo cAttackInfo = vObj1.AddComponent<cChaseAttackInfo>();
						cAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
						
						cAttackInfo.m_SpeedDeceleration = (int) m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
						
						// 登録
						m_MakeMap.AddBullets(cs);
					}
				}
				
				
				m_State = eAIState.AI_STATE_ACCEL2;
			}
			break;
		case eAIState.AI_STATE_ACCEL2:
			float tOld2 = m_time1;
			m_time1 += dt;
			
			float t2 = m_time1/LIFE_LIMIT1;
			// 座標の反映
			Vector3 pos3 = GetPos(t2);	
			float yOld2 = m_Y;
			
			m_X = pos3.x;
			m_Y = pos3.y;
			m_Z = pos3.z;
				
			// 終了チェック
			if (m_time1 >= LIFE_LIMIT1) {
				GameObject.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				m_State = eAIState.AI_STATE_NONE;
				DestroyLockOn();
			}
			break;
		default:
			break;
		}
	}

}// END class

} // namespace Chase
