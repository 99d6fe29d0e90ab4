/*
 * Runs one chase-mode enemy. preload loads the shared prefabs and effects once into static fields.
 * EntryEnemy instantiates a copy, links it both ways to its mbChaseEnemy017 behaviour, and seeds
 * that behaviour's attack parameters from packed integer placement data. Each frame UpdateEnemy
 * runs the base update, checks fence and gimmick hits, and waits out the appearance delay, while
 * UpdateA handles falling off missing floor and final destruction. Damage goes through ExecDamage
 * and SetDead, which remove the attack effect, collision and audio and spawn the death effects.
 */
using System;
using System.Collections;
using UnityEngine;
using Rebirth1.GM;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseEnemy017 : cChaseEnemy
    {
        /// <summary>
        /// Sub-state stepped by UpdateA: EAI_01_RUN checks for fence or gimmick death, EAI_FALL
        /// drops the enemy, EAI_KILL destroys it, and EAI_NONE does nothing.
        /// </summary>
        public enum eEAI
        {
            EAI_NONE = 0,
            EAI_FALL,

            EAI_DEAD,
            EAI_KILL,

            EAI_01_RUN,

        }

        /// <summary>
        /// Folder of the drill and typhoon attack effect prefabs that preload loads.
        /// </summary>
        public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne006_001/";
        /// <summary>
        /// EntryEnemy divides posX by this into a hundreds part and a remainder, e.g. posX 305
        /// gives x = 3 and z = 5, so m_X starts at 5 - 2 = 3.0.
        /// </summary>
        private const int TURN_MASK = 100;

        public eEAI m_Eai;
        /// <summary>
        /// At 0 or below, any positive damage kills in ExecDamage, and UpdateEnemy runs UpdateA
        /// whatever the race state; SetDead and setDeadByGimmick reset it to 0.
        /// </summary>
        private float m_DeadWaitLimit;
        /// <summary>
        /// Set for the ENEMY_017_03/04 kinds to 2 when m_X is negative, otherwise -2.
        /// </summary>
        private int m_SideShift;

        #region AttackEffect

        private string ATK_TURN_END;

        /// <summary>
        /// Template objects shared by every instance; preload fills them once and unload clears
        /// them.
        /// </summary>
        static GameObject m_Enemy17Org = null;
        static GameObject m_HitEffect01Org = null;
        static GameObject m_HitEffect02Org = null;
        static GameObject m_OutEffect00Org = null;
        static GameObject m_DrillAttack_00Org = null;
        static GameObject m_TyphoonAttack_00Org = null;

        /// <summary>
        /// Live attack effect instance; SetDead stops its audio and destroys it.
        /// </summary>
        private GameObject m_AttackObj = null;

        AudioSource m_AttackAudio = null;

        /// <summary>
        /// Animator found under the instantiated object in EntryEnemy; ExecDamage and SetDead set
        /// death and damage flags on it.
        /// </summary>
        private Animator m_Anim = null;
        /// <summary>
        /// Body root name handed to SetupAlphaShader when the enemy enters.
        /// </summary>
        private string BODY_ROOT = "mdl_all";
        private Quaternion m_Quat1, m_Quat2;
        private float m_interTimeMax, m_interTime;

        #endregion

        /// <summary>
        /// Fall rate set to 0.25 when the floor disappears; the EAI_FALL step subtracts it, scaled
        /// by frame time, from m_Y.
        /// </summary>
        private float m_Drop;

        private float m_MoveZ;

        /// <summary>
        /// State names and tuning values come from the behaviour component, so these properties
        /// work only after EntryEnemy has set m_Beh.
        /// </summary>
        private string STATE_DEATH_RIGHT { get { return m_Beh.STATE_DEATH_RIGHT; } }
        private string STATE_DEATH_LEFT { get { return m_Beh.STATE_DEATH_LEFT; } }
        private string STATE_DAMAGE_RIGHT { get { return m_Beh.STATE_DAMAGE_RIGHT1; } }
        private string STATE_DAMAGE_LEFT { get { return m_Beh.STATE_DAMAGE_LEFT1; } }
        private string STATE_ATTACK001_RIGHT { get { return m_Beh.STATE_ATTACK001_RIGHT; } }
        private string STATE_ATTACK001_LEFT { get { return m_Beh.STATE_ATTACK001_LEFT; } }
        private string STATE_ATTACK002_RIGHT { get { return m_Beh.STATE_ATTACK002_RIGHT; } }
        private string STATE_ATTACK002_LEFT { get { return m_Beh.STATE_ATTACK002_LEFT; } }


        private string STATE_RIGHT_ROTATION { get { return m_Beh.STATE_RIGHT_ROTATION; } }
        private string STATE_RIGHT_ROTATION_SW { get { return m_Beh.STATE_RIGHT_ROTATION_SW; } }
        private string STATE_LEFT_ROTATION { get { return m_Beh.STATE_LEFT_ROTATION; } }
        private string STATE_LEFT_ROTATION_SW { get { return m_Beh.STATE_LEFT_ROTATION_SW; } }

        private string STATE_ATTACK003 { get { return m_Beh.STATE_ATTACK003; } }

        private float LOCKOFF_POS_Z { get { return m_Beh.LOCKOFF_POS_Z; } }
        private float ATK01_DECELERATION { get { return m_Beh.ATK01_DECELERATION; } }
        private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
        private float ATK03_POS_Z0 { get { return m_Beh.ATK03_POS_Z0; } }
        private float ATK03_MOVE_SPD1 { get { return m_Beh.ATK03_MOVE_SPD1; } }
        private float ATK03_MOVE_SPD2 { get { return m_Beh.ATK03_MOVE_SPD2; } }
        private float ATK03_POS_ZA { get { return m_Beh.ATK03_POS_ZA; } }
        private float ATK03_MOVE_SPDX { get { return m_Beh.ATK03_MOVE_SPDX; } }

        private float ATK04_POS_Z0 { get { return m_Beh.ATK04_POS_Z0; } }

        private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

        private mbChaseEnemy017 m_Beh;

        /// <summary>
        /// Guards preload so the shared templates are loaded once until unload resets it.
        /// </summary>
        private static bool m_Loaded = false;

        /// <summary>
        /// Calls preload first so the static templates exist before EntryEnemy instantiates from
        /// them.
        /// </summary>
        public cChaseEnemy017(GameObject obj)
            : base(obj)
        {
            preload();

            m_Anim = null;
            m_EnemyId = 17;
            QuakeCancel = true;

            IllSize = 1;
        }

        /// <summary>
        /// Does nothing after the first call until unload runs. It also preloads the behaviour
        /// class's own resources before setting the flag.
        /// </summary>
        public static void preload()
        {
            if (m_Loaded) return;

            string basePath = "Assets/ABResources/Chase/";
            m_Enemy17Org = cResources.Load(basePath + "Enemy/enemy017.prefab") as GameObject;
            m_HitEffect02Org = cResources.Load(basePath + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
            m_OutEffect00Org = cResources.Load(basePath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;

            m_DrillAttack_00Org = cResources.Load(EFFPATH + "Eff_en006_001_DrillAttack_00.prefab") as GameObject;
            m_TyphoonAttack_00Org = cResources.Load(EFFPATH + "Eff_en006_001_TyphoonAttack_00.prefab") as GameObject;

            mbChaseEnemy017.preload();
            m_Loaded = true;
        }

        /// <summary>
        /// Drops the template references and clears m_Loaded, so the next preload loads everything
        /// again.
        /// </summary>
        public static void unload()
        {
            m_Enemy17Org = null;
            m_HitEffect01Org = null;
            m_HitEffect02Org = null;
            m_OutEffect00Org = null;
            m_DrillAttack_00Org = null;
            m_TyphoonAttack_00Org = null;

            mbChaseEnemy017.unload();
            m_Loaded = false;
        }

        ~cChaseEnemy017()
        {
        }

        /// <summary>
        /// Returns null, creating nothing, when there is no map or no floor at z = 10. Otherwise it
        /// returns the new object with collision, layers and starting position set.
        /// </summary>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
        {
            if (m_MakeMap == null)
            {
                return null;
            }

            if (m_MakeMap.ExistFloor(10.0f) == false)
            {
                return null;
            }

            // Defense is read from the stage parameters each time an enemy enters.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_DEFENSE);

            m_IsGroup = group;

            // Splits posX as described at TURN_MASK; m_X keeps this value only for kinds the
            // switch below does not handle.
            int x = posX / TURN_MASK;
            int z = posX - (x * TURN_MASK);

            m_X = z - 2.0f;
            m_Z = 0.0f;
            m_Object = null;

            m_Kind = kind;
            m_Type = eAIType.AI_NONE;

            m_Object = UnityEngine.Object.Instantiate(m_Enemy17Org, m_Enemy17Org.transform.position, m_Enemy17Org.transform.rotation) as GameObject;
            m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy017>();
            // Back-links let the behaviour reach this enemy and the map.
            m_Beh.m_Enemy = this;
            m_Beh.m_MakeMap = m_MakeMap;

            // Kinds other than the four listed keep the split position and z 0. They get no
            // parent, name or run state, and their behaviour keeps its default attack parameters.
            switch (kind)
            {
                case cChaseItem.eItemKind.ENEMY_017_01:
                case cChaseItem.eItemKind.ENEMY_017_02:
                    {
                        // Here m_X uses the whole posX, e.g. 25 gives 0.5. target[0] = 30 places
                        // the enemy 30 * 0.1 / 0.3 = 10 units ahead of the player offset.
                        float basePosX = ((posX - 20) * 0.1f);
                        float basePosZ = m_MakeMap.GetPlayerOffset() + (((float)target[0] * 0.1f) / 0.3f);
                        // target[1] is read as hundredths and target[2] as tenths, e.g. 150 gives
                        // 1.5 and 20 gives 2.0.
                        float waitTime = target[1] * 0.01f;
                        float moveRatio = target[2] * 0.1f;
                        m_X = basePosX;
                        m_Z = basePosZ;
                        m_Object.transform.parent = parent;
                        m_Object.name = "enemy017_01";
                        m_State = eAIState.AI_STATE_RUN;

                        m_Beh.ATK01_POS_X0 = m_X;
                        m_Beh.ATK01_POS_Z0 = basePosZ;              // 現在位置
                        m_Beh.ATK01_SPEED1 = moveRatio;
                        // Z1 is the start plus speed times wait, e.g. 2.0 * 1.5 puts it 3 units
                        // past basePosZ.
                        m_Beh.ATK01_POS_Z1 = basePosZ + moveRatio * waitTime;
                        m_Beh.ATK01_POS_ZE = basePosZ;
                        // The sign comes from target[3] as an angle, positive for 0 up to but not
                        // including 180, and the size is target[5] * 0.1. So target[3] = 90 with
                        // target[5] = 15 gives 1.5, and target[3] = 270 gives -1.5. This branch
                        // reads target[0] through target[6].
                        m_Beh.ATK01_DIRECTION = ((target[3] >= 0 && target[3] < 180) ? 1.0f : -1.0f) * ((float)target[5] * 0.1f);
                        m_Beh.ATK01_WAIT1 = waitTime;
                        m_Beh.ATK01_WAIT2 = target[4] * 0.01f;
                        m_Beh.ATK01_WAIT3 = target[6] * 0.01f;
                    }
                    break;

                case cChaseItem.eItemKind.ENEMY_017_03:
                case cChaseItem.eItemKind.ENEMY_017_04:
                    {
                        // target[0] packs two values: 12034 gives speedZ 12, used as a distance
                        // ahead of the player offset, and speedX 34, which becomes WAIT2 = 3.4.
                        int speedZ = target[0] / 1000;
                        int speedX = target[0] - (speedZ * 1000);
                        float pos_z_1 = m_MakeMap.GetPlayerOffset() + speedZ;

                        // These kinds always start at the behaviour's ATK03_POS_Z0, whatever the
                        // placement data says.
                        m_Beh.ATK01_POS_Z0 = m_Z = ATK03_POS_Z0;
                        m_Beh.ATK01_POS_Z1 = pos_z_1;
                        // Travel time from the start to pos_z_1, divided by whatever ATK01_SPEED1
                        // the behaviour already holds, since this branch does not assign it.
                        m_Beh.ATK01_WAIT1 = (pos_z_1 - m_Z) / m_Beh.ATK01_SPEED1;
                        m_Beh.ATK01_WAIT2 = speedX * 0.1f;
                        // ENEMY_017_03 moves in the positive direction and ENEMY_017_04 in the
                        // negative one.
                        m_Beh.ATK01_DIRECTION = kind == cChaseItem.eItemKind.ENEMY_017_03 ? 1 : -1;
                        m_SideShift = m_X < 0 ? 0x02 : -0x02;
                        m_Object.transform.parent = parent;
                        m_Object.name = kind.ToString();
                        m_State = eAIState.AI_STATE_RUN;
                        m_Beh.ATK01_POS_ZE = ATK03_POS_Z0;
                        m_Beh.ATK01_WAIT3 = 0;
                    }
                    break;
            }

            if (m_Object)
            {
                // The kind is reset to ENEMY_017_01 for every variant after the switch has used
                // the original kind.
                m_Kind = cChaseItem.eItemKind.ENEMY_017_01;
                m_Anim = m_Object.GetComponentInChildren<Animator>();


                // Entry is delayed by the given amount, and the collision is built around the
                // "Hips" node with the two size values.
                SetEntry(delay, "Hips", 0.6f, 0.65f);
                m_Rigidbody2D.mass = 1.0f;

                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

                // Collision position is in world units, lane size times m_X and collision scale
                // times m_Z; UpdateA divides these back out each frame.
                m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
                m_Collision2D.layer = 18;

                SetupAlphaShader("dummy", BODY_ROOT);

                m_MakeMap.SetCollisionLayer(m_Object, -1,
                            RigidbodyInterpolation.Interpolate,
                            CollisionDetectionMode.Continuous);

                m_MakeMap.SetModelLayer(m_Object, 16);
                GetObjControl();

                // The behaviour starts from the same position the collision was placed at.
                m_Beh.m_X = m_X;
                m_Beh.m_Z = m_Z;

                // Starts the per-frame run step, which checks for death.
                m_Eai = eEAI.EAI_01_RUN;
            }

            return m_Object;
        }

        /// <summary>
        /// Tear-down order: the attack effect and its audio go first, then collision, so no further
        /// hits register, then the running sound, and finally the effects and the death animation.
        /// </summary>
        private void SetDead(eCauseOfDeath deadType)
        {
            if (m_AttackObj != null)
            {
                if (m_AttackAudio != null)
                {
                    m_AttackAudio.Stop();
                    m_AttackAudio = null;
                }
                UnityEngine.Object.Destroy(m_AttackObj);
                m_AttackObj = null;
            }

            SetCollision2D(false);
            RemoveCollision();

            m_CauseOfDeath = deadType;

            if (m_Running && m_ObjControl != null)
            {
                if (m_ObjControl.audio != null)
                {
                    m_ObjControl.audio.Stop();
                }

                m_Running = false;
            }

            m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

            m_State = eAIState.AI_STATE_DEAD;
            m_Alpha = 1.0f;
            m_DeadWaitLimit = 0;

            GameObject obj = null;

            // The knock-hit effect plays for every cause except a weapon hit; the fade-out effect
            // below always plays.
            if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
            {
                obj = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                obj.transform.parent = m_Object.transform;
            }


            obj = UnityEngine.Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
            obj.transform.parent = m_Object.transform;

            // Life-stream particles are emitted unless the death came from a fence, with their
            // count taken from the stage parameters.
            if (deadType != eCauseOfDeath.HIT_TO_FENCE)
            {
                int lifeStreamNum = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_PARTICLE);
                float lifeStreamLimitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z006001);
                EmitLifeStream(m_Object, 0.0f, lifeStreamNum, lifeStreamLimitPoint);
            }

            if (m_Anim)
            {
                m_Anim.SetBool(STATE_DEATH_RIGHT, true);
            }

            // ExecDead runs after the state, effects and animation flags are set.
            ExecDead();
        }

        /// <summary>
        /// Reuses the attack info component if present, otherwise adds one, then stores the
        /// parameter kind and the speed reduction.
        /// </summary>
        private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
        {
            cChaseAttackInfo info = m_Object.GetComponent<cChaseAttackInfo>();
            if (info == null)
            {
                info = m_Object.AddComponent<cChaseAttackInfo>();
            }
            info.m_Kind = kind;
            info.m_SpeedDeceleration = decval;
        }

        /// <summary>
        /// A dead enemy ignores damage, and non-positive values go straight to the base. Otherwise
        /// the hit either kills or plays a damage animation, and then the base handles it too.
        /// </summary>
        protected override void ExecDamage(long damageValue, int flag)
        {
            if (m_State == eAIState.AI_STATE_DEAD)
            {
                return; // すでに DEADしてるなら DAMAGE をとらない
            }

            if (damageValue <= 0)
            {
                base.ExecDamage(damageValue, flag);
                return;
            }

            // With no wait left the hit is lethal. A flag of 0 adds the sword-hit sound before
            // SetDead.
            if (m_DeadWaitLimit <= 0)
            {
                m_DeadWaitLimit = 0;

                if (flag == 0)
                {
                    m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
                }

                m_State = eAIState.AI_STATE_DEAD;
                SetFadeIn(false);
                SetDead(eCauseOfDeath.HIT_TO_WEAPON);

                // SetDead has already set the right-hand death flag; this also sets the flag for
                // the side the player is on.
                if (m_MakeMap.GetPlayerX() > m_X)
                {
                    m_Anim.SetBool(STATE_DEATH_RIGHT, true);
                }
                else
                {
                    m_Anim.SetBool(STATE_DEATH_LEFT, true);
                }

                DestroyLockOn();
            }
            else
            {
                if (flag == 0)
                {
                    m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
                }

                // While the attack003 flag is set, the damage animation is skipped so the attack
                // keeps playing.
                bool anyway = m_Anim.GetBool(STATE_ATTACK003);
                if (anyway == false)
                {
                    if (m_MakeMap.GetPlayerX() > m_X)
                    {
                        m_Anim.SetBool(STATE_DAMAGE_RIGHT, true);
                    }
                    else
                    {
                        m_Anim.SetBool(STATE_DAMAGE_LEFT, true);
                    }
                }
            }

            base.ExecDamage(damageValue, flag);
        }

        /// <summary>
        /// Acts only while the object exists and the state is AI_STATE_RUN, so an enemy that is
        /// falling or dead cannot die a second time.
        /// </summary>
        private void CheckDead()
        {
            if (m_MakeMap == null)
            {
                return;
            }

            if (m_Object == null || m_State != eAIState.AI_STATE_RUN)
            {
                return;
            }

            // The fence-hit list is shared through the map. The matching entry is removed so it is
            // used once, and the method returns at once, so the index shift does not matter.
            ArrayList list = m_MakeMap.GetEnemyFenceHit();

            for (int i = 0; i < list.Count; i++)
            {
                GameObject gobj = list[i] as GameObject;
                cChaseCollision chaseCollision = gobj.GetComponentInChildren<cChaseCollision>();
                if (chaseCollision != null)
                {
                    if (IsChild(gobj))
                    {
                        setDeadByGimmick();
                        list.RemoveAt(i);
                        return;
                    }
                }
            }

            if (checkThroughGimmicks())
            {
                setDeadByGimmick();
            }
        }

        /// <summary>
        /// Sets m_State to dead before calling SetDead and removing the lock-on.
        /// </summary>
        private void setDeadByGimmick()
        {
            m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
            m_State = eAIState.AI_STATE_DEAD;
            SetDead(eCauseOfDeath.HIT_TO_FENCE);
            DestroyLockOn();

            m_DeadWaitLimit = 0;
        }

        /// <summary>
        /// Works in lane and z units derived from the collision position, not from the behaviour's
        /// values.
        /// </summary>
        private void UpdateA(float px, float pz)
        {
            UpdateLockOn();

            float dd = Time.deltaTime;
            float deltaTime = GetDeltaTime();

            // Outside fall and kill, a missing floor under m_Z turns collision off, points the
            // movement straight down and switches to the falling sub-state.
            if (m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL)
            {
                if (m_MakeMap.ExistFloor(m_Z) == false)
                {
                    SetCollision2D(false);
                    m_Move2D.SetDirection(0.0f, -1.0f);
                    m_Eai = eEAI.EAI_FALL;
                    m_State = eAIState.AI_STATE_FALL;
                    m_Drop = 0.25f;
                }
            }

            float laneSize = m_MakeMap.GetLaneSize();
            float collisionScaleY = m_MakeMap.GetCollision2DScaleY();

            // Undoes the scaling used in EntryEnemy, e.g. a collision x of 3 with a lane size of 2
            // gives m_X = 1.5.
            m_X = m_Collision2D.transform.position.x / laneSize;
            m_Z = m_Collision2D.transform.position.y / collisionScaleY;

            // z is never allowed below POS_Z_LIMIT.
            if (m_Z < POS_Z_LIMIT)
            {
                m_Z = POS_Z_LIMIT;
            }

            switch (m_Eai)
            {
                case eEAI.EAI_NONE:
                    break;

                case eEAI.EAI_01_RUN:
                    CheckDead();
                    break;

                // Destroys the object and collision, then drops to NONE so later frames do
                // nothing.
                case eEAI.EAI_KILL:
                    SeSuccession();
                    DestroyLockOn();

                    UnityEngine.Object.Destroy(m_Object);
                    m_Object = null;
                    m_ObjControl = null;
                    DestroyCollision();
                    m_State = eAIState.AI_STATE_NONE;
                    m_Eai = eEAI.EAI_NONE;

                    break;

                case eEAI.EAI_FALL:
                    m_Y -= m_Drop * deltaTime;

                    // Once z passes below -5 the object is hidden, and the next update destroys it
                    // through EAI_KILL.
                    if (m_Z < -5.0f)
                    {
                        m_Object.SetActive(false);
                        m_State = eAIState.AI_STATE_KILL;
                        m_Eai = eEAI.EAI_KILL;
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns at once without a map. Otherwise it runs the base update, checks death, and
        /// handles the appearance delay before the AI step.
        /// </summary>
        public override void UpdateEnemy(float px, float pz)
        {
            if (m_MakeMap == null)
            {
                return;
            }

            // 親のアップデート処理( 必要ならば )
            base.UpdateEnemy(px, pz);

            // 017自身の行動アップデート
            CheckDead();

            // The delay counts down only while the race is running. The renderer comes on once the
            // delay drops below zero, and until then the rest of the update is skipped.
            if (m_AppearWait > 0.0f)
            {
                if (m_MakeMap.IsRaceStatRace())
                {
                    m_AppearWait -= Time.deltaTime;
                }

                if (m_AppearWait < 0.0f)
                {
                    m_AppearWait = 0.0f;
                    SetRenderer(true);
                }
                else
                {
                    return;
                }
            }

            // && binds tighter than ||, so this means (racing and not frozen) or m_DeadWaitLimit
            // == 0.
            if (m_MakeMap.IsRaceStatRace() && !Freezed ||  m_DeadWaitLimit == 0)
            {
                // Only the four pattern types run UpdateA; AI_NONE, which EntryEnemy sets, does
                // nothing here.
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

            // オブジェクトの位置は Mono の方が本家。Mono 側のを参照するようにする
            m_X = m_Beh.m_X;
            m_Y = m_Beh.m_Y;
            m_Z = m_Beh.m_Z;
        }
    }
}
