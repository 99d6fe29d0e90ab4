/*
 * Drives a projectile that falls at a fixed rate and, on the frame it drops below a set height,
 * spawns a cChaseBullet0185 at its position and stops moving across the ground. preload loads the
 * shared effect prefab into static fields once for every instance, and unload clears it so the
 * next preload loads it again. EntryDirect creates the object and sets its start position. After
 * that, UpdateEnemy runs each frame: the first call aims the heading by m_Angle, and later calls
 * move the object and count down avs until the object is destroyed.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	public class cChaseBullet0184 : cChaseEnemy
		{
		/// <summary>
		/// Height threshold: crossing it downward triggers the single spawn of the ground effect.
		/// </summary>
		private const float LAND_Y	= 0.5f;
		private const float LIFE_SPAN = 5.0f;
		/// <summary>
		/// Per-axis multipliers on BULLET_SPEED1. Z moves ten times faster than X for the same
		/// heading component.
		/// </summary>
		private const float BULLET_SCALE_X = 1.0f;
		private const float BULLET_SCALE_Y = 1.5f;
		private const float BULLET_SCALE_Z = 10.0f;
		private const float LIMIT_Z = -3.0f;
		private const float LIMIT_X = 2.7f;
		
		/// <summary>
		/// BULLET_SPEED1 moves this bullet. BULLET_SPEED2 is passed on as the playback speed of the
		/// spawned cChaseBullet0185.
		/// </summary>
		public float	BULLET_SPEED1	= 5.0f;
		public float	BULLET_SPEED2	= 5.0f;
		public float	BULLET_SCALE	= 1.0f;
		//		オリジナルオブジェクト
	    private static GameObject m_Eff_00Org;
		//		事前ロードフラグ
		private static bool       m_Loaded = false;
		//		public変数
		public	float	m_AddX;
		public	float	m_AddZ;
		/// <summary>
		/// Heading angle in radians. EntryDirect resets it to 0, so a turn must be set after
		/// EntryDirect and before the first UpdateEnemy.
		/// </summary>
		public	float	m_Angle;
		//	コンストラクタ
		public cChaseBullet0184( GameObject obj ):base( obj )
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
				// Loaded into a static field, so all instances share one prefab until unload.
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_Boss009_Type002_Attack03_01.prefab" ,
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
			// Clearing the flag makes the next preload load the prefab again.
			m_Loaded = false;
			}
		//	デストラクタ
		~cChaseBullet0184()
			{
			}
		//		出現
		cBoss018Behaviour m_Beh;
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
			{
			m_Object    = (GameObject)GameObject.Instantiate( m_Eff_00Org,
																m_Eff_00Org.transform.position,
																m_Eff_00Org.transform.rotation );

			cChaseAttackInfo bi	= m_Object.AddComponent<cChaseAttackInfo>();

 			m_Object.transform.parent = parent;
			m_X	= x;
			m_Y	= y;
			m_Z	= z;
			// The first update rotates the default heading by this angle. With 0, it stays
			// straight toward negative Z.
			m_Angle = 0;
			//      オブジェクトコントローラ取得
			GetObjControl( );
			m_ObjControl.transform.localScale   = Vector3.one * BULLET_SCALE;
			//	開始モード
			m_State = eAIState.AI_STATE_APPEAR;
			m_Beh	= (cBoss018Behaviour)m_MakeMap.GetBossBehaviour( );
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
					// APPEAR lasts exactly one update and is only used to set the heading and
					// lifetime.
					m_State	= eAIState.AI_STATE_ACCEL1;
					m_AddX = 0;
					m_AddZ = -1;
					{
						// Rotates (X=0, Z=-1) by m_Angle. For example, π/2 gives s=0, t=1, so
						// addz=0 and addx=-1, and the bullet heads toward negative X.
						float s = Mathf.Cos( m_Angle ), t = Mathf.Sin( m_Angle );
						float addz = m_AddZ * s - m_AddX * t;
						float addx = m_AddZ * t + m_AddX * s;
						m_AddZ = addz; m_AddX = addx;
					} 
					avs = LIFE_SPAN;
					break;
				case eAIState.AI_STATE_ACCEL1:
					{
					//	弾速に応じて移動させる
					m_X	+= m_AddX * BULLET_SPEED1 * BULLET_SCALE_X  * deltaTime;
					// Y is saved before the drop so the spawn fires only on the one frame that
					// goes from at or above LAND_Y to below it. Y keeps falling afterward, so the
					// spawn never fires again.
					float	fromY	= m_Y;
					m_Y	-= BULLET_SPEED1 * BULLET_SCALE_Y * deltaTime;
					if( fromY >= LAND_Y && m_Y < LAND_Y )
						{
						cChaseBullet0185 bb	= new cChaseBullet0185( m_MakeMap.gameObject );
						if( bb != null )
							{
							// The collision sizes are copied before the ring's EntryDirect,
							// because that method and its update read them.
							bb.COLLISION_SCALE = m_Beh.ATK_C_COLLISION_SCALE;
							bb.COLLISION_RADIUS = m_Beh.ATK_C_COLLISION_RADIUS;

							// The ring is placed at ground height 0 and at this bullet's current X
							// and Z.
							GameObject	test = bb.EntryDirect( m_MakeMap.gameObject.transform, m_X, 0, m_Z, BULLET_SPEED2 );
							if( test == null )
								{
								bb = null;
								}
							else
								{
								// The ring is registered with the map only when its entry returned
								// an object.
								m_MakeMap.AddBullets( bb );
								m_MakeMap.BossCamera = m_Beh.ATK_C_DOSIN_WAIT;
								}
							}

						// After landing, X and Z stop because the heading is zero. Y keeps
						// decreasing until the lifetime ends.
						m_AddX = 0;
						m_AddZ = 0;
						}
					// Z moves after the landing check, so on the landing frame Z does not advance
					// while X already has.
					m_Z	+= m_AddZ * BULLET_SPEED1 * BULLET_SCALE_Z * deltaTime;
					// Lifetime countdown. After destruction, the state is NONE, which no case
					// handles, so later updates do nothing.
					if( avs > 0 )
						{
						avs	-= deltaTime;
						if( avs <= 0 )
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
