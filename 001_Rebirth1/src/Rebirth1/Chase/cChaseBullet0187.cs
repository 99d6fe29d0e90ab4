/*
 * Drives a homing projectile. It flies straight for STRAIGHT_TIME, then turns toward the player's
 * ground position at a rate limited by HORMING_LIMIT, reporting its ground distance to the player
 * into the boss behaviour's DistanceMin. EntryDirect scales the object from the boss's
 * ATK_E_EF_SCALE, converts the angle from degrees, increments m_BulletNum and starts a looping
 * spark sound. In UpdateEnemy, APPEAR builds a normalized starting direction. ACCEL1 then moves
 * through UpdateBullet, which splits the frame into steps of at most 1/60 s. The lifetime avs is
 * LIFE_SPAN plus FADE_TIME. When it crosses FADE_TIME, SetFade stops the effects, collider and
 * sound. When it goes below zero, m_BulletNum is decremented and the object destroyed.
 */
using UnityEngine;
using System;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	public class cChaseBullet0187 : cChaseEnemy
		{
		private const float WALL_LIMIT = 3.2f;
		/// <summary>
		/// Longest step of a movement substep, so homing turns are applied at least 60 times per
		/// second of travel.
		/// </summary>
		private const float MAX_DELTA = 1.0f / 60.0f;
		/// <summary>
		/// Target height for homing. It is also used as the vertical component of the distance
		/// vector, so the reported distance covers X and Z only.
		/// </summary>
		private const float LAND_Y = 0;
		private float BULLET_SCALE = 1.0f;

		/// <summary>
		/// Final seconds of life spent fading, with the collider off.
		/// </summary>
		private float FADE_TIME = 1.0f;

		public float	BULLET_SPEED = 10.0f;
		/// <summary>
		/// Vertical part of the starting direction before normalization, so the bullet starts
		/// angled downward.
		/// </summary>
		public float	BULLET_DIR_Y = -0.5f;
		public float	STRAIGHT_TIME = 0.5f;
		public float	LIFE_SPAN = 5.0f;
		/// <summary>
		/// Largest angle, in degrees, at which the bullet may turn by up to one radian per second.
		/// Larger angles turn proportionally slower: at 30°, the turn per second is 1/30 rad.
		/// </summary>
		public float	HORMING_LIMIT = 1.0f;

		//		オリジナルオブジェクト
	    private static GameObject m_Eff_00Org;
		//		事前ロードフラグ
		private static bool       m_Loaded = false;
		//		public変数
		public	bool	m_Wait;

		private GameObject	m_Bomb;
		public	float	m_AddX;
		public	float	m_AddY;
		public	float	m_AddZ;
		public	float	m_Angle;
		/// <summary>
		/// Guards SetFade so it runs only once.
		/// </summary>
		bool	m_Faded;
		/// <summary>
		/// Remaining straight-flight seconds, counted down in the substeps.
		/// </summary>
		float	m_StraightCount;
		//	コンストラクタ
		public cChaseBullet0187( GameObject obj ):base( obj )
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
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss009_Type002_Attack05_01.prefab" ,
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
		~cChaseBullet0187()
			{
			}
		cBoss018Behaviour m_Beh;
		//		出現
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float angle )
			{
			m_Object    = (GameObject)GameObject.Instantiate( m_Eff_00Org,
																m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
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
				if( (coll.gameObject.name == "fence") )
					{
					// The first cChaseCollision on a child named "fence" is used, and SetFade
					// disables its collider.
					m_Bomb = coll.gameObject;
					break;
					}
				}
			m_Beh	= (cBoss018Behaviour)m_MakeMap.GetBossBehaviour( );
			// The loop is stopped in SetFade. A bullet destroyed without fading would not reach
			// that stop call.
			m_Beh.PlayAudio( m_Beh.SE_SPARK_LOOP, m_Object );
			//	出現数を加算
			m_Beh.m_BulletNum++;

			//	拡大率
			m_ObjControl.transform.localScale   = Vector3.one * m_Beh.ATK_E_EF_SCALE;
			// Half of the effect scale is stored here, while the object itself is scaled by the
			// full value.
			BULLET_SCALE = m_Beh.ATK_E_EF_SCALE * 0.5f;

			//	角度は中央を0度として、右向きが＋、左向きが−の角度をラジアンに変換している
			m_Angle = angle * Mathf.Deg2Rad;
			//	直進時間をセット
			m_StraightCount	= STRAIGHT_TIME;
			// Entry adds one to m_BulletNum, and only the destroy path in UpdateEnemy removes it.
			return	m_Object;
			}
		/// <summary>
		/// Stops every fade component, disables the fence collider so UpdateBullet stops measuring,
		/// and stops the spark sound. It zeroes the X and Z heading, but during homing the next
		/// substep rebuilds them by rotating the remaining Y heading toward the player. The
		/// lifetime clamp never lengthens the remaining life.
		/// </summary>
		void	SetFade( )
			{
			Eff_EnemyEffFade[]	fades	= m_Object.GetComponentsInChildren<Eff_EnemyEffFade>( );
			foreach( Eff_EnemyEffFade fade in fades )
				{
				fade.m_EffStop	= true;
				}
			if( m_Bomb != null )
				{
				Collider	coli	= m_Bomb.GetComponent<Collider>( );
				coli.enabled	= false;
				}
			cChaseAudioClip.StopAudio( m_Beh.SE_SPARK_LOOP, m_Object );
			m_Faded	= true;
			m_AddX = 0;
			m_AddZ = 0;
			if( avs > FADE_TIME )
				{
				avs	= FADE_TIME;
				}
			}
		/// <summary>
		/// Moves the bullet by one substep. Speed is divided by lane size for X and by 0.3 for Z,
		/// so after the later conversion back, the world speed is BULLET_SPEED on every axis.
		/// </summary>
		void	UpdateBulletDelta( float deltaTime )
			{
			float	scale	= m_MakeMap.GetLaneSize( );
			float	ratioZ	= 0.3f;
			// During the straight phase the bullet moves along its current heading without homing.
			if( m_StraightCount > 0 )
				{
				// The substep that takes the count below zero skips the straight move and homes in
				// the same substep.
				m_StraightCount	-= deltaTime;
				if( m_StraightCount < 0 )
					{
					m_StraightCount	= 0;
					}
				else
					{
					m_X	+= m_AddX * (BULLET_SPEED / scale) * deltaTime;
					m_Y	+= m_AddY * BULLET_SPEED * deltaTime;
					m_Z	+= m_AddZ * (BULLET_SPEED / ratioZ) * deltaTime;
					return;
					}
				}
			//	レーン番号を現在の座標に変換する
			float	nowX	= m_X * scale;
			float	nowZ	= m_Z * ratioZ;
			//	自分の現在の座標を取得する
			//	プレイヤーのレーン番号をプレイヤーの座標に変換する
			float	playerX	= m_MakeMap.GetPlayerX( ) * scale;
			float	playerZ	= m_MakeMap.GetPlayerZ( ) * ratioZ;
			Vector3	vecNow	= new Vector3( m_AddX, m_AddY, m_AddZ);
			//	プレイヤーまでのベクトルを得る
			Vector3	vecTarget	= new Vector3( playerX - nowX, LAND_Y - m_Y, playerZ - nowZ);
			vecTarget.Normalize( );
			//	現在のベクトルとプレイヤーまでのベクトルの角度を比較し、プレイヤーまでのベクトルの方が小さければ、プレイヤーまで近づける
			float	angle	= Vector3.Angle( vecTarget, vecNow );
			// Example: with HORMING_LIMIT 1, an angle of 0.5° gives ratio 1, and an angle of 20°
			// gives 0.05. With a substep of 1/60 s, the turn at 20° is at most about 0.00083 rad.
			float	ratio	= (HORMING_LIMIT >= angle) ? 1.0f : (HORMING_LIMIT/angle);
			// A magnitude delta of 0 keeps the length, and Clamp01 caps any turn at 1 rad per
			// substep.
			vecNow	= Vector3.RotateTowards( vecNow, vecTarget, Mathf.Clamp01( ratio * deltaTime ), 0.0f );
			vecNow.Normalize( );
			m_AddX	= vecNow.x;
			m_AddY	= vecNow.y;
			m_AddZ	= vecNow.z;
			//	弾速に応じて移動させる
			m_X	+= m_AddX * (BULLET_SPEED / scale) * deltaTime;
			m_Y	+= m_AddY * BULLET_SPEED * deltaTime;
			m_Z	+= m_AddZ * (BULLET_SPEED / ratioZ) * deltaTime;
			}
		//		弾移動処理
		void	UpdateBullet( float deltaTime )
			{
			//	durationを超えない最小の描画フレーム数を計算する
			int	step	= (int)(deltaTime / MAX_DELTA);
			// Example: a frame of 0.05 s gives 3 substeps of 1/60 s. A frame of 0.01 s truncates
			// to 0 and is raised to 1 substep of 0.01 s.
			if( step < 1 )
				{
				step	= 1;
				}
			float	duration	= deltaTime / step;
			for( int i = 0; i < step; i++ )
				{
				UpdateBulletDelta( duration );
				}

			// Distance is taken after all substeps, from the final position of the frame.
			if( m_Bomb != null && m_MakeMap.PlayerInvincible == false && m_Beh.DistanceMin > 0 )
				{
				Collider	coli	= m_Bomb.GetComponent<Collider>( );
				if( coli.enabled == true )
					{
					//	当たり判定の設定がある場合
					float	scale	= m_MakeMap.GetLaneSize( );
					float	ratioZ	= 0.3f;
					//	レーン番号を現在の座標に変換する
					float	nowX	= m_X * scale;
					float	nowZ	= m_Z * ratioZ;
					//	プレイヤーのレーン番号をプレイヤーの座標に変換する
					float	playerX	= m_MakeMap.GetPlayerX( ) * scale;
					float	playerZ	= m_MakeMap.GetPlayerZ( ) * ratioZ;
					//	弾とプレイヤーのベクトルを得る
					Vector3	lvec	= new Vector3( playerX - nowX, LAND_Y, playerZ - nowZ);
					//	弾とプレイヤーの距離に変換する
					float	len	= lvec.magnitude;
					//	プレイヤーとの距離が当たり判定の大きさを割り込んだ
					if( m_Beh.DistanceMin > len )
						{
						m_Beh.DistanceMin	= len;
						}
					}
				}
			// Zero makes this and the sibling bullets sharing m_Beh skip measuring while it stays
			// 0.
			if( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 )
				{
				m_Beh.DistanceMin	= 0;
				}
			}
		//		ゲームマネージャー
		public override void UpdateEnemy( float px, float pz )
			{
			float	deltaTime	= Time.deltaTime;
			//		状態で分岐
			switch( m_State )
				{
				case eAIState.AI_STATE_APPEAR:
					m_State	= eAIState.AI_STATE_ACCEL1;
					// With the defaults, avs is 6 s: 5 s at full strength, then 1 s of fading.
					avs = LIFE_SPAN + FADE_TIME;
					m_AddX = 0;
					m_AddZ = -1;
					// No rotation for an angle of 0, so the heading stays toward negative Z.
					if( m_Angle != 0 )
						{
						float s = Mathf.Cos( m_Angle ), t = Mathf.Sin( m_Angle );
						float addz = m_AddZ * s - m_AddX * t;
						float addx = m_AddZ * t + m_AddX * s;
						m_AddZ = addz; m_AddX = addx;
						}
					m_AddY = BULLET_DIR_Y;
					//	方向ベクトル
					Vector3	vecNow	= new Vector3( m_AddX, m_AddY, m_AddZ);
					// Example: angle 0 gives (0, -0.5, -1), which normalizes to about (0, -0.447,
					// -0.894).
					vecNow.Normalize( );
					m_AddX	= vecNow.x;
					m_AddY	= vecNow.y;
					m_AddZ	= vecNow.z;
					break;
				case eAIState.AI_STATE_ACCEL1:
					{
					UpdateBullet( deltaTime );
					if( avs > 0 )
						{
						float	fromAvs	= avs;
						avs	-= deltaTime;
						// Comparing the values before and after the decrement catches the single
						// frame that crosses FADE_TIME, and m_Faded blocks a repeat.
						if( fromAvs >= FADE_TIME && avs < FADE_TIME && m_Faded == false )
							{
							SetFade( );
							}
						if( avs < 0 )
							{
							// Balances the increment in EntryDirect.
							m_Beh.m_BulletNum--;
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
