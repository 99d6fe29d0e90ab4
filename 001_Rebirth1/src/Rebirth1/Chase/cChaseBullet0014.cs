/*
 * Moves a ground-level grenade effect, tagged as boss attack NA, in a straight line along negative
 * z and removes it after ten seconds. EntryDirect flattens the height to 0 and copies BULLET_SPEED
 * into the velocity, so the speed must be set before it is called. UpdateEnemy spends one frame in
 * APPEAR to start the countdown, then moves the object and counts down in ACCEL1.
 */
using System;

using UnityEngine;

using Rebirth1;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//
	// cBulletシリーズはcChaseEnemyクラスを継承している、cChaseEnemyとの差異は
	// Chase完了時に遅れて削除される等があります
	//	発射エフェクトバレット（グレネード平行移動）
	//
	public class cChaseBullet0014 : cChaseEnemy
	{
		private const float LIFE_SPAN = 10;

		static GameObject	m_Eff_00Org;
		static bool			m_Loaded;
		static public void preload()
		{
			if ( !m_Loaded )
			{
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss001_Type001_PlasmaGrenade_01.prefab", typeof( GameObject ) ) as GameObject;
				m_Loaded = true;
			}
		}
		static public void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type001/";

		public bool m_Wait;							// trueのまま停止する

		public float	m_AddZ;			// 最終積算値

		/// <summary>
		/// Public so a spawner such as cChaseBullet0013 can change it before EntryDirect reads it.
		/// </summary>
		public float BULLET_SPEED	= 30;

		public cChaseBullet0014( GameObject obj ) : base( obj )
		{
			preload();
		}

		~cChaseBullet0014()
		{
		}

		//
		// 直接指定で発射点のオブジェクト生成
		//
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;

			// 攻撃状態管理のアタッチ
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			ai.m_SpeedDeceleration = (int)(m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA ));

			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = 0;
			m_Z = z;

			m_AddZ = BULLET_SPEED;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		//
		// update　エネミーアクションの更新
		//
		public override void UpdateEnemy( float px, float pz )
		{
			float delta = Time.deltaTime;

			switch ( m_State )
			{
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = LIFE_SPAN;
					break;

				case eAIState.AI_STATE_ACCEL1:
					if ( avs > 0 )
					{
						// At the default 30 units per second the object travels about 300 units
						// along negative z before the countdown drops below zero and it is
						// destroyed.
						m_Z -= m_AddZ * delta;
						avs -= delta;
						if ( avs < 0 )
						{
							avs = 0;

							UnityEngine.Object.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					break;
			}
		}
	}
}
