/*
 * Runs one chase-mode enemy from spawn to removal: it advances along Z, plays a scripted movement
 * pattern chosen by its item kind, and is destroyed after it passes an exit depth, falls off the
 * floor or fades out after death. EntryEnemy decodes the packed spawn codes, clones a shared
 * prefab that preload loaded, and places the 2D collision body. UpdateEnemy then calls UpdateA
 * every frame. UpdateA reads the position back from that body and advances the eEAI sub-state
 * machine by one step. Weapon damage, fence planks and gimmick checks all lead into SetDead, and
 * the EAI_KILL state tears the object down.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using System.Collections;

namespace Rebirth1.Chase
{
    public class cChaseEnemy018 : cChaseEnemy
    {
        /// <summary>
        /// Calls preload so the shared templates exist before EntryEnemy clones them; m_Anim stays
        /// null until EntryEnemy finds the Animator on the clone.
        /// </summary>
        public cChaseEnemy018(GameObject obj)
            : base(obj)
        {
            preload();
            m_Anim = null;
            m_EnemyId = 18;
            QuakeCancel = true;
            IllSize = 1;
        }

        ~cChaseEnemy018()
        {
        }

        //
		// public const
		//
        public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne006_001/";
        /// <summary>
        /// Spawn codes pack values in base 100. For posX, the remainder below 100 is the lane code.
        /// For target[0], a value of 100 or more flags a right turn and the rest is the lane (104
        /// means turn right toward lane code 4).
        /// </summary>
        private const int TURN_MASK = 100;

        //
        // enum
        //
        private enum eACID
        {
            /// <summary>
            /// These values index the clip array of the clone's cChaseAudioClip, so this order has
            /// to match the order of clips held in that array.
            /// </summary>
            SE_DRILL_LOOP,
            SE_MOTOR_LOOP,
            SE_TYPHOON_LOOP,
            SE_SWORD_HIT
        }

        private enum eEAI
        {
            /// <summary>
            /// Sub-states stepped by UpdateA. Each pattern runs APPEAR, ACCEL1, ACCEL2 and DECELE1
            /// in that order. DECELE1, DEAD and FALL all hand over to KILL, which destroys the
            /// object and returns to NONE.
            /// </summary>
            EAI_NONE,
            EAI_FALL,
            EAI_DEAD,
            EAI_KILL,
            EAI_01_APPEAR,
            EAI_01_ACCEL1,
            EAI_01_ACCEL2,
            EAI_01_DECELE1,
            EAI_02_APPEAR,
            EAI_02_ACCEL1,
            EAI_02_ACCEL2,
            EAI_02_DECELE1,
            EAI_03_APPEAR,
            EAI_03_ACCEL1,
            EAI_03_ACCEL2,
            EAI_03_DECELE1
        }

        //
        // private
        //
        private eEAI m_Eai;
        /// <summary>
        /// Lane the pattern steers toward. For patterns 01/02 it holds the decoded target lane
        /// code; for 03/04 it flips between 2 and -2 as the sweep bounces.
        /// </summary>
        private float m_TargetX;
        /// <summary>
        /// Countdown in seconds, using Time.deltaTime, before the looping attack sound starts.
        /// Patterns 03/04 reuse it as the sweep timer.
        /// </summary>
        private float m_SeDelay;
        /// <summary>
        /// Animator state name whose arrival ends the ACCEL2 swing; EntryEnemy picks it from the
        /// pattern and turn direction.
        /// </summary>
        private string ATK_TURN_END;
        /// <summary>
        /// Root name handed to SetupAlphaShader.
        /// </summary>
        private string BODY_ROOT = "mdl_all";

        /// <summary>
        /// Prefab templates shared by every instance, filled by preload and cleared by unload.
        /// EntryEnemy and SetDead clone them, so they must be loaded before either runs.
        /// </summary>
        private static GameObject m_Enemy18Org = null;
        private static GameObject m_HitEffect01Org = null;
        private static GameObject m_HitEffect02Org = null;
        private static GameObject m_OutEffect00Org = null;
        private static GameObject m_DrillAttack_00Org = null;
        private static GameObject m_TyphoonAttack_00Org = null;
        /// <summary>
        /// Drill or typhoon effect spawned when ACCEL1 starts the attack, parented to the enemy;
        /// SetDead destroys it.
        /// </summary>
        private GameObject m_AttackObj = null;
        /// <summary>
        /// Loop started by CheckSe1 and stopped in SetDead.
        /// </summary>
        private AudioSource m_AttackAudio = null;
        private cChaseAudioClip m_AudioClip = null;
        private Animator m_Anim = null;
        private Quaternion m_Quat1;
        private Quaternion m_Quat2;
        private float m_interTimeMax;
        private float m_interTime;
        /// <summary>
        /// Fall rate; EAI_FALL subtracts it from m_Y, scaled by GetDeltaTime.
        /// </summary>
        private float m_Drop;
        /// <summary>
        /// Selects the right or left variant of every animator bool and of the turn-end state.
        /// </summary>
        private bool m_TurnRight;
        /// <summary>
        /// Extra depth past ATK03_POS_ZA that patterns 03/04 travel before the sweep starts,
        /// decoded from the thousands of target[0].
        /// </summary>
        private float m_MoveZ;
        /// <summary>
        /// Sweep duration in seconds for patterns 03/04, decoded from the part of target[0] below
        /// 1000 in tenths.
        /// </summary>
        private float m_RambleTime;
        /// <summary>
        /// Tuning component on the cloned prefab. Every property below reads from it, so none of
        /// them may be used before EntryEnemy has set it.
        /// </summary>
        private mbChaseEnemy018 m_Beh = null;
        /// <summary>
        /// Guard shared by all instances; it keeps preload from reloading until unload clears it.
        /// </summary>
        private static bool m_Loaded = false;

        //
        // inline
        //
        private string STATE_DEATH_RIGHT { get { return m_Beh.STATE_DEATH_RIGHT; } }
        private string STATE_DEATH_LEFT { get { return m_Beh.STATE_DEATH_LEFT; } }
        private string STATE_DAMAGE_RIGHT { get { return m_Beh.STATE_DAMAGE_RIGHT; } }
        private string STATE_DAMAGE_LEFT { get { return m_Beh.STATE_DAMAGE_LEFT; } }
        private string STATE_ATTACK001_RIGHT { get { return m_Beh.STATE_ATTACK001_RIGHT; } }
        private string STATE_ATTACK001_LEFT  { get { return m_Beh.STATE_ATTACK001_LEFT; } }
        private string STATE_ATTACK002_RIGHT { get { return m_Beh.STATE_ATTACK002_RIGHT; } }
        private string STATE_ATTACK002_LEFT  { get { return m_Beh.STATE_ATTACK002_LEFT; } }
        private string STATE_RIGHT_ROTATION { get { return m_Beh.STATE_RIGHT_ROTATION; } }
        private string STATE_RIGHT_ROTATION_SW { get { return m_Beh.STATE_RIGHT_ROTATION_SW; } }
        private string STATE_LEFT_ROTATION { get { return m_Beh.STATE_LEFT_ROTATION; } }
        private string STATE_LEFT_ROTATION_SW { get { return m_Beh.STATE_LEFT_ROTATION_SW; } }
        private float LOCKOFF_POS_Z { get { return m_Beh.LOCKOFF_POS_Z; } }
        private float ATK01_POS_Z0 { get { return m_Beh.ATK01_POS_Z0; } }
        private float ATK01_POS_ZA { get { return m_Beh.ATK01_POS_ZA; } }
        private float ATK01_POS_Z1 { get { return m_Beh.ATK01_POS_Z1; } }
        private float ATK01_POS_Y { get { return m_Beh.ATK01_POS_Y; } }
        private float ATK01_POS_ZE { get { return m_Beh.ATK01_POS_ZE; } }
        private float ATK01_MOVE_SPD1 { get { return m_Beh.ATK01_MOVE_SPD1; } }
        private float ATK01_MOVE_SPD2 { get { return m_Beh.ATK01_MOVE_SPD2; } }
        private float ATK01_MOVE_SPD3 { get { return m_Beh.ATK01_MOVE_SPD3; } }
        private string ATK01_TURN_L_END { get { return m_Beh.ATK01_TURN_L_END; } }
        private string ATK01_TURN_R_END { get { return m_Beh.ATK01_TURN_R_END; } }
        private float ATK01_WAIT2 { get { return m_Beh.ATK01_WAIT2; } }
        private float ATK01_DECELERATION { get { return m_Beh.ATK01_DECELERATION; } }
        private float ATK02_DECELERATION { get { return m_Beh.ATK02_DECELERATION; } }
        private float ATK02_WAIT2 { get { return m_Beh.ATK02_WAIT2; } }
        private float ATK02_POS_Y { get { return m_Beh.ATK02_POS_Y; } }
        private float ATK02_POS_Z0 { get { return m_Beh.ATK02_POS_Z0; } }
        private float ATK02_POS_ZA { get { return m_Beh.ATK02_POS_ZA; } }
        private float ATK02_POS_Z1 { get { return m_Beh.ATK02_POS_Z1; } }
        private float ATK02_POS_ZE { get { return m_Beh.ATK02_POS_ZE; } }
        private float ATK02_MOVE_SPD1 { get { return m_Beh.ATK02_MOVE_SPD1; } }
        private float ATK02_MOVE_SPD2 { get { return m_Beh.ATK02_MOVE_SPD2; } }
        private float ATK02_MOVE_SPD3 { get { return m_Beh.ATK02_MOVE_SPD3; } }
        private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
        private string ATK02_TURN_L_END { get { return m_Beh.ATK02_TURN_L_END; } }
        private string ATK02_TURN_R_END { get { return m_Beh.ATK02_TURN_R_END; } }
        private float ATK03_POS_Z0 { get { return m_Beh.ATK03_POS_Z0; } }
        private float ATK03_MOVE_SPD1 { get { return m_Beh.ATK03_MOVE_SPD1; } }
        private float ATK03_MOVE_SPD2 { get { return m_Beh.ATK03_MOVE_SPD2; } }
        private float ATK03_POS_ZA { get { return m_Beh.ATK03_POS_ZA; } }
        private float ATK03_MOVE_SPDX { get { return m_Beh.ATK03_MOVE_SPDX; } }
        private float ATK04_POS_Z0 { get { return m_Beh.ATK04_POS_Z0; } }
        private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }


        #region preload/unload
        /// <summary>
        /// Loads the templates once per load cycle; later calls do nothing until unload resets
        /// m_Loaded. Every constructor calls this, so the first enemy built performs the load.
        /// </summary>
        public static void preload()
        {
            if (!m_Loaded)
            {
                string CHASE_ROOT = "Assets/ABResources/Chase/";
                m_Enemy18Org = cResources.Load(CHASE_ROOT + "Enemy/enemy018.prefab") as GameObject;
                m_HitEffect02Org = cResources.Load(CHASE_ROOT + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
                m_OutEffect00Org = cResources.Load(CHASE_ROOT + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;

                m_DrillAttack_00Org = cResources.Load(EFFPATH + "Eff_en006_001_DrillAttack_00.prefab") as GameObject;
                m_TyphoonAttack_00Org = cResources.Load(EFFPATH + "Eff_en006_001_TyphoonAttack_00.prefab") as GameObject;

                m_Loaded = true;
            }
        }
        
        /// <summary>
        /// Drops the shared references and clears the flag. Because the constructor calls preload,
        /// the next enemy constructed after this reloads them.
        /// </summary>
        public static void unload()
        {
            m_Enemy18Org = null;
            m_HitEffect01Org = null;
            m_HitEffect02Org = null;
            m_OutEffect00Org = null;
            m_DrillAttack_00Org = null;
            m_TyphoonAttack_00Org = null;
            m_Loaded = false;
        }
        #endregion
        //
        // public
        //

        // 登場
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
        {
            // Without a map, neither stage parameters nor the floor can be read, so nothing is
            // spawned.
            if (m_MakeMap == null)
            {
                return null;
            }

            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_018_DEFENSE);

            m_IsGroup = group;
            // th is the hundreds part and tx the lane code below 100. Lanes are stored offset by
            // 2, so posX 103 gives tx 3 and m_X 1.
            int th = posX / TURN_MASK;
            int tx = posX - th * TURN_MASK;
            m_X = tx - 2;
            m_Z = 0;
            m_Object = null;
            m_Kind = kind;
            // An item kind outside these cases leaves m_Object null, and the method returns null.
            switch (kind)
            {
            case cChaseItem.eItemKind.ENEMY_018_01:
                // No floor at depth -10 means no spawn. The same check guards each pattern.
                if (!m_MakeMap.ExistFloor(-10))
                {
                    return null;
                }
                // A target of 100 or more means a right turn and loses the 100: target 102 gives
                // right turn and lane code 2; target 3 gives left turn and lane code 3.
                m_TurnRight = (target[0] >= TURN_MASK);
                m_TargetX = m_TurnRight ? target[0] - TURN_MASK : target[0];
                m_Type = eAIType.AI_PATTERN1;
                m_Object = GameObject.Instantiate(m_Enemy18Org, m_Enemy18Org.transform.position, m_Enemy18Org.transform.rotation) as GameObject;
                m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy018>();
                m_Object.transform.parent = parent;
                m_Object.name = "enemy018_01";
                m_State = eAIState.AI_STATE_RUN;
                m_Eai = cChaseEnemy018.eEAI.EAI_01_APPEAR;
                m_MakeMap.SetCollisionLayer(m_Object, -1);
                m_MakeMap.SetModelLayer(m_Object, 16);
                // GetObjControl runs before m_Z is set to the start depth, and the collision
                // placement after the switch uses that depth.
                GetObjControl();
                m_Z = ATK01_POS_Z0;
                // The turn-end state must match the animation the right or left attack plays, or
                // ACCEL2 never ends.
                if (m_TurnRight)
                {
                    ATK_TURN_END = ATK01_TURN_R_END;
                }
                else
                {
                    ATK_TURN_END = ATK01_TURN_L_END;
                }
                break;
            // Same setup as pattern 01, using the pattern-02 start depth and turn-end states.
            case cChaseItem.eItemKind.ENEMY_018_02:
                if (!m_MakeMap.ExistFloor(-10))
                {
                    return null;
                }
                m_TurnRight = (target[0] >= TURN_MASK);
                m_TargetX = m_TurnRight ? target[0] - TURN_MASK : target[0];
                m_Type = eAIType.AI_PATTERN2;
                m_Object = GameObject.Instantiate(m_Enemy18Org, m_Enemy18Org.transform.position, m_Enemy18Org.transform.rotation) as GameObject;
                m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy018>();
                m_Object.transform.parent = parent;
                m_Object.name = "enemy018_02";
                m_State = eAIState.AI_STATE_RUN;
                m_Eai = cChaseEnemy018.eEAI.EAI_02_APPEAR;
                m_MakeMap.SetCollisionLayer(m_Object, -1);
                m_MakeMap.SetModelLayer(m_Object, 16);
                GetObjControl();
                m_Z = ATK02_POS_Z0;
                if (m_TurnRight)
                {
                    ATK_TURN_END = ATK02_TURN_R_END;
                }
                else
                {
                    ATK_TURN_END = ATK02_TURN_L_END;
                }
                break;
            case cChaseItem.eItemKind.ENEMY_018_03:
            case cChaseItem.eItemKind.ENEMY_018_04:
                if (!m_MakeMap.ExistFloor(-10))
                {
                    return null;
                }
                // target[0] packs the extra depth in thousands and the sweep time in tenths of a
                // second: 3025 gives m_MoveZ 3 and m_RambleTime 2.5.
                int th03 = target[0] / 1000;
                int tx03 = target[0] - th03 * 1000;
                m_RambleTime = tx03 * 0.1f;
                m_MoveZ = th03;
                // Kind 03 turns right and kind 04 turns left. Both run as AI_PATTERN1 but step
                // through the eEAI 03 states.
                m_TurnRight = (kind == cChaseItem.eItemKind.ENEMY_018_03);
                // The sweep first heads for the side opposite the spawn lane. m_X -1 heads for 2,
                // while m_X 0 or 1 heads for -2.
                m_TargetX = m_X < 0 ? 2 : -2;
                m_Type = eAIType.AI_PATTERN1;
                m_Object = GameObject.Instantiate(m_Enemy18Org, m_Enemy18Org.transform.position, m_Enemy18Org.transform.rotation) as GameObject;
                m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy018>();
                m_Object.transform.parent = parent;
                m_Object.name = kind.ToString();
                m_State = eAIState.AI_STATE_RUN;
                m_Eai = cChaseEnemy018.eEAI.EAI_03_APPEAR;
                m_MakeMap.SetCollisionLayer(m_Object, -1);
                m_MakeMap.SetModelLayer(m_Object, 16);
                GetObjControl();
                m_Z = ATK03_POS_Z0;
                break;
            }

            // Setup shared by all patterns. The collision body is placed at lane times lane size
            // and depth times the Y scale, which is the inverse of the conversion UpdateA uses to
            // read m_X and m_Z back.
            if (m_Object)
            {
                m_Anim = m_Object.GetComponentInChildren<Animator>();
                m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
                SetEntry(delay, "Hips", 0.6f, 1.0f);
                m_Rigidbody2D.mass = 1.0f;
                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0);
                m_Collision2D.layer = 18;
                SetupAlphaShader("dummy", BODY_ROOT);
            }

            return m_Object;
        }

        /// <summary>
        /// Common death path for weapon and fence deaths. It removes the attack effect and its
        /// sounds, turns collision off, spawns the hit and fade-out effects, emits the life stream,
        /// starts the death animation and then calls ExecDead. Callers set m_Eai to EAI_DEAD
        /// themselves, so UpdateA then runs the fade.
        /// </summary>
        private void SetDead(cChaseEnemy.eCauseOfDeath deadType)
        {
            // The run and attack loops are stopped inside this block, which is entered once an
            // attack effect has been spawned.
            if (m_AttackObj != null)
            {
                if (m_RunSePlayer != null)
                {
                    m_RunSePlayer.Stop();
                    m_RunSePlayer = null;
                }
                if (m_AttackAudio != null)
                {
                    m_AttackAudio.Stop();
                    m_AttackAudio = null;
                }
                MonoBehaviour.Destroy(m_AttackObj);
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
            cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
            m_State = eAIState.AI_STATE_DEAD;
            // Alpha restarts at full; EAI_DEAD in UpdateA fades it to zero and then kills the
            // object.
            m_Alpha = 1.0f;
            GameObject obj = null;
            // Weapon deaths skip the knock-hit effect, while fence deaths spawn it.
            if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
            {
                obj = GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                obj.transform.parent = m_Object.transform;
            }
            obj = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
            obj.transform.parent = m_Object.transform;
            // Fence deaths emit no life stream; other causes emit the particle count set by the
            // stage.
            if (deadType != eCauseOfDeath.HIT_TO_FENCE) // 金網
            {
                int emitCount = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_018_PARTICLE);
                float limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z006002);
                EmitLifeStream(m_Object, 0, emitCount, limitPoint);           // ライフストリーム
            }
            if (m_Anim)
            {
                m_Anim.SetBool((m_TurnRight ? STATE_DEATH_RIGHT : STATE_DEATH_LEFT), true);
            }
            ExecDead();
        }

        /// <summary>
        /// Reuses the cChaseAttackInfo already on the root object or adds one, so repeated attacks
        /// do not stack components. It then records which attack parameter kind and deceleration
        /// apply.
        /// </summary>
        private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
        {
            cChaseAttackInfo atk = m_Object.GetComponent<cChaseAttackInfo>();
            if (atk == null)
            {
                atk = m_Object.AddComponent<cChaseAttackInfo>();
            }
            atk.m_Kind = kind;
            atk.m_SpeedDeceleration = decval;
        }

        /// <summary>
        /// Plays the hit sound when flag is 0 and starts the death or damage animation depending on
        /// HP. In every case except an enemy already dead, it then passes the damage to the base
        /// class. m_CurrentHP is tested before base.ExecDamage runs.
        /// </summary>
        protected override void ExecDamage(long damageValue, int flag)
        {
            // A dead enemy ignores further hits, and the base handling is skipped too.
            if (m_State == eAIState.AI_STATE_DEAD)
            {
                return;
            }
            // Zero or negative damage triggers nothing here but still reaches the base class.
            if (damageValue <= 0)
            {
            }
            else if (m_CurrentHP <= 0)
            {
                m_CurrentHP = 0;
                if (flag == 0)
                {
                    cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
                }
                m_State = eAIState.AI_STATE_DEAD;
                m_Eai = eEAI.EAI_DEAD;
                SetFadeIn(false);
                SetDead(eCauseOfDeath.HIT_TO_WEAPON);
                m_Anim.SetBool((m_TurnRight ? STATE_DEATH_RIGHT : STATE_DEATH_LEFT), true);
                DestroyLockOn();
            }
            else
            {
                if (flag == 0)
                {
                    cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
                }
                m_Anim.SetBool((m_TurnRight ? STATE_DAMAGE_RIGHT : STATE_DAMAGE_LEFT), true);
            }
            base.ExecDamage(damageValue, flag);
        }

        /// <summary>
        /// Acts only while the enemy is in the run state. It first scans the map's fence-hit list,
        /// then asks checkThroughGimmicks; either match leads to setDeadByGimmick.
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
            ArrayList planks = m_MakeMap.GetEnemyFenceHit();
            for (int i = 0; i < planks.Count; i++)
            {
                GameObject obj = planks[i] as GameObject;
                cChaseCollision col = obj.GetComponentInChildren<cChaseCollision>();
                if (col != null && IsChild(obj))
                {
                    setDeadByGimmick();
                    // Removing the matched plank from the shared list stops it from matching
                    // again. Returning at once keeps the loop off the shifted indexes.
                    planks.RemoveAt(i);
                    return;
                }
            }
            if (checkThroughGimmicks())
            {
                setDeadByGimmick();
            }
        }
        /// <summary>
        /// Sends gimmick hits through SetDead as a fence death, so the knock-hit effect plays and
        /// no life stream is emitted. HP is zeroed after SetDead has run.
        /// </summary>
        private void setDeadByGimmick()
        {
            cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
            m_State = eAIState.AI_STATE_DEAD;
            m_Eai = eEAI.EAI_DEAD;
            SetDead(eCauseOfDeath.HIT_TO_FENCE);
            DestroyLockOn();
            m_CurrentHP = 0;

        }

        /// <summary>
        /// Starts the looping sound once, when m_SeDelay crosses zero. The clamp to 0 stops it from
        /// restarting, and a delay of zero or less never starts it. The sound is only played while
        /// the race is in its race status. For example, a delay of 0.5 at 60 frames per second
        /// starts the loop about 30 frames after ACCEL1 begins.
        /// </summary>
        private void CheckSe1(float deltaTime, int id)
        {
            if (m_SeDelay > 0.0f)
            {
                m_SeDelay -= deltaTime;
                if (m_SeDelay <= 0.0f)
                {
                    m_SeDelay = 0.0f;
                    if (m_MakeMap.IsRaceStatRace())
                    {
                        m_AttackAudio = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[id], true);
                    }
                }
            }
        }

        /// <summary>
        /// Per-frame driver. It handles loss of floor first, then refreshes m_X and m_Z from the
        /// collision body, then steps the eEAI machine once. Sound and sweep timers use
        /// Time.deltaTime, while the death fade and the fall use GetDeltaTime.
        /// </summary>
        private void UpdateA(float px, float pz)
        {
            UpdateLockOn();

            float delta = Time.deltaTime;
            float deltaTime = GetDeltaTime();

            // 地形マップが無いと落ちる
            if (m_State != eAIState.AI_STATE_FALL &&
                m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z))
            {
                // An enemy that loses its floor during APPEAR of pattern 01 or 02 is hidden and
                // set to the kill state, with m_Eai at NONE so no sub-state runs afterwards. Any
                // other state, including APPEAR of pattern 03, starts falling.
                if( m_Eai == cChaseEnemy018.eEAI.EAI_01_APPEAR ||
                    m_Eai == cChaseEnemy018.eEAI.EAI_02_APPEAR )
                {
                    m_Object.SetActive(false);
                    m_State = eAIState.AI_STATE_KILL;
                    m_Eai = cChaseEnemy018.eEAI.EAI_NONE;
                }
                else
                {
                    // Falling turns collision off and points movement straight down; EAI_FALL then
                    // lowers m_Y.
                    SetCollision2D(false);
                    m_Move2D.SetDirection(0.0f, -1.0f);
                    m_Eai = eEAI.EAI_FALL;
                    m_Drop = 0.25f;
                }
            }
            float lanesize = m_MakeMap.GetLaneSize();
            float scaleY = m_MakeMap.GetCollision2DScaleY();
            // Position is read back in lane and depth units, and the depth is clamped to
            // POS_Z_LIMIT.
            m_X = m_Collision2D.transform.position.x / lanesize;
            m_Z = m_Collision2D.transform.position.y / scaleY;
            if (m_Z < POS_Z_LIMIT)
            {
                m_Z = POS_Z_LIMIT;
            }
            switch (m_Eai)
            {
            case cChaseEnemy018.eEAI.EAI_NONE:
                break;
            case cChaseEnemy018.eEAI.EAI_DEAD:
                m_Move2D.SetDirectionY(DEAD_MOVE_SPD);
                // With a delta of 1.0 per update, alpha drops by 0.02 each time and reaches 0
                // after 50 updates.
                m_Alpha -= 0.02f * deltaTime;
                if (m_Alpha < 0)
                {
                    m_Alpha = 0;
                }
                if (m_Alpha == 0)
                {
                    m_Object.SetActive(false);
                    m_State = eAIState.AI_STATE_KILL;
                    m_Eai = eEAI.EAI_KILL;
                }
                break;
            
            case cChaseEnemy018.eEAI.EAI_01_APPEAR:
                // APPEAR lasts one update. It sets the forward speed, arms the sound delay and
                // starts the motor loop during the race.
                m_Eai = cChaseEnemy018.eEAI.EAI_01_ACCEL1;
                m_SeDelay = ATK01_WAIT2;
                m_Move2D.SetDirection(0.0f, ATK01_MOVE_SPD1);
                SetCollision2D(false);

                if (m_MakeMap.IsRaceStatRace())
                {
                    m_RunSePlayer = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_MOTOR_LOOP], true);
                }
                break;
            case cChaseEnemy018.eEAI.EAI_01_ACCEL1:
                CheckSe1(delta, (int)eACID.SE_DRILL_LOOP);
                // The lock-on marker is shown from ATK01_POS_ZA onward; m_LockOnVis keeps it from
                // being set again.
                if (m_Z >= ATK01_POS_ZA)
                {
                    if (m_LockOnObj != null && !m_LockOnVis)
                    {
                        m_LockOnVis = true;
                        SetVisibleLockOn(m_LockOnVis);
                    }
                }
                // Past ATK01_POS_Z1 the attack starts in a single update: animation, collision on,
                // attack info, new speed and the drill effect.
                if (m_Z > ATK01_POS_Z1)
                {
                    m_Anim.SetBool((m_TurnRight ? STATE_ATTACK001_RIGHT : STATE_ATTACK001_LEFT), true);
                    SetCollision2D(false);
                    SetCollisionOn();
                    SetAttackInfo(cChaseStageParam.eStageParamKind.ENEMY_018_ATTACK1, ATK01_DECELERATION);
                    m_Move2D.SetDirectionY(ATK01_MOVE_SPD2);
                    m_AttackObj = GameObject.Instantiate(m_DrillAttack_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    m_AttackObj.transform.parent = m_Object.transform;
                    m_Eai = cChaseEnemy018.eEAI.EAI_01_ACCEL2;
                }
                CheckDead();
                break;
            case cChaseEnemy018.eEAI.EAI_01_ACCEL2:
                CheckSe1(delta, (int)eACID.SE_DRILL_LOOP);
                // The target is a lane code, so 2 is subtracted to match m_X. Target 4 with m_X 0
                // gives 2, and the value reaches 0 at lane 2.
                float tx = m_TargetX - 2 - m_X;
                m_Move2D.SetDirectionX(tx);
                AnimatorStateInfo cur01 = m_Anim.GetCurrentAnimatorStateInfo(0);
                // The swing ends when the animator's base layer is in the turn-end state chosen in
                // EntryEnemy.
                if (cur01.IsName(ATK_TURN_END))
                {
                    m_Move2D.SetDirectionY(ATK01_MOVE_SPD3);
                    m_Eai = cChaseEnemy018.eEAI.EAI_01_DECELE1;
                }
                CheckDead();
                break;
            case cChaseEnemy018.eEAI.EAI_01_DECELE1:
                // Below LOCKOFF_POS_Z the lock-on is removed. Below ATK01_POS_ZE the object is
                // hidden, and EAI_KILL destroys it on the next update.
                if (m_Z < LOCKOFF_POS_Z)
                {
                    DestroyLockOn();
                }
                if (m_Z < ATK01_POS_ZE)
                {
                    m_Object.SetActive(false);
                    m_Eai = cChaseEnemy018.eEAI.EAI_KILL;
                }
                CheckDead();
                break;

            // Pattern 02 repeats the pattern-01 steps with the typhoon sound and effect; its first
            // speed is ATK01_MOVE_SPD1.
            case cChaseEnemy018.eEAI.EAI_02_APPEAR:
                m_Eai = cChaseEnemy018.eEAI.EAI_02_ACCEL1;
                m_SeDelay = ATK02_WAIT2;
                m_Move2D.SetDirection(0.0f, ATK01_MOVE_SPD1);
                SetCollision2D(false);
                
                if (m_MakeMap.IsRaceStatRace())
                {
                    m_RunSePlayer = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_MOTOR_LOOP], true);
                }
                break;
            case cChaseEnemy018.eEAI.EAI_02_ACCEL1:
                CheckSe1(delta, (int)eACID.SE_TYPHOON_LOOP);
                if (m_Z >= ATK02_POS_ZA)
                {
                    if (m_LockOnObj != null && !m_LockOnVis)
                    {
                        m_LockOnVis = true;
                        SetVisibleLockOn(m_LockOnVis);
                    }
                }
                if (m_Z > ATK02_POS_Z1)
                {
                    m_Anim.SetBool((m_TurnRight ? STATE_ATTACK002_RIGHT : STATE_ATTACK002_LEFT), true);
                    SetCollision2D(false);
                    SetCollisionOn();
                    SetAttackInfo(cChaseStageParam.eStageParamKind.ENEMY_018_ATTACK2, ATK02_DECELERATION);
                    m_Move2D.SetDirectionY(ATK02_MOVE_SPD2);
                    m_AttackObj = GameObject.Instantiate(m_TyphoonAttack_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                    m_AttackObj.transform.parent = m_Object.transform;
                    m_Eai = cChaseEnemy018.eEAI.EAI_02_ACCEL2;
                }
                CheckDead();
                break;
            case cChaseEnemy018.eEAI.EAI_02_ACCEL2:
                CheckSe1(delta, (int)eACID.SE_TYPHOON_LOOP);
                float tx2 = m_TargetX - 2 - m_X;
                m_Move2D.SetDirectionX(tx2);
                AnimatorStateInfo cur02 = m_Anim.GetCurrentAnimatorStateInfo(0);
                if (cur02.IsName(ATK_TURN_END))
                {
                    m_Move2D.SetDirectionY(ATK02_MOVE_SPD3);
                    m_Eai = cChaseEnemy018.eEAI.EAI_02_DECELE1;
                }
                CheckDead();
                break;
            case cChaseEnemy018.eEAI.EAI_02_DECELE1:
                // Unlike pattern 01, the sound countdown keeps running during deceleration.
                CheckSe1(delta, (int)eACID.SE_TYPHOON_LOOP);
                if (m_Z < LOCKOFF_POS_Z)
                {
                    DestroyLockOn();
                }
                if (m_Z < ATK02_POS_ZE)
                {
                    m_Object.SetActive(false);
                    m_Eai = cChaseEnemy018.eEAI.EAI_KILL;
                }
                CheckDead();
                break;

            case cChaseEnemy018.eEAI.EAI_03_APPEAR:
                m_Eai = cChaseEnemy018.eEAI.EAI_03_ACCEL1;
                // Patterns 03/04 start without a sound delay; m_SeDelay is armed later as the
                // sweep timer.
                m_Move2D.SetDirection(0.0f, ATK03_MOVE_SPD1);
                SetCollision2D(false);
                
                if (m_MakeMap.IsRaceStatRace())
                {
                    m_RunSePlayer = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_MOTOR_LOOP], true);
                }
                break;
            case cChaseEnemy018.eEAI.EAI_03_ACCEL1:
                m_Move2D.SetDirectionY(ATK03_MOVE_SPD1);
                if (m_Z >= ATK03_POS_ZA)
                {
                    if (m_LockOnObj != null && !m_LockOnVis)
                    {
                        m_LockOnVis = true;
                        SetVisibleLockOn(m_LockOnVis);
                    }
                }
                // After m_MoveZ extra depth past ATK03_POS_ZA, Y motion stops and the sideways
                // sweep starts toward m_TargetX.
                if (m_Z > ATK03_POS_ZA + m_MoveZ)
                { 
                    m_Anim.SetBool((m_TurnRight ? STATE_RIGHT_ROTATION : STATE_LEFT_ROTATION), true);
                    m_Move2D.SetDirection(m_X < m_TargetX ? ATK03_MOVE_SPDX : -ATK03_MOVE_SPDX, 0.0f);
                    m_Eai = cChaseEnemy018.eEAI.EAI_03_ACCEL2;
                    m_SeDelay = m_RambleTime;
                }
                CheckDead();
                break;
            case cChaseEnemy018.eEAI.EAI_03_ACCEL2:
                // The sweep ends when the timer crosses zero. With a ramble time of zero this
                // block is never entered, so the sweep continues.
                if (m_SeDelay > 0.0f)
                {
                    m_SeDelay -= delta;
                    if (m_SeDelay <= 0.0f)
                    {
                        m_SeDelay = 0.0f;
                        m_Eai = cChaseEnemy018.eEAI.EAI_03_DECELE1;
                        m_Anim.SetBool((m_TurnRight ? STATE_RIGHT_ROTATION : STATE_LEFT_ROTATION), false);
                        m_Move2D.SetDirection(0.0f, -ATK03_MOVE_SPD2);
                        CheckDead();
                        break;
                    }
                }

                // The enemy bounces between lanes 2 and -2 with a 0.1 tolerance. Heading for 2,
                // reaching 1.9 plays the switch animation, reverses direction and targets -2.
                m_Move2D.SetDirection(m_X < m_TargetX ? ATK03_MOVE_SPDX : -ATK03_MOVE_SPDX, 0.0f);
                if (m_TargetX > 0 && m_X >= m_TargetX - 0.1f)
                {
                    m_Anim.SetBool((m_TurnRight ? STATE_RIGHT_ROTATION_SW : STATE_LEFT_ROTATION_SW), true);
                    m_Move2D.SetDirectionX(-ATK03_MOVE_SPDX);
                    m_TargetX = -2;
                }
                else if (m_TargetX < 0 && m_X <= m_TargetX + 0.1f)
                {
                    m_Anim.SetBool((m_TurnRight ? STATE_RIGHT_ROTATION_SW : STATE_LEFT_ROTATION_SW), true);
                    m_Move2D.SetDirectionX(ATK03_MOVE_SPDX);
                    m_TargetX = 2;
                }
                CheckDead();
                break;
            case cChaseEnemy018.eEAI.EAI_03_DECELE1:
                m_Move2D.SetDirectionY(-ATK03_MOVE_SPD2);
                if (m_Z < LOCKOFF_POS_Z)
                {
                    DestroyLockOn();
                }
                // The exit uses the pattern-02 depth ATK02_POS_ZE.
                if (m_Z < ATK02_POS_ZE)
                {
                    m_Object.SetActive(false);
                    m_Eai = cChaseEnemy018.eEAI.EAI_KILL;
                }
                CheckDead();
                break;

            case cChaseEnemy018.eEAI.EAI_KILL:
                // Final teardown: calls SeSuccession, removes the lock-on, destroys the object and
                // its collision, and returns to AI_STATE_NONE with no sub-state.
                SeSuccession();
                DestroyLockOn();
                MonoBehaviour.Destroy(m_Object);
                m_Object = null;
                m_ObjControl = null;
                DestroyCollision();
                m_State = eAIState.AI_STATE_NONE;
                m_Eai = eEAI.EAI_NONE;
                break;
            case eEAI.EAI_FALL:
                // The fall scales m_Drop by GetDeltaTime. Once the depth drops below -5, the
                // object is hidden and destroyed on the next update.
                m_Y -= m_Drop * deltaTime;
                if (m_Z < -5)
                {
                    m_Object.SetActive(false);
                    m_State = eAIState.AI_STATE_KILL;
                    m_Eai = eEAI.EAI_KILL;
                }
                break;
            }
        }

        /// <summary>
        /// Runs the base update and the fence check every frame, then keeps the enemy hidden until
        /// its appear wait ends; the wait only counts down during the race status. UpdateAge can
        /// end the frame early. All pattern types share UpdateA, because m_Eai rather than m_Type
        /// selects the behaviour.
        /// </summary>
        public override void UpdateEnemy(float px, float pz)
        {
            base.UpdateEnemy(px, pz);
            CheckDead();
            if (m_AppearWait > 0)
            {
                if (m_MakeMap.IsRaceStatRace())
                {
                    m_AppearWait -= Time.deltaTime;
                }
                // Renderers turn on in the frame the wait drops below zero; until then the AI does
                // not run.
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

            if (UpdateAge())
            {
                return;
            }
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
