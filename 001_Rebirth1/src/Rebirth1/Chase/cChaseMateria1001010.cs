/*
 * Casts the slow effect. EntryDirect picks a target from the map's aimed-enemy value and computes
 * a unit direction toward it. It then spawns the Slow prefab and asks cChaseTimer to slow time for
 * a duration that grows with the action's attack value. UpdateEnemy keeps the spawned object for
 * LIFE_TIME seconds and then destroys it. The prefab sits in a static field shared by all
 * instances; preload loads it, unload drops it, and EntryDirect returns null while it is not
 * loaded.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	using Rebirth1.GM;
	
	public class cChaseMateria1001010 : cChaseEnemy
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

		private const float SLOW_RATIO = 0.5f;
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
        public GM.cMateriaAction    m_MateriaAction;		// マテリアのアクションデータ
		//------------------------------------
		// プレハブのデータロード
		//------------------------------------
		private static bool mLoaded = false;
		
		private static GameObject mBulletOrg = null;
		public cChaseMateria1001010(GameObject obj) : base(obj)
		{
			preload();
            // The lateral scale becomes the map's lane width, so multiplying or dividing by it
            // converts between lane units and world units.
            BULLET_SCALE_X = m_MakeMap.GetLaneSize();
            BULLET_SCALE_Z = 0.3f;
		}
		

		// プレハブのプリフェッチ
		public static void preload()
		{
			// The mLoaded flag, not the prefab reference, gates loading, so a load is attempted
			// again only after unload resets the flag.
			if (!mLoaded)
			{
				mBulletOrg = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Status/Slow/Slow.prefab", typeof(GameObject)) as GameObject;

				mLoaded = true;
			}
		}
		/// <summary>
		/// Clears both the prefab and the flag so the next preload loads it again.
		/// </summary>
		public static void unload() {
			mBulletOrg = null;
			mLoaded = false;
		}
		

		~cChaseMateria1001010()
		{
		}
		
		//----------------------------------------
		// ボスのレーン位置の取得
		//----------------------------------------
		private void UpdateBossPos()
		{
			if (m_Target == null) {
				return;
			}
			// Converts the boss emitter's world position into the local space of player base 0,
			// then divides by the bullet scales to get target coordinates in lane units. The z
			// part is also offset by the map's player offset.
			GameObject boss = m_Target.GetEmitter ();
			if (boss != null) {
				Vector3 emitterPos = boss.transform.position; // ボスのエミッター位置
				
				GameObject playerBase = m_MakeMap.GetPlayerBase(0);
				Vector3 pos = playerBase.transform.InverseTransformPoint (emitterPos);
				m_TargetX = pos.x / BULLET_SCALE_X; // -2 < 0 < 2
				m_TargetY = pos.y / BULLET_SCALE_Y; // 高さ調整（とりあえず）
				m_TargetZ = m_MakeMap.GetPlayerOffset () + pos.z / BULLET_SCALE_Z; // 70 + α など
			}
		}

		//------------------------------------
		// アウトオブジェクト処理込みゲームオブジェクト生成
		// （プレハブのInstantiate）
		//------------------------------------
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (mBulletOrg == null)
			{
				return null;
			}

			// アタック対象
			int AimedEnemy = m_MakeMap.m_AimedEnemy;
			if (AimedEnemy == -2) {
				m_AddX = 0;
				m_AddY = 0;
				m_AddZ = 1;
				m_Target = null;
			}
			else if (AimedEnemy == -1) {
				// 自分からみたボスの戦闘エンジン上の位置
				m_Target = m_MakeMap.GetBoss ();
				m_TargetIsBoss = true;
				// The boss's z is the map's boss z plus the boss's own m_Z; UpdateBossPos replaces
				// it when the boss has an emitter.
				m_TargetZ = m_MakeMap.GetBossZ () + m_Target.m_Z;
			}
			else {
				// 敵の戦闘エンジン上の位置
				m_Target = m_MakeMap.ChaseEnemies[AimedEnemy] as cChaseEnemy;
				m_TargetIsBoss = false;
				m_TargetZ = m_Target.m_Z;
			}

			if (m_Target != null) {
				GameObject boss = m_Target.GetEmitter();
				// Boss targets with an emitter use UpdateBossPos. Other targets aim at the
				// target's x and at the vertical centre of its bounds, taken as an offset from its
				// control object's height and added to its m_Y.
				if (boss != null && m_TargetIsBoss)
				{
					UpdateBossPos();
				}
				else
				{
					Vector3 BoundsMin	= Vector3.zero;
					Vector3 BoundsMax	= Vector3.zero;
					float ControPositionY = m_Target.GetControlObject().transform.position.y;
					m_Target.GetBounds(ref BoundsMin, ref BoundsMax);
					m_TargetX = m_Target.m_X;
					m_TargetYOfs = (BoundsMin.y + BoundsMax.y) * 0.5f - ControPositionY;
					m_TargetY = m_Target.m_Y + m_TargetYOfs;
				}

				// Lane-unit differences are scaled back to world units before normalizing. For
				// example, an x difference of 1 with lane width 2.6 and a z difference of 10 times
				// 0.3 gives (2.6, 0, 3), which normalizes to about (0.65, 0, 0.76).
				Vector3 vec = new Vector3((m_TargetX - x) * BULLET_SCALE_X,
				                          (m_TargetY - y) * BULLET_SCALE_Y,
				                          (m_TargetZ - z) * BULLET_SCALE_Z);
				vec.Normalize();
				m_AddX = vec.x;
				m_AddY = vec.y;
				m_AddZ = vec.z;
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

			//Time.timeScale = 0.5からの
			//バレット演出用
			float time = LIFE_TIME;
			float timeScale = SLOW_RATIO;

			if (m_MateriaAction != null) {
				float d = m_MateriaAction.attack / 100f;
				time += d;
			}

			cChaseTimer.slow(timeScale, time);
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
				// avs counts the object's remaining seconds; it is set here, on the first update
				// after EntryDirect.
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
