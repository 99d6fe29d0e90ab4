/*
 * Spawns a laser effect bullet tagged as boss attack B, plays the boss's shot sound once and a
 * looping laser sound bound to the object, then holds it in place for 1.5 s. UpdateEnemy counts
 * that wait down and fixes a velocity along z only, toward the player's current z. The bullet then
 * moves for about 1.33 s and destroys itself. Its x and y stay at their entry values throughout.
 */
using System;

using UnityEngine;

using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//
	// cBulletシリーズはcChaseEnemyクラスを継承している、cChaseEnemyとの差異は
	// Chase完了時に遅れて削除される等があります
	//	発射エフェクトバレット（レーザー）
	//
	public class cChaseBullet0012 : cChaseEnemy
	{
		private const float BULLET_SPEED = 1.2f;	// 徐進速度
		private const float BULLET_WAIT = 1.5f;		// 停止待時間

		public bool m_Wait;							// trueのまま停止する

		static GameObject	m_Eff_00Org;
		static bool			m_Loaded;
		static public void preload()
		{
			if ( !m_Loaded )
			{
				m_Eff_00Org = cResources.Load( EFFPATH + "LaserDrum/Eff_Boss001_Type001_LaserDrum_00.prefab", typeof( GameObject ) ) as GameObject;
				m_Loaded = true;
			}
		}
		static public void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type001/";

		public float	m_AddX;			// 最終積算値
		public float	m_AddY;			// 最終積算値
		public float	m_AddZ;			// 最終積算値

		public cChaseBullet0012( GameObject obj ) : base( obj )
		{
			preload();
		}

		~cChaseBullet0012()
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
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			ai.m_SpeedDeceleration = (int)(m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B ));

			m_Object.transform.parent = parent;

			cMakeMap.SetRigidContinuous( m_Object );

			// SE
			cBoss001Behaviour beh = (cBoss001Behaviour)m_MakeMap.GetBossBehaviour();
			// The sounds play only when the map returns a boss behaviour, and the cast requires it
			// to be a cBoss001Behaviour.
			if ( beh != null )
			{
				beh.PlayAudio( beh.SE_LASER_SHOT, null );
				beh.PlayAudio( beh.SE_LASER_LOOP, m_Object );
			}

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;
			avs = BULLET_WAIT;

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
					// The switch to ACCEL1 happens on the first update after the countdown reaches
					// zero or below, so the hold lasts at least 1.5 s.
					if ( avs > 0 )
					{
						avs -= delta;
					}
					else
					{
						m_State = eAIState.AI_STATE_ACCEL1;
						// Speed factor 1.2: a z offset of 10 gives 12 units per second, about 16
						// units covered in the 1.33 s before removal.
						m_AddZ = ( pz - m_Z ) * BULLET_SPEED;
						// ボスの横から出すので、固定秒数で消えるようにして見えなくしています。
						avs = 1.3333333f;
						break;
					}
					break;

				case eAIState.AI_STATE_ACCEL1:
					m_Z += m_AddZ * delta;
					if ( avs > 0 )
					{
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
