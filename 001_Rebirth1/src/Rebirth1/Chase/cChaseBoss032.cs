/*
 * Spawns and updates a heavier chase-mode boss with a foot-spark effect and a jump over fence
 * walls. preload caches the boss prefab and the spark effect prefab in static fields shared by all
 * instances, and the constructor always calls it. EntryEnemy clones the boss, attaches a spark
 * instance under its shadow child and builds collision around the Emitter child. UpdateEnemy turns
 * the spark emitters on and off as the run animation starts and stops. It then checks fence hits
 * from the map to trigger a jump, throttled by a short timer.
 */
namespace Rebirth1.Chase
{
    using System.Collections;
    using UnityEngine;
    using Sys;

    /// <summary>
    /// ボスクラス032
    /// </summary>	/// 
    public class cChaseBoss032 : cChaseEnemy
	{

        /// <summary>
		/// ボスの重さ
		/// </summary>
        private const float BOSS_MASS = 10.0f;

        /// <summary>
        ///ボス共通で距離カウントを少しずらす(フェンス用)
        /// </summary>
        private const float DISTANCE_OFFSET = 17f;

        /// <summary>
        /// Seconds to wait after a jump before another fence hit can trigger one.
        /// </summary>
        private const float JUMP_WAIT_TIME = 0.5f;

        static GameObject m_Enemy01Org = null;
		static GameObject m_Eff_FootSpark_00Org = null;
		//プレイヤーの挙動
		cBossBehaviour				m_Behaviour = null;
		cBoss032Behaviour			m_Beh;

        /// <summary>
        ///足元の火花
        /// </summary>
        private GameObject m_FootSparkObj;
        /// <summary>
        /// 足元の火花アニメ
        /// </summary>
        private Animator m_FootSparkAnim;

        /// <summary>
        /// 足元の火花の状態
        /// </summary>
        private bool m_FootSparkActive = true;

        /// <summary>
		/// ジャンプするかどうかチェックするウェイト
		/// </summary>
		private float m_JumpCountWait1;

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="obj">対象の親オブジェクト</param>
		public cChaseBoss032(GameObject obj) : base(obj)
		{
			preload();
			m_JumpCountWait1 = 0f;
			BossDistanceOffset = DISTANCE_OFFSET;

		}
		/// <summary>
		/// Makes preload load both prefabs only once. The flag is set even if either load returned
		/// null, and only unload clears it.
		/// </summary>
		static bool m_Loaded = false;
        /// <summary>
        /// リソースの事前読み込み
        /// </summary>
		public static void preload()
		{
			if (!m_Loaded) {
			    m_Enemy01Org			= cResources.Load("Assets/ABResources/Chase/Boss/boss032.prefab") as GameObject;
				m_Eff_FootSpark_00Org		= cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type003/Eff_Boss006_Type003_FootSpark_Instance_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
        /// <summary>
        /// リソース開放
        /// </summary>
		public static void unload()
		{
			m_Enemy01Org = null;
			m_Eff_FootSpark_00Org = null;
			m_Loaded = false;
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseBoss032()
		{

		}

		

		/// <summary>
		/// エネミーの出現条件が揃った時
		/// 対象をインスタンスして生存状態にする
		/// </summary>
		/// <param name="parent">エネミーの親</param>
		/// <param name="kind">対象の種類</param>
		/// <returns></returns>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
		{
			if (null == m_MakeMap)
			{
				return null;
			}

			// ボスの防御力の設定
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

			//Unity側で生成している時は復活させない
			if (null == m_Enemy01Org) {
				return null;
			}
			// Cleared so a kind other than BOSS032 returns null from the switch.
			m_Object = null;

			switch (kind) {
				case cChaseItem.eItemKind.BOSS032:
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<cBoss032Behaviour>();

					m_Object.transform.parent = parent;

					//モーション付属のコンポーネントを取得しておく
					GetObjControl();
					Transform[] self = m_Object.GetComponentsInChildren<Transform>();
					foreach (Transform t in self) {
					    if (t.name == "signal") {
					        m_Signal = t.gameObject;
                        }
                        else if (t.name == "shadow")
						{
							SetupShadow(t.gameObject);

							// The spark is created only when the shadow child exists and the
							// effect prefab loaded, and it is parented to the shadow. While
							// m_FootSparkObj is null, the spark update in UpdateEnemy is skipped.
							if (null != m_Eff_FootSpark_00Org)
							{
							    m_FootSparkObj = Object.Instantiate(m_Eff_FootSpark_00Org, m_Eff_FootSpark_00Org.transform.position, m_Eff_FootSpark_00Org.transform.rotation) as GameObject;
							    m_FootSparkObj.transform.parent = t.gameObject.transform;
							}
                        }
                        else if (t.name == "Emitter")
						{
							m_Emitter = t.gameObject;
                        }
					}
					Rigidbody[] possessRigidbody = m_Object.GetComponentsInChildren<Rigidbody>();
					foreach (Rigidbody rb in possessRigidbody)
					{
						rb.interpolation = RigidbodyInterpolation.Interpolate;
						rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
					}
					//衝突判定対応

					m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object, 16);

					// The motion control is cleared and fetched again before the spark Animator is
					// taken from it below.
					m_ObjControl = null;
					GetObjControl();

					m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
					m_Behaviour.m_X = 2f;

					// UpdateEnemy reads layer 0 of this Animator to decide whether the sparks
					// play.
					m_FootSparkAnim = m_ObjControl.GetComponentInChildren<Animator>();

					// Collision is built around the child named Emitter with no offset.
					SetupBossCollision(m_Emitter
										, 2.0f
										, 4.0f
										, new Vector3(0f, 0f, 0f));
					m_Rigidbody2D.mass = BOSS_MASS;
					m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
					break;

				default:
					// 対応する種類がなし
					break;
			}
			return m_Object;
		}

		/// <summary>
		/// AIモード:Aの処理
		/// 自由に動く
		/// </summary>
		/// <param name="px"></param>
		/// <param name="pz"></param>
		private void UpdateA(float px, float pz)
		{

		}
		/// <summary>
		/// エネミーの処理(毎フレーム呼ぶ)
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			if (null == m_MakeMap)
			{
				return;
			}
			base.UpdateEnemy(px, pz);

			UpdateLockOn();
			UpdateLockOnBoss(-100f);


			// m_FootSparkActive starts true. If the boss is not in the run state on the first
			// update, every spark script is switched off once.
			if (null != m_FootSparkAnim && null != m_FootSparkObj)
			{

			    //指定アニメのチェック
			    AnimatorStateInfo cAniStateInfo;
			    cAniStateInfo = m_FootSparkAnim.GetCurrentAnimatorStateInfo(0);
			    // Scripts are toggled only when the run state changes, so the child search runs on
			    // transitions rather than on every frame.
			    if (cAniStateInfo.IsName(m_Beh.STATE_RUN))
			    {
			        //アニメが再生
			        if (false == m_FootSparkActive)
			        {
			            Eff_BOXAreaRandomInstance_Repeat01[] cEffScript = m_FootSparkObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>();
				        foreach(Eff_BOXAreaRandomInstance_Repeat01 cOne in cEffScript) {
				            cOne.Active = true;
					    }
					    m_FootSparkActive = true;
					}
				}
				else
				{
				    //アニメが停止
				    if (true == m_FootSparkActive)
				    {
			            Eff_BOXAreaRandomInstance_Repeat01[] cEffScript = m_FootSparkObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>();
				        foreach(Eff_BOXAreaRandomInstance_Repeat01 cOne in cEffScript) {
				            cOne.Active = false;
					    }
					    m_FootSparkActive = false;
					}
			    }
			}

		    // During a wall attack the method ends here, so neither the coordinate copy nor the
		    // fence jump check runs.
		    if (m_Type == eAIType.AI_WALL_ATTACK)
			{
				return;
			}

			m_X = m_Behaviour.m_X;
			m_Y = m_Behaviour.m_Y;
			m_Z = m_Behaviour.m_Z;

			// 車線変更
			ArrayList list = m_MakeMap.GetBossFenceHit();
			// A hit counts only when its object is named bikecollisionU, it has a cChaseCollision
			// whose other object is named GoodWall, and the timer is exactly zero. Setting the
			// timer makes every later entry in the same list fail, so at most one jump starts per
			// frame.
			if (list.Count > 0)
			{
				for(int i = 0; i < list.Count; i++)
				{
					GameObject obj = list[i] as GameObject;
					cChaseCollision tmp = obj.GetComponentInChildren<cChaseCollision>();
					if(tmp != null && tmp.m_OtherObject.name == "GoodWall" && 0 == m_JumpCountWait1 && "bikecollisionU" == obj.name)
					{
						m_JumpCountWait1 = JUMP_WAIT_TIME;
						m_Behaviour.SetAction(cBossBehaviour.eAction.ACTION_JUMP);
					}
				}
			}

			// The timer counts down in seconds and is clamped to 0, which keeps the exact-zero
			// test above reachable. At 60 frames a second, 0.5 drops by about 0.0167 per frame and
			// reaches 0 after about 30 frames.
			m_JumpCountWait1 -= Time.deltaTime;
			
			if(m_JumpCountWait1 < 0f)
			{
				m_JumpCountWait1 = 0f;
			}			
		}
	}
}
