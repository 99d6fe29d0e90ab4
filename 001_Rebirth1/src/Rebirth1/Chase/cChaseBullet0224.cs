/*
 * Drives a ball-shaped boss shot through three timed phases and reports the player's nearest
 * approach to the boss behaviour. EntryDirect instantiates the shared prefab and counts the shot
 * in the behaviour's BulletNum. It also finds the child used for visibility checks and the child
 * that carries the collision component. Each UpdateEnemy first updates the behaviour's shared
 * DistanceMin, then advances the phases: drift toward TARGET_X over TARGET_TIME, pause for
 * BULLET_WAIT, then fly along negative Z until four seconds pass or the ball stops being visible.
 * TARGET_TIME and BULLET_SPEED0 must be set before EntryDirect.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0224 : cChaseEnemy
    {
        /// <summary>
        /// Written into DistanceMin when semi-auto takes over. It is larger than any real distance.
        /// </summary>
        const float LARGE_NUM = 10000000.0f;  // 大きい数

        private const float LIFE_TIME = 4.0f;


        private static GameObject m_Eff_00Org;
        private static bool m_Loaded;


        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        private bool m_SemiAuto;

        public float TARGET_X;      // ターゲットX
        public float TARGET_TIME;   // ターゲット時間
        /// <summary>
        /// Start X for the lerp in APPEAR. During that phase m_X is overwritten every frame.
        /// </summary>
        private float m_X0;      // 当初X

        public float BULLET_SPEED0 = 0.8f;
        public float BULLET_SPEED = 0.8f;
        public float BULLET_WAIT = 2.0f;

        private Transform m_BulletTrans;

        private cBoss022Behaviour m_Beh;
        private GameObject m_Bomb;              // 爆弾
        private string WILL_RENDER_TARGET = "Eff_Freeze_Bullet_04";
        private cChaseWillRender m_WillRender;  // 管理要員

        public cChaseBullet0224[] m_Other;


        public cChaseBullet0224(GameObject obj) : base(obj)
        {
            preload();
        }


        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss011_Type001_ball_00.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Eff_00Org = null;

            m_Loaded = false;
        }



        // デストラクタ
        ~cChaseBullet0224()
        {

        }



        // 出現
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = (GameObject)GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
            m_Object.transform.parent = parent;
            m_X0 = x;
            m_X = x;
            m_Y = y;
            m_Z = z;

            // Drift speed along negative Z during APPEAR. BULLET_SPEED replaces it at launch.
            m_AddZ = -BULLET_SPEED0;

            GetObjControl();
 
            m_State = eAIState.AI_STATE_APPEAR;

            // ターゲットタイマー
            avs = TARGET_TIME;

            // ビヘイビア
            m_Beh = (cBoss022Behaviour)m_MakeMap.GetBossBehaviour();            // ビヘイビア
            // The behaviour counts live shots. The matching decrement is in the ACCEL2 teardown,
            // so every entry must reach that teardown to keep the count balanced.
            m_Beh.BulletNum++;                                                  // 玉数加算

            // Searches the whole hierarchy for the child named WILL_RENDER_TARGET and attaches the
            // visibility tracker to the first match. With no match, m_WillRender stays null and
            // the shot ends only by its timer.
            Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
            foreach (Transform every in trans)
            {
                if (every.name == WILL_RENDER_TARGET)
                {
                    m_WillRender = every.gameObject.AddComponent<cChaseWillRender>();
                    break;
                }
            }

            // The first child with a cChaseCollision becomes the bomb. Without one, the distance
            // tracking below is skipped.
            cChaseCollision obj = m_Object.GetComponentInChildren<cChaseCollision>();
            if (obj != null)
            {
                m_Bomb = obj.gameObject;
            }


            return m_Object;
        }



        // 更新 
        public override void UpdateEnemy(float px, float pz)
        {
            float dTime = Time.deltaTime;

            // Once semi-auto has triggered for this shot, the shot stops contributing to
            // DistanceMin.
            if (m_SemiAuto == false)
            {
                // プレイヤーの座標
                if (m_Bomb != null && !m_MakeMap.PlayerInvincible && !m_MakeMap.IsSliding() && m_Beh.DistanceMin > 0.0f )
                {
                    // Distance is measured only while the bomb's collider is enabled. DistanceMin
                    // must already be positive, so a value of zero acts as "tracking off".
                    Collider col = m_Bomb.GetComponent<Collider>();
                    if (col.enabled)
                    {
                        float laneX = m_MakeMap.GetLaneSize();
                        float laneZ = 0.3f;

                        // X and Z are scaled by lane size and by 0.3 into comparable units; Y is
                        // used unscaled.
                        float x0 = m_X * laneX;                       // m_X
                        float z0 = m_Z * laneZ;                       // m_Z
                        float playerX = m_MakeMap.GetPlayerX() * laneX;    // player x
                        float playerY = m_MakeMap.GetPlayerY();            // player y
                        float playerZ = m_MakeMap.GetPlayerZ() * laneZ;    // player z

                        Vector3 vec = new Vector3(playerX - x0, playerY - m_Y, playerZ - z0);   // プレイヤーまでの距離ベクトル
                        float mag = vec.magnitude;

                        // Every live shot writes the same behaviour field, so it ends up holding
                        // the minimum over all of them.
                        if (m_Beh.DistanceMin > mag)
                        {
                            m_Beh.DistanceMin = mag;
                        }
                    }
                }
                // If the player slides with semi-auto input while tracking is active, DistanceMin
                // is set to LARGE_NUM and this shot stops tracking for good.
                if (m_Beh.DistanceMin > 0.0f && m_MakeMap.IsSliding() && m_MakeMap.InputSemiAuto)
                {
                    m_Beh.DistanceMin = LARGE_NUM;
                    m_SemiAuto = true;
                }
            }
            // メテオまたはダメージこちらを向いていない場合
            if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
            {
                // A running damage camera or barrier wait forces DistanceMin to zero, which stops
                // every shot's tracking while it stays zero.
                m_Beh.DistanceMin = 0.0f;    
            }

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    m_Z += m_AddZ * dTime;
                    // Progress is the elapsed time divided by TARGET_TIME, clamped to 0..1.
                    // Example: with TARGET_TIME 2 and 1.5 left, progress is 0.25, a quarter of the
                    // way from m_X0 to TARGET_X. If TARGET_TIME is zero, avs stays zero, the
                    // countdown never runs and the shot never leaves APPEAR.
                    m_X = Mathf.Lerp(m_X0, TARGET_X, Mathf.Clamp01((TARGET_TIME - avs) / TARGET_TIME));
                    if (avs > 0.0f)
                    {
                        avs -= dTime;
                        if (avs < 0.0f)
                        {
                            // The launch speed is taken here, and the pause timer starts.
                            m_AddZ = -BULLET_SPEED;
                            m_State = eAIState.AI_STATE_ACCEL1;
                            avs = BULLET_WAIT;
                        }
                    }
                    break;
                // Pause phase with no movement: the shot hangs in place for BULLET_WAIT seconds.
                case eAIState.AI_STATE_ACCEL1:
                    if (avs > 0.0f)
                    {
                        avs -= dTime;
                        if (avs < 0.0f)
                        {
                            // Flight lasts at most four seconds.
                            avs = 4.0f;
                            m_State = eAIState.AI_STATE_ACCEL2;
                        }
                    }
                    break;
                case eAIState.AI_STATE_ACCEL2:
                    m_Z += m_AddZ * dTime;
                    if (avs > 0.0f)
                    {
                        avs -= dTime;
                        
                        // Becoming invisible ends the flight at once by forcing the timer
                        // negative.
                        if (m_WillRender != null && m_WillRender.m_Visible == 0)
                        {
                            avs = -1.0f;    // 見えなくなったら終了
                        }

                        if (avs < 0.0f)
                        {
                            // Pairs with the increment in EntryDirect.
                            m_Beh.BulletNum--;
                            avs = 0.0f;
                            GameObject.Destroy(m_Object);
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
