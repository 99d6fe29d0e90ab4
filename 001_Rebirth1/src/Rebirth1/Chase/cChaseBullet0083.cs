/*
 * Runs an ice pillar that slides toward negative z, reports how close the player comes to it, and
 * shatters when hit by a fire-type materia attack. EntryDirect returns null unless both the pillar
 * and crash prefabs are loaded. It then tags the object with attack info and plays spawn sounds
 * through the boss behaviour. It also takes the child named "bomb" as m_Emitter, adds
 * cChaseWillRender to the "col" child, and links the object back to this instance. UpdateEnemy
 * moves the pillar for LIFE_TIME seconds in ACCEL1. HitSignal can swap it to the crash effect and
 * state ACCEL2, which only moves and expires.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	// 氷バレット
	public class cChaseBullet0083 : cChaseEnemy
	{
		const float			LIFE_TIME = 7.0f;				// 寿命
		/// <summary>
		/// Public so the spawning ball can set it. z falls by this many units per second.
		/// </summary>
		public	float		BULLET_SPEED = 6.0f;			// 移動速度

		/// <summary>
		/// Name of the child that receives cChaseWillRender in EntryDirect.
		/// </summary>
		string				WILL_RENDER_TARGET = "col";

		static private GameObject	m_Eff_00Org = null;		// 起動時の効果
		static private GameObject	m_Eff_01Org = null;		// 消えるときの効果
		static private bool			m_Loaded = false;		// 事前ロード完了フラグ
		public bool					m_Wait;					// 移動待ちフラグ
		public float				m_AddX;					// 移動量
		public float				m_AddY;					// 移動量
		public float				m_AddZ;					// 移動量
		public float				m_Angle;				// 移動角度
		private Transform			m_BulletTrans;			// 弾のトランスフォーム
		
		// コンストラクタ
		public cChaseBullet0083( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type002/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org    = cResources.Load(EFFPATH+"Eff_Boss004_Type002_NearIceWall_00.prefab",typeof(GameObject)) as GameObject;
				m_Eff_01Org    = cResources.Load(EFFPATH+"Eff_Boss004_Type002_NearIceWallCrash_00.prefab",typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		// ロード解除
		new static public void unload()
		{
			m_Eff_00Org = null;
			m_Eff_01Org = null;
			m_Loaded = false;
		}
		
		// デストラクタ
		~cChaseBullet0083()
		{
		}

		// 配置
		// 引数：x---x座標
		//		 y---y座標
		//		 z---z座標
		// 返値：敵オブジェクト
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			if( m_Eff_00Org == null || m_Eff_01Org == null){
				return null;
			}
			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;

			cChaseAttackInfo attackinfo = m_Object.AddComponent<cChaseAttackInfo> ();
			attackinfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			attackinfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B );

			m_Object.transform.parent = parent;

			// サウンド再生
			cBoss008Behaviour bb = (cBoss008Behaviour)m_MakeMap.GetBossBehaviour();
			if (bb != null) {
				bb.PlayAudio (bb.SE_BOMB_EXPLOSION, m_Object);
				bb.PlayAudio (bb.SE_PILLAR, m_Object);
			}

			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			Transform[] children = m_Object.GetComponentsInChildren<Transform>();

			// If several children are named "bomb", the last one visited becomes m_Emitter.
			foreach( Transform myTransform in children )
			{
				if( myTransform.name == "bomb" ){
					m_Emitter = myTransform.gameObject;
				}else if( myTransform.name == WILL_RENDER_TARGET ) {
					myTransform.gameObject.AddComponent<cChaseWillRender>();
				}
			}
			cChaseEnemyInfo einfo = m_Object.AddComponent<cChaseEnemyInfo>();
			einfo.m_Enemy = this;

			avt = 100000000;
			m_State = eAIState.AI_STATE_APPEAR;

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
					avs = LIFE_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:			// 進行
					m_Z -= BULLET_SPEED * dt;

					// m_DistanceMin lives on the shared boss behaviour, so every pillar writes to
					// it. Each pillar only lowers it, which keeps the smallest distance reported.
					// While DamageCameraCount or BarrierWaitCount is positive, it is forced to 0,
					// which skips the measurement below.
					if( avs > 0 ) {
						// 一番近い地点をcBoss008Behaviourに登録しておく。
						cBoss008Behaviour bb = (cBoss008Behaviour)m_MakeMap.GetBossBehaviour();
						if( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 ) {
							bb.m_DistanceMin = 0;
						}
						if( m_Emitter != null && bb.m_DistanceMin > 0 ) {
							Vector3 wrk = m_MakeMap.GetPlayer().transform.position;
							// Distance is measured in the emitter's local space from x and z only,
							// so height is ignored. For example, a local point of (3, 5, 4) gives
							// 5.
							Vector3 vp = m_Emitter.transform.InverseTransformPoint( wrk );
							float dist = Mathf.Sqrt( vp.x * vp.x + vp.z * vp.z );
							if( dist < bb.m_DistanceMin ) {
								bb.m_DistanceMin = dist;
							}
						}
						avs -= dt;
						if( avs < 0 ) {
							avs = 0;	

							GameObject.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					break;
				case eAIState.AI_STATE_ACCEL2:			// 進行
					// After shattering, the crash effect keeps drifting at the same speed. It no
					// longer reports distance, and HitSignal ignores it.
					m_Z -= BULLET_SPEED * dt;
					if( avs > 0 ) {
						avs -= dt;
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

		// 衝突したとき。
		public override void HitSignal( cChaseCollision cc )
		{
			// Only an intact pillar in ACCEL1 can shatter. Attack info that is marked no-hit, is
			// not a materia attack, or is not FIRE, FIRA or FIRAGA cancels the hit. When no attack
			// info is found, the pillar shatters.
			if( m_State == eAIState.AI_STATE_ACCEL1 ) {
				// 炎系マテリアの攻撃が衝突したら壊れる。
				cChaseAttackInfo ai = cChaseAttackInfo.GetFromParent( cc.m_OtherObject );
				if( ai != null ) {
					if( ai.m_NoHit ) {
						return;
					}
					if( ai.m_Kind != cChaseStageParam.eStageParamKind.MATERIA_ATTACK ) {
						return;
					}
					if (ai.m_MateriaAction != GM.eMateriaAction.FIRE &&
						ai.m_MateriaAction != GM.eMateriaAction.FIRA &&
						ai.m_MateriaAction != GM.eMateriaAction.FIRAGA) {
						return;
					}
				}
				
				// The parent is read before the old object is destroyed, so the crash effect is
				// placed under the same transform. The life countdown also restarts at LIFE_TIME.
				Transform myTrans = m_Object.transform.parent;
				m_State = eAIState.AI_STATE_ACCEL2;
				avs = LIFE_TIME;
				
				GameObject.Destroy( m_Object );
				m_Object = null;
				avt = 0;
				m_Object = UnityEngine.Object.Instantiate( m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = myTrans;
				GetObjControl();

				// サウンド再生
				cBoss008Behaviour bb = (cBoss008Behaviour)m_MakeMap.GetBossBehaviour();
				if (bb != null) {
					bb.PlayAudio (bb.SE_DESTROY_ICE, m_Object);
				}
			}
		}
	}
}
