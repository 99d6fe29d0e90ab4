/*
 * Launches a grenade on an arc from the entry point to a target point and, at landing time, spawns
 * a straight-moving cChaseBullet0014 at the landing spot. EntryDirect fits the arc so the height
 * starts at y, peaks at TOP_Y and reaches 0 after LIFE_SPAN1 seconds. It also sets a constant XZ
 * velocity that reaches (tx, tz) in that same time. UpdateEnemy samples the arc each frame, spawns
 * the follow-up exactly once, and destroys the grenade at LIFE_SPAN2.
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
	//	発射エフェクトバレット（グレネード、対跳ね返り）
	//
	public class cChaseBullet0013 : cChaseEnemy
	{
		private const float WALL_LIMIT = 2.7f;			// 涙滴型なので動く距離を制限しないと画面上からもう一度流れ込む

		static GameObject	m_Eff_00Org;
		static bool			m_Loaded;
		static public void preload()
		{
			if ( !m_Loaded )
			{
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss001_Type001_PlasmaGrenade_00.prefab", typeof( GameObject ) ) as GameObject;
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

		public float	m_AddX;			// 最終積算値
		public float	m_AddY;			// 最終積算値
		public float	m_AddZ;			// 最終積算値
		float			m_pA;
		float			m_pK;
		float			m_time1;

		public float TOP_Y			= 3.0f;
		public float LIFE_SPAN1		= 1.5f;
		public float LIFE_SPAN2		= 2.0f;
		public float BULLET_SPEED	= 30;

		public cChaseBullet0013( GameObject obj ) : base( obj )
		{
			preload();
		}

		~cChaseBullet0013()
		{
		}

		//
		// 直接指定で発射点のオブジェクト生成
		//
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float tx, float tz )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;

			// 攻撃状態管理のアタッチ
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			ai.m_SpeedDeceleration = (int)(m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA ));

			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// 二次関数 plasmaBullet01
			float k1 = y;
			// Solves y*k^2 + 2(y-TOP_Y)*k + (y-TOP_Y) = 0, the condition for the arc a*(r+k)^2 +
			// TOP_Y, with a = (y-TOP_Y)/k^2, to start at y when r is 0 and reach 0 when r is 1.
			float k2 = 2.0f * ( y - TOP_Y );
			float k3 = y - TOP_Y;
			float rt = Mathf.Sqrt( k2 * k2 - 4.0f * k1 * k3 );
			float x1 = ( -k2 + rt ) / ( 2.0f * k1 );
			float x2 = ( -k2 - rt ) / ( 2.0f * k1 );

			// この値は少なくとも-1から0の範囲に入っている
			m_pK = ( x2 <= 0 && x2 >= -1.0f ) ? x2 : x1;
			// Example with y = 1 and TOP_Y = 3: the roots are about 4.449 and -0.449, so k =
			// -0.449 and a is about -9.9, giving a peak of 3 at r = 0.449 and a height of about 0
			// at r = 1.
			m_pA = ( y - TOP_Y ) / ( ( m_pK ) * ( m_pK ) );

			// y = a1 * ( x + c1 )^2 + 3　で時間と接続する
			avs = LIFE_SPAN1;
			// Dividing by the flight time makes the horizontal motion end at the target exactly
			// when the arc returns to 0.
			m_AddX = ( tx - m_X ) / avs;
			m_AddZ = ( tz - m_Z ) / avs;
			m_State = eAIState.AI_STATE_ACCEL1;
			m_time1 = 0;

			return m_Object;
		}

		private float GetPosY( float rate )
		{
			return m_pA * ( rate + m_pK ) * ( rate + m_pK ) + TOP_Y;
		}

		//
		// update　エネミーアクションの更新
		//
		public override void UpdateEnemy( float px, float pz )
		{
			float delta = Time.deltaTime;
			switch ( m_State )
			{
				case eAIState.AI_STATE_ACCEL1:
				{
					// Keeping the previous time lets the landing check fire only on the one frame
					// that crosses LIFE_SPAN1.
					float time0 = m_time1;
					m_time1 += delta;

					m_X += m_AddX * delta;
					m_Y = GetPosY( m_time1 / LIFE_SPAN1 );
					m_Z += m_AddZ * delta;

					// 爆発が起こる
					if ( time0 < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1 )
					{
						// The follow-up takes this grenade's speed before its EntryDirect copies
						// it into the velocity, and is then handed to the map through AddBullets.
						cChaseBullet0014 be1 = new cChaseBullet0014( m_MakeMap.gameObject );
						if ( be1 != null )
						{
							be1.BULLET_SPEED = BULLET_SPEED;
							GameObject efObj1 = be1.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );
							if ( efObj1 != null )
							{
								m_MakeMap.AddBullets( be1 );
							}
						}
					}

					// Between LIFE_SPAN1 and LIFE_SPAN2 the grenade keeps its XZ velocity while
					// the arc continues below zero.
					if ( m_time1 >= LIFE_SPAN2 )
					{
						UnityEngine.Object.Destroy( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
				}
				default:
					break;
			}
		}
	}
}
