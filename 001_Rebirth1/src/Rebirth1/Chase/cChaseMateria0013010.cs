/*
 * Creates the magic barrier effect that sits on the player. The constructor picks one of five
 * shared prefabs from the barrier id. EntryDirect instantiates that prefab at the player and hands
 * its Eff_MagicBarrierPara2 to the static cChaseMateria0013Beh.m_BarrierParam. UpdateEnemy then
 * moves the barrier with the player each frame until it is destroyed. The barrier's life is
 * tracked twice: once by the effect's m_barrierLifeTime, shared through cChaseMateria0013Beh, and
 * once by this object's own avs countdown, which is held at least FADE_TIME longer. SetLife reads
 * the shared m_BarrierParam, so it must be called after EntryDirect.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Duel;


namespace Rebirth1.Chase
{
	public class cChaseMateria0013010 : cChaseEnemy
	{
		// --------------------------------------------------------
		// 定数
		// --------------------------------------------------------
		private const float LIFE_MIN = 30.0f;			// 敵味方バリア共通 状態保持用
		/// <summary>
		/// Extra seconds that avs is kept above the effect's remaining life, so the object is
		/// destroyed only after the effect's last second has played out.
		/// </summary>
		private const float FADE_TIME = 1.0f;
		
		/// <summary>
		/// Number of barrier prefabs; preload loads this many, and the constructor maps ids to
		/// indexes 0 to DATA_NUM-1.
		/// </summary>
		private const int DATA_NUM = 5;				//データの数
		
		/// <summary>
		/// Sounds played by UpdateEnemy when the barrier ends: erase when cChaseMateria0013Beh.m_HP
		/// is still above zero, break when it has reached zero.
		/// </summary>
		private const string SE_BARRIER_ERASE = "se_magic_mbarrier_erase";		// 「バリア消滅」SE
		private const string SE_BARRIER_BREAK = "se_magic_mbarrier_break"; //「乗っ取られた（HP枯渇してないモノ）」SE
		
		// --------------------------------------------------------
		// メンバ変数
		// --------------------------------------------------------
		private float m_BulletSpeed;				// プレイヤーの弾スピード
		private float m_AddX;						// 加算方向
		private float m_AddY;						// 加算方向
		private float m_AddZ;						// 加算方向
		private cChaseEnemy m_Target;				// 射撃方向基本変数
		private float m_TargetX;					// 射撃方向基本変数
		private float m_TargetY;					// 射撃方向基本変数
		private float m_TargetZ;					// 射撃方向基本変数
		private float m_TargetYOfs;
		private GM.cMateriaAction m_MateriaAction;	// マテリアのアクションデータ

        private Rebirth1.Duel.eMateria m_ID;		// マテリアID
		
		/// <summary>
		/// Index into m_BulletOrgs; set by the constructor and used by EntryDirect to choose which
		/// prefab to copy.
		/// </summary>
		private int m_PrefabIndex = -1;				//
		
		
		private float m_ScaleX;						//バリア横幅
		private float m_ScaleZ;						//バリア縦幅
		
		public long m_HP = 0;						//バリア体力
		/// <summary>
		/// Default life in seconds until SetLife replaces it; EntryDirect copies it into the
		/// effect, and the APPEAR state sets avs to this value plus one.
		/// </summary>
		private float m_LifeTime = 5.0f;				//持続時間
		
		// 本体のビヘイビア
		private cChaseMateria0013Beh m_Beh;
		//------------------------------------
		// プレハブのロード
		//------------------------------------
		public cChaseMateria0013010(GameObject obj, Rebirth1.Duel.eMateria id, GM.cMateriaAction materiaAction, cChaseMateria0013Beh beh) : base(obj)
		{
			m_Beh = beh;
			m_ID = id;
			m_MateriaAction = materiaAction;
			
			// Ids MBarrier to MBarrier_05 map to prefab indexes 0 to 4; any other id leaves the
			// index at -1.
			m_PrefabIndex = -1;
			switch (m_ID)
			{
			case Rebirth1.Duel.eMateria.MBarrier:
				m_PrefabIndex = 0;
				break;
			case Rebirth1.Duel.eMateria.MBarrier_02:
				m_PrefabIndex = 1;
				break;
			case Rebirth1.Duel.eMateria.MBarrier_03:
				m_PrefabIndex = 2;
				break;
			case Rebirth1.Duel.eMateria.MBarrier_04:
				m_PrefabIndex = 3;
				break;
			case Rebirth1.Duel.eMateria.MBarrier_05:
				m_PrefabIndex = 4;
				break;
			}
			
			preload();
		}
		
		/// <summary>
		/// Shared by all instances; slot i holds the prefab whose file name ends in 0 followed by
		/// i+1, so slot 0 loads MBarrier01_01.
		/// </summary>
		private static GameObject[] m_BulletOrgs = new GameObject[DATA_NUM];
		
		// プレハブのプリフェッチ
		public static void preload()
		{
			// Only slot 0 is tested, so all five loads happen together on the first call and
			// happen again only after unload clears the array.
			if (m_BulletOrgs[0] == null) {
				for (int i = 0; i < DATA_NUM; i++) {
					m_BulletOrgs [i] = Sys.cResources.Load ("Assets/ABResources/Chase/Effect/Player/Magic/Support/MBarrier/MBarrier01_0" + (i + 1).ToString () + ".prefab", typeof(GameObject)) as GameObject;
				}	
			}
		}
		/// <summary>
		/// Drops every prefab reference so that the next preload loads all of them again.
		/// </summary>
		public static void unload() {
			for (int i = 0; i < DATA_NUM; i++){
				m_BulletOrgs[i] = null;
			}
		}

		~cChaseMateria0013010()
		{
		}
		
		//------------------------------------
		// アウトオブジェクト処理込みゲームオブジェクト生成
		// （プレハブのInstantiate）
		//------------------------------------
		public GameObject EntryDirect(UnityEngine.Transform parent, float x, float y, float z)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;

            Transform player = m_MakeMap.GetPlayer().transform;
            // The barrier spawns at the player's current position and rotation rather than at the
            // prefab's stored transform, and is then parented under the given transform.
            m_Object = Object.Instantiate(m_BulletOrgs[m_PrefabIndex], player.position, player.rotation) as GameObject;
			m_Object.transform.parent = parent;
			// 当たり判定時に削除されるようにリンク設定
			mbChaseInstanceID obj = m_Object.AddComponent<mbChaseInstanceID>();
			obj.m_InstanceID = m_Object.GetInstanceID();
			
			// Publishes the effect's parameter component through the static field so
			// cChaseMateria0013Beh.SetDamage and this class's SetLife can reach it; a later
			// barrier overwrites this reference.
			cChaseMateria0013Beh.m_BarrierParam = m_Object.GetComponentInChildren<Eff_MagicBarrierPara2>();
			cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime = m_LifeTime;
			
			// cChaseEnemy.BulletUpdate で、弾の当たり判定を削除
			SetCollisionSingleHit(true);
			
			this.GetObjControl();
			
			//ゲームMap上適正位置のScaleX数値を取得（Statusのlv合わせ）
			m_ScaleX = m_MakeMap.GetLaneSize();
			
			//Prefab上適正位置のStatus.Scale.z取得（プレイヤー位置合わせ）
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			
			m_State=cChaseEnemy.eAIState.AI_STATE_APPEAR;
			return m_Object;
		}
		
		
		/// <summary>
		/// Sets the barrier's life: the effect gets the exact value and avs gets one second more,
		/// so a life of 4 gives avs 5.
		/// </summary>
		public void SetLife(float life){
			m_LifeTime = life;
			avs = m_LifeTime + 1f;
			cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime = m_LifeTime;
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
				avs = m_LifeTime + 1f; // 余裕持たせてあげないとバレットごと消える
				break;
				
				// -----------------
				// フィールドに登場
				// -----------------
			case eAIState.AI_STATE_ACCEL1:
				isHit |= CheckCollisionOff();
				
				// 位置
				//1.プレイヤー位置に即時セット
				m_X = px;
				// The z position comes from the map's player z, not from the pz argument.
				m_Z = m_MakeMap.GetPlayerZ();
				
				//2.持続時間判定
				if(avs > 0){
					//バリアシールド持続時間からの引き算
					avs -= deltaTime;
					
					// Once the shared effect reference has been cleared, this block is skipped and
					// avs simply counts down the remaining fade time.
					if(cChaseMateria0013Beh.m_BarrierParam != null) {
						//最後の一秒はアニメーションのターム
						cChaseMateria0013Beh.m_TimeLeft = cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime;
						// Keeps avs at least one second past the effect's remaining life. For
						// example, an effect life of 2.5 and an avs of 3.2 after subtracting gives
						// avs 3.5.
						if(avs < cChaseMateria0013Beh.m_TimeLeft + FADE_TIME){
							avs = cChaseMateria0013Beh.m_TimeLeft + FADE_TIME;
						}
						//持続時間終了
						if(cChaseMateria0013Beh.m_BarrierParam.m_barrierLifeTime < 0.01f)
						{
							// The sound component is looked up under the effect's parent; if no
							// cChaseAudioClip is found, the barrier ends silently, but the state
							// below is still cleared.
							Transform player = cChaseMateria0013Beh.m_BarrierParam.gameObject.transform.parent;
							//SE
							cChaseAudioClip ac = player.gameObject.GetComponentInChildren<cChaseAudioClip>();
							if (ac != null) {
								//HPがマックス持続時間で消えるか
								if(cChaseMateria0013Beh.m_HP > 0){
									ac.PlayAudio(SE_BARRIER_ERASE);
								}
								//HPがマックス前に(敵からのダメージ)
								else{
									ac.PlayAudio(SE_BARRIER_BREAK);
								}
							}
							
							// Resets the shared barrier state, so the next cast through
							// cChaseMateria0013Beh sees m_HP at 0 and starts a fresh barrier.
							// Clearing m_BarrierParam also keeps this block from running again.
							cChaseMateria0013Beh.m_TimeLeft = 0.0f;
							cChaseMateria0013Beh.m_HP = 0;
							cChaseMateria0013Beh.m_BarrierParam = null;
						}
					}
				}
				
				//持続時間=0の場合の処理
				if (avs <= 0f)
				{
					// Destroys the barrier object and sets the state to NONE, after which neither
					// switch case runs again.
					avs=0;
					UnityEngine.Object.Destroy(this.m_Object);
					m_Object=null;
					m_ObjControl=null;
					m_State=cChaseEnemy.eAIState.AI_STATE_NONE;
				}
				
				break;
			}
		}
	}
}
