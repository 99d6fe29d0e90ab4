/*
 * Creates a ground ring spawned by cChaseBullet0184 that tests, each frame, whether the player is
 * touching its circular edge. It records the closest approach in the boss behaviour's DistanceMin
 * and, on contact, attaches an explosion with attack info to the player. preload loads the ring
 * and explosion prefabs once for all instances. EntryDirect sets animation and particle playback
 * to the given speed, finds the child named "anim" whose X scale sets the ring radius, and sets
 * the lifetime to DEFAULT_LIFE divided by speed. In auto-play, a near miss requests one jump
 * instead of a hit. KillSoon makes the next update destroy the object.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1_Debug;


namespace Rebirth1.Chase
{
	public class cChaseBullet0185 : cChaseEnemy
		{
		/// <summary>
		/// Written into DistanceMin after an auto jump. This instance then stops lowering it,
		/// because its m_SemiAuto is true.
		/// </summary>
		private const float LARGE_NUM = 1e+07f;
		private const float WALL_LIMIT = 2.7f;
		private const float DEFAULT_LIFE = 3.0f;

		/// <summary>
		/// COLLISION_SCALE times the "anim" child's X scale gives the ring radius. COLLISION_RADIUS
		/// is how far the player may be from that radius and still be hit.
		/// </summary>
		public float COLLISION_SCALE = 2.0f;
		public float COLLISION_RADIUS = 0.5f;
		/// <summary>
		/// Extra margin for the auto jump. With the defaults, the jump triggers when the distance
		/// from the ring is under 0.5 + 1.5 = 2.0.
		/// </summary>
		private float SEMI_COLLISION_RADIUS = 1.5f;
		//		オリジナルオブジェクト
	    private static GameObject m_Eff_00Org;
		private static GameObject m_Bomb_Org;
		//		事前ロードフラグ
		private static bool       m_Loaded = false;
		//		public変数
		public	bool	m_Wait;
		/// <summary>
		/// Set once this ring has requested an auto jump. After that, it never requests another
		/// jump, never hits, and never lowers DistanceMin.
		/// </summary>
		private bool	m_SemiAuto;
		private float	m_time1;
		/// <summary>
		/// Child found by name. When it is null, the whole player test is skipped and the ring only
		/// expires.
		/// </summary>
		private GameObject	m_AnimObj;
		//	コンストラクタ
		public cChaseBullet0185( GameObject obj ):base( obj )
			{
			preload();
			}
		//		パス指定
		const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type002/";
		//
		//	静的コンストラクタ（ロード用）
		public	static	void	preload( )
			{
			//	ロードがまだだったら
			if( m_Loaded == false )
				{	//	リソースロード
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss009_Type002_Attack03_02.prefab" ,
												typeof(GameObject) ) as GameObject;
				m_Bomb_Org	= cResources.Load( EFFPATH + "Eff_Boss009_Type002_Bomb.prefab" ,
												typeof(GameObject) ) as GameObject;
				// フラグをセットしてリソースのロードがすんだことを記録しておく
				m_Loaded = true;
				}
			}
		//	静的デストラクタ（解放用）
		public	static	void	unload( )
			{
			//	リソース解放
			m_Eff_00Org = null;
			m_Bomb_Org = null;
			m_Loaded = false;
			}
		//	デストラクタ
		~cChaseBullet0185()
			{
			}
		//	出現（装飾用）
		//		出現
		cBoss018Behaviour m_Beh;
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float speed )
			{
			m_Object    = (GameObject)GameObject.Instantiate( m_Eff_00Org,
																m_Eff_00Org.transform.position,
																m_Eff_00Org.transform.rotation );
            m_Object.transform.parent = parent;
			m_X	= x;
			m_Y	= y;
			m_Z	= z;
			//      オブジェクトコントローラ取得
			GetObjControl( );
			Animation[]	objAnims	= m_Object.GetComponentsInChildren<Animation>( );
			foreach( Animation objAnim in objAnims )
				{
				foreach( AnimationState objState in objAnim )
					{
					if( objState.enabled )
						{
						// Only animation states already enabled at spawn take the new speed.
						objState.speed = speed;
						}
					}
				}
			ParticleSystem[]	objChildren	= m_Object.GetComponentsInChildren<ParticleSystem>( );
			foreach( ParticleSystem objPs in objChildren )
				{
				objPs.playbackSpeed	= speed;
				}
			//	当たり判定のあるアニメーションオブジェクトを探す
			Transform[]	children	= m_Object.GetComponentsInChildren<Transform>( );
			foreach( Transform child in children )
				{
				// The first child named "anim" wins, and the search stops there.
				if( child.name == "anim" )
					{
					m_AnimObj	= child.gameObject;
					break;
					}
				}
			m_Beh	= (cBoss018Behaviour)m_MakeMap.GetBossBehaviour( );
			m_Beh.PlayAudio( m_Beh.SE_LIGHTBALL_HIT, m_Object );
			//	開始モード
			m_State = eAIState.AI_STATE_ACCEL1;
			// Lifetime shrinks as speed grows. Speed 5 gives 3 / 5 = 0.6 s. Speed must be
			// non-zero, because 0 makes avs infinite and the ring never expires.
			avs = DEFAULT_LIFE / speed;

			// The debug torus mirrors the hit test: R1 is the ring-radius factor and R2 is the
			// distance tolerance.
			if( m_AnimObj != null && cDebugSetting.showCollision == true )
				{
				mbChaseDispCollider	coli	= m_AnimObj.AddComponent<mbChaseDispCollider>( );
				coli.m_Shape = mbChaseDispCollider.eShapeType.TORUS;
				coli.m_Color = new Color( 1, 0, 0, 0.3f );
				coli.m_TorusCenter = Vector3.zero;
				coli.m_TorusR1 = COLLISION_SCALE;
				coli.m_TorusR2 = COLLISION_RADIUS;
				}

			return	m_Object;
			}
		//		ゲームマネージャー
		public override void UpdateEnemy( float px, float pz )
			{
			float	deltaTime	= Time.deltaTime;
			//		状態で分岐
			switch( m_State )
				{
				case eAIState.AI_STATE_ACCEL1:
					{
					if( avs > 0 )
						{
						avs	-= deltaTime;
						// The test is skipped while the player is jumping or invincible, or once
						// DistanceMin has reached 0 from any bullet sharing m_Beh.
						if( m_AnimObj != null && m_MakeMap.IsJumping( ) == false && m_MakeMap.PlayerInvincible == false && m_Beh.DistanceMin > 0 )
							{
							// Lane numbers are scaled by lane size and Z by 0.3 for both the ring
							// and the player, so their difference is comparable.
							float	scale	= m_MakeMap.GetLaneSize( );
							float	ratioZ	= 0.3f;
							//	レーン番号を現在の座標に変換する
							float	nowX	= m_X * scale;
							float	nowZ	= m_Z * ratioZ;
							//	プレイヤーのレーン番号をプレイヤーの座標に変換する
							float	playerX	= m_MakeMap.GetPlayerX( ) * scale;
							float	playerY	= m_MakeMap.GetPlayerY( );
							float	playerZ	= m_MakeMap.GetPlayerZ( ) * ratioZ;
							//	弾とプレイヤーのベクトルを得る
							Vector3	lvec	= new Vector3( playerX - nowX, playerY - m_Y, playerZ - nowZ);
							//	弾とプレイヤーの距離に変換する
							float	scalelen	= m_AnimObj.transform.localScale.x * COLLISION_SCALE;
							// Distance from the ring's edge, not its centre. Take an anim scale of
							// 1 and COLLISION_SCALE 2, so the radius is 2: a player at 2.3 gives
							// len 0.3 and a hit, while a player at the centre gives len 2 and no
							// hit.
							float	len	= Mathf.Abs( lvec.magnitude - scalelen );
							//	プレイヤーとの距離が当たり判定の大きさを割り込んだ
							if( m_SemiAuto == false )
								{
								// The auto-jump branch needs auto-play on, no paralysis, no damage
								// wait and PlayerNoOp false. If any of these fail, the code falls
								// through to the real hit test.
								if( len < (COLLISION_RADIUS + SEMI_COLLISION_RADIUS) && cChasePlayer.ParalyzeCount == 0 && cMakeMap.PlayerNoOp( ) == false && m_MakeMap.ChasePlayer.DamageWaitCount == 0 && cMakeMap.m_IsAutoPlay == true )
									{
									m_MakeMap.InputJump	= true;
									m_Beh.DistanceMin	= LARGE_NUM;
									m_SemiAuto	= true;
									}
								else
									{
									if( len < COLLISION_RADIUS )
										{
										Transform	playerTr	= m_MakeMap.GetPlayer( ).transform;
										// The explosion is parented to the player's transform, so
										// it follows the player.
										GameObject	bomb_Obj	= (GameObject)GameObject.Instantiate( m_Bomb_Org,
																						playerTr.position,
																						playerTr.rotation );
										bomb_Obj.transform.parent = playerTr;

										cChaseAttackInfo bi	= bomb_Obj.AddComponent<cChaseAttackInfo>();
										// Tags the explosion as attack C and takes its slowdown
										// from the stage parameter for deceleration C.
										bi.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
										bi.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C );
										// Zero blocks further tests in every bullet that requires
										// DistanceMin greater than 0, which also prevents a second
										// hit from this ring.
										m_Beh.DistanceMin = 0;
										}
									}
								}
							// Keeps the smallest distance seen across the bullets that share
							// m_Beh.
							if( m_Beh.DistanceMin > len && m_SemiAuto == false )
								{
								m_Beh.DistanceMin	= len;
								}
							}
						if( avs < 0 )
							{
							avs = 0;
							GameObject.Destroy( m_Object );
							m_Object	= null;
							m_ObjControl	= null;
							m_State	= eAIState.AI_STATE_NONE;
							}
						}
					}
					break;
				}
			}
		public void KillSoon( )
			{
			// A tiny remaining life, so the next update with a frame time above 0.001 drives avs
			// negative and destroys the object.
			avs	= 0.001f;
			}
		}
}
