/*
 * Runs a tornado hazard at a given spot for LIFE_TIME plus FADE_TIME seconds and plays the boss's
 * tornado loop sound on it. EntryDirect instantiates the shared prefab, scales the control object,
 * and counts the tornado in the boss behaviour's BulletNum. The teardown in UpdateEnemy decrements
 * that count. Each update also lowers the behaviour's shared DistanceMin to the player's distance
 * from the tornado. Near the end, the update stops fade effects and disables all colliders before
 * destroying the object.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0226 : cChaseEnemy
    {
        /// <summary>
        /// Public so the spawning stain can set it before EntryDirect. It is read when APPEAR ends.
        /// </summary>
        public float LIFE_TIME = 4.0f;
        private float FADE_TIME = 1.0f;

        private static GameObject m_Eff_00Org;
        private static bool m_Loaded;
        
        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        public float BULLET_SPEED = 0.8f;

        private Transform m_BulletTrans;
        private cBoss022Behaviour m_Beh;
        /// <summary>
        /// Seconds before the end at which colliders turn off. Because it is below FADE_TIME, this
        /// happens after the fade has started.
        /// </summary>
        private float COLLISION_OFF_TIME = 0.8f;

        public cChaseBullet0226(GameObject obj) : base(obj)
        {
            preload();
        }


        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss011_Type001_Tornado_00.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Eff_00Org = null;

            m_Loaded = false;
        }



        // デストラクタ
        ~cChaseBullet0226()
        {

        }



        // 出現
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float scale)
        {
            m_Object = (GameObject)GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC);
            m_Object.transform.parent = parent;
            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();

            // The audio call is skipped when no behaviour is returned.
            cBoss022Behaviour beha = (cBoss022Behaviour)m_MakeMap.GetBossBehaviour();
            if (beha != null)
            {
                beha.PlayAudio(beha.SE_TORNADO_LOOP, m_Object);
            }

            GameObject obj = GetControlObject();
            // The scale goes on the control object, matching the stain that spawned the tornado.
            obj.transform.localScale = Vector3.one * scale;

            m_Beh = (cBoss022Behaviour)m_MakeMap.GetBossBehaviour();            // ビヘイビア
            // Pairs with the decrement in the ACCEL1 teardown.
            m_Beh.BulletNum++;                                                  // 玉数加算

            m_State = eAIState.AI_STATE_APPEAR;


            return m_Object;
        }



        // 更新
        public override void UpdateEnemy(float px, float pz)
        {
            float dTime = Time.deltaTime;

            // プレイヤーの座標
            if (!m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f)
            {
                // Tracking runs only while the player is not invincible and DistanceMin is
                // positive, so a value of zero means "off".
                float laneX = m_MakeMap.GetLaneSize();
                float laneZ = 0.3f;

                float x0 = m_X * laneX;                       // m_X
                float z0 = m_Z * laneZ;                       // m_Z
                float playerX = m_MakeMap.GetPlayerX() * laneX;    // player x
                float playerY = m_MakeMap.GetPlayerY();            // player y
                float playerZ = m_MakeMap.GetPlayerZ() * laneZ;    // player z

                // Plain 3D distance with X scaled by lane size and Z by 0.3. This hazard has no
                // collider, slide or semi-auto check.
                Vector3 vec = new Vector3(playerX - x0, playerY - m_Y, playerZ - z0);   // プレイヤーまでの距離ベクトル
                float mag = vec.magnitude;

                // All live hazards write the same field, so it ends up holding the smallest
                // distance.
                if (m_Beh.DistanceMin > mag)
                {
                    m_Beh.DistanceMin = mag;
                }
            }

            // メテオまたはダメージこちらを向いていない場合
            if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
            {
                // A damage camera or barrier wait forces zero, which halts tracking.
                m_Beh.DistanceMin = 0.0f;
            }

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:

                    // m_Wait holds the tornado in APPEAR without starting its timer.
                    if (m_Wait == true)
                    {
                        break;
                    }

                    m_State = eAIState.AI_STATE_ACCEL1;

                    // Example: LIFE_TIME 1 and FADE_TIME 1 give 2 seconds. The fade starts with 1
                    // s left, and colliders turn off with 0.8 s left.
                    avs = LIFE_TIME + FADE_TIME;
                    break;
                case eAIState.AI_STATE_ACCEL1:

                    if (avs > 0.0f)
                    {
                        float lastTime = avs;
                        avs -= dTime;
                        
                        // だんだん消える用のエフェクトを場合
                        if (lastTime >= FADE_TIME && avs < FADE_TIME)
                        {
                            // Comparing lastTime with avs makes this block run on exactly one
                            // update.
                            Eff_EnemyEffFade[] fade = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
                            foreach (Eff_EnemyEffFade every in fade)
                            {
                                every.m_EffStop = true;
                            }
                        }

                        // 砂埃の消滅
                        if (lastTime >= COLLISION_OFF_TIME && avs < COLLISION_OFF_TIME)
                        {
                            // Every collider in the hierarchy is disabled, so the tornado stops
                            // hitting during its last 0.8 seconds.
                            Collider[] list = m_Object.GetComponentsInChildren<Collider>();
                            foreach (Collider every in list)
                            {
                                every.enabled = false;
                            }
                        }

                        if (avs < 0.0f)
                        {
                            avs = 0.0f;
                            GameObject.Destroy(m_Object);
                            m_Object = null;
                            m_ObjControl = null;
                            m_State = eAIState.AI_STATE_NONE;

                            // The count is decremented only here, after the object has been
                            // destroyed.
                            m_Beh.BulletNum--;
                        }
                    }
                    break;                

            }
        }



    }

}
