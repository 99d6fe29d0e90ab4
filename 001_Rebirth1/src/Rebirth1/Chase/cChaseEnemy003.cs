/*
 * Spawns one chase-stage enemy from a shared prefab and drives it each frame through a small state
 * machine until it is destroyed. preload fills static prefab slots once for all instances, and
 * EntryEnemy builds the object for pattern 1 or pattern 2 and reads its tuning through the
 * mbChaseEnemy003 component it finds. UpdateEnemy calls the base update, checks gimmick deaths and
 * waits out the appear delay, then hands off to UpdateA, where m_Eai picks the per-frame
 * behaviour. Weapon deaths come through ExecDamage and gimmick deaths through CheckDead; both go
 * through SetDead, fade in EAI_DEAD and end in EAI_KILL, which destroys the object.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
    public class cChaseEnemy003 : cChaseEnemy
    {
        /// <summary>
        /// Sub-states stepped in UpdateA: pattern 1 goes APPEAR, RUN, DECELE1, DECELE2, DECELE3,
        /// KILL, and pattern 2 goes APPEAR, RUN, then alternates DECELE1 and PAUSE1 until it drops
        /// below ATK02_POS_ZE.
        /// </summary>
        private enum eEAI { EAI_NONE, EAI_FALL, EAI_DEAD, EAI_KILL, EAI_01_APPEAR, EAI_01_RUN, EAI_01_DECELE1, EAI_01_DECELE2, EAI_01_DECELE3, EAI_02_APPEAR, EAI_02_RUN, EAI_02_DECELE1, EAI_02_PAUSE1, EAI_02_DECELE3 };
        /// <summary>
        /// Indices into m_AudioClip.m_AudioClip, so this order must match the order of clips on the
        /// prefab's cChaseAudioClip.
        /// </summary>
        private enum eACID { SE_STANDBY, SE_RUN_LOOP, SE_SWORD_HIT }

        /// <summary>
        /// Folder for this enemy's own effects; preload appends the thunder-ball prefab name to it.
        /// </summary>
        public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne001_001/";

        /// <summary>
        /// Once the depth m_Z drops below this while approaching, the lock-on marker is destroyed
        /// (pattern 1 in DECELE3, pattern 2 in DECELE1).
        /// </summary>
        private const float LOCKON_POS_Z = 15.0f;
        /// <summary>
        /// Lowest depth UpdateA allows for m_Z; EntryEnemy also refuses to spawn unless a floor
        /// exists at this depth.
        /// </summary>
        private const float POS_Z_LIMIT = -10.0f;
        /// <summary>
        /// Countdown shared between states: the delay before running starts, the delay before the
        /// standby sound, and the pattern 2 pause length.
        /// </summary>
        private float m_Se1Wait;

        string BODY_ROOT = "en_001_003_body";

        /// <summary>
        /// Current sub-state; only UpdateA, ExecDamage and setDeadByGimmick change it.
        /// </summary>
        eEAI m_Eai = eEAI.EAI_NONE;
        /// <summary>
        /// Set in EntryEnemy; every tuning property below reads through it, so none of them can be
        /// used before an object has been made.
        /// </summary>
        mbChaseEnemy003 m_Beh;

        /// <summary>
        /// Prefab originals are static and shared by every instance; preload fills them and unload
        /// clears them.
        /// </summary>
        static GameObject m_Enemy01Org = null;

        static GameObject m_HitEffect01Org = null;
        /// <summary>
        /// Knock-hit effect that SetDead attaches unless the death came from a weapon hit.
        /// </summary>
        static GameObject m_HitEffect02Org = null;
        static GameObject m_InEffect00Org = null;
        static GameObject m_OutEffect00Org = null;
        /// <summary>
        /// Spark effect shown in pattern 2 just before the bullet is fired.
        /// </summary>
        static GameObject m_ThunderBallStart_00Org = null;

        cChaseAudioClip m_AudioClip;
        Animator m_Anim = null;
        Quaternion m_Quat1;
        Quaternion m_Quat2;

        float m_interTimeMax;
        float m_interTime;
        /// <summary>
        /// Fall speed, set to 0.25 when the floor vanishes; EAI_FALL subtracts it from m_Y scaled
        /// by the speed time.
        /// </summary>
        float m_Drop;

        /// <summary>
        /// Depth the current pattern 2 leg stops at, always the depth at leg start minus
        /// ATK02_OFS_Z.
        /// </summary>
        float m_NextZ;
        /// <summary>
        /// m_X0 and m_X1 are the two lanes pattern 2 zigzags between; they are swapped after each
        /// pause so every leg heads for the other lane.
        /// </summary>
        float m_X0;
        float m_X1;

        public cChaseEnemy003(GameObject obj)
            : base(obj)
        {
            // Makes sure the static prefabs exist before any EntryEnemy call instantiates them.
            preload();
            m_Anim = null;
            m_EnemyId = 3;
            IllSize = 0;
        }

        /// <summary>
        /// These properties only forward to the behaviour component on the prefab, so tuning is
        /// edited on the prefab, not here.
        /// </summary>
        string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
        string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
        string STATE_ATTACK1 { get { return m_Beh.STATE_ATTACK1; } }
        string STATE_ATTACK2 { get { return m_Beh.STATE_ATTACK2; } }

        float ATK01_DECELERATION { get { return m_Beh.ATK01_DECELERATION; } }
        float ATK01_POS_Z0 { get { return m_Beh.ATK01_POS_Z0; } }
        float ATK01_POS_Z1 { get { return m_Beh.ATK01_POS_Z1; } }
        float ATK01_POS_Z2 { get { return m_Beh.ATK01_POS_Z2; } }
        float ATK01_POS_Y { get { return m_Beh.ATK01_POS_Y; } }
        float ATK01_POS_ZE { get { return m_Beh.ATK01_POS_ZE; } }
        float ATK01_MOVE_SPD1 { get { return m_Beh.ATK01_MOVE_SPD1; } }
        float ATK01_MOVE_SPD2 { get { return m_Beh.ATK01_MOVE_SPD2; } }
        float ATK01_MOVE_SPD3 { get { return m_Beh.ATK01_MOVE_SPD3; } }
        float ATK01_WAIT1 { get { return m_Beh.ATK01_WAIT1; } }
        float ATK01_WAIT2 { get { return m_Beh.ATK01_WAIT2; } }

        float ATK02_DECELERATION { get { return m_Beh.ATK02_DECELERATION; } }
        float ATK02_POS_Y { get { return m_Beh.ATK02_POS_Y; } }
        float ATK02_POS_Z0 { get { return m_Beh.ATK02_POS_Z0; } }
        float ATK02_POS_ZE { get { return m_Beh.ATK02_POS_ZE; } }
        float ATK02_OFS_Z { get { return m_Beh.ATK02_OFS_Z; } }
        float ATK02_WAIT_1 { get { return m_Beh.ATK02_WAIT_1; } }
        float ATK02_WAIT_2 { get { return m_Beh.ATK02_WAIT_2; } }
        float ATK02_MOVE_SPDX { get { return m_Beh.ATK02_MOVE_SPDX; } }
        float ATK02_MOVE_SPDZ { get { return m_Beh.ATK02_MOVE_SPDZ; } }

        float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }


        /// <summary>
        /// Guards preload so the prefabs are loaded once until unload resets it.
        /// </summary>
        static bool m_Loaded = false;
        /// <summary>
        /// Loads this enemy's prefabs and effects into the static slots, and preloads the bullet
        /// type that pattern 2 fires.
        /// </summary>
        public static void preload()
        {
            if (!m_Loaded)
            {
                string path = "Assets/ABResources/Chase/";

                m_Enemy01Org = Rebirth1.Sys.cResources.Load(path + "Enemy/enemy003.prefab") as GameObject;

                m_HitEffect02Org = Rebirth1.Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;

                m_InEffect00Org = Rebirth1.Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_S_00.prefab") as GameObject;
                m_OutEffect00Org = Rebirth1.Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_S_00.prefab") as GameObject;

                m_ThunderBallStart_00Org = Rebirth1.Sys.cResources.Load(cChaseEnemy003.EFFPATH + "Eff_ne001_001_ThunderBallStart_00.prefab") as GameObject;

                cChaseBulletE0011.preload();

                m_Loaded = true;

            }
        }

        /// <summary>
        /// Drops every static reference and the bullet's resources; the next preload loads
        /// everything again.
        /// </summary>
        public static void unload()
        {
            m_Enemy01Org = null;
            m_HitEffect01Org = null;
            m_HitEffect02Org = null;
            m_InEffect00Org = null;
            m_OutEffect00Org = null;
            m_ThunderBallStart_00Org = null;
            cChaseBulletE0011.unload();
            m_Loaded = false;
        }

        /// <summary>
        /// Returns null when there is no map, when the kind is not pattern 1 or 2, or when no floor
        /// exists at depth -10. target[0] packs two values: the hundreds part becomes m_SubInfo and
        /// the rest is the second lane. For example, target[0] = 307 gives m_SubInfo = 3 and m_X1 =
        /// 7 - 2 = 5, and posX = 4 gives m_X = m_X0 = 2.
        /// </summary>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
        {
            if (m_MakeMap == null) { return null; }
            // Defense value for this enemy type is taken from the stage parameters.
            m_Defense = (long)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_003_DEFENSE);
            m_IsGroup = group;
            m_X = posX - 2;
            m_X0 = m_X;
            m_Z = 0.0f;
            m_Object = null;
            m_Kind = kind;
            // Integer division keeps only the hundreds part, which sets how many pattern 2 pauses
            // pass before the bullet fires.
            m_SubInfo = target[0] / 100;
            int iPosX = target[0] - (m_SubInfo * 100);
            m_X1 = iPosX - 2;
            switch (kind)
            {
                case cChaseItem.eItemKind.ENEMY_003_01:
                    // No floor at the depth limit means the enemy is never created.
                    if (!m_MakeMap.ExistFloor(POS_Z_LIMIT)) { return null; }
                    m_Type = eAIType.AI_PATTERN1;
                    m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    // m_Beh has to be found here, before GetObjControl and the ATK01 property
                    // below read it.
                    m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy003>();

                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy003_01";
                    m_State = eAIState.AI_STATE_RUN;
                    m_Eai = eEAI.EAI_01_APPEAR;

                    m_MakeMap.SetCollisionLayer(m_Object, -1);
                    m_MakeMap.SetModelLayer(m_Object, 16);
                    GetObjControl();
                    // Start depth comes from the behaviour's tuning, so this line must stay after
                    // m_Beh is set.
                    m_Z = ATK01_POS_Z0;
                    break;
                case cChaseItem.eItemKind.ENEMY_003_02:
                    if (!m_MakeMap.ExistFloor(POS_Z_LIMIT)) { return null; }
                    m_Type = eAIType.AI_PATTERN2;
                    m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy003>();

                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy003_02";
                    m_State = eAIState.AI_STATE_RUN;
                    m_Eai = eEAI.EAI_02_APPEAR;

                    m_MakeMap.SetCollisionLayer(m_Object, -1);
                    m_MakeMap.SetModelLayer(m_Object, 16);
                    GetObjControl();
                    m_Z = ATK02_POS_Z0;
                    break;
                // Kinds 03 and 04 make no enemy for this class.
                case cChaseItem.eItemKind.ENEMY_003_03:
                    return null;
                case cChaseItem.eItemKind.ENEMY_003_04:
                    return null;
            }
            // m_Object stays null for any kind not handled above, so the setup is skipped and null
            // is returned.
            if (m_Object)
            {
                m_Anim = m_Object.GetComponentInChildren<Animator>();
                m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
                SetEntry(delay, "S_body", 0.6f, 0.6f);

                m_Rigidbody2D.mass = 0.1f;
                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

                // Places the 2D collision body at lane times lane size and depth times the
                // collision Y scale; UpdateA divides by the same factors each frame to recover m_X
                // and m_Z.
                m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
                m_Collision2D.layer = 18;

                SetupAlphaShader("dummy", BODY_ROOT);
            }
            return m_Object;
        }

        ~cChaseEnemy003()
        {
        }

        /// <summary>
        /// Shared death setup: turns off collision, stops the running loop sound if it is playing,
        /// plays the hit sound, attaches the fade-out effect, and then starts the death animation
        /// and ExecDead.
        /// </summary>
        private void SetDead(cChaseEnemy.eCauseOfDeath deadType)
        {
            SetCollision2D(false);
            RemoveCollision();
            m_CauseOfDeath = deadType;
            if (m_Running && m_ObjControl != null)
            {
                if (m_ObjControl.audio != null) { m_ObjControl.audio.Stop(); }
                m_Running = false;
            }
            cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
            m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
            m_Alpha = 1.0f;
            GameObject hitEffect = null;
            // Weapon deaths get no knock-hit effect; fence and gimmick deaths get one.
            if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON)
            {
                hitEffect = GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                hitEffect.transform.parent = m_Object.transform;
            }
            GameObject outEffect = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
            outEffect.transform.parent = m_Object.transform;
            // Fence deaths emit no life-stream particles; other causes emit the stage's particle
            // count, limited by the battle parameter for this enemy.
            if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
            {
                int p = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_003_PARTICLE);
                float rp = GM.cBattleParam.GetLimitPointOfEnemyDead(GM.eChaseEnemy.z001003);
                EmitLifeStream(m_Object, 0.0f, p, rp);
            }
            if (m_Anim) { m_Anim.SetBool(STATE_DEATH, true); }
            ExecDead();
        }

        /// <summary>
        /// Ignores hits once dead. The HP test runs before base.ExecDamage, so it sees the HP left
        /// by earlier calls. A value of zero or less skips the sound and animation here but is
        /// still passed on to the base class.
        /// </summary>
        protected override void ExecDamage(long damageValue, int flag)
        {
            if (m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) { return; }
            if (damageValue <= 0) { }
            else if (m_CurrentHP <= 0)
            {
                m_CurrentHP = 0;
                // A flag of zero plays the hit sound; any other flag keeps this hit silent.
                if (flag == 0) { cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false); }
                m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
                m_Eai = cChaseEnemy003.eEAI.EAI_DEAD;
                // Fade-in is turned off before SetDead so the fade-out of the death sequence is
                // not overridden.
                SetFadeIn(false);
                SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);

                m_Anim.SetBool(STATE_DEATH, true);
                DestroyLockOn();
            }
            else
            {
                if (flag == 0) { cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false); }
                m_Anim.SetBool(STATE_DAMAGE, true);
            }
            base.ExecDamage(damageValue, flag);
        }

        /// <summary>
        /// Checks for gimmick deaths. It does nothing with no map, no object, or when already dead,
        /// killed or falling. It checks fence hits first and then other gimmicks.
        /// </summary>
        void CheckDead()
        {
            if (m_MakeMap == null) { return; }
            if (m_Object == null || m_State == cChaseEnemy.eAIState.AI_STATE_DEAD || m_State == cChaseEnemy.eAIState.AI_STATE_KILL || m_State == cChaseEnemy.eAIState.AI_STATE_FALL) { return; }

            ArrayList fenceHits = m_MakeMap.GetEnemyFenceHit();
            for (int i = 0; i < fenceHits.Count; i++)
            {
                GameObject g = fenceHits[i] as GameObject;
                cChaseCollision col = g.GetComponentInChildren<cChaseCollision>();
                // Only a fence hit that has a collision component and belongs to this enemy
                // counts.
                if (col != null && IsChild(g))
                {
                    setDeadByGimmick();
                    // The matched entry is removed from the returned list and the method returns,
                    // so one fence hit kills at most one enemy per pass.
                    fenceHits.RemoveAt(i);
                    return;
                }
            }

            if (checkThroughGimmicks()) { setDeadByGimmick(); }
        }


        /// <summary>
        /// Kills the enemy with the fence cause, so the knock effect appears but no life stream,
        /// and zeroes HP so later damage takes the dead branch.
        /// </summary>
        private void setDeadByGimmick()
        {
            cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
            m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
            m_Eai = cChaseEnemy003.eEAI.EAI_DEAD;
            SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);
            DestroyLockOn();
            m_CurrentHP = 0;
        }
        /// <summary>
        /// Ｙ方向の速度を valY まで徐々に下げる
        /// </summary>
        /// <param name="valY"></param>
        /// <param name="scale"></param>
        void MoveY(float valY, float scale)
        {
            // Only lowers the current Y speed, never raises it, and clamps at valY. For example,
            // with nowY -2, valY -5, scale 10 and a 0.016 s frame, the new value is -2.16.
            float nowY = m_Move2D.GetDirectionY();
            if (nowY > valY)
            {
                nowY -= Time.deltaTime * scale;
                if (nowY <= valY) { nowY = valY; }
                m_Move2D.SetDirectionY(nowY);
            }
        }

        /// <summary>
        /// Plays the standby sound once, on the frame the countdown first reaches zero; after that
        /// the wait stays at 0 and nothing more happens.
        /// </summary>
        void CheckSe1(float deltaTime)
        {
            if (m_Se1Wait > 0.0f)
            {
                m_Se1Wait -= deltaTime;
                if (m_Se1Wait <= 0.0f)
                {
                    m_Se1Wait = 0.0f;
                    cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_STANDBY], false);
                }
            }
        }
        /// <summary>
        /// Per-frame behaviour for both patterns; it first handles floor loss, then rebuilds the
        /// lane and depth from the collision body, then runs the current sub-state.
        /// </summary>
        void UpdateA(float px, float pz)
        {
            UpdateLockOn();
            float deltaTime = Time.deltaTime;
            float speedTime = GetDeltaTime();
            if (m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL)
            {
                // A missing floor during appear removes the enemy at once; at any later state the
                // enemy falls instead.
                if (!m_MakeMap.ExistFloor(m_Z))
                {
                    if (m_Eai == eEAI.EAI_01_APPEAR || m_Eai == eEAI.EAI_02_APPEAR)
                    {
                        m_Object.SetActive(false);
                        m_State = eAIState.AI_STATE_KILL;
                        m_Eai = eEAI.EAI_NONE;
                    }
                    else
                    {
                        SetCollision2D(false);
                        // Collision is turned off and movement set straight down so the falling
                        // enemy cannot hit anything.
                        m_Move2D.SetDirection(0.0f, -1.0f);
                        m_Eai = eEAI.EAI_FALL;
                        m_Drop = 0.25f;
                    }
                }
            }
            float laneSize = m_MakeMap.GetLaneSize();
            float colScaleY = m_MakeMap.GetCollision2DScaleY();
            // Lane and depth are read back from the 2D physics body each frame, so movement is
            // driven by m_Move2D and not by writing m_X or m_Z.
            m_X = m_Collision2D.transform.position.x / laneSize;
            m_Z = m_Collision2D.transform.position.y / colScaleY;
            if (m_Z < POS_Z_LIMIT) { m_Z = POS_Z_LIMIT; }
            switch (m_Eai)
            {
                case eEAI.EAI_NONE:
                    break;
                // Death fade: alpha drops 0.02 per unit of speed time, so from 1.0 it takes 50
                // units to vanish, then EAI_KILL destroys it on the next update.
                case eEAI.EAI_DEAD:
                    m_Move2D.SetDirectionY(DEAD_MOVE_SPD);
                    m_Alpha -= 0.02f * speedTime;
                    if (m_Alpha < 0.0f) { m_Alpha = 0.0f; }
                    if (m_Alpha == 0.0f)
                    {
                        m_Object.SetActive(false);
                        m_State = eAIState.AI_STATE_KILL;
                        m_Eai = eEAI.EAI_KILL;
                    }
                    break;
                // One-frame setup state: fades the enemy in, holds it still, and starts the
                // ATK01_WAIT1 countdown.
                case eEAI.EAI_01_APPEAR:
                    m_Y = ATK01_POS_Y;
                    SetFadeIn(true);
                    m_Xadd = 0.0f;
                    m_Se1Wait = ATK01_WAIT1;
                    m_Eai = eEAI.EAI_01_RUN;
                    m_Move2D.SetDirection(0.0f, 0.0f);
                    // 減速情報を登録
                    cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
                    info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_003_ATTACK1;
                    info.m_SpeedDeceleration = ATK01_DECELERATION;

                    // エントリーエフェクト生成
                    GameObject entryObj = GameObject.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    entryObj.transform.parent = m_Object.transform;
                    break;
                // After ATK01_WAIT1 the enemy starts running, reuses the countdown for the
                // ATK01_WAIT2 standby sound, and shows any lock-on marker.
                case eEAI.EAI_01_RUN:
                    if (m_Se1Wait > 0.0f)
                    {
                        m_Se1Wait -= deltaTime;
                        if (m_Se1Wait < 0.0f)
                        {
                            m_Se1Wait = ATK01_WAIT2;
                            m_Eai = eEAI.EAI_01_DECELE1;
                            if (m_MakeMap.IsRaceStatRace())
                            {
                                // The looping run sound is only started while the race is running,
                                // but m_Running is set either way.
                                m_RunSePlayer = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_RUN_LOOP], true);
                            }
                            m_Running = true;
                            if (m_LockOnObj != null) { SetVisibleLockOn(true); }
                        }
                    }
                    CheckDead();
                    break;
                // Eases toward ATK01_MOVE_SPD1; once past ATK01_POS_Z1 it starts attack 1, enables
                // the colliders of child collision objects on layer 11, and jumps to the second
                // speed.
                case eEAI.EAI_01_DECELE1:
                    CheckSe1(deltaTime);
                    MoveY(ATK01_MOVE_SPD1, 10.0f);
                    if (m_Z < ATK01_POS_Z1)
                    {
                        m_Anim.SetBool(STATE_ATTACK1, true);
                        cChaseCollision[] colls = m_Object.GetComponentsInChildren<cChaseCollision>();
                        foreach (cChaseCollision c in colls)
                        {
                            if (c.gameObject.layer == 11)
                            {
                                Collider col = c.gameObject.GetComponent<Collider>();
                                if (col) { col.enabled = true; }
                            }
                        }
                        m_Move2D.SetDirectionY(ATK01_MOVE_SPD2);
                        m_Eai = eEAI.EAI_01_DECELE2;
                    }
                    CheckDead();
                    break;
                // Eases toward ATK01_MOVE_SPD2 until the depth passes ATK01_POS_Z2, then switches
                // to the third speed.
                case eEAI.EAI_01_DECELE2:
                    MoveY(ATK01_MOVE_SPD2, 10.0f);
                    CheckSe1(deltaTime);
                    if (m_Z < ATK01_POS_Z2)
                    {
                        m_Eai = eEAI.EAI_01_DECELE3;
                        m_Move2D.SetDirectionY(ATK01_MOVE_SPD3);
                    }
                    CheckDead();
                    break;
                // Last approach: the lock-on is removed below depth 15, and past ATK01_POS_ZE the
                // object is hidden and destroyed on the next update.
                case eEAI.EAI_01_DECELE3:
                    MoveY(ATK01_MOVE_SPD3, 10.0f);
                    CheckSe1(deltaTime);
                    if (m_Z < LOCKON_POS_Z) { DestroyLockOn(); }
                    if (m_Z < ATK01_POS_ZE)
                    {
                        m_Object.SetActive(false);
                        m_Eai = eEAI.EAI_KILL;
                    }
                    CheckDead();
                    break;
                // One-frame setup for pattern 2, with a fixed one-second delay before running
                // instead of a tuned wait.
                case eEAI.EAI_02_APPEAR:
                    m_Y = ATK02_POS_Y;
                    SetFadeIn(true);
                    m_Xadd = 0.0f;
                    m_Se1Wait = 1.0f;
                    m_Eai = eEAI.EAI_02_RUN;

                    // エントリーエフェクト生成
                    GameObject entryObj2 = GameObject.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    entryObj2.transform.parent = m_Object.transform;
                    break;
                // When the delay runs out, the first leg is aimed ATK02_OFS_Z closer, for example
                // from depth 30 with an offset of 5 to depth 25.
                case eEAI.EAI_02_RUN:
                    if (m_Se1Wait > 0.0)
                    {
                        m_Se1Wait -= deltaTime;
                        if (m_Se1Wait < 0.0f)
                        {
                            m_Y = ATK02_POS_Y;
                            m_Se1Wait = 0.0f;
                            m_Eai = eEAI.EAI_02_DECELE1;
                            m_NextZ = m_Z - ATK02_OFS_Z;
                            if (m_MakeMap.IsRaceStatRace())
                            {
                                m_RunSePlayer = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_RUN_LOOP], true);
                            }
                            m_Running = true;
                            if (m_LockOnObj != null) { m_LockOnObj.SendMessage("SetVisible", true); }
                        }
                    }
                    CheckDead();
                    break;
                case eEAI.EAI_02_DECELE1:
                    // Steers toward lane m_X1 at the leg's target depth each frame; the leg ends
                    // once m_Z is within 0.1 of it, for example below 25.1 for a target of 25.
                    Move2D.SetTargetEnemy(m_X1, m_NextZ, ATK02_MOVE_SPDX, ATK02_MOVE_SPDZ);
                    if (m_Z < m_NextZ + 0.1f)
                    {
                        m_Move2D.SetDirection(0.0f, 0.0f);
                        m_Eai = eEAI.EAI_02_PAUSE1;
                        m_Se1Wait = ATK02_WAIT_1;
                    }
                    if (m_Z < LOCKON_POS_Z)
                    { DestroyLockOn(); }
                    // Once past ATK02_POS_ZE the enemy is hidden and destroyed on the next update,
                    // even in the middle of a leg.
                    if (m_Z < ATK02_POS_ZE)
                    {
                        m_Object.SetActive(false);
                        m_Eai = eEAI.EAI_KILL;
                    }
                    CheckDead();
                    break;
                // Pause between legs lasting ATK02_WAIT_1. If m_SubInfo is 1, crossing
                // ATK02_WAIT_2 starts attack 2 with the spark effect. When the pause ends, the
                // lanes swap and m_SubInfo counts down. For example, with a start value of 2 the
                // first pause does nothing, the second shows the spark and then fires. A start
                // value of 0 never fires.
                case eEAI.EAI_02_PAUSE1:
                    if (m_Se1Wait > 0.0)
                    {
                        float oldTime = m_Se1Wait;
                        m_Se1Wait -= deltaTime;
                        // Comparing the old and new countdown values makes the attack trigger
                        // exactly once, on the frame the countdown crosses ATK02_WAIT_2.
                        if (oldTime >= ATK02_WAIT_2 && m_Se1Wait < ATK02_WAIT_2 && m_SubInfo == 1)
                        {
                            m_Anim.SetBool(STATE_ATTACK2, true);
                            GameObject eff = GameObject.Instantiate(m_ThunderBallStart_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                            eff.transform.parent = m_Object.transform;
                        }
                        if (m_Se1Wait < 0.0f)
                        {
                            m_Eai = eEAI.EAI_02_DECELE1;
                            m_NextZ = m_Z - ATK02_OFS_Z;
                            {
                                float swap = m_X1;
                                m_X1 = m_X0;
                                m_X0 = swap;
                            }
                            if (m_SubInfo > 0)
                            {
                                m_SubInfo--;
                                if (m_SubInfo == 0)
                                {
                                    cChaseBulletE0011 bulletE0011 = new cChaseBulletE0011(m_MakeMap.gameObject);
                                    if (bulletE0011 != null)
                                    {
                                        bulletE0011.SPEED_DECELERATION = ATK02_DECELERATION;
                                        // The bullet starts at the enemy's current lane, height
                                        // and depth; it is handed to the map to update only if its
                                        // entry succeeded.
                                        GameObject e = bulletE0011.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
                                        if (e == null)
                                        {
                                            bulletE0011 = null;
                                        }
                                        else
                                        {
                                            m_MakeMap.AddBullets(bulletE0011);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    CheckDead();
                    break;
                // Final teardown: destroys the object, clears its references and collision, and
                // returns to NONE so nothing more runs.
                case eEAI.EAI_KILL:
                    SeSuccession();
                    DestroyLockOn();
                    GameObject.Destroy(m_Object);
                    m_Object = null;
                    m_ObjControl = null;

                    DestroyCollision();
                    m_State = eAIState.AI_STATE_NONE;
                    m_Eai = eEAI.EAI_NONE;
                    break;
                case eEAI.EAI_FALL:
                    // Height drops each frame while physics carries the depth down; once depth
                    // goes below -5 the enemy is hidden and removed.
                    m_Y -= m_Drop * speedTime;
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
        /// Runs the base update and the gimmick death check every frame. The appear delay only
        /// counts down while the race is running, and the enemy stays invisible and idle until it
        /// expires. Every pattern type is handled by UpdateA.
        /// </summary>
        public override void UpdateEnemy(float px, float pz)
        {
            base.UpdateEnemy(px, pz);
            CheckDead();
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
            // When UpdateAge returns true, this frame's behaviour is skipped.
            if (UpdateAge()) { return; }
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
