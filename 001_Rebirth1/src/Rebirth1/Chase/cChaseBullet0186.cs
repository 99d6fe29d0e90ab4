/*
 * Drives a projectile that travels along X at BULLET_SPEED. While its child "bomb" collider is
 * enabled, it reports its distance to the player into the boss behaviour's shared DistanceMin.
 * preload loads the prefab once for all instances. EntryDirect creates the object, sets up
 * rigidbody collision, finds the "bomb" child and turns the object to face its travel direction.
 * UpdateEnemy spends one frame in APPEAR to start a LIFE_SPAN timer, then moves and measures every
 * frame until the timer runs out and the object is destroyed. While the map reports damage camera
 * or barrier wait, the code forces DistanceMin to 0.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	public class cChaseBullet0186 : cChaseEnemy
		{
		/// <summary>
		/// Seconds of travel after the APPEAR frame.
		/// </summary>
		private	const float		LIFE_SPAN = 3.0f;

		/// <summary>
		/// Signed speed: positive moves toward +X and negative toward -X. The sign also picks the
		/// facing in EntryDirect, so it must be set before that call.
		/// </summary>
		public float	BULLET_SPEED = 10.0f;

		//		オリジナルオブジェクト
	    private static GameObject m_Eff_00Org;
		//		事前ロードフラグ
		private static bool       m_Loaded = false;
		//		public変数
		public	bool	m_Wait;

		/// <summary>
		/// Child whose collider enables the distance test. When it is null, no distance is
		/// reported.
		/// </summary>
		private GameObject	m_Bomb;
		//	コンストラクタ
		public cChaseBullet0186( GameObject obj ):base( obj )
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
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss009_Type002_Attack04_01.prefab" ,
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
			m_Loaded = false;
			}
		//	デストラクタ
		~cChaseBullet0186()
			{
			}
		cBoss018Behaviour m_Beh;
		//	出現（装飾用）
		//		出現
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
			{
			m_Object    = (GameObject)GameObject.Instantiate( m_Eff_00Org,
																m_Eff_00Org.transform.position,
																m_Eff_00Org.transform.rotation );
			// Configures the new object's collision with interpolated rigidbody motion and
			// continuous collision detection.
			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );

            m_Object.transform.parent = parent;
			m_X	= x;
			m_Y	= y;
			m_Z	= z;
			//      オブジェクトコントローラ取得
			GetObjControl( );
			//	開始モード
			m_State = eAIState.AI_STATE_APPEAR;
			//	子の爆発オブジェクトを探します
			cChaseCollision[]	acoll	= m_Object.GetComponentsInChildren<cChaseCollision>( );
			foreach( cChaseCollision coll in acoll )
				{
				// The first cChaseCollision on a child named "bomb" is used.
				if( (coll.gameObject.name == "bomb") )
					{
					m_Bomb = coll.gameObject;
					break;
					}
				}
			m_Beh	= (cBoss018Behaviour)m_MakeMap.GetBossBehaviour( );

			// Faces -90° about Y for positive speed and +90° otherwise, including a speed of 0.
			m_ObjControl.transform.localRotation	= Quaternion.Euler( 0, (BULLET_SPEED>0)?-90:90, 0 );

			return	m_Object;
			}
		//		ゲームマネージャー
		public override void UpdateEnemy( float px, float pz )
			{
			float	deltaTime	= Time.deltaTime;
			//		状態で分岐
			switch( m_State )
				{
				case eAIState.AI_STATE_APPEAR:
					// APPEAR lasts one frame and only starts the lifetime.
					m_State	= eAIState.AI_STATE_ACCEL1;
					avs = LIFE_SPAN;
					break;
				case eAIState.AI_STATE_ACCEL1:
					{
					//	弾速に応じて移動させる
					m_X	+= BULLET_SPEED * deltaTime;
					// Measuring stops once any bullet sharing m_Beh has driven DistanceMin to 0,
					// or while the player is invincible.
					if( m_Bomb != null && m_MakeMap.PlayerInvincible == false && m_Beh.DistanceMin > 0 )
						{
						Collider	coli	= m_Bomb.GetComponent<Collider>( );
						// A disabled collider suppresses the report, which lets the prefab's own
						// animation switch the danger on and off.
						if( coli.enabled == true )
							{
							//	当たり判定の設定がある場合
							float	scale	= m_MakeMap.GetLaneSize( );
							// Z is scaled by 0.3 and X by lane size for both the bullet and the
							// player, matching the other bullets of this boss.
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
							float	len	= lvec.magnitude;
							//	プレイヤーとの距離が当たり判定の大きさを割り込んだ
							if( m_Beh.DistanceMin > len )
								{
								// Keeps the minimum over all bullets sharing m_Beh.
								m_Beh.DistanceMin	= len;
								}
							}
						}
					// Zero makes this and the sibling bullets skip their measurement while it
					// stays 0.
					if( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 )
						{
						m_Beh.DistanceMin	= 0;
						}
					if( avs > 0 )
						{
						avs	-= deltaTime;
						// Destruction needs avs to go strictly below zero after the decrement.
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
		}
}
