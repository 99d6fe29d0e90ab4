/*
 * Drives a machine-gun hit for boss 020. The object carries attack-A info with its stage slowdown
 * value. For HIT_LIFE seconds, it reports its distance to the player into the boss behaviour's
 * DistanceMin. It then waits LIFE_SPAN more seconds before destroying itself. m_BulletNum is
 * raised on entry and lowered when the hit phase ends, so it counts bullets in that phase. While
 * the player is jumping with semi-auto input, the code sets m_DistanceMin to LARGE_NUM and stops
 * this bullet's checks.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	public class cChaseBullet0201 : cChaseEnemy
		{
		private const float LARGE_NUM = 1e+07f;
		private const float HIT_LIFE = 0.6f;				//	攻撃している時間
		private const float LIFE_SPAN = 1.4999999f;	//	次の攻撃までの時間
 
		//		オリジナルオブジェクト
	    private static GameObject m_Eff_00Org;
		//		事前ロードフラグ
		private static bool       m_Loaded = false;
		//		public変数
		public	bool	m_Wait;
		/// <summary>
		/// Once set, this bullet skips both the distance report and the semi-auto check for the
		/// rest of its hit phase.
		/// </summary>
		private	bool	m_SemiAuto;
		//	コンストラクタ
		public cChaseBullet0201( GameObject obj ):base( obj )
			{
			preload();
			}
		//		パス指定
		const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type004/";
		//
		//	静的コンストラクタ（ロード用）
		public	static	void	preload( )
			{
			//	ロードがまだだったら
			if( m_Loaded == false )
				{	//	リソースロード
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss005_Type004_MachineGun_00.prefab" ,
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
		~cChaseBullet0201()
			{
			}
		cBoss020Behaviour m_Beh;
		//	出現（装飾用）
		//		出現
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
			{
			m_Object    = (GameObject)GameObject.Instantiate( m_Eff_00Org,
																m_Eff_00Org.transform.position,
																m_Eff_00Org.transform.rotation );
			cChaseAttackInfo bi	= m_Object.AddComponent<cChaseAttackInfo>();
			// Attack info is attached at entry, so the object is tagged as attack A from its first
			// frame.
			bi.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			bi.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A );

			//	ボス020のビヘイビアを得る
			m_Beh	= (cBoss020Behaviour)m_MakeMap.GetBossBehaviour( );
			if( m_Beh != null )
				{
				//	出現数を加算
				m_Beh.m_BulletNum++;
				}
            m_Object.transform.parent = parent;
			m_X	= x;
			// The y argument is not used, and the height is fixed at 0.5.
			m_Y	= 0.5f;
			m_Z	= z;
			//      オブジェクトコントローラ取得
			GetObjControl( );
			// The hit phase runs first, and APPEAR uses this timer.
			avs = HIT_LIFE;
			//	開始モード
			m_State = eAIState.AI_STATE_APPEAR;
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
					if( avs > 0 )
						{
						avs	-= deltaTime;
						if( m_SemiAuto == false )
							{
							// Reports only while no bullet sharing m_Beh has driven DistanceMin to
							// 0.
							if( m_Beh.DistanceMin > 0 )
								{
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
								float	len	= lvec.magnitude;
								//	プレイヤーとの距離が当たり判定の大きさを割り込んだ
								if( m_Beh.DistanceMin > len )
									{
									m_Beh.DistanceMin	= len;
									}
								}
							//	半自動時
							if( m_Beh.m_DistanceMin > 0 )
								{
								//	ジャンプ中で、ジャンプが入力されていなかったら
								if( m_MakeMap.IsJumping( ) == true && m_MakeMap.InputSemiAuto == true )
									{
									//	地に足が着くまで無効状態にする
									m_Beh.m_DistanceMin	= LARGE_NUM;
									m_SemiAuto	= true;
									}
								}
							}

						// Zero makes the bullets sharing m_Beh skip their reports while it stays
						// 0.
						if( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 )
							{
							m_Beh.DistanceMin	= 0;
							}
						// The hit phase ends here. The total life is about 0.6 + 1.5 = 2.1 s, and
						// only the hit phase counts in m_BulletNum.
						if( avs < 0 )
							{
							avs	= LIFE_SPAN;
							m_State = eAIState.AI_STATE_ACCEL1;
							m_Beh.m_BulletNum--;
							}
						}
					break;
				case eAIState.AI_STATE_ACCEL1:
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
					break;
				}
			}
		}
}
