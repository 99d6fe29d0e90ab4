/*
 * Fires a lobbed projectile along a parabola from its spawn point to a ground target. On the frame
 * the arc lands, it spawns a cChaseBullet0023 shockwave. The constructor calls preload, which
 * loads the shared prefab once. EntryDirect must then run to instantiate that prefab and
 * precompute the arc. After that, UpdateEnemy moves the shot each frame until it destroys itself.
 */
namespace Rebirth1.Chase
{
	using System;
	using System.Diagnostics;
	using UnityEngine;
	using Rebirth1.Sys;
	using Debug = UnityEngine.Debug;
	using Random = UnityEngine.Random;

	/// <summary>
	/// 通常弾C
	/// </summary>
	public class cChaseBullet0021 : cChaseEnemy
	{
		// 壁
		private const float WALL_LIMIT = 2.7f;
		private const float BULLET_RADIUS = 0.4f;

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		/// <summary>
		/// Shared by every instance; unload clears it, so the next constructor loads the prefab
		/// again.
		/// </summary>
		static bool	m_Loaded = false;
		public	bool	m_Wait;
		public	float	m_AddX;
		public	float	m_AddY;
		public	float	m_AddZ;
		// パラメータ
		public float	TOP_Y = 3f;
		public float	LIFE_SPAN1 = 1.5f;		// 放物線移動時間
		public float	LIFE_SPAN2 = 2f;		// 消滅までの時間
		public	float	BOMB_SPEED = 30f;		// 爆発体速度
		private float	m_pA;
		/// <summary>
		/// m_pA and m_pK define the arc height = m_pA*(rate+m_pK)^2 + TOP_Y, where rate is elapsed
		/// time divided by LIFE_SPAN1.
		/// </summary>
		private float	m_pK;
		private	float	m_time1;
		//------ field ------
		public cChaseBullet0021 (UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		private	static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type002/";
		public	static void	preload ()
		{
			if (m_Loaded)	return;
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss001_Type002_Mine_00.prefab",typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
		public	static void	unload	()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0021 ()
		{
		}
		public	GameObject	EntryDirect	(Transform parent, float x, float y, float z, float tx, float tz)
		{
			m_Object = (GameObject)GameObject.Instantiate((UnityEngine.Object)m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
			cChaseAttackInfo aInfo = m_Object.AddComponent<cChaseAttackInfo>();
			aInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			aInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
			m_Object.transform.parent = parent;
			m_X = x;		// 横位置
			m_Y = y;
			m_Z = z;
			GetObjControl();
			// k solves y*k^2 + 2(y-TOP_Y)*k + (y-TOP_Y) = 0, so the height is y at rate 0, peaks
			// at TOP_Y at rate -k and is 0 at rate 1. y must be non-zero because both roots divide
			// by 2*a. Example with y=1 and TOP_Y=3: the roots are -0.449 and 4.449, so k is -0.449
			// and m_pA is about -9.92.
			float a,b,c,rootA,rootB;
			// 放物線の頂点からの落下
			a = y;
			b = 2*(y-TOP_Y);
			c = y-TOP_Y;
			rootA = Mathf.Sqrt(b*b - 4*a*c);
			rootB = (-b+rootA)/(2*a);
			float	root2 = (-b-rootA)/(2*a);
			m_pK = ( (root2 <= 0.0f) && (root2 >= -1.0f) ) ? root2 : rootB;
			m_pA = (y-TOP_Y)/(m_pK*m_pK);
			avs = LIFE_SPAN1;
			// The horizontal speed is chosen so that x and z reach tx and tz exactly at
			// LIFE_SPAN1.
			m_AddX = (tx-m_X)/avs;
			m_AddZ = (tz-m_Z)/avs;
			m_State = eAIState.AI_STATE_ACCEL1;
			m_time1 = 0.0f;
			return m_Object;
		}
		private float	GetPosY	(float rate)
		{
			float y = m_pA*(rate+m_pK)*(rate+m_pK) + TOP_Y;
			return y;
		}
		public override	void	UpdateEnemy (float px, float pz)
		{
			float delta = Time.deltaTime;
			switch (m_State)
			{
			case eAIState.AI_STATE_ACCEL1://「移動完了状態」
				// 放物線移動
				{	float	bef = m_time1;
					m_time1 += delta;
					m_X += m_AddX*delta;
					m_Y = GetPosY(m_time1/LIFE_SPAN1);
					m_Z += m_AddZ*delta;
					// 爆発
					if ( bef<LIFE_SPAN1 && m_time1>=LIFE_SPAN1 )
					{
						// 爆発エフェクト
						cChaseBullet0023	mk =  new cChaseBullet0023(m_MakeMap.gameObject);
						if (mk!=null)
						{
							mk.BOMB_SPEED = BOMB_SPEED;
							// The shockwave is placed at x 0 at this shot's depth and uses the
							// BOMB_SPEED copied just before the call; cChaseBullet0023 sets its
							// own height to 0.
							GameObject obj = mk.EntryDirect(m_MakeMap.gameObject.transform, 0.0f, m_Y, m_Z);
							if (obj!=null)
							{
								m_MakeMap.AddBullets(mk);
							}
						}
					}
				}
				// After landing, the arc keeps descending below zero until LIFE_SPAN2, when the
				// object is released.
				if (m_time1 >= LIFE_SPAN2)
				{
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
