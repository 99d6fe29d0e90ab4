/*
 * Creates an empty object under the given parent, fires one energy stream toward the player hole
 * after a delay, then destroys the object. EntryDirect stores the position, delay, cloud count and
 * amount, and sets the state to APPEAR. UpdateEnemy counts the delay down and emits on the frame
 * the delay goes negative. It then switches to ACCEL1 and destroys the object on the next update.
 */
using System;

using UnityEngine;

using Rebirth1;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//
	// cBulletシリーズはcChaseEnemyクラスを継承している、他クラスとの差異は
	// Chase完了時に遅れて削除される等があります
	//
	public class cChaseBullet0000 : cChaseEnemy
	{

		// 暫定値
		int ENERGY_PARTICLE = 4;
		float ENERGY_NUM = 4.0f;

		public cChaseBullet0000( GameObject obj ) : base( obj )
		{
		}

		~cChaseBullet0000()
		{
		}

		//
		// 直接指定で発射点のオブジェクト生成
		//
		//（obj, parent, x, y, z, 生成時間、吸収フィーバーの溜まり値、エネルギー雲の数）
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float wait , float energy,int particle)
		{
			m_Object = new GameObject();
			m_Object.name = "bullet0000";
			m_Object.transform.parent = parent;

			m_Emitter = m_Object;		// チャージエフェクト出すエミッター

			// These instance fields replace their defaults of 4 before the first update reads
			// them.
			ENERGY_PARTICLE = particle;
			ENERGY_NUM = energy;

			m_X = x;
			m_Y = y;
			m_Z = z;
			avs = wait;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

		//
		// 更新
		//
		public override void UpdateEnemy( float px, float pz )
		{
			switch ( m_State )
			{
				case eAIState.AI_STATE_APPEAR:
					// The countdown branch runs only while avs is positive, so a wait of zero or
					// less never emits and the object stays in APPEAR.
					if ( avs > 0 )
					{
						avs -= Time.deltaTime;

						if ( avs < 0 )
						{
							// 2015年06月04日木曜日	20:46
							m_State = eAIState.AI_STATE_ACCEL1;
							EmitLifeStream( m_MakeMap.GetPlayerHole(), 0.0f, ENERGY_PARTICLE, ENERGY_NUM );
						}
					}
					break;


				case eAIState.AI_STATE_ACCEL1:
					UnityEngine.Object.Destroy( m_Object );
					m_State = eAIState.AI_STATE_NONE;
					break;

			}
		}
	}
}
