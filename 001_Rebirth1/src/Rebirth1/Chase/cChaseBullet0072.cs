/*
 * Places a stationary fire-wall effect that removes itself after a fixed lifetime. preload loads
 * the shared prefab once into static fields, and the constructor calls it so that EntryDirect has
 * something to instantiate. unload clears the statics, so the next preload loads again.
 * EntryDirect creates the object under the given parent and sets state APPEAR. From then on,
 * UpdateEnemy runs each frame, starts a countdown in avs and destroys the object when that
 * countdown runs out.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	// 炎壁バレット
	public class cChaseBullet0072 : cChaseEnemy
	{
		/// <summary>
		/// Seconds from the APPEAR frame until the object is destroyed.
		/// </summary>
		const float			LIFE_SPAN = 6.0f;				// 寿命

		static private GameObject	m_Eff_00Org = null;		// エネミー効果
		static private bool			m_Loaded = false;		// 事前ロード完了フラグ

		// コンストラクタ
		public cChaseBullet0072( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type001/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss004_Type001_FireWall_01.prefab",typeof(GameObject)) as GameObject;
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
		~cChaseBullet0072()
		{
		}

		// 配置
		// 引数：x---x座標
		//		 y---y座標
		//		 z---z座標
		// 返値：敵オブジェクト
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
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
					// The countdown starts here, one frame after EntryDirect. Nothing in this
					// class ever moves the object.
					avs = LIFE_SPAN;
					break;
				case eAIState.AI_STATE_ACCEL1:			// 進行
					if( avs > 0 ) {
						avs -= dt;
						if( avs < 0 ) {
							avs = 0;	

							// Once avs drops below zero, the object and its control are released.
							// State NONE then matches no case, so later calls do nothing.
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
