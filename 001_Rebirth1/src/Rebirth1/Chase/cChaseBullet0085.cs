/*
 * Drops falling ice. After a delay it starts the fall effects on every child. It then tracks, for
 * a short window, how close the player gets to the impact point, and removes itself after
 * LIFE_TIME. EntryDirect instantiates the prefab, tags it with attack info and remembers the child
 * named "bomb". UpdateEnemy goes from APPEAR to ACCEL1 (a wait of FALL_TIME) and then to ACCEL2
 * (LIFE_TIME), so with the defaults the object lasts about 8 seconds. Sounds play only when
 * IS_CENTER is set.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	// 氷バレット
	public class cChaseBullet0085 : cChaseEnemy
	{
		const float			LIFE_TIME = 7.0f;				// 寿命
		/// <summary>
		/// Only player heights below this, in the bomb's local space, count toward the distance
		/// check.
		/// </summary>
		const float			JUDGE_Y = 3.0f;					// 柱が音で吸い寄せる高さ

		/// <summary>
		/// CRASH_TIME and JUDGE_TIME are measured by m_time1 from the start of ACCEL2, not from
		/// EntryDirect.
		/// </summary>
		public	float		FALL_TIME = 1.0f;				// 時間
		public	float		CRASH_TIME = 0.6f;				// 時間
		public	float		JUDGE_TIME = 0.7f;				// 時間
		public	float		BULLET_SPEED;					// 移動速度
		public	bool		IS_CENTER;						// 中心のオブジェクトかどうか

		static private GameObject	m_Eff_00Org = null;			// エネミー効果
		static private bool			m_Loaded = false;		// 事前ロード完了フラグ
		public bool					m_Wait;				// 移動待ちフラグ
		public float				m_AddX;				// 移動量
		public float				m_AddY;				// 移動量
		public float				m_AddZ;				// 移動量
		public float				m_Angle;			// 移動角度
		private float				m_time1;

		private GameObject			m_BombObj;

		// コンストラクタ
		public cChaseBullet0085( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type002/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss004_Type002_IceFall_00.prefab",typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		// ロード解除
		new static public void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		// デストラクタ
		~cChaseBullet0085()
		{
		}

		// 配置
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;

			cChaseAttackInfo attackinfo = m_Object.AddComponent<cChaseAttackInfo> ();
			attackinfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			attackinfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA );

			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			Transform[] children = m_Object.GetComponentsInChildren<Transform>();

			foreach( Transform myTransform in children )
			{
				if( myTransform.name == "bomb" ){
					m_BombObj = myTransform.gameObject;
				}
			}
			return m_Object;
		}

		// 各敵固有のアップデート処理
		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			// エネミーAI
			switch( m_State ) {
				case eAIState.AI_STATE_APPEAR:			// 配置
					m_State = eAIState.AI_STATE_ACCEL1;
					// The wait before the ice falls. Eff_Boss022_Type001_IceFall effects start only after this.
					avs = FALL_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:			// 進行
					// Uses >= so that a countdown landing exactly on zero still gets another
					// subtraction and crosses below zero.
					if( avs >= 0 ) {
						avs -= dt;
						if( avs < 0 ) {
							// Every Eff_Boss022_Type001_IceFall under the object is triggered together when the
							// wait ends.
							Eff_Boss022_Type001_IceFall[] elist = m_Object.GetComponentsInChildren<Eff_Boss022_Type001_IceFall>();
							foreach( Eff_Boss022_Type001_IceFall em in elist ) {
								em.m_EffStart = true;
							}
							// m_time1 restarts so that CRASH_TIME and JUDGE_TIME count from the
							// moment the fall begins.
							m_time1 = 0;
							avs = LIFE_TIME;
							m_State = eAIState.AI_STATE_ACCEL2;
							if( IS_CENTER ) {
								// サウンド再生
								cBoss008Behaviour bb = (cBoss008Behaviour)m_MakeMap.GetBossBehaviour();
								if (bb != null) {
									bb.PlayAudio (bb.SE_FALL_ICE, m_Object);
								}
							}
						}
					}
					break;
				case eAIState.AI_STATE_ACCEL2:			// 進行
					if( avs > 0 ) {
						// 一番近い地点をcBoss008Behaviourに登録しておく。
						cBoss008Behaviour bb = (cBoss008Behaviour)m_MakeMap.GetBossBehaviour();
						if( bb != null ) {
							// Fires once, in the frame where m_time1 steps past 0.6 s. m_time1 is
							// advanced only after this block.
							if( IS_CENTER && m_time1 < CRASH_TIME && m_time1+dt >= CRASH_TIME ) {
								// サウンド再生
								bb.PlayAudio (bb.SE_CRASH_ICE, m_Object);
							}
							if( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 ) {
								bb.m_DistanceMin = 0;
							}
							// Only lowers the shared minimum, and only while the player is locally
							// below JUDGE_Y and within the first 0.7 s of the fall. For example,
							// at m_time1 = 0.8 no distance is reported.
							if( m_BombObj != null && bb.m_DistanceMin > 0 ) {
								Vector3 wrk = m_MakeMap.GetPlayer().transform.position;
								Vector3 vp = m_BombObj.transform.InverseTransformPoint( wrk );
								if( vp.y < JUDGE_Y && m_time1 < JUDGE_TIME ) {
									float dist = Mathf.Sqrt( vp.x * vp.x + vp.z * vp.z );
									if( dist < bb.m_DistanceMin ) {
										bb.m_DistanceMin = dist;
									}
								}
							}
						}
						m_time1 += dt;
						avs -= dt;
						// With the default LIFE_TIME, this fires about 7 seconds after the fall
						// starts and ends all processing through state NONE.
						if( avs < 0 ) {
							avs = 0;	

							GameObject.Destroy( m_Object );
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
