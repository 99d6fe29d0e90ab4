/*
 * Spawns a spinning effect bullet from a shared prefab, tags it as boss attack A with the stage's
 * deceleration, and flies it toward the player's position at release. The constructor's preload
 * must have set the prefab before EntryDirect instantiates it. EntryDirect hides the spinning
 * child by zeroing its scale, and UpdateEnemy grows it back over one second. While m_Wait is true
 * the bullet stays in APPEAR. Once released it fixes a velocity, optionally rotated by the launch
 * angle, moves for 1.5 s and destroys itself.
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
	//	発射エフェクトバレット（くるくる）
	//
	public class cChaseBullet0011 : cChaseEnemy
	{
		private const float BULLET_SPEED = 1;		// 徐行速度
		private const float BULLET_SCALE_WAIT = 1;	// 拡大待時間

		public bool m_Wait;							// trueのまま停止する

		/// <summary>
		/// Prefab shared by all instances; preload fills it once, and unload clears both fields so
		/// the next preload loads it again.
		/// </summary>
		static GameObject	m_Eff_00Org;
		static bool			m_Loaded;
		static public void preload()
		{
			if ( !m_Loaded )
			{
				m_Eff_00Org = cResources.Load( EFFPATH + "Thunder/Eff_Boss001_Type001_Thunder_Bullet_00.prefab", typeof( GameObject ) ) as GameObject;
				m_Loaded = true;
			}
		}
		static public void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type001/";

		Transform	m_BulletTrans;	// 角度だけを発射時更新するくるくるのtransform;
		float		m_ScaleCount;	// 拡大縮小制御カウンター
		float		m_Scale = BULLET_SPEED;		// くるくるの大きさ

		public float	m_AddX;			// 最終積算値
		public float	m_AddY;			// 最終積算値
		public float	m_AddZ;			// 最終積算値
		public float	m_Angle;		// 発射角

		public cChaseBullet0011( GameObject obj ) : base( obj )
		{
			preload();
		}

		~cChaseBullet0011()
		{
		}

		private void SmokeEnabled( bool val )
		{
			// Switches emission on or off for every particle system under the controlled object,
			// including one on the root itself.
			ParticleSystem[] list = m_ObjControl.GetComponentsInChildren<ParticleSystem>();
			foreach ( ParticleSystem ps in list )
			{
				ps.enableEmission = val;
			}
		}

		//
		// 直接指定で発射点のオブジェクト生成
		//
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float angle = 0 )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;

			// 攻撃状態管理のアタッチ
			cChaseAttackInfo ai = m_Object.AddComponent< cChaseAttackInfo >();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			ai.m_SpeedDeceleration = (int)(m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A ));

			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Angle = angle * Mathf.Deg2Rad;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			// 角度だけ更新（くるくるの動き）
			Transform[] tra = m_ObjControl.GetComponentsInChildren<Transform>();
			// Only the first transform with this name is taken; if none matches, m_BulletTrans
			// stays null and both the growth step and LookAtPlayer do nothing.
			foreach ( Transform tr in tra )
			{
				if ( tr.name == "Eff_Freeze_Bullet_Rotation_00" )
				{
					m_BulletTrans = tr;
					Vector3 scl = tr.localScale;
					m_Scale = scl.x;
					// The prefab's own x scale becomes the target size, and the spinner starts
					// invisible at zero.
					tr.localScale = new Vector3( 0, 0, 0 );
					break;
				}
			}
			m_ScaleCount = BULLET_SCALE_WAIT;
			return m_Object;
		}

		//
		// Bulletのまま、角度だけプレイヤーに向く
		//
		private void LookAtPlayer()
		{
			if ( m_BulletTrans == null )
			{
				return;
			}

			m_BulletTrans.LookAt( m_MakeMap.GetPlayerBody().transform );
		}

		//
		// update　エネミーアクションの更新
		//
		public override void UpdateEnemy( float px, float pz )
		{
			float delta = Time.deltaTime;

			// くるくるの拡大制御
			if ( m_BulletTrans != null && m_ScaleCount > 0 )
			{
				m_ScaleCount -= Time.deltaTime;
				if ( m_ScaleCount < 0 )
				{
					m_ScaleCount = 0;
				}
				// Linear growth: 0.25 s after entry the counter is 0.75, so the spinner is a
				// quarter of its target size; it reaches full size once the counter is clamped to
				// zero.
				float scl = m_Scale * ( 1 - m_ScaleCount ) / BULLET_SCALE_WAIT;
				m_BulletTrans.localScale = new Vector3( scl, scl, scl );
			}

			switch ( m_State )
			{
				case eAIState.AI_STATE_APPEAR:
					if ( m_Wait )
					{
						break;
					}
					m_State = eAIState.AI_STATE_ACCEL1;

					// With a speed factor of 1 the velocity equals the offset, so an unrotated
					// bullet would reach the player's x and z, and a height of 0.5, one second
					// after release.
					m_AddX = ( px - m_X ) * BULLET_SPEED;
					m_AddY = ( 0.5f - m_Y ) * BULLET_SPEED;
					m_AddZ = ( pz - m_Z ) * BULLET_SPEED;

					// 発射角度修正
					if ( m_Angle != 0 )
					{
						// Rotates the XZ velocity by the launch angle in radians; at 90 degrees
						// cos is 0 and sin is 1, so the new z is minus the old x and the new x is
						// the old z.
						float cos = Mathf.Cos( m_Angle );
						float sin = Mathf.Sin( m_Angle );
						float tempZ = m_AddZ * cos - m_AddX * sin;
						float tempX = m_AddZ * sin + m_AddX * cos;
						m_AddZ = tempZ;
						m_AddX = tempX;
					}

					// ボスの横から出すので、固定秒数で消えるようにして見えなくしています。
					avs = 1.5f;
					break;

				case eAIState.AI_STATE_ACCEL1:
					// Position advances by velocity times frame time every update; the 1.5 s
					// countdown set on release decides when the object is destroyed and the
					// references cleared.
					m_X += m_AddX * delta;
					m_Y += m_AddY * delta;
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
