/*
 * Spins a weapon around a closed loop that runs from its spawn point out to the player's position
 * and back. It records how close it came to the player in the boss behaviour's m_DistanceMin.
 * EntryDirect builds the loop once in scaled space as a smoothed list of points and starts the
 * spin sound. UpdateEnemy walks that list with eased progress, converts back to lane units and
 * updates the shared distance, then stops the sound and destroys the object. preload and unload
 * also load and release cChaseBulletH001.
 */
namespace Rebirth1.Chase
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using UnityEngine;
	using Rebirth1.Sys;
	using Debug = UnityEngine.Debug;
	using Random = UnityEngine.Random;

	/// <summary>
	/// 旋回武器
	/// </summary>
	public class cChaseBullet0031 : cChaseEnemy
	{
		private const float LARGE_NUM = 1e+07f;
		public const float ORBIT_WAIT = 5f;
		// パラメータ
		public	float	BULLET_SPEED = 3f;		// 円弧上の移動完了までの移動
		public	float	ORBITAL_RATE = 0.7f;	// ２次ベジェの制御点位置
		public	float	ORBITAL_ASPECT = 0.2f;	// ２次ベジェの制御点ずらし
		public	int		SUVDIVISIONS = 40;		// ベジェ計算区間数
		public	cChaseInterpolate.EaseType	EASE_TYPE = cChaseInterpolate.EaseType.EaseInOutQuad;
		// ローカル
		private	float	m_Distance = 1f;
		private	float	m_WaitMax;
		/// <summary>
		/// Sampled loop points in scaled space; GetPos reads them by eased progress.
		/// </summary>
		private	List<Vector3>	smoothTipList = null;

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		static bool	m_Loaded = false;
		public	bool	m_Wait;
		private	bool	m_SemiAuto;

		private cBoss003Behaviour	m_Beh;
		//------ field ------
		public cChaseBullet0031 (UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		private	static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type001/";
		public	static void	preload ()
		{
			if (m_Loaded)	return;
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss002_Type001_Gun_00.prefab",typeof(GameObject)) as GameObject;
			cChaseBulletH001.preload();
			m_Loaded = true;
		}
		public	static void	unload	()
		{
			m_Eff_00Org = null;
			cChaseBulletH001.unload();
			m_Loaded = false;
		}
		~cChaseBullet0031 ()
		{
		}
		public	GameObject	EntryDirect	(Transform parent, float x, float y, float z)
		{
			m_Object = (GameObject)GameObject.Instantiate((UnityEngine.Object)m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
			cChaseAttackInfo aInfo = m_Object.AddComponent<cChaseAttackInfo>();
			aInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			aInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
			m_Object.transform.parent = parent;
			StopSuicide();

			m_X = x;		// 横位置
			m_Y = y;
			m_Z = z;

			// x is multiplied by the lane size and z by the collision scale so that distances are
			// measured in one space; UpdateEnemy divides them back.
			float	vPerspective = m_MakeMap.GetLaneSize();
			float	vCollision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			Vector3[]	pts = new Vector3[5];	// ２次ベジェの制御点
			Vector3	vec0 = new Vector3(x*vPerspective, y, z*vCollision2DScaleY);
			float	px = m_MakeMap.GetPlayerX();
			float	pz = m_MakeMap.GetPlayerZ();
			Vector3	vec1 = new Vector3(px*vPerspective, y, pz*vCollision2DScaleY);
			Vector3	v = vec1-vec0;	// プレイヤー方向へのベクトル
			m_Distance = v.magnitude;	// vの長さ
			// Spawning on the player would divide by zero, so a fixed direction along -z and a
			// length of 1 are used instead.
			if (m_Distance <= 0.00001f)
			{	// ０には出来ないのでデダ値
				v = new Vector3(0f, 0f, -1f);
				m_Distance = 1f;
			}
			else	v /= m_Distance;
			// The two side points sit 70% of the way to the player, offset across the line by
			// distance*ORBITAL_ASPECT*0.5. At a distance of 10, that is 1 unit to each side.
			Vector3	vecMidA = Vector3.Lerp (vec0, vec1, ORBITAL_RATE);
			Vector3	vecMidB = new Vector3(-v.z, 0f, v.x);	// vの垂直ベクトル
			vecMidB *= m_Distance*ORBITAL_ASPECT*0.5f;
			pts[0] = vec0;
			pts[1] = vecMidA+vecMidB;
			pts[2] = vec1;
			pts[3] = vecMidA-vecMidB;
			pts[4] = vec0;
			IEnumerable<Vector3>	bazie = cChaseInterpolate.NewCatmullRom(pts, SUVDIVISIONS, false);
			smoothTipList = new List<Vector3>(bazie);

			// One lap takes 5/BULLET_SPEED seconds, about 1.67 s at the default 3. m_WaitMax keeps
			// this total for the progress ratio.
			avs = 5f/BULLET_SPEED;
			m_WaitMax = avs;

			// The cast and the call require the boss behaviour to be a non-null cBoss003Behaviour.
			m_Beh = (cBoss003Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.PlayAudio(m_Beh.SE_WEAPON_SPIN_LOOP, null);

			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}
		private	Vector3	GetPos (float rate)
		{
			if (rate >= 1f)	return smoothTipList[smoothTipList.Count-1];
			if (rate <= 0f)	return smoothTipList[0];
			cChaseInterpolate.Function	func = cChaseInterpolate.Ease(EASE_TYPE);
			rate = func(0f, 1f, rate, 1f);
			float	rp;
			// Maps eased progress onto a point index and interpolates between neighbouring points.
			// With 41 points and an eased rate of 0.5, rp is 20, so point 20 is returned.
			rp = (smoothTipList.Count - 1) * rate;
			int left = (int)rp;
			if (left >= smoothTipList.Count-1)	return smoothTipList[smoothTipList.Count-1];
			float	deno = rp - left;
			return Vector3.Lerp(smoothTipList[left], smoothTipList[left+1], deno);
		}
		public override	void	UpdateEnemy (float px, float pz)
		{
			float delta = Time.deltaTime;
			switch (m_State)
			{
			case eAIState.AI_STATE_APPEAR://「移動完了状態」
				m_State = eAIState.AI_STATE_ACCEL1;
				break;
			case eAIState.AI_STATE_ACCEL1:
				// Progress runs from 0 to 1 as avs counts down. Once avs goes negative, progress
				// exceeds 1 and GetPos clamps to the last point.
				if (avs>0f)	avs -= delta;
				{	Vector3	vec = GetPos((m_WaitMax-avs)/m_WaitMax);
					float	vPerspective = m_MakeMap.GetLaneSize();
					float	vCollision2DScaleY = m_MakeMap.GetCollision2DScaleY();
					m_X = vec.x/vPerspective;
					m_Y = vec.y;
					m_Z = vec.z/vCollision2DScaleY;
				}
				// 武器の有効距離
				if (!m_SemiAuto)
				{	// プレイヤーへの最短距離を計算
					// m_DistanceMin is shared through the boss behaviour and only shrinks while it
					// is above 0. The gap is measured on the XZ plane in scaled space.
					if ((!m_MakeMap.PlayerInvincible)
					&& ( m_Beh.m_DistanceMin > 0f )
					&& ( !m_MakeMap.IsSliding() )
					)
					{
						float vPerspective = m_MakeMap.GetLaneSize();
						float vCollision2DScaleY = m_MakeMap.GetCollision2DScaleY();
						float	x=m_X*vPerspective;
						float	z=m_Z*vCollision2DScaleY;
						float	playerX=m_MakeMap.GetPlayerX()*vPerspective;
						float	playerY=m_MakeMap.GetPlayerY();
						float	playerZ=m_MakeMap.GetPlayerZ()*vCollision2DScaleY;
						Vector3	v=new Vector3(playerX-x, 0.0f, playerZ-z);
						float	d=v.magnitude;
						if ( m_Beh.m_DistanceMin > d )
						{
							m_Beh.m_DistanceMin = d;
						}
					}
					// セミオート回転準備
					if (	( m_Beh.m_DistanceMin > 0f )
						&&	( m_MakeMap.IsSliding() )
						&&	( m_MakeMap.InputSemiAuto )
						)
					{
						// Sliding with semi-auto input pushes the distance to LARGE_NUM and stops
						// this weapon from tracking it any further.
						m_Beh.m_DistanceMin = LARGE_NUM;
						m_SemiAuto = true;
					}
				}
				if ( m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f )
				{
					// Zero disables both blocks above, since each of them requires a positive
					// value.
					m_Beh.m_DistanceMin = 0f;
				}
				if (avs <= 0f)
				{
					m_Beh.StopAudio(m_Beh.SE_WEAPON_SPIN_LOOP);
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
