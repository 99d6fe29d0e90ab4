/*
 * Fires one aimed shot at the spot where the player stands when it spawns. The prefab is loaded
 * once into a static that all instances share. EntryDirect instantiates it, aims it and fixes its
 * velocity. UpdateEnemy then moves it in a straight line each frame and destroys it after
 * LIFE_TIME seconds. EntryDirect must run before the first UpdateEnemy, because m_Object and the
 * velocity are set there.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0222 : cChaseEnemy
    {
        private const float LIFE_TIME = 4.0f;


        private static GameObject m_Eff_00Org;
        /// <summary>
        /// Guards the one-time load. unload resets it, so the next constructor or preload call
        /// loads the prefab again.
        /// </summary>
        private static bool m_Loaded;


        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        public float BULLET_SPEED = 0.8f;

        private Transform m_BulletTrans;

        public cChaseBullet0222(GameObject obj) : base(obj)
        {
            // Every construction calls preload, so the shared prefab is in place before
            // EntryDirect instantiates it.
            preload();
        }


        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss011_Type001_FarAttack3_Bullet_00.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Eff_00Org = null;

            m_Loaded = false;
        }



        // デストラクタ
        ~cChaseBullet0222()
        {

        }



        // 出現
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = (GameObject)GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
            // The stage value is cast to int, so any fraction is dropped.
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);
            m_Object.transform.parent = parent;
            m_X = x;
            // The y argument is not used here, so the shot always starts at height 0.
            m_Y = 0.0f;
            m_Z = z;

            // Called before m_ObjControl is rotated below.
            GetObjControl();
           
            // The offset to the player is in lane units and is read only once, so the shot does
            // not follow the player's later movement.
            m_AddX = m_MakeMap.GetPlayerX() - m_X;
            m_AddZ = m_MakeMap.GetPlayerZ() - m_Z;

            float sizeX = m_MakeMap.GetLaneSize();
            float sizeZ = 0.3f;

            // X is scaled by lane size and Z by 0.3 before normalizing, so direction and speed are
            // measured in the same units. The divisions below convert back to lane units. Example:
            // with lane size 1 and the player straight ahead at dz -10, vec is (0,0,-1), m_AddX is
            // 0 and m_AddZ is -0.8 / 0.3, about -2.67 per second.
            Vector3 vec = new Vector3(m_AddX * sizeX, 0.0f, m_AddZ * sizeZ);
            vec.Normalize();

            // Converts radians to degrees. For vec (0,0,-1) the angle is -90, so the Y rotation
            // below comes out as 0.
            float angle = Mathf.Atan2(vec.z, vec.x) * 57.29578f;

            m_AddX = vec.x * BULLET_SPEED / sizeX;
            m_AddZ = vec.z * BULLET_SPEED / sizeZ;

            m_ObjControl.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angle - 90.0f, 0.0f));
           
            m_State = eAIState.AI_STATE_APPEAR;
                     
            return m_Object;
        }




        // 更新
        public override void UpdateEnemy(float px, float pz)
        {
            float dTime = Time.deltaTime;

            switch (m_State)
            {
                // APPEAR lasts one update and only starts the life timer. Movement begins on the
                // next update.
                case eAIState.AI_STATE_APPEAR:
                    m_State = eAIState.AI_STATE_ACCEL1;
                    avs = LIFE_TIME;
                    break;
                case eAIState.AI_STATE_ACCEL1:
                    
                    // Velocities are per second, so scaling by frame time keeps the speed
                    // independent of frame rate.
                    m_X += m_AddX * dTime;
                    m_Z += m_AddZ * dTime;

                    if (avs > 0.0f)
                    {
                        avs -= dTime;
                        // When the timer crosses zero, the instance is destroyed and its
                        // references cleared. The state becomes NONE, so later updates match no
                        // case.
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
