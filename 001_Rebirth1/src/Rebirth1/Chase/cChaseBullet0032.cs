/*
 * Throws a bomb along z on a high arc that lands after LIFE_SPAN2 seconds. On landing, it fades
 * the optional marker in m_Mark and spawns a cChaseBullet0033 blast at the landing point.
 * EntryDirect instantiates the prefab, sets a forward speed and precomputes the arc. UpdateEnemy
 * moves the bomb and, on the landing frame, both spawns the blast and destroys itself.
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
	/// 舞撃弾
	/// </summary>
	public class cChaseBullet0032 : cChaseEnemy
	{
		// パラメータ
		// 壁
		private const float WALL_LIMIT = 2.7f;
		private const float BULLET_RADIUS = 0.4f;
		public float	TOP_Y = 10f;
		public float	BULLET_SPEED = 50f;
		private float	m_BulletScale = 25f;
		public	float	LIFE_SPAN1 = 1.5f;		// 前進時間
		public	float	LIFE_SPAN2 = 2f;		// 前進時間

		public float	BOMB_SCALE = 1f;
		private float	m_LifeSpan = 1.5f;

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		static bool	m_Loaded = false;
		public	float	m_AddX;
		public	float	m_AddY;
		public	float	m_AddZ;
		public	cChaseBullet0034	m_Mark;
		public	bool	m_Wait;
		private float	m_pA;
		private float	m_pK;
		private	float	m_time1;
		//------ field ------
		public cChaseBullet0032 (UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		private	static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type001/";
		public	static void	preload ()
		{
			if (m_Loaded)	return;
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss002_Type001_Mine_00.prefab",typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
		public	static void	unload	()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0032 ()
		{
		}
		public	GameObject	EntryDirect	(Transform parent, float x, float y, float z)
		{
			m_Object = (GameObject)GameObject.Instantiate((UnityEngine.Object)m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
			m_Object.transform.parent = parent;

			m_LifeSpan = LIFE_SPAN2;
			// The speed is scaled so the throw covers the distance BULLET_SPEED would cover in
			// LIFE_SPAN1. With defaults: 50*1.5/2 = 37.5 per second, or 75 units in 2 s, toward
			// negative z.
			m_BulletScale = BULLET_SPEED*(LIFE_SPAN1/m_LifeSpan);
			m_X = x;		// 横位置
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_ACCEL1;
			m_AddX = 0f;
			m_AddZ = -m_BulletScale;

			// k solves y*k^2 + 2(y-TOP_Y)*k + (y-TOP_Y) = 0, so the height starts at y, peaks at
			// TOP_Y and is 0 at rate 1. y must be non-zero because the roots divide by 2*a.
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
			m_time1 = 0.0f;
			return m_Object;
		}
		/// <summary>
		/// Only the height is meaningful here; x and z come back as 0 and the caller ignores them.
		/// </summary>
		private Vector3	GetPos (float rate)
		{
			Vector3	pos = new Vector3(
				0f,
				m_pA*(rate+m_pK)*(rate+m_pK) + TOP_Y,
				0f
			);
			return	pos;
		}
		public override	void	UpdateEnemy (float px, float pz)
		{
			float delta = Time.deltaTime;
			switch (m_State)
			{
			case eAIState.AI_STATE_ACCEL1:
				// 放物線移動
				{	float	bef = m_time1;
					m_time1 += delta;
					Vector3	vec = GetPos(m_time1/m_LifeSpan);
					m_X += m_AddX*delta;
					m_Y = vec.y;
					m_Z += m_AddZ*delta;
					// 爆発
					if ( bef<m_LifeSpan && m_time1>=m_LifeSpan )
					{
						if (m_Mark!=null)	m_Mark.m_Fade = true;	// 的をフェードアウトさせる
						// 爆発
						cChaseBullet0033	mk =  new cChaseBullet0033(m_MakeMap.gameObject);
						if (mk!=null)
						{
							GameObject obj = mk.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_Z, BOMB_SCALE);
							if (obj!=null)
							{
								m_MakeMap.AddBullets(mk);
							}
						}
					}
				}
				// m_LifeSpan equals LIFE_SPAN2, so this fires on the same frame as the blast.
				if (m_time1>=LIFE_SPAN2)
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
