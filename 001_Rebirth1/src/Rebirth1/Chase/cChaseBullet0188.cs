/*
 * Shows a warning-sign effect in two timed phases. The sign phase lasts LIFE_TIME1, or ends early
 * once the linked m_Bit reaches its ACCEL2 state. The code then sets each fade component's stop
 * flag and waits LIFE_TIME2 before destroying the object. EntryDirect looks up its own map from
 * cMakeMap.MapRoot and scales the object by the given factor. KillSoon shortens whichever phase is
 * running.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	public class cChaseBullet0188 : cChaseEnemy
		{
		public float LIFE_TIME1 = 0.833333f;
		public float LIFE_TIME2 = 1.0f;
		//		オリジナルオブジェクト
		private static GameObject m_Eff_Org;
		//		事前ロードフラグ
		private static bool       m_Loaded = false;
		//		public変数
		public	bool	m_Wait;

		/// <summary>
		/// Declared in this class and set in EntryDirect from cMakeMap.MapRoot.
		/// </summary>
		private	cMakeMap	m_MakeMap;
		private Animator	m_Anim;
		/// <summary>
		/// Optional link. When it is null, the sign phase ends on the timer alone.
		/// </summary>
		public cChaseBullet0181	m_Bit;

		//	コンストラクタ
		public cChaseBullet0188( GameObject obj ):base( obj )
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
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_Boss009_Type002_BitBurstSign_00.prefab" ,
												typeof(GameObject) ) as GameObject;
				// フラグをセットしてリソースのロードがすんだことを記録しておく
				m_Loaded = true;
				}
			}
		//	静的デストラクタ（解放用）
		public	static	void	unload( )
			{
			//	リソース解放
			m_Eff_Org = null;
			m_Loaded = false;
			}
		//	デストラクタ
		~cChaseBullet0188()
			{
			}
		//		出現（装飾用）
		//		出現
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float scale )
			{
			m_Object    = (GameObject)GameObject.Instantiate( m_Eff_Org,
																m_Eff_Org.transform.position,
																m_Eff_Org.transform.rotation );
            m_Object.transform.parent = parent;
            GameObject	root	= cMakeMap.MapRoot;
			m_MakeMap   = root.GetComponent<cMakeMap>( );
			m_X	= x;
			m_Y	= y;
			m_Z	= z;
			//      オブジェクトコントローラ取得
			GetObjControl( );
			m_ObjControl.transform.localScale   = Vector3.one * scale;
			//	開始モード
			m_State = eAIState.AI_STATE_APPEAR;
			// The sign phase starts counting as soon as the object is created.
			avs = LIFE_TIME1;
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
						if( m_Bit != null )
							{
							// The linked bit entering ACCEL2 ends the sign phase on this same
							// update.
							if( m_Bit.m_State == eAIState.AI_STATE_ACCEL2 )
								{
								avs	= 0;
								}
							}
						}
					// Checked outside the countdown, so the switch to fading happens on the same
					// frame the timer runs out.
					if( avs <= 0 )
						{
						m_State = eAIState.AI_STATE_ACCEL1;
						avs = LIFE_TIME2;
						// The fade phase only sets each fade component's stop flag, and
						// destruction follows after LIFE_TIME2.
						Eff_EnemyEffFade[]	fades	= m_Object.GetComponentsInChildren<Eff_EnemyEffFade>( );
						foreach( Eff_EnemyEffFade fade in fades )
							{
							fade.m_EffStop	= true;
							}
						}
					break;
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0 )
						{
						avs	-= deltaTime;
						}
					if( avs <= 0 )
						{
						GameObject.Destroy( m_Object );
						m_Object	= null;
						m_ObjControl	= null;
						m_State	= eAIState.AI_STATE_NONE;
						}
					break;
				}
			}
		public void KillSoon( )
			{
			// During the sign phase, this moves on to the fade phase at the next update rather
			// than destroying the object. During the fade phase, it destroys the object at the
			// next update.
			avs	= 0.001f;
			}
		}
}
