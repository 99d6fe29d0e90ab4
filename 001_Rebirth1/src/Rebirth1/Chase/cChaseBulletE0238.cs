/*
 * Plays the shatter effect where the falling ice meets the ground, carrying ENEMY_023_ATTACK2
 * attack data, and destroys it after LIFE_SPAN seconds. The caller sets m_Angle and BULLET_SCALE
 * before EntryDirect. EntryDirect instantiates the cached prefab, applies the angle as world Euler
 * angles and lifts the child named pos to 0.1 above its parent. UpdateEnemy counts m_timer down
 * and destroys the object once it drops below zero.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 地面に到達した氷が砕けるエフェクト
	/// </summary>
	public class cChaseBulletE0238 : cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

		//*** prefab
		private static GameObject	m_Eff_02Org			= null;		// ★エフェクト

		//*** Work
		public 	Vector3	m_Angle;
		private	float m_timer;
		public  float SPEED_DECELERATION = 50.0f;
		public  float BULLET_SCALE = 1.0f;
		public  float LIFE_SPAN = 3.0f;

		private static bool		m_Loaded = false;
		public	GameObject	m_ParentObj;
		// コンストラクタ
		public cChaseBulletE0238(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_02Org = cResources.Load(EFFPATH + "Eff_ne008_002_Blizzaga_02.prefab", typeof(GameObject)) as GameObject;

				m_Loaded  = true;
			}
		}
		static public void unload()
		{
			m_Eff_02Org = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0238()
		{
		}

		// 砕けるやつ
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_02Org == null)
			{
				return null;
			}

			m_Object = Object.Instantiate(m_Eff_02Org, m_Eff_02Org.transform.position, m_Eff_02Org.transform.rotation) as GameObject;
			
			m_Object.transform.parent = parent;

			// 攻撃力の付与
			cChaseAttackInfo attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_023_ATTACK2;
			attack.m_SpeedDeceleration = SPEED_DECELERATION;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_timer = LIFE_SPAN;
			
			// m_Angle is read only here, so later changes do not rotate the effect. eulerAngles is
			// a world rotation, so the parent's rotation is not added on top.
			m_Object.transform.eulerAngles = m_Angle;
			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

			// サブオブジェクト探し出す。	
			Transform[] childList = m_ObjControl.GetComponentsInChildren<Transform>();
			
			foreach (Transform child in childList)
			{
				// Only the first Transform named pos is moved; if none exists, nothing changes.
				if (child.name == "pos")
				{
					child.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
					break;
				}
				
			}

			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			m_timer -= Time.deltaTime;
			if (m_timer < 0.0f)
			{
				Object.Destroy(m_Object);
			}
		}
	}
}
