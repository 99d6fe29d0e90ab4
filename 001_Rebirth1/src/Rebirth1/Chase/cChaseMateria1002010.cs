/*
 * Shows the Barrier effect. EntryDirect spawns the statically loaded Barrier prefab under the
 * given parent at the prefab's own transform, and UpdateEnemy removes it after LIFE_TIME seconds.
 * preload loads the prefab once, unload releases it, and EntryDirect returns null while it is not
 * loaded. No target, direction or time scale is computed here.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	using Rebirth1.GM;
	
	public class cChaseMateria1002010 : cChaseEnemy
	{
		// --------------------------------------------------------
		// 定数
		// --------------------------------------------------------
		private const float LIFE_TIME		= 5;			// 持続時間
		private const float HORMING_RATE 	= 1.0f;			// ホーミング強度
		private const float BULLET_SPEED1  	= 30.0f;		// 弾速
		private const float ANGLE_RANGE    	= 60f;	// 射撃角範囲
		private const float WALL_LIMIT      = 2.7f;			//　画面外判定横位置
		private const float BULLET_CYCLE = 1.0f;          // 範囲攻撃の場合の時間間隔
		private const float BULLET_SCALE_WAIT      = 1.0f;
		private const float EARTH_Y = 0.5f;				// 地面のＹ座標
		
		private float BULLET_SCALE_X = 2.6f;        //  弾横当たり判定
		private float BULLET_SCALE_Y =  1.0f;        // 弾縦当たり判定
		private float BULLET_SCALE_Z =  0.3f;        // 弾奥行当たり判定
		
		// --------------------------------------------------------
		// 列挙型
		// --------------------------------------------------------
		private enum eACID
		{
			SE_FIRE = 0,
			SE_FIRE_LOOP,
		}
		
		// --------------------------------------------------------
		// メンバ変数
		// --------------------------------------------------------
		private float			m_BulletSpeed;				// プレイヤーの弾スピード
		private float			m_AddX;						// 加算方向
		private float			m_AddY;						// 加算方向
		private float			m_AddZ;						// 加算方向
		private bool			m_TargetIsBoss;				// 射撃対象情報　アタリ方式が違うようなのでFlagを設けた
		private cChaseEnemy		m_Target;					// 射撃方向基本変数
		private float			m_TargetX;					// 射撃方向基本変数
		private float			m_TargetY;					// 射撃方向基本変数
		private float			m_TargetZ;					// 射撃方向基本変数
		private float			m_TargetYOfs;				//対象Yオフセット
		
		private cChaseAudioClip mAudioClip;
		//------------------------------------
		// プレハブのデータロード
		//------------------------------------
		private static bool mLoaded = false;
		
		private static GameObject mBulletOrg = null;
		public cChaseMateria1002010(GameObject obj) : base(obj)
		{
			preload();
			// The lateral scale is replaced by the map's lane width when the object is built.
			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z = 0.3f;
		}
		
		
		// プレハブのプリフェッチ
		public static void preload()
		{
			// The flag, not the prefab reference, decides whether to load, so the prefab is loaded
			// again only after unload resets mLoaded.
			if (!mLoaded)
			{
				mBulletOrg = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Support/Barrier/Barrier.prefab", typeof(GameObject)) as GameObject;
				
				mLoaded = true;
			}
		}
		/// <summary>
		/// Clears the shared prefab and the flag, so the next preload loads the prefab again.
		/// </summary>
		public static void unload() {
			mBulletOrg = null;
			mLoaded = false;
		}
		
		
		~cChaseMateria1002010()
		{
		}
		
		//------------------------------------
		// アウトオブジェクト処理込みゲームオブジェクト生成
		// （プレハブのInstantiate）
		//------------------------------------
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			// Nothing is spawned while the prefab is not loaded, and the caller receives null.
			if (mBulletOrg == null)
			{
				return null;
			}
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			// The copy keeps the prefab's own position and rotation and is then parented under the
			// given transform.
			m_Object = Object.Instantiate(mBulletOrg, mBulletOrg.transform.position, mBulletOrg.transform.rotation) as GameObject;
			
			m_Object.transform.parent = parent;
			mAudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
			// cChaseEnemy.BulletUpdate で、弾の当たり判定を削除
			SetCollisionSingleHit(true);
			
			this.GetObjControl();
			m_State=cChaseEnemy.eAIState.AI_STATE_APPEAR;
			return m_Object;
		}
		
		//------------------------------------
		// 更新
		//------------------------------------
		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime				= Time.deltaTime;
			bool  isHit					= false;
			
			switch (m_State) {
				
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				// avs is set on the first update after EntryDirect and then counts down the
				// object's five seconds.
				avs = LIFE_TIME;
				break;
				
				// -----------------
				// フィールドに登場
				// -----------------
			case eAIState.AI_STATE_ACCEL1:
				// 持続時間
				if (avs > 0)
					avs -= deltaTime;
				
				// 一定時間経過あるいはＸ方向に一定地点を通り過ぎれば消去
				if (avs <= 0f || m_X > WALL_LIMIT || m_X < -WALL_LIMIT || isHit)
				{
					avs=0;
					UnityEngine.Object.Destroy (m_Object);
					m_Object=null;
					m_ObjControl=null;
					m_State=cChaseEnemy.eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
