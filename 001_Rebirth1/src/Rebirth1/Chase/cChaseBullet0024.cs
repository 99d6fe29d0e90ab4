/*
 * Fires a lobbed projectile along a parabola from its spawn point to a ground target. On the frame
 * the arc lands, it spawns a cChaseBullet0025 at its current position. preload loads the shared
 * prefab once for all instances. EntryDirect instantiates the prefab and precomputes the arc and
 * horizontal speeds. UpdateEnemy then moves the shot until LIFE_SPAN2, when it destroys itself.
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
	public class cChaseBullet0024 : cChaseEnemy
	{
		// 壁
		private const float WALL_LIMIT = 2.7f;

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		static bool	m_Loaded = false;
		public	bool	m_Wait;
		public	float	m_AddX;
		public	float	m_AddY;
		public	float	m_AddZ;
		// パラメータ
		public float	TOP_Y = 3f;
		public float	LIFE_SPAN1 = 1.5f;		// 放物線移動時間
		public float	LIFE_SPAN2 = 2f;		// 消滅までの時間
		public	float	BULLET_SPEED = 30f;		// 爆発体速度
		private float	m_pA;
		/// <summary>
		/// Arc coefficients: height = m_pA*(rate+m_pK)^2 + TOP_Y, where rate is elapsed time
		/// divided by LIFE_SPAN1.
		/// </summary>
		private float	m_pK;
		private	float	m_time1;
		//------ field ------
		public cChaseBullet0024 (UnityEngine.GameObject obj) : base(obj)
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
		~cChaseBullet0024 ()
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
			// k is a root of y*k^2 + 2(y-TOP_Y)*k + (y-TOP_Y) = 0, which makes the height equal y
			// at rate 0 and 0 at rate 1. The root in [-1, 0] is preferred so the TOP_Y peak falls
			// inside the flight. y must not be 0, since the roots divide by 2*a.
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
						cChaseBullet0025	mk =  new cChaseBullet0025(m_MakeMap.gameObject);
						if (mk!=null)
						{
							// The follow-up shot inherits this bullet's BULLET_SPEED. It is set
							// before EntryDirect because EntryDirect copies it.
							mk.BULLET_SPEED = BULLET_SPEED;
							GameObject obj = mk.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
							if (obj!=null)
							{
								m_MakeMap.AddBullets(mk);
							}
						}
					}
				}
				// The projectile keeps flying past its landing point until LIFE_SPAN2.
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
