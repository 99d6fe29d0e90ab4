/*
 * Places a stain effect at a fixed spot that later spawns a tornado there. EntryDirect
 * instantiates the shared prefab, scales it, and sets its total life to TORNADE_TIME +
 * TORNADE_LIFE + FADE_TIME. UpdateEnemy keeps the stain at its start position and creates a
 * cChaseBullet0226 when TORNADE_TIME runs out. It tells fade effects to stop when FADE_TIME
 * remains and destroys the stain when its life is spent. TORNADE_TIME and TORNADE_LIFE must be set
 * before EntryDirect, which reads them.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0225 : cChaseEnemy
    {
        // 竜巻が始まるまでの時間
        public float TORNADE_TIME;

        // 竜巻が残る時間
        public float TORNADE_LIFE = 1.0f;


        /// <summary>
        /// Not a constant: EntryDirect overwrites it per instance with the full life span.
        /// </summary>
        private float LIFE_TIME = 4.0f;
        private float FADE_TIME = 1.0f;

        private static GameObject m_Eff_00Org;
        private static bool m_Loaded;

        /// <summary>
        /// Countdown copy of TORNADE_TIME. At zero, the tornado has either been spawned or was
        /// never due.
        /// </summary>
        private float m_TornadeTime;

        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        public float BULLET_SPEED = 0.8f;

        private float m_X0;
        private float m_Z0;
        private Transform m_BulletTrans;

        /// <summary>
        /// Passed on to the tornado so it matches the stain's size.
        /// </summary>
        private float m_Scale = 1.0f;

        public cChaseBullet0225(GameObject obj) : base(obj)
        {
            preload();
        }


        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss011_Type001_Stain_00.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Eff_00Org = null;

            m_Loaded = false;
        }



        // デストラクタ
        ~cChaseBullet0225()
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
            m_X0 = x;
            m_Y = y;
            m_Z0 = z;

            m_X = m_X0;
            m_Z = m_Z0;

            m_TornadeTime = TORNADE_TIME;

            GetObjControl();

            GameObject obj = GetControlObject();
            m_Scale = scale;
            // The uniform scale goes on the control object, not on the root.
            obj.transform.localScale = Vector3.one * scale;

            m_State = eAIState.AI_STATE_APPEAR;

            // Example: TORNADE_TIME 2, TORNADE_LIFE 1 and FADE_TIME 1 give 4 seconds. The stain
            // starts fading at 3 s. The tornado spawned at 2 s lives 1 + 1 seconds, so both end
            // near 4 s, with the tornado one update later because of its APPEAR frame.
            LIFE_TIME = TORNADE_TIME + TORNADE_LIFE + FADE_TIME;

            return m_Object;
        }



        // 更新
        public override void UpdateEnemy(float px, float pz)
        {
            float dTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:

                    float laneX = m_MakeMap.GetLaneSize();
                    float laneZ = 0.3f;

                    float x0 = m_X0 * laneX;                   // m_X
                    float z0 = m_Z0 * laneZ;                    // m_Z
                    float playerX = m_MakeMap.GetPlayerX() * laneX;  // player x
                    float playerZ = m_MakeMap.GetPlayerZ() * laneZ;  // player z

                    Vector3 vec = new Vector3(playerX - x0, 0.0f, playerZ - z0);   // プレイヤーまでの距離ベクトル
                    vec.Normalize();

                    float speed = BULLET_SPEED * laneZ;

                    // APPEAR lasts one update, and the life timer starts here.
                    m_State = eAIState.AI_STATE_ACCEL1;
                    avs = LIFE_TIME;
                    break;
                case eAIState.AI_STATE_ACCEL1:
                    // If TORNADE_TIME is zero or less, this block is skipped and no tornado is
                    // spawned.
                    if (m_TornadeTime > 0.0f)
                    {
                        m_TornadeTime -= dTime;
                        if (m_TornadeTime < 0.0f)
                        {
                            m_TornadeTime = 0.0f;

                            // 竜巻生成
                            cChaseBullet0226 bullet = new cChaseBullet0226(m_MakeMap.gameObject);
                            if (bullet != null)
                            {
                                // The tornado takes its speed and lifetime from this stain. Its
                                // LIFE_TIME is set before its EntryDirect and is read when its
                                // APPEAR phase ends.
                                bullet.BULLET_SPEED = BULLET_SPEED;
                                bullet.LIFE_TIME = TORNADE_LIFE;

                                // The tornado spawns at the stain's start position at height 0,
                                // parented to the map object. It is handed to AddBullets only if
                                // instantiation returned an object.
                                GameObject obj = bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X0, 0.0f, m_Z0, m_Scale);
                                if (obj == null)
                                {
                                    bullet = null;
                                }
                                else
                                {
                                    m_MakeMap.AddBullets(bullet);
                                }
                            }
                        }
                    }
                    // The stain never moves; its position is reset every frame.
                    m_X = m_X0;
                    m_Z = m_Z0;

                    if (avs > 0.0f)
                    {
                        float lastTime = avs;
                        avs -= dTime;

                        // Fires only on the update where the timer crosses FADE_TIME, so the fade
                        // flags are set once.
                        if (lastTime >= FADE_TIME && avs < FADE_TIME)
                        {
                            Eff_EnemyEffFade[] fade = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
                            foreach(Eff_EnemyEffFade every in fade)
                            {
                                every.m_EffStop = true;
                            }
                        }

                        // Destruction clears the references and sets NONE, so later updates skip
                        // the switch.
                        if (avs < 0.0f)
                        {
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
