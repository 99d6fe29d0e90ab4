/*
 * Runs one chase-mode enemy through a per-frame state machine. EntryEnemy spawns the shared prefab
 * for one of three entry kinds and picks a starting step. UpdateEnemy hands each frame to UpdateA,
 * which moves m_Eai through appear, approach and attack steps that each fire a bullet class before
 * EAI_KILL removes the objects. Position lives in the 2D collision object: UpdateA reads it back
 * into lane units every frame, then the active step sets a new move direction. Weapon damage
 * (ExecDamage) and fences or gimmicks found by CheckDead go through SetDead to a fading EAI_DEAD
 * step. Prefabs are loaded once into static fields shared by all instances, and tuning values come
 * from the mbChaseEnemy016 component on each spawned object.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Enemy with id 16. Collision and model setup come from cChaseEnemy, and this class adds the
    /// pattern-specific steps and the static asset cache.
    /// </summary>
    public class cChaseEnemy016 : cChaseEnemy
    {
        /// <summary>
        /// Steps stored in m_Eai. Each numbered group runs as a forward sequence in UpdateA,
        /// starting at its APPEAR step. NONE, FALL, DEAD and KILL are entered from any group when
        /// the enemy is removed, falls or dies.
        /// </summary>
        enum eEAI
        {
            EAI_NONE,
            EAI_FALL,
            EAI_DEAD,
            EAI_KILL,

            EAI_01_APPEAR,
            EAI_01_RUN,
            EAI_01_DECELE1,
            EAI_01_DECELE2,
            EAI_01_STOP1,
            EAI_01_STOP2,
            EAI_01_BOMB,

            EAI_02_APPEAR,
            EAI_02_RUN,
            EAI_02_DECELE1,
            EAI_02_DECELE2,
            EAI_02_DECELE3,

            EAI_03_APPEAR,
            EAI_03_RUN1,
            EAI_03_RUN2,
            EAI_03_STOP1,
            EAI_03_DECELE2,

            EAI_04_APPEAR,
            EAI_04_RUN,
            EAI_04_DECELE1,
            EAI_04_DECELE2,
            EAI_04_DECELE3,

            EAI_05_APPEAR,
            EAI_05_RUN1,
            EAI_05_RUN2,
            EAI_05_STOP1,
            EAI_05_DECELE2,
        };

        enum eACID
        {
            SE_SWORD_HIT,
        };


        /// <summary>
        /// Folder prefix for this enemy's own burst effects. preload joins it with file names.
        /// </summary>
        public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_001/";
        /// <summary>
        /// Folder prefix for shared hit, fade and magic effects. preload joins it with subfolder
        /// and file names.
        /// </summary>
        public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

        /// <summary>
        /// Starts at EAI_NONE, so UpdateA does nothing until EntryEnemy sets an APPEAR step.
        /// </summary>
        private cChaseEnemy016.eEAI m_Eai = cChaseEnemy016.eEAI.EAI_NONE;
        /// <summary>
        /// Taken from the spawned object in EntryEnemy. Every tuning property below reads through
        /// it, so they throw a NullReferenceException if used before a successful entry.
        /// </summary>
        private mbChaseEnemy016 m_Beh = null;
        /// <summary>
        /// Found on the spawned object. Clip index 0 is played for hits, deaths and fence deaths.
        /// </summary>
        private cChaseAudioClip m_AudioClip;
        string BODY_ROOT = "mdl_all";
        /// <summary>
        /// Static prefab originals shared by every instance. preload fills them and unload clears
        /// them; instances only clone them.
        /// </summary>
        static GameObject m_InforLoopOrg;
        static GameObject m_BigBurst_01Org;
        static GameObject m_Enemy16Org;
        static GameObject m_HitEffect01Org;
        static GameObject m_HitEffect02Org;
        static GameObject m_InEffect00Org;
        static GameObject m_OutEffect00Org;
        static GameObject m_Aria_00Org;
        /// <summary>
        /// Magic effect cloned under the enemy when pattern 02 starts its attack.
        /// </summary>
        public GameObject m_AriaObj = null;
        /// <summary>
        /// Warning bullet spawned by pattern 01. It is kept here so SetDead can Kill it if the
        /// enemy dies before the main bullet fires.
        /// </summary>
        private cChaseBulletE0141 m_Yokoku = null;
        /// <summary>
        /// Swing phase in seconds. SetParam1 seeds it and UpdateA advances it each frame.
        /// </summary>
        float m_SwingTime = 0;
        /// <summary>
        /// Swing amplitude. Zero turns the swing off completely, as SetParam3 does for pattern 03.
        /// </summary>
        float m_SwingSize = 0.5f;
        /// <summary>
        /// Multiplier on m_SwingTime when computing the swing angle, so larger values swing faster.
        /// </summary>
        float m_SwingTimeScale = 2.0f;
        /// <summary>
        /// Length in seconds of pattern 03's approach countdown once it is near the player.
        /// SetParam3 sets it from tenths of a second.
        /// </summary>
        float m_MoveTime = 0;
        /// <summary>
        /// Direct child of the control object named "scale". Pattern 03 grows it while charging.
        /// </summary>
        public GameObject m_ScaleObj = null;
        Animator m_Anim = null;
        Quaternion m_Quat1 = new Quaternion();
        Quaternion m_Quat2 = new Quaternion();
        /// <summary>
        /// Shared guard so preload loads assets only once until unload resets it.
        /// </summary>
        static bool m_Loaded = false;
        float m_interTimeMax = 0;
        /// <summary>
        /// Accumulates Time.deltaTime each UpdateA. It is reset at entry and again when pattern 01
        /// turns its collision on.
        /// </summary>
        float m_lapTime;
        /// <summary>
        /// Downward speed used by EAI_FALL, scaled by GetDeltaTime.
        /// </summary>
        float m_Drop = 0;
        /// <summary>
        /// Chooses which side of the player pattern 03 lines up on: true targets px plus
        /// ATK03_OFFSET_X, false targets px minus it.
        /// </summary>
        bool m_RightSide = false;
        /// <summary>
        /// Becomes true the first frame pattern 03 reaches the player's depth. It switches RUN2
        /// from approaching to the timed charge.
        /// </summary>
        bool m_IsNear = false;
        /// <summary>
        /// Looping effect created when pattern 03 gets near. It is destroyed when the attack fires
        /// or in SetDead.
        /// </summary>
        GameObject m_InforLoopObj;
        float ATK05_WAIT_TIME;
        /// <summary>
        /// Lane size and collision Y scale cached at entry. ResetCollision2D uses them to turn lane
        /// units back into world positions.
        /// </summary>
        float m_ScaleX;
        float m_ScaleZ;

        /// <summary>
        /// Read-only forwards to the mbChaseEnemy016 component, so tuning lives on the prefab
        /// rather than in code.
        /// </summary>
        string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
        string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
        string STATE_ATTACK001 { get { return m_Beh.STATE_ATTACK001; } }
        string STATE_ATTACK002 { get { return m_Beh.STATE_ATTACK002; } }
        string STATE_ATTACK003 { get { return m_Beh.STATE_ATTACK003; } }
        string STATE_ATTACK004 { get { return m_Beh.STATE_ATTACK004; } }
        float LOCKON_POS_Z { get { return m_Beh.LOCKON_POS_Z; } }
        float ATK01_POS_Z0 { get { return m_Beh.ATK01_POS_Z0; } }
        float ATK01_POS_Z1 { get { return m_Beh.ATK01_POS_Z1; } }
        float ATK01_POS_Z2 { get { return m_Beh.ATK01_POS_Z2; } }
        float ATK01_POS_Y { get { return m_Beh.ATK01_POS_Y; } }
        float ATK01_POS_ZE { get { return m_Beh.ATK01_POS_ZE; } }
        float ATK01_MOVE_SPD1T { get { return m_Beh.ATK01_MOVE_SPD1T; } }
        float ATK01_MOVE_SPD1X { get { return m_Beh.ATK01_MOVE_SPD1X; } }
        float ATK01_MOVE_SPD1Y { get { return m_Beh.ATK01_MOVE_SPD1Y; } }
        float ATK01_MOVE_SPD2 { get { return m_Beh.ATK01_MOVE_SPD2; } }
        float ATK01_MOVE_SPD3 { get { return m_Beh.ATK01_MOVE_SPD3; } }
        float ATK01_WAIT { get { return m_Beh.ATK01_WAIT; } }
        float ATK01_BOMB_TIME { get { return m_Beh.ATK01_BOMB_TIME; } }
        float ATK01_DECELERATION { get { return m_Beh.ATK01_DECELERATION; } }
        float ATK02_POS_Y { get { return m_Beh.ATK02_POS_Y; } }
        float ATK02_POS_Z0 { get { return m_Beh.ATK02_POS_Z0; } }
        float ATK02_POS_Z1 { get { return m_Beh.ATK02_POS_Z1; } }
        float ATK02_POS_ZE { get { return m_Beh.ATK02_POS_ZE; } }
        float ATK02_MOVE_SPD2 { get { return m_Beh.ATK02_MOVE_SPD2; } }
        float ATK02_MOVE_SPD1X { get { return m_Beh.ATK02_MOVE_SPD1X; } }
        float ATK02_MOVE_SPD1Y { get { return m_Beh.ATK02_MOVE_SPD1Y; } }
        float ATK02_FIRE_TIME { get { return m_Beh.ATK02_FIRE_TIME; } }
        float ATK02_DECELERATION { get { return m_Beh.ATK02_DECELERATION; } }
        float ATK03_POS_Z0 { get { return m_Beh.ATK03_POS_Z0; } }
        float ATK03_POS_Z1 { get { return m_Beh.ATK03_POS_Z1; } }
        float ATK03_SCALE_1 { get { return m_Beh.ATK03_SCALE_1; } }
        float ATK03_SCALE_2 { get { return m_Beh.ATK03_SCALE_2; } }
        float ATK03_SCALE_POSY1 { get { return m_Beh.ATK03_SCALE_POSY1; } }
        float ATK03_SCALE_POSY2 { get { return m_Beh.ATK03_SCALE_POSY2; } }
        float ATK03_OFFSET_X { get { return m_Beh.ATK03_OFFSET_X; } }
        float ATK03_OFFSET_ROOM { get { return m_Beh.ATK03_OFFSET_ROOM; } }
        float ATK03_MOVE_SPD_X { get { return m_Beh.ATK03_MOVE_SPD_X; } }
        float ATK03_MOVE_SPD_Z1 { get { return m_Beh.ATK03_MOVE_SPD_Z1; } }
        float ATK03_MOVE_SPD_Z2 { get { return m_Beh.ATK03_MOVE_SPD_Z2; } }
        float ATK03_YOKOKU_TIME { get { return m_Beh.ATK03_YOKOKU_TIME; } }
        float ATK03_DECELERATION { get { return m_Beh.ATK03_DECELERATION; } }
        float ATK05_POS_Z0 { get { return m_Beh.ATK05_POS_Z0; } }
        /// <summary>
        /// Converts a delay measured from the start of EAI_05_STOP1 into a remaining-time value for
        /// its countdown. For example, KILL_TIME 3 and EF_TIME 1 give 2, so the effect fires one
        /// second after avs starts counting down from 3.
        /// </summary>
        float ATK05_EF_TIME { get { return m_Beh.ATK05_KILL_TIME - m_Beh.ATK05_EF_TIME; } }
        float ATK05_SE_TIME { get { return m_Beh.ATK05_KILL_TIME - m_Beh.ATK05_SE_TIME; } }
        float ATK05_BOMB_TIME { get { return m_Beh.ATK05_KILL_TIME - m_Beh.ATK05_BOMB_TIME; } }
        float ATK05_KILL_TIME { get { return m_Beh.ATK05_KILL_TIME; } }
        float ATK05_DECELERATION { get { return m_Beh.ATK05_DECELERATION; } }
        float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
        float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

        //------------------------------------------------------------------------
        // ResetCollision2D
        //------------------------------------------------------------------------
        void ResetCollision2D()
        {
            // Inverse of the read-back in UpdateA: multiplies lane-unit m_X and m_Z by the cached
            // scales. Pattern 05 uses it to pin the collision to a computed depth.
            Collision2D.transform.position = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f);
        }

        //------------------------------------------------------------------------
        // preload
        //------------------------------------------------------------------------
        public static void preload()
        {
            // The first caller loads everything. Later constructors find m_Loaded set and reuse
            // the same static originals.
            if (!m_Loaded){
                string root = "Assets/ABResources/Chase/";
                m_Enemy16Org = cResources.Load(root + "Enemy/" + "enemy016.prefab" ) as GameObject;
                m_HitEffect02Org = cResources.Load(COMPATH + "Hit/" + "Eff_KnockHit_Demo_00.prefab") as GameObject;
                m_InEffect00Org = cResources.Load(COMPATH + "Eff_Fade_00/" + "Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
                m_OutEffect00Org = cResources.Load(COMPATH + "Eff_Fade_00/" + "Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
                m_Aria_00Org = cResources.Load(COMPATH + "MagicSet/MagicAria/" + "Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;
                m_InforLoopOrg = cResources.Load(EFFPATH + "Eff_en005_001_BigBurst_InforLoop_00.prefab") as GameObject;
                m_BigBurst_01Org = cResources.Load(EFFPATH + "Eff_en005_001_BigBurst_01.prefab") as GameObject;
                // Loads the five bullet classes this enemy can spawn, so their assets exist before
                // any pattern calls EntryDirect.
                cChaseBulletE0141.preload();
                cChaseBulletE0142.preload();
                cChaseBulletE0143.preload();
                cChaseBulletE0144.preload();
                cChaseBulletE0145.preload();
                m_Loaded = true;
            }
        }

        //------------------------------------------------------------------------
        // unload
        //------------------------------------------------------------------------
        public static void unload()
        {
            // Drops every static reference and the bullet assets. Clearing m_Loaded makes the next
            // constructor reload everything.
            m_Enemy16Org = null;
            m_HitEffect01Org = null;
            m_HitEffect02Org = null;
            m_InEffect00Org = null;
            m_OutEffect00Org = null;
            m_Aria_00Org = null;
            m_InforLoopOrg = null;
            m_BigBurst_01Org = null;
            cChaseBulletE0141.unload();
            cChaseBulletE0142.unload();
            cChaseBulletE0143.unload();
            cChaseBulletE0144.unload();
            cChaseBulletE0145.unload();
            m_Loaded = false;
        }

        //------------------------------------------------------------------------
        // cChaseEnemy016
        //------------------------------------------------------------------------
        public cChaseEnemy016(GameObject obj)
            : base(obj)
        {
            // The constructor calls preload, so the static originals are ready by the time
            // EntryEnemy clones them.
            preload();
            m_Anim = null;
            m_EnemyId = 16;
            // QuakeCancel and IllSize are flags on the base class, set the same for every
            // instance.
            QuakeCancel = true;
            IllSize = 1;
        }

        //------------------------------------------------------------------------
        // ~cChaseEnemy016
        //------------------------------------------------------------------------
        ~cChaseEnemy016()
        {
        }

        //------------------------------------------------------------------------
        // setParam1
        //------------------------------------------------------------------------
        void SetParam1(int target)
        {
            // Decodes a packed decimal value. With target 209020: offset = 2, st = 90 and ts = 20.
            // The swing multiplier becomes 2.0, the amplitude 0.03 * 2 * 2 = 0.12, and the phase
            // 90 degrees in radians divided by 2.
            int offset = target / 100000;
            int st = (target - offset * 100000) / 100;
            int ts = target - offset * 100000 - st * 100;
            // When the last two digits are zero the multiplier falls back to 1.0, so the swing
            // still runs at base speed.
            if (ts != 0)
            {
                m_SwingTimeScale = 0.1f * ts;
            }
            else
            {
                m_SwingTimeScale = 1.0f;
            }
            // The amplitude grows with both the high digits and the multiplier.
            m_SwingSize = 0.03f * offset * m_SwingTimeScale;
            // The phase is divided by the multiplier because UpdateA multiplies it back. In the
            // example, the first angle is 90 degrees and the cosine starts at zero.
            m_SwingTime = Mathf.Deg2Rad * st / m_SwingTimeScale;
        }

        //------------------------------------------------------------------------
        // setParam3
        //------------------------------------------------------------------------
        void SetParam3(int target)
        {
            // Splits target into thousands and remainder. With target 1035: aa = 1 and bb = 35, so
            // m_MoveTime = 3.5 seconds and m_RightSide = false. Any target under 1000 puts the
            // enemy on the right side.
            int aa = target / 1000;
            int bb = target - aa * 1000;
            m_MoveTime = bb * 0.1f;
            if (aa == 0)
            {
                m_RightSide = true;
            }
            else
            {
                m_RightSide = false;
            }
            Logger.info("SetParam3 " + target.ToString() + " " + m_RightSide.ToString() + " " + m_MoveTime.ToString());
            // Pattern 03 moves by its own tracking logic, so the swing is switched off.
            m_SwingSize = 0.0f;
        }

        //------------------------------------------------------------------------
        // EntryEnemy
        //------------------------------------------------------------------------
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
        {
            // Without a map no stage values or floor checks are possible, so nothing is spawned.
            if (m_MakeMap == null)
            {
                return null;
            }
            // Defense comes from the stage parameters, so it changes from stage to stage.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_016_DEFENSE);
            float headX = m_MakeMap.GetPlayerX();

            m_IsGroup = group;
            // Shifts the spawn column by two. For example, posX 0 gives lane -2 and posX 4 gives
            // lane 2.
            m_X = posX - 2;
            m_Z = 0;
            m_Object = null;
            m_Kind = kind;
            switch (kind)
            {
                case cChaseItem.eItemKind.ENEMY_016_01:
                    // Each pattern spawns only when a floor exists at depth -10. Otherwise the
                    // caller gets null and no object is created.
                    if (!m_MakeMap.ExistFloor(-10.0f))
                    {
                        return null;
                    }
                    // Reads target[0], so these kinds need at least one packed parameter.
                    SetParam1(target[0]);
                    m_Type = eAIType.AI_PATTERN1;
                    // Clones the prefab at the prefab's own transform. The real position is set
                    // later through the collision object.
                    m_Object = UnityEngine.Object.Instantiate(m_Enemy16Org, m_Enemy16Org.transform.position, m_Enemy16Org.transform.rotation) as GameObject;
                    // Must run before any tuning property is read, including the ATK01_POS_Z0 read
                    // a few lines below.
                    m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy016>();
                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy016_01";
                    m_State = eAIState.AI_STATE_RUN;
                    m_Eai = cChaseEnemy016.eEAI.EAI_01_APPEAR;
                    // Collision layer -1 and model layer 16 are passed to the map, which applies
                    // them to the new object.
                    m_MakeMap.SetCollisionLayer(m_Object, -1);
                    m_MakeMap.SetModelLayer(m_Object, 16);
                    // Fills m_ObjControl, which the child search below and later effects depend
                    // on.
                    GetObjControl();
                    // Starting depth comes from the pattern's tuning values, not from the spawn
                    // arguments.
                    m_Z = ATK01_POS_Z0;
                    m_lapTime = 0;
                    break;
                case cChaseItem.eItemKind.ENEMY_016_02:
                    if (!m_MakeMap.ExistFloor(-10.0f))
                    {
                        return null;
                    }
                    SetParam1(target[0]);
                    m_Type = eAIType.AI_PATTERN2;
                    m_Object = UnityEngine.Object.Instantiate(m_Enemy16Org, m_Enemy16Org.transform.position, m_Enemy16Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy016>();
                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy016_02";
                    m_State = eAIState.AI_STATE_RUN;
                    m_Eai = cChaseEnemy016.eEAI.EAI_02_APPEAR;
                    m_MakeMap.SetCollisionLayer(m_Object, -1);
                    m_MakeMap.SetModelLayer(m_Object, 16);
                    GetObjControl();
                    m_Z = ATK02_POS_Z0;
                    m_lapTime = 0;
                    break;
                case cChaseItem.eItemKind.ENEMY_016_03:
                    if (!m_MakeMap.ExistFloor(-10.0f))
                    {
                        return null;
                    }
                    // Pattern 03 decodes its parameter with SetParam3 instead of SetParam1. It
                    // runs as AI_PATTERN1 like kind 01; UpdateEnemy sends both to UpdateA.
                    SetParam3(target[0]);
                    m_Type = eAIType.AI_PATTERN1;
                    m_Object = UnityEngine.Object.Instantiate(m_Enemy16Org, m_Enemy16Org.transform.position, m_Enemy16Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy016>();
                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy016_03";
                    m_State = eAIState.AI_STATE_RUN;
                    m_Eai = cChaseEnemy016.eEAI.EAI_03_APPEAR;
                    m_MakeMap.SetCollisionLayer(m_Object, -1);
                    m_MakeMap.SetModelLayer(m_Object, 16);
                    GetObjControl();
                    m_Z = ATK03_POS_Z0;
                    m_lapTime = 0;
                    break;
                case cChaseItem.eItemKind.ENEMY_016_04:
                    // Kind 04 spawns nothing and returns null before any setup.
                    return null;
            }
            // m_Object stays null for any kind not handled above, so the shared setup is skipped
            // and null is returned.
            if (m_Object)
            {
                m_Anim = m_Object.GetComponentInChildren<Animator>();
                m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
                // Starts the entry delay and registers the "Hips" transform with the base class.
                SetEntry(delay, "Hips");
                m_Rigidbody2D.mass = 1.0f;

                // Wall attack radius and limit are copied from the prefab component into
                // base-class fields.
                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                if (m_State == eAIState.AI_STATE_APPEAR)
                {
                    if (!group)
                    {
                        if (headX > 0)
                        {
                            m_X = -2;
                        }
                        else
                        {
                            m_X = 2;
                        }
                        m_side = m_X;
                    }
                }
                // Starting sideways drift points toward the centre. m_X = 1 gives -0.5 and m_X =
                // -2 gives 0.5. Patterns 01 and 02 reset it to zero in their APPEAR steps.
                m_Xadd = (m_X > 0 ) ? -0.5f : 0.5f;
                // Places the collision object in world units. From here on, UpdateA derives m_X
                // and m_Z from this position each frame.
                m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
                m_Collision2D.layer = 18;
                // Sets up the alpha shader on the "mdl_all" body root, which the m_Alpha fade in
                // EAI_DEAD depends on.
                SetupAlphaShader( "dummy", BODY_ROOT );

                Transform control = m_ObjControl.transform;
                // Looks only at direct children of the control object and keeps the first one
                // named "scale". If none exists, m_ScaleObj stays null and pattern 03 skips the
                // scaling.
                for (int i = 0; i < control.childCount; i++)
                {
                    Transform child = control.GetChild(i);
                    if (child == null)
                    {
                        continue;
                    }
                    if (child.name == "scale")
                    {
                        m_ScaleObj = child.gameObject;
                        break;
                    }
                }
                // Same search one level down from the root for "shadow". Pattern 03 scales it
                // alongside the body when present.
                for (int i = 0; i < m_Object.transform.childCount; i++)
                {
                    Transform child = m_Object.transform.GetChild(i);
                    if (child == null)
                    {
                        continue;
                    }
                    if (child.name == "shadow")
                    {
                        m_ShadowObj = child.gameObject;
                        break;
                    }
                }

                // Caches the two scales used by ResetCollision2D.
                m_ScaleX = m_MakeMap.GetLaneSize();
                m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

                Logger.info("=== Entry " + kind.ToString());
            }
            return m_Object;
        }

        //------------------------------------------------------------------------
        // setDead
        //------------------------------------------------------------------------
        void SetDead(cChaseEnemy.eCauseOfDeath deadType)
        {
            // The loop effect is parented to the control object, so it is destroyed here
            // explicitly rather than left to the fade.
            if (m_InforLoopObj != null)
            {
                GameObject.Destroy(m_InforLoopObj);
                m_InforLoopObj = null;
            }

            // Cancels a pending pattern 01 warning bullet so it does not outlive its owner.
            if( m_Yokoku != null ){
                m_Yokoku.Kill();
            }
            // Collision is turned off first, so fences and weapons cannot trigger a second death
            // during the fade.
            SetCollision2D(false);
            RemoveCollision();
            m_CauseOfDeath = deadType;
            // Stops the running audio only if the enemy had reached a running step and the control
            // object still exists.
            if (m_Running && m_ObjControl != null)
            {
                if (m_ObjControl.audio != null)
                {
                    m_ObjControl.audio.Stop();
                }
                m_Running = false;
            }
            cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false);

            m_State = eAIState.AI_STATE_DEAD;
            m_Alpha = 1.0f;
            GameObject Effect = null;

            // The knock-hit effect is added for fence and gimmick deaths but not for weapon
            // deaths. The fade-out effect below is added for every death.
            if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON)
            {
                Effect = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                Effect.transform.parent = m_Object.transform;
            }
            Effect = UnityEngine.Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
            Effect.transform.parent = m_Object.transform;

            // Life-stream particles are emitted for every cause except fence hits. The count comes
            // from the stage parameters and the limit from the battle parameters.
            if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
            {
                int val = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_016_PARTICLE);
                float limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z005003_16);
                EmitLifeStream(m_Object, 0f, val, limitPoint);
            }
            if (m_Anim)
            {
                m_Anim.SetBool(STATE_DEATH, true);
            }
            // Runs the base class death handling after all local effects are in place.
            ExecDead();
        }

        //----------------------------------------------------------------
        // execDamage
        //----------------------------------------------------------------
        protected override void ExecDamage(long damageValue, int flag)
        {
            // Once dead, all further damage is ignored, including the base handling.
            if (m_State == eAIState.AI_STATE_DEAD)
            {
                return;
            }
            if (damageValue <= 0)
            {
            }
            else if (avt <= 0)
            {
                // Takes the death path when avt is zero or below. avt is tested before
                // base.ExecDamage runs at the end of this method.
                avt = 0;
                // A flag of 0 plays the hit sound here. Any other flag value makes the hit silent.
                if (flag == 0)
                {
                    cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false);
                }
                m_State = eAIState.AI_STATE_DEAD;
                m_Eai = eEAI.EAI_DEAD;
                SetFadeIn(false);
                // Weapon death: SetDead skips the knock-hit effect but still emits particles, and
                // the lock-on is removed after.
                SetDead(eCauseOfDeath.HIT_TO_WEAPON);
                m_Anim.SetBool(STATE_DEATH, true);
                DestroyLockOn();
            }
            else
            {
                if (flag == 0)
                {
                    cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false);
                }
                // A non-lethal hit only plays the damage animation. Movement and m_Eai are
                // unchanged, so the current pattern keeps running.
                m_Anim.SetBool(STATE_DAMAGE, true);
            }
            // The base handling runs for every call that is not ignored, whether the hit was
            // lethal, non-lethal or zero.
            base.ExecDamage(damageValue, flag);
        }

        //------------------------------------------------------------------------
        // checkDead
        //------------------------------------------------------------------------
        private void CheckDead()
        {
            // No map means no fence list, so the check is skipped.
            if (m_MakeMap == null)
            {
                return;
            }
            // Skips enemies that are already gone, dying or removed, so setDeadByGimmick cannot
            // run twice.
            if (m_Object == null || m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL)
            {
                return;
            }
            // Scans the map's list of fence hits for one whose collision belongs to this enemy,
            // tested with IsChild.
            ArrayList fences = m_MakeMap.GetEnemyFenceHit();
            for (int i = 0; i < fences.Count; i++)
            {
                GameObject com = fences[i] as GameObject;
                cChaseCollision collision = com.GetComponentInChildren<cChaseCollision>();
                if (collision != null && IsChild(com))
                {
                    cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false);
                    setDeadByGimmick();
                    // Removes the matched fence from the shared list so it is not counted again.
                    // The return also skips the gimmick check for this frame.
                    fences.RemoveAt(i);
                    return;
                }
            }
            // Gimmicks checked by checkThroughGimmicks kill the enemy the same way, but without
            // the extra hit sound played for fences.
            if (checkThroughGimmicks())
            {
                setDeadByGimmick();
            }
        }

        //------------------------------------------------------------------------
        // setDeadByGimmick
        //------------------------------------------------------------------------
        private void setDeadByGimmick()
        {
            // Sets DEAD before SetDead, then forces avt to zero so later damage calls also see the
            // enemy as finished.
            m_State = eAIState.AI_STATE_DEAD;
            m_Eai = eEAI.EAI_DEAD;
            SetDead(eCauseOfDeath.HIT_TO_FENCE);
            DestroyLockOn();
            avt = 0;
        }

        //------------------------------------------------------------------------
        // UpdateA
        //------------------------------------------------------------------------
        private void UpdateA(float px, float pz)
        {
            // One frame of the pattern state machine. It is called only from UpdateEnemy after the
            // appear wait and age checks pass.
            UpdateLockOn();
            // Countdowns use the raw frame time. The alpha fade and the fall use GetDeltaTime,
            // from the base class, as a per-frame step.
            float time     = Time.deltaTime;
            float sokudo   = GetDeltaTime();
            float Cellsize = m_MakeMap.GetLaneSize();
            float cSize    = m_MakeMap.GetCollision2DScaleY();
            m_lapTime += time;

            // Runs whenever no floor exists under the current depth, except while falling or
            // already removed.
            if (m_State != eAIState.AI_STATE_FALL &&
                m_State != eAIState.AI_STATE_KILL &&
                m_MakeMap.ExistFloor(m_Z) == false)
            {
                if (m_Eai == cChaseEnemy016.eEAI.EAI_01_APPEAR ||
                    m_Eai == cChaseEnemy016.eEAI.EAI_02_APPEAR ||
                    m_Eai == cChaseEnemy016.eEAI.EAI_03_APPEAR ||
                    m_Eai == cChaseEnemy016.eEAI.EAI_05_APPEAR ||
                    m_Eai == cChaseEnemy016.eEAI.EAI_04_APPEAR)
                {
                    // An enemy still in its APPEAR step is hidden and marked removed immediately,
                    // with no fall. m_Eai becomes NONE, so the switch below does nothing.
                    m_Object.SetActive(false);
                    m_State = eAIState.AI_STATE_KILL;
                    m_Eai = eEAI.EAI_NONE;
                }
                else
                {
                    // Any other step starts a fall: collision off, direction straight down, step
                    // EAI_FALL.
                    SetCollision2D(false);
                    m_Move2D.SetDirection(0.0f, -1.0f);
                    m_Eai = cChaseEnemy016.eEAI.EAI_FALL;
                    m_Drop = 0.25f;
                }
            }

            // Reads the position back from the collision object. For example, a world x of 3.0
            // with lane size 1.5 gives m_X = 2.
            m_X = m_Collision2D.transform.position.x / Cellsize;
            m_Z = m_Collision2D.transform.position.y / cSize;

            float fix = 0.0f;
            // The angle wraps into the range 0 to pi, so the cosine runs from +1 down to -1 and
            // then jumps back to +1. With the SetParam1 example, the first value is 0 and the
            // swing then heads toward -0.12.
            if (m_SwingSize != 0)
            {
                m_SwingTime += time;
                float sw = m_SwingTime * m_SwingTimeScale;
                sw = Mathf.Repeat(sw, 3.14159265f);
                fix = Mathf.Cos(sw) * m_SwingSize;
            }

            // Clamps only the local m_Z used by the tests below. The collision object itself is
            // not moved.
            if (m_Z < POS_Z_LIMIT)
            {
                m_Z = POS_Z_LIMIT;
            }
            switch (m_Eai)
            {
                case cChaseEnemy016.eEAI.EAI_NONE:
                    break;
                case cChaseEnemy016.eEAI.EAI_DEAD:
                    // The dying enemy keeps moving at DEAD_MOVE_SPD while it fades.
                    m_Move2D.SetDirectionY(DEAD_MOVE_SPD);
                    // The alpha drops 0.02 per step, so at a step of 1 the fade from 1.0 takes 50
                    // frames. It is clamped at zero, then the enemy is hidden and handed to
                    // EAI_KILL.
                    m_Alpha -= 0.02f * sokudo;
                    if (m_Alpha < 0.0f)
                    {
                        m_Alpha = 0.0f;
                    }
                    if (m_Alpha == 0.0f)
                    {
                        m_Object.SetActive(false);
                        m_State = eAIState.AI_STATE_KILL;
                        m_Eai = cChaseEnemy016.eEAI.EAI_KILL;
                    }
                    break;

                // Pattern 01 entry runs for one frame: no drift, a one-second timer, fade-in, the
                // first move and a fade-in effect parented to the enemy.
                case cChaseEnemy016.eEAI.EAI_01_APPEAR:
                    m_Xadd = 0.0f;
                    avs = 1.0f;
                    m_Eai = cChaseEnemy016.eEAI.EAI_01_RUN;
                    SetFadeIn(true);
                    m_Move2D.SetDirection(fix, ATK01_MOVE_SPD1Y);
                    GameObject Effect = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    Effect.transform.parent = m_Object.transform;
                    break;
                case cChaseEnemy016.eEAI.EAI_01_RUN:
                    m_Move2D.SetDirection(fix, ATK01_MOVE_SPD1Y);
                    // Moves with the swing on X and a fixed Y speed until the one-second timer
                    // runs out. Collision and lock-on visibility turn on only at that point, so
                    // the enemy cannot be hit while fading in.
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            SetCollision2D(true);
                            avs = 0.0f;
                            m_Eai = cChaseEnemy016.eEAI.EAI_01_DECELE1;
                            m_Running = true;
                            m_lapTime = 0;
                            if (avu != null)
                            {
                                SetVisibleLockOn(true);
                            }
                        }
                    }
                    CheckDead();
                    break;
                case cChaseEnemy016.eEAI.EAI_01_DECELE1:
                    m_Move2D.SetDirection(fix, ATK01_MOVE_SPD1Y);
                    // Keeps moving until the depth falls below ATK01_POS_Z1, then stops and waits
                    // ATK01_WAIT seconds.
                    if (m_Z < ATK01_POS_Z1)
                    {
                        m_Move2D.SetDirection(0.0f, 0.0f);
                        m_Eai = cChaseEnemy016.eEAI.EAI_01_DECELE2;
                        avs = ATK01_WAIT;
                    }
                    CheckDead();
                    break;

                // Stands still. Both branches set a zero direction, so the depth test does not
                // change the result.
                case cChaseEnemy016.eEAI.EAI_01_DECELE2:
                    if (m_Z < ATK01_POS_Z1)
                    {
                        m_Move2D.SetDirection(0.0f, 0.0f);
                    }
                    else
                    {
                        m_Move2D.SetDirection(0.0f, 0.0f);
                    }
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            // When the wait runs out: attack animation, the warning bullet at the
                            // current position, and the ATK01_BOMB_TIME countdown.
                            m_Anim.SetBool(STATE_ATTACK001, true);
                            m_Move2D.SetDirection(0.0f, 0.0f);
                            m_Eai = cChaseEnemy016.eEAI.EAI_01_STOP1;

                            m_Yokoku = new cChaseBulletE0141(m_MakeMap.gameObject);
                            if (m_Yokoku != null)
                            {
                                // If EntryDirect returns null, m_Yokoku is cleared so SetDead will
                                // not try to Kill it.
                                GameObject yokokuObj = m_Yokoku.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
                                if (yokokuObj == null)
                                {
                                    m_Yokoku = null;
                                }
                                else
                                {
                                    m_MakeMap.AddBullets(m_Yokoku);
                                }
                            }

                            avs = ATK01_BOMB_TIME;
                        }
                    }
                    CheckDead();
                    break;

                // Holds still until the bomb timer runs out. CheckDead runs only on frames where
                // the timer has not yet run out.
                case cChaseEnemy016.eEAI.EAI_01_STOP1:
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            // Fires the main bullet with the pattern's deceleration and registers
                            // it with the map only if its object was created.
                            cChaseBulletE0142 e0142 = new cChaseBulletE0142(m_MakeMap.gameObject);
                            if (e0142 != null)
                            {
                                e0142.SPEED_DECELERATION = ATK01_DECELERATION;
                                GameObject e0142Obj = e0142.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
                                if (e0142Obj == null)
                                {
                                    e0142 = null;
                                }
                                else
                                {
                                    m_MakeMap.AddBullets(e0142);
                                }
                            }
                            avs = 0.0f;
                            // The enemy hides itself and goes to EAI_KILL, which destroys the
                            // objects on the next UpdateA.
                            m_Object.SetActive(false);
                            m_State = eAIState.AI_STATE_KILL;
                            m_Eai = cChaseEnemy016.eEAI.EAI_KILL;
                        }
                        else
                        {
                            CheckDead();
                        }
                    }
                    break;

                // Pattern 02 entry mirrors pattern 01: one-second timer, fade-in, first move and
                // fade-in effect.
                case cChaseEnemy016.eEAI.EAI_02_APPEAR:
                    m_Xadd = 0.0f;
                    avs = 1.0f;
                    SetFadeIn(true);
                    m_Eai = cChaseEnemy016.eEAI.EAI_02_RUN;
                    m_Move2D.SetDirection(fix, ATK02_MOVE_SPD1Y);
                    GameObject ne005_001_InEffect00Org = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    ne005_001_InEffect00Org.transform.parent = m_Object.transform;
                    break;
                case cChaseEnemy016.eEAI.EAI_02_RUN:
                    m_Move2D.SetDirection(fix, ATK02_MOVE_SPD1Y);
                    // After one second the enemy counts as running and shows its lock-on.
                    // Collision is not switched on in this pattern.
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            avs = 0.0f;
                            m_Eai = cChaseEnemy016.eEAI.EAI_02_DECELE1;
                            m_Running = true;
                            if (avu != null)
                            {
                                SetVisibleLockOn(true);
                            }
                        }
                    }
                    CheckDead();
                    break;
                // Moves until the depth falls below ATK02_POS_Z1, then starts the attack
                // animation, attaches the magic effect and starts the ATK02_FIRE_TIME countdown.
                // The enemy keeps moving during the countdown.
                case cChaseEnemy016.eEAI.EAI_02_DECELE1:
                    m_Move2D.SetDirection(fix, ATK02_MOVE_SPD1Y);
                    if (m_Z < ATK02_POS_Z1)
                    {
                        m_Anim.SetBool(STATE_ATTACK002, true);
                        m_Eai = cChaseEnemy016.eEAI.EAI_02_DECELE2;
                        m_AriaObj = UnityEngine.Object.Instantiate(m_Aria_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                        m_AriaObj.transform.parent = m_Object.transform;
                        avs = ATK02_FIRE_TIME;
                    }
                    CheckDead();
                    break;
                // When the fire timer runs out, one bullet is fired and the step changes to
                // DECELE3 whether or not the bullet was created.
                case cChaseEnemy016.eEAI.EAI_02_DECELE2:
                    m_Move2D.SetDirection(fix, ATK02_MOVE_SPD1Y);
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            avs = 0.0f;
                            cChaseBulletE0143 e0143 = new cChaseBulletE0143(m_MakeMap.gameObject);
                            if (e0143 != null)
                            {
                                e0143.SPEED_DECELERATION = ATK02_DECELERATION;
                                Transform hip = null;
                                // Scans every descendant and keeps the last one named "Hips". If
                                // there is none, no bullet is fired.
                                Transform[] lsits = m_Object.GetComponentsInChildren<Transform>();
                                foreach (Transform one in lsits)
                                {
                                    if (one.name == "Hips")
                                    {
                                        hip = one;
                                    }
                                }
                                if (hip != null)
                                {
                                    // The hip position in the enemy's local space gives the
                                    // bullet's height, instead of m_Y as in the other patterns.
                                    Vector3 l = m_Object.transform.InverseTransformPoint(hip.position);
                                    GameObject e0143Obj = e0143.EntryDirect(m_MakeMap.gameObject.transform, m_X, l.y, m_Z);
                                    if (e0143Obj == null)
                                    {
                                        e0143 = null;
                                    }
                                    else
                                    {
                                        m_MakeMap.AddBullets(e0143);
                                    }
                                }
                            }
                            m_Eai = eEAI.EAI_02_DECELE3;
                        }
                    }
                    CheckDead();
                    break;
                // After firing, the enemy keeps moving. Its lock-on is removed once it passes
                // LOCKON_POS_Z, and once it passes ATK02_POS_ZE it is hidden and cleaned up by
                // EAI_KILL.
                case cChaseEnemy016.eEAI.EAI_02_DECELE3:
                    m_Move2D.SetDirection(fix, ATK02_MOVE_SPD1Y);
                    if (m_Z < LOCKON_POS_Z)
                    {
                        DestroyLockOn();
                    }
                    if (m_Z < ATK02_POS_ZE)
                    {
                        m_Object.SetActive(false);
                        m_Eai = cChaseEnemy016.eEAI.EAI_KILL;
                    }
                    CheckDead();
                    break;
                // Pattern 03 entry: stationary, collision off, fade-in and effect, then a
                // one-second timer.
                case cChaseEnemy016.eEAI.EAI_03_APPEAR:
                    avs = 1.0f;
                    SetFadeIn(true);
                    m_Eai = cChaseEnemy016.eEAI.EAI_03_RUN1;
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    SetCollision2D(false);
                    GameObject InEffect00Org = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    InEffect00Org.transform.parent = m_Object.transform;
                    break;
                // Waits in place. When the timer runs out, collision and lock-on turn on and RUN2
                // begins.
                case cChaseEnemy016.eEAI.EAI_03_RUN1:
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            m_IsNear = false;
                            // This large value keeps RUN2 active. RUN2 counts avs down only after
                            // m_IsNear is set, and then replaces it with m_MoveTime.
                            avs = 1000.0f;
                            m_Eai = cChaseEnemy016.eEAI.EAI_03_RUN2;
                            SetCollision2D(true);
                            m_Running = true;
                            if (avu != null)
                            {
                                SetVisibleLockOn(true);
                            }
                        }
                    }
                    CheckDead();
                    break;
                // Tracks the player each frame: first closing in depth, then a timed charge once
                // near.
                case cChaseEnemy016.eEAI.EAI_03_RUN2:
                    if (avs > 0.0f)
                    {
                        if (m_IsNear)
                        {
                            float befAvs = avs;
                            avs -= time;
                            // The burst effect spawns once, on the frame the countdown passes
                            // ATK03_YOKOKU_TIME.
                            if (befAvs > ATK03_YOKOKU_TIME && avs < ATK03_YOKOKU_TIME)
                            {
                                GameObject Effect01 = UnityEngine.Object.Instantiate(m_BigBurst_01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                                Effect01.transform.parent = m_ObjControl.transform;
                            }
                            // The charge progress runs from 0 to 1 over m_MoveTime. With
                            // m_MoveTime 3.5 and 1.75 seconds left, ratio = 0.5, so the scale and
                            // height sit halfway between their two tuning values.
                            float ratio = Mathf.Clamp01(1.0f - avs / m_MoveTime);
                            float scale = Mathf.Lerp(ATK03_SCALE_1, ATK03_SCALE_2, ratio);
                            float posY = Mathf.Lerp(ATK03_SCALE_POSY1, ATK03_SCALE_POSY2, ratio);
                            if (m_ScaleObj != null)
                            {
                                m_ScaleObj.transform.localScale = Vector3.one * scale;
                                m_ScaleObj.transform.localPosition = new Vector3(0.0f, posY, 0.0f);
                            }
                            if (m_ShadowObj != null)
                            {
                                // The shadow is scaled by the ratio to the starting body scale, so
                                // it starts at 1 and grows with the body.
                                m_ShadowObj.transform.localScale = Vector3.one * (scale / ATK03_SCALE_1);
                            }
                        }
                        float xSpeed = 0.0f;
                        float ySpeed = 0.0f;
                        // Moves sideways toward px plus or minus ATK03_OFFSET_X. There is a dead
                        // band of ATK03_OFFSET_ROOM on each side, inside which the X speed stays
                        // zero.
                        if (m_RightSide)
                        {
                            if (m_X < px + ATK03_OFFSET_X - ATK03_OFFSET_ROOM)
                            {
                                xSpeed = ATK03_MOVE_SPD_X;
                            }
                            else if (m_X > px + ATK03_OFFSET_X + ATK03_OFFSET_ROOM)
                            {
                                xSpeed = -ATK03_MOVE_SPD_X;
                            }
                        }
                        else
                        {
                            if (m_X < px - ATK03_OFFSET_X - ATK03_OFFSET_ROOM)
                            {
                                xSpeed = ATK03_MOVE_SPD_X;
                            }
                            else if (m_X > px - ATK03_OFFSET_X + ATK03_OFFSET_ROOM)
                            {
                                xSpeed = -ATK03_MOVE_SPD_X;
                            }
                        }
                        // Above the player's depth (plus the room), the enemy moves down: at the
                        // slow speed while approaching and the near speed while charging.
                        if (m_Z > pz + ATK03_OFFSET_ROOM)
                        {
                            ySpeed = -(m_IsNear ? ATK03_MOVE_SPD_Z2 : ATK03_MOVE_SPD_Z1);
                        }
                        else
                        {
                            // The first arrival at the player's depth starts the charge animation,
                            // sets m_IsNear, replaces the timer with m_MoveTime and creates the
                            // loop effect. The guard makes this happen once.
                            if (!m_IsNear)
                            {
                                m_Anim.SetBool(STATE_ATTACK004, true);
                                m_IsNear = true;
                                avs = m_MoveTime;
                                m_InforLoopObj = UnityEngine.Object.Instantiate(m_InforLoopOrg, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                                m_InforLoopObj.transform.parent = m_ObjControl.transform;
                            }
                            // While near, if the enemy drops below the player's depth (minus the
                            // room), it moves back up at the near speed.
                            if (m_Z < pz - ATK03_OFFSET_ROOM)
                            {
                                ySpeed = ATK03_MOVE_SPD_Z2;
                            }
                        }
                        m_Move2D.SetDirection(xSpeed, ySpeed);
                        // When the charge timer runs out, the enemy switches to a 0.1-second pause
                        // and ends the charge animation.
                        if (avs < 0.0f)
                        {
                            avs = 0.1f;
                            m_Eai = cChaseEnemy016.eEAI.EAI_03_STOP1;
                            m_Anim.SetBool(STATE_ATTACK004, false);
                            m_Running = true;
                            if (avu != null)
                            {
                                SetVisibleLockOn(true);
                            }
                        }
                    }
                    CheckDead();
                    break;
                // After the short pause, hides the lock-on, fires the pattern 03 bullet, removes
                // the loop effect and hands the enemy to EAI_KILL.
                case cChaseEnemy016.eEAI.EAI_03_STOP1:
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        if (avs < 0.0f)
                        {
                            SetVisibleLockOn(false);
                            cChaseBulletE0144 e0144 = new cChaseBulletE0144(m_MakeMap.gameObject);
                            if (e0144 != null)
                            {
                                e0144.SPEED_DECELERATION = ATK03_DECELERATION;
                                GameObject e0144Obj = e0144.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
                                if (e0144Obj == null)
                                {
                                    e0144 = null;
                                }
                                else
                                {
                                    m_MakeMap.AddBullets(e0144);
                                }
                            }
                            if (m_InforLoopObj != null)
                            {
                                GameObject.Destroy(m_InforLoopObj);
                                m_InforLoopObj = null;
                            }
                            avs = 0.0f;
                            m_Object.SetActive(false);
                            m_State = eAIState.AI_STATE_KILL;
                            m_Eai = cChaseEnemy016.eEAI.EAI_KILL;
                        }
                        else
                        {
                            CheckDead();
                        }
                    }
                    break;
                // Pattern 05 entry has the same shape as pattern 03: stationary, collision off,
                // fade-in, one-second timer.
                case cChaseEnemy016.eEAI.EAI_05_APPEAR:
                    avs = 1.0f;
                    SetFadeIn(true);
                    m_Eai = cChaseEnemy016.eEAI.EAI_05_RUN1;
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    SetCollision2D(false);
                    GameObject InEffect00OrgB = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    InEffect00OrgB.transform.parent = m_Object.transform;
                    break;
                case cChaseEnemy016.eEAI.EAI_05_RUN1:
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        // Depth is recomputed every frame from the boss position plus ATK05_POS_Z0
                        // and written to the collision, so the enemy stays pinned relative to the
                        // boss.
                        m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK05_POS_Z0;
                        ResetCollision2D();
                        if (avs < 0.0f)
                        {
                            // When the entry timer runs out, collision and lock-on turn on and the
                            // wait uses ATK05_WAIT_TIME.
                            avs = ATK05_WAIT_TIME;
                            m_Eai = cChaseEnemy016.eEAI.EAI_05_RUN2;
                            SetCollision2D(true);
                            m_Running = true;
                            if (avu != null)
                            {
                                SetVisibleLockOn(true);
                            }
                        }
                    }
                    CheckDead();
                    break;
                // Keeps following the boss. When the wait runs out, it starts the attack animation
                // and a countdown of ATK05_KILL_TIME.
                case cChaseEnemy016.eEAI.EAI_05_RUN2:
                    if (avs > 0.0f)
                    {
                        avs -= time;
                        m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK05_POS_Z0;
                        ResetCollision2D();
                        if (avs < 0.0f)
                        {
                            m_Anim.SetBool(STATE_ATTACK003, true);
                            avs = ATK05_KILL_TIME;
                            m_Eai = cChaseEnemy016.eEAI.EAI_05_STOP1;
                        }
                    }
                    CheckDead();
                    break;
                // One countdown drives all the timed events. Each event fires once, on the frame
                // the remaining time passes its converted threshold.
                case cChaseEnemy016.eEAI.EAI_05_STOP1:
                    if (avs > 0.0f)
                    {
                        float befAvs = avs;
                        avs -= time;
                        m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK05_POS_Z0 ;
                        ResetCollision2D();
                        if (befAvs > ATK05_EF_TIME && avs < ATK05_EF_TIME)
                        {
                            GameObject Effect01 = UnityEngine.Object.Instantiate(m_BigBurst_01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                            Effect01.transform.parent = m_ObjControl.transform;
                        }
                        if (befAvs > ATK05_SE_TIME && avs < ATK05_SE_TIME)
                        {   // SE
                        }
                        // Bomb moment: hides the lock-on and fires the pattern 05 bullet at the
                        // current position.
                        if (befAvs > ATK05_BOMB_TIME && avs < ATK05_BOMB_TIME)
                        {
                            SetVisibleLockOn(false);
                            cChaseBulletE0145 e0145 = new cChaseBulletE0145(m_MakeMap.gameObject);
                            if (e0145 != null)
                            {
                                e0145.SPEED_DECELERATION = ATK05_DECELERATION;
                                GameObject e0145Obj = e0145.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
                                if (e0145Obj == null)
                                {
                                    e0145 = null;
                                }
                                else
                                {
                                    m_MakeMap.AddBullets(e0145);
                                }
                            }
                        }
                        // When the whole countdown has run out, removes any loop effect and hands
                        // the enemy to EAI_KILL. Until then, CheckDead keeps running each frame.
                        if (avs < 0.0f)
                        {
                            if (m_InforLoopObj != null)
                            {
                                GameObject.Destroy(m_InforLoopObj);
                                m_InforLoopObj = null;
                            }
                            avs = 0.0f;
                            m_Object.SetActive(false);
                            m_State = eAIState.AI_STATE_KILL;
                            m_Eai = cChaseEnemy016.eEAI.EAI_KILL;
                        }
                        else
                        {
                            CheckDead();
                        }
                    }
                    break;
                // Final cleanup for every path that reaches EAI_KILL. It releases the lock-on,
                // destroys the game object, drops the control and collision references, and resets
                // both state fields to NONE.
                case cChaseEnemy016.eEAI.EAI_KILL:
                    SeSuccession();
                    DestroyLockOn();
                    UnityEngine.Object.Destroy(m_Object);
                    m_Object = null;
                    m_ObjControl = null;
                    DestroyCollision();
                    m_State = eAIState.AI_STATE_NONE;
                    m_Eai = eEAI.EAI_NONE;
                    break;

                // Lowers m_Y by the drop speed each step. The enemy is removed through EAI_KILL
                // once its depth is below -5.
                case cChaseEnemy016.eEAI.EAI_FALL:
                    m_Y -= m_Drop * sokudo;
                    if (m_Z < -5.0f)
                    {
                        m_Object.SetActive(false);
                        m_State = eAIState.AI_STATE_KILL;
                        m_Eai = eEAI.EAI_KILL;
                    }
                    break;
            }
        }

        //------------------------------------------------------------------------
        // UpdateEnemy
        //------------------------------------------------------------------------
        public override void UpdateEnemy(float px, float pz)
        {
            // The base update runs first, then the fence and gimmick check, even while the enemy
            // is still waiting to appear.
            base.UpdateEnemy(px, pz);
            CheckDead();
            // The appear wait counts down only while the race is in progress. The renderer is
            // shown on the frame it goes below zero, and no pattern logic runs before that.
            if (m_AppearWait > 0)
            {
                if (m_MakeMap.IsRaceStatRace())
                {
                    m_AppearWait -= Time.deltaTime;
                }
                if (m_AppearWait < 0)
                {
                    m_AppearWait = 0;
                    SetRenderer(true);
                }
                else
                {
                    return;
                }
            }
            // When UpdateAge returns true, this frame's pattern logic is skipped.
            if (UpdateAge())
            {
                return;
            }
            // All four pattern types run the same UpdateA. The differences between patterns come
            // from the m_Eai step chosen at entry.
            switch (m_Type)
            {
                case eAIType.AI_NONE:
                    break;
                case eAIType.AI_PATTERN1:
                case eAIType.AI_PATTERN2:
                case eAIType.AI_PATTERN3:
                case eAIType.AI_PATTERN4:
                    UpdateA(px, pz);
                    break;
            }
        }
    }
}
