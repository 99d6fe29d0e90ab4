/*
 * Drops a block of ice from a height while a ground marker shows where the player stood when the
 * ice was spawned. EntryDirect makes the falling object and, through createShadowEffect, a
 * cChaseBulletE0237 marker; if the marker fails, the ice is destroyed and null is returned.
 * UpdateEnemy waits FALL_TIME, lets the ice fall with constant acceleration, and spawns one
 * cChaseBulletE0238 break effect just above the ground. On impact it stops the effects, removes
 * the child named bomb and waits two seconds before destroying the object. The owner in
 * m_ParentObj plays the fall and crash sounds and gets StopBlizzaga at the end; StopEffect cuts
 * this chain short.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ブリザガ用魔法陣の上から降りてくる
	/// </summary>
	public class cChaseBulletE0236 : cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

		//*** prefab
		private static GameObject	m_Eff_00Org			= null;		// ★エフェクト

		//*** Work
		private float m_timer;
		/// <summary>
		/// Works as the fall acceleration, not a speed: the height drops by 0.5 * BULLET_SPEED * t
		/// squared.
		/// </summary>
		public  float BULLET_SPEED;
		public  float SPEED_DECELERATION = 50.0f;
		public  float BULLET_SCALE       =  1.0f;
		/// <summary>
		/// Seconds the ice hangs in place before it starts to fall.
		/// </summary>
		public  float FALL_TIME          =  1.0f;

		private static bool		m_Loaded = false;

		/// <summary>
		/// Ground marker created in EntryDirect. It is told to fade on impact and in StopEffect.
		/// </summary>
		private cChaseBulletE0237 m_shadowEff;

		/// <summary>
		/// The owning enemy. It is used for sounds and for ending the Blizzaga state when the ice is
		/// destroyed.
		/// </summary>
		public	GameObject	m_ParentObj;
		/// <summary>
		/// Euler angles handed on to the break effect so its particles face this way.
		/// </summary>
		public 	Vector3		m_Angle;

		/// <summary>
		/// Starting height. The fall is computed from this value every frame instead of stepping
		/// m_Y.
		/// </summary>
		private float m_firstY;

		// 破壊エフェクト生成済みかどうか
		private bool createdBreakEffect = false;

		// コンストラクタ
		public cChaseBulletE0236(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_00Org  = cResources.Load(EFFPATH + "Eff_ne008_002_Blizzaga_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_00Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0236()
		{
		}

		// 降らせるやつ
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_00Org == null)
			{
				return null;
			}

			m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			
			m_Object.transform.parent = parent;
			
			// 攻撃力の付与
			cChaseAttackInfo attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_023_ATTACK1;
			attack.m_SpeedDeceleration = SPEED_DECELERATION;
			
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			m_State   = eAIState.AI_STATE_APPEAR;
			m_firstY  = m_Y;

			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

			// 地上用エフェクト作成
			if (!createShadowEffect())
			{
				// 失敗したら破棄
				destroyObject();
				// If m_ParentObj is already set, destroyObject also calls StopBlizzaga on the
				// owner, so a failed marker ends that state.
				return null;
			}
			
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			// After StopEffect or destroyObject, m_Object is null and the state machine halts
			// here.
			if (m_Object == null)
			{
				return;
			}
			
			float	dt = Time.deltaTime;
			
			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					{
				        m_State = eAIState.AI_STATE_ACCEL1;
						avs = FALL_TIME;
						
						break;
					}
					
				case eAIState.AI_STATE_ACCEL1:
					{
						// タイマーを減らして、0になったら次へ
						if (avs >= 0.0f)
						{
							avs -= dt;
							
							// The strict < 0 test matches the >= 0 guard above, so the switch to
							// falling happens exactly once.
							if (avs < 0.0f)
							{
								// 落下開始
								m_timer = 0.0f;
								// m_timer restarts at zero so the fall curve begins exactly at
								// m_firstY.
								m_State = eAIState.AI_STATE_ACCEL2;
								
								if (m_ParentObj != null)
								{
									mbChaseEnemy023 parentScript = m_ParentObj.GetComponent<mbChaseEnemy023>();
									
									// 氷が降ってくる時の音を鳴らす
									if (parentScript != null)
									{
										parentScript.PlayAudio(parentScript.SE_FALL_ICE, m_Object);
									}
								}
							}
						}
						
						break;
					}
					
				case eAIState.AI_STATE_ACCEL2:
					{
						m_timer += dt;
						// Example: with m_firstY 5 and BULLET_SPEED 10, the ice enters the 0.5
						// band after about 0.95 s and reaches the ground after 1 s.
						m_Y = m_firstY - 0.5f * BULLET_SPEED * m_timer * m_timer;
						// The ice lands on the first frame that m_Y is below zero. m_X and m_Z
						// never change during the fall.
						if (m_Y < 0.0f)
						{
							// 終了まで降ったら爆発SEが鳴るまで待つ時間
							avs = 2.0f;
							m_State = eAIState.AI_STATE_ACCEL3;
							
							// 地面に到達
							if (m_ParentObj != null)
							{
								mbChaseEnemy023 parentScript = m_ParentObj.GetComponent<mbChaseEnemy023>();
								
								// 地面にぶつかったら、終了音を鳴らす
								if (parentScript != null)
								{
									parentScript.PlayAudio(parentScript.SE_CRASH_ICE, m_Object);
								}
							}
							
							// 効果音発生中のエフェクトを止める（効果音はAudioClipで再生しているので止まらない）
							StopEffect(m_Object);
							
							// 見えない爆弾を消す
							DeleteBomb();
							
							// Fades the ground marker as the ice hits.
							m_shadowEff.StopEffect();
						}
						else
						{
							// The break effect starts just before impact, and createdBreakEffect
							// limits it to one. If a single frame carries m_Y from 0.5 or more
							// straight below zero, this branch is skipped and no break effect is
							// made.
							if (m_Y < 0.5f)
							{
								if(!createBulletBreakEffect())
								{
									break;
								}								
							}
						}
						
						break;
					}
				case eAIState.AI_STATE_ACCEL3:
					{
						// 終了する前の待機時間（効果音が鳴る時間を残す為）
						avs -= dt;
						// Once the two seconds set on impact have run out, the object is destroyed
						// and the owner leaves Blizzaga.
						if (avs < 0)
						{
							destroyObject();
						}
						
						break;
					}
					
				default:
					{
						break;
					}
			}
		}

		// エフェクトを破棄
		private void destroyObject()
		{
			Object.Destroy(m_Object);
			m_Object = null;
			// m_ParentObj is null after StopEffect or once the enemy has dropped it, and then the
			// Blizzaga state is not switched off here.
			if(m_ParentObj != null)
			{
				mbChaseEnemy023 parentScript = m_ParentObj.GetComponent<mbChaseEnemy023>();
				if (parentScript != null)
				{
					// ブリザガ中をOFFにする
					parentScript.StopBlizzaga();
				}
			}
			
		}
		
		// 地面用エフェクト作成
		private bool createShadowEffect()
		{
			// 地面に氷を作る
			m_shadowEff = new cChaseBulletE0237(m_MakeMap.gameObject);
			if (m_shadowEff == null)
			{
				return false;
			}
			m_shadowEff.BULLET_SCALE = BULLET_SCALE;
			// The marker goes on the ground at the player's current x and z, not at the x and z
			// the ice was given.
			GameObject shadowObj = m_shadowEff.EntryDirect(m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), 0.0f, m_MakeMap.GetPlayerZ());
			if (shadowObj == null)
			{
				m_shadowEff = null;
				return false;
			}
			m_MakeMap.AddBullets(m_shadowEff);
			
			return true;
		}
		
		// 地面に到達した氷が砕けるエフェクト作成
		private bool createBulletBreakEffect()
		{
			// 破壊エフェクト生成済みなら終了
			if(createdBreakEffect)
			{
				return true;
			}
			// 破壊エフェクト生成済みにする
			createdBreakEffect = true;
			
			// 地面に到達した氷が砕ける
			cChaseBulletE0238 breakEffectParts = new cChaseBulletE0238(m_MakeMap.gameObject);
			if (breakEffectParts == null)
			{
				return false;
			}
			// パーティクルの向きを指定する
			breakEffectParts.m_Angle = m_Angle;
			breakEffectParts.BULLET_SCALE = BULLET_SCALE;
			// Placed at the ice's x and z, at ground height 0.
			GameObject breakEffectObj = breakEffectParts.EntryDirect( m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z);
			if( breakEffectObj == null)
			{
				return false;
			}
			m_MakeMap.AddBullets(breakEffectParts);
			
			return true;
			
		}
		
		// エフェクトを止める
		private void StopEffect(GameObject effect)
		{
			if(effect == null)
			{
				return;
			}
			// The search includes the object itself as well as its active children. Nothing is
			// destroyed here; the scripts are only told to stop.
			Eff_EnemyEffFade[] effectScriptList = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
			
			foreach( Eff_EnemyEffFade effFadeScript in effectScriptList )
			{
				effFadeScript.m_EffStop = true;
			}
		}
		
		// 見えないエフェクトを削除
		private void DeleteBomb()
		{
			// bomb：見えないエフェクト　子オブジェクトに含まれているので、検索して、削除
			Transform[] childList = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform child in childList)
			{
				// Only the first Transform named bomb is removed, and the search includes m_Object
				// itself.
				if (child.name == "bomb")
				{
					Object.Destroy(child.gameObject);
					break;
				}
			}
		}
		
		// エフェクトを停止
		public void StopEffect()
		{
			// m_Object is cleared without Object.Destroy here, so UpdateEnemy stops at its null
			// check from then on.
			if(m_Object != null)
			{
				DeleteBomb();
				StopEffect(m_Object);
				m_Object = null;
			}
			if(m_shadowEff != null)
			{
				m_shadowEff.StopEffect();
			}
			m_ParentObj = null;
		}
	}
}
