/*
 * Controls one boss in a chase stage: it handles hits and the killing blow, loads and releases
 * effect prefabs shared by all instances, turns a control object toward the player every frame,
 * and runs four attack coroutines plus a death sequence. The four attacks (ActionTypeAtkA,
 * ActionTypeNAtkA, ActionTypeNAtkB, ActionTypeNAtkC) share one shape. Each sets m_ActionRunning
 * and m_Action, waits in ActionWaitZ, turns 2D collision off, then runs timed phases that
 * recompute m_X/m_Y/m_Z every frame relative to the boss and player positions. Aiming is shared
 * state: m_AimRate scales how fast Update turns, and the reset, recover and delayed-switch
 * coroutines write it. When a coroutine finishes, it sets m_NextAction to ACTION_RANDOM only if
 * nothing else was queued in the meantime.
 */
using Rebirth1.Chase;
using UnityEngine;
using Rebirth1.Sys;
using System.Collections;
using Rebirth1.GM;

public class cBoss025Behaviour : cBossBehaviour
{
       public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/";

       /// <summary>
       /// ActionTypeAtkA writes its hold distance of 70 as a literal, so changing this constant
       /// alone does not move that attack.
       /// </summary>
       private const float ATK_A_POS_Z = 70f;

       /// <summary>
       /// Starting value for the closest-distance trackers, so the first measured distance always
       /// replaces it; a tracker that drops to 0 means the player was hit or shielded.
       /// </summary>
       private const float LARGE_NUM = 10000f;

       /// <summary>
       /// Latest wind effect spawned under the boss shadow. Each spawn overwrites this reference,
       /// and ActionTypeNAtkA and ActionTypeNAtkC destroy whatever it holds when they finish.
       /// </summary>
       private GameObject m_Wind_Obj;

       /// <summary>
       /// Taken from the boss in Start when a map exists. Update and the aim coroutines rotate it,
       /// and the slash and death fade effects are parented to it so they follow its facing.
       /// </summary>
       private GameObject m_ControlObject;

       /// <summary>
       /// Boss Z captured at the killing blow; ActionTypeDead keeps moving the boss back to it so
       /// the body stays put while it fades.
       /// </summary>
       private float m_LastZ;

       /// <summary>
       /// Player position captured at the moment the warning mark spawns in CheckAtkNA. The swoop
       /// in ActionTypeNAtkA eases toward this stored point, so the boss dives where the player
       /// was, not where the player is now.
       /// </summary>
       private float m_TargetX;

       private float m_TargetZ;

       /// <summary>
       /// Rush effect instance created by CheckAtkNC and destroyed by ActionTypeNAtkCEnd.
       /// </summary>
       private GameObject rushEffect;

       /// <summary>
       /// Base name of the sound prefab that preload loads from the boss SE folder.
       /// </summary>
       public string SE_NAME = "bo_013001";

       public string STATE_ATTACK003 = "Attack003";

       public string STATE_ATTACK005 = "Attack005";

       public string STATE_ATTACK006 = "Attack006";

       public string STATE_ATTACK007 = "Attack007";

       public string SE_WALLWIND = "se_chase_garuda_wallwind";

       public string SE_RISING = "se_chase_garuda_rising";

       public string SE_ATK_SIGN = "se_chase_garuda_atk_sign";

       public string SE_SWOOP = "se_chase_garuda_swoop";

       public string SE_CLAW = "se_chase_garuda_claw";

       public string SE_MAGIC_CAST = "se_magic_cast";

       public string SE_SIGN_LOOP = "se_chase_garuda_sign_loop";

       public string SE_LIGHTNING_LOOP = "se_chase_garuda_lightning_loop";

       public string SE_SWORD_HIT = "se_sword_hit_02";

       private string STATE_ATTACK101 = "close_attack001";

       public string STATE_DEATH = "death";

       public string STATE_RESTART = "chase_restart_enemy";

       public string STATE_DAMAGE = "damage";

       public float WALL_ATTACK_RADIUS = 1f;

       public float WALL_ATTACK_LIMIT;

       public float ACTION_WAIT = 0.5f;

       public float ATK_A_WAIT1 = 0.4f;

       public float ATK_A_WAIT2 = 1.3f;

       public float ATK_A_WIND_WAIT = 0.5f;

       public float ATK_A_EF_SPEED0 = 0.5f;

       /// <summary>
       /// Overwritten at the start of every ActionTypeAtkA from stage parameter BOSSVAR_001. The
       /// bullet speed is ATK_A_EF_SPEED0 times this, so the default 5 gives 0.5 × 5 = 2.5.
       /// </summary>
       public float ATK_A_EF_SPEED = 5f;

       public float ATK_A_EF_POSY = 1f;

       /// <summary>
       /// Seconds into ActionTypeAtkA at which CheckAtkA shows the jump guide.
       /// </summary>
       public float ATK_A_TUTORIAL = 1f;

       public float ATK_NA_WAIT1 = 0.9f;

       public float ATK_NA_WAIT2 = 0.9f;

       /// <summary>
       /// ATK_NA_WAIT3 (hover time), ATK_NA_WAIT5 (recovery time) and ATK_NA_SPEED are overwritten
       /// from stage parameters each time ActionTypeNAtkA starts.
       /// </summary>
       public float ATK_NA_WAIT3 = 0.9f;

       public float ATK_NA_WAIT4 = 0.9f;

       public float ATK_NA_WAIT5 = 0.9f;

       public float ATK_NA_WAIT6 = -0.3f;

       public float ATK_NA_WAIT7 = 0.3f;

       public float ATK_NA_SPEED = 1f;

       public float ATK_NA_WIND_WAIT = 0.5f;

       /// <summary>
       /// Added to the swoop duration to schedule the landing wind, so the default -0.2 spawns it
       /// 0.2 s before the swoop ends.
       /// </summary>
       public float ATK_NA_WIND_LAND = -0.2f;

       public float ATK_NA_POS_Z1 = 30f;

       public float ATK_NA_POS_Y2 = 20f;

       public float ATK_NA_POS_Z2 = 60f;

       public float ATK_NA_MARK_Y = 0.1f;

       public float ATK_NA_MARK_WAIT = 1f;

       public float ATK_NA_EF_ZAN = 0.5f;

       /// <summary>
       /// Offset from the end of the swoop used to compute ATK_NA_TUTORIAL2. The default -0.5 shows
       /// the move guide half a second before the boss lands.
       /// </summary>
       public float ATK_NA_TUTORIAL = -0.5f;

       /// <summary>
       /// Recomputed in ActionTypeNAtkA. CheckAtkNA compares it against elapsed action time, and it
       /// is kept above zero so the crossing test can fire.
       /// </summary>
       private float ATK_NA_TUTORIAL2 = 0.5f;

       /// <summary>
       /// Added to the warning mark's first life time. With the default 0, the mark lasts until the
       /// swoop ends.
       /// </summary>
       public float ATK_NA_LIFE_TIME1;

       public float ATK_NA_LIFE_TIME2 = 1f;

       public float ATK_NA_LIFE_TIME3 = 0.166666f;

       /// <summary>
       /// How long the slash hit effect exists, and also the window in which ActionTypeAtkNA1
       /// measures how close the player came.
       /// </summary>
       public float ATK_NA_SLASH_LIFE = 0.3f;

       /// <summary>
       /// Distance limit for the dodge reward. A closest distance above it counts as a plain dodge;
       /// a positive distance at or below it counts as a near one.
       /// </summary>
       public float ATK_NA_COOL = 3f;

       public cChaseInterpolate.EaseType ATK_NA_EASE1 = cChaseInterpolate.EaseType.EaseInQuad;

       public cChaseInterpolate.EaseType ATK_NA_EASE2 = cChaseInterpolate.EaseType.EaseOutQuad;

       public cChaseInterpolate.EaseType ATK_NA_EASE3 = cChaseInterpolate.EaseType.EaseInOutQuad;

       public float ATK_NB_WAIT1 = 0.43f;

       public float ATK_NB_WAIT2 = 0.5f;

       public float ATK_NB_EF_XWID = 0.5f;

       public float ATK_NB_EF_POSY = 3.5f;

       /// <summary>
       /// Per thunder-line prefab index, extra delay added to the start (WAITS) and the end (WAITE)
       /// of that line's lifetime in ActionTypeNAtkB2. All four entries default to zero.
       /// </summary>
       public float[] ATK_NB_EF_WAITS = new float[4];

       public float[] ATK_NB_EF_WAITE = new float[4];

       public float ATK_NB_NOTICE_TIME = 2f;

       public float ATK_NB_ANGLE_RANGE = 45f;

       public float ATK_NB_EF_TIME = 2f;

       public int ATK_NB_ATTACK_COUNT = 2;

       public float ATK_NB_AFTER_TIME = 3f;

       public float ATK_NB_SPEED = 1f;

       public float ATK_NB_POS_Z1 = 30f;

       public float ATK_NB_TUTORIAL = 1f;

       /// <summary>
       /// Delays, measured from the start of a round, after which ActionTypeNAtkB3 switches aiming
       /// back on (AIMON) or off (AIMOFF).
       /// </summary>
       public float ATK_NB_AIMON_TIME = 0.5f;

       public float ATK_NB_AIMOFF_TIME = 1f;

       public float ATK_NB_COOL = 3f;

       public float ATK_NC_WAIT0 = 0.5f;

       public float ATK_NC_WAIT1 = 1.5f;

       public float ATK_NC_WAIT2 = 2f;

       public float ATK_NC_WAIT3 = 2f;

       public float ATK_NC_WAIT4 = 1.5f;

       public float ATK_NC_WAIT5 = 0.5f;

       public float ATK_NC_POS_SPD1 = 0.3f;

       public float ATK_NC_POS_Z1 = 10f;

       public float ATK_NC_POS_Z2 = 90f;

       public float ATK_NC_POS_Z3 = -50f;

       public float ATK_NC_POS_Z4 = 30f;

       /// <summary>
       /// Point on CheckAtkNC's clock at which the rush effect spawns. If it is negative,
       /// ActionTypeNAtkC starts the clock below zero so the effect still fires, and CheckAtkNC
       /// then sets the rush animation when the clock crosses zero.
       /// </summary>
       public float ATK_NC_EF_TIME = 0.01f;

       public float ATK_NC_EF_END = 3.94f;

       public float ATK_NC_EF_SCALE = 1f;

       public float ATK_NC_SE_TIME = 1f;

       /// <summary>
       /// Multiplier on frame time during the rush phase. ATK_NC_WAIT2 is consumed that much
       /// faster: 2 / 7 ≈ 0.29 real seconds with the stage default of 7.
       /// </summary>
       public float ATK_NC_RUSH_SPEED = 2f;

       public float ATK_NC_TUTORIAL = 2f;

       public float ATK_NC_WIND_WAIT1 = 0.1f;

       public float ATK_NC_WIND_WAIT2 = 0.4f;

       /// <summary>
       /// Prefab originals are static, so every instance shares them. preload fills them once and
       /// unload clears them.
       /// </summary>
       private static GameObject m_Aria_Demo_00Org = null;

       private static GameObject m_Wind_00Org = null;

       private static GameObject m_Slash_00Org = null;

       private static GameObject[] m_ThunderLine_Org = new GameObject[4];

       private static GameObject m_NearRushAttack_00Org = null;

       /// <summary>
       /// Set after the shared prefabs load, so later preload calls skip reloading until unload
       /// clears it.
       /// </summary>
       private static bool m_Loaded = false;

       private static GameObject m_SeObjOrg = null;

       /// <summary>
       /// Current yaw of the control object in degrees. Update keeps it within -180..180, and the
       /// aim coroutines write it directly.
       /// </summary>
       private float m_LastYdeg = -180f;

       public float AIM_RATE = 0.7f;

       /// <summary>
       /// Scales the per-frame turn in Update: 0 freezes aiming (Update then leaves the rotation to
       /// the coroutines), 1 is full tracking speed.
       /// </summary>
       private float m_AimRate = 1f;

       /// <summary>
       /// Closest distance found in one lightning round. All three damaging lines of the round
       /// write it, so it ends as the nearest approach to any of them; ActionTypeNAtkB resets it at
       /// the start of each round.
       /// </summary>
       private float m_DistanceMin = 10000f;

       /// <summary>
       /// Runs the first damage stage, updates the HP display, and sorts the hit into a killing
       /// blow or an ordinary hit. base.ExecDamage is always called last, with the value produced
       /// by ExecDamage1st rather than the raw damage.
       /// </summary>
       public override void ExecDamage(long damageValue, int flag)
       {
              long value = 0L;
              long damage_value = base.ExecDamage1st(damageValue, ref value);
              m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
              if (damageValue > 0)
              {
                     // For a positive hit, a zero result from ExecDamage1st is handled as the
                     // killing blow.
                     if (damage_value == 0)
                     {
                            // The hit sound plays only for flag 0, in both branches.
                            if (flag == 0)
                            {
                                   this.PlayAudio(SE_SWORD_HIT, null);
                            }
                            base.m_Anim.SetBool(STATE_DEATH, true);
                            // Clears lock-on flags and disables every child collider, so the dying
                            // boss cannot be targeted or hit again.
                            cChaseCollision[] componentsInChildren = base.GetComponentsInChildren<cChaseCollision>();
                            foreach (cChaseCollision cChaseCollision in componentsInChildren)
                            {
                                   cChaseCollision.m_LockOn = false;
                                   cChaseCollision.m_LockOnNext = false;
                                   Collider component = cChaseCollision.gameObject.GetComponent<Collider>();
                                   if ((bool)component)
                                   {
                                          component.enabled = false;
                                   }
                            }
                            // Z is stored before the action switches to ACTION_DEAD, because
                            // ActionTypeDead holds the boss at this position.
                            m_LastZ = m_Z;
                            ChaseEnemy.Move2D.SetDirection(0f, 0f);
                            m_NextAction = cBossBehaviour.eAction.ACTION_DEAD;
                            ExecDead();
                     }
                     else
                     {
                            if (flag == 0)
                            {
                                   this.PlayAudio(SE_SWORD_HIT, null);
                            }
                            // The damage animation plays only while the boss is in its move
                            // action, so a running attack animation is not interrupted; sideways
                            // movement is stopped either way.
                            if (IsActionMove())
                            {
                                   base.m_Anim.SetBool(STATE_DAMAGE, true);
                            }
                            ChaseEnemy.Move2D.SetDirection(0f, 0f);
                     }
              }
              base.ExecDamage(value, flag);
       }

       /// <summary>
       /// Loads the sound prefab on every call that has a map. The shared effect prefabs and both
       /// bullet types load only on the first such call after startup or after unload.
       /// </summary>
       public override void preload()
       {
              if (m_MakeMap == null)
              {
                     return;
              }
              m_SeObjOrg = (cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject);
              if (!m_Loaded)
              {
                     m_Wind_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/Eff_boss013_Type001_NearAttack1_wind_00.prefab", typeof(GameObject)) as GameObject);
                     m_Aria_Demo_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject);
                     for (int i = 0; i < 4; i++)
                     {
                            // Loads thunder-line prefabs 0 to 3 by appending the index to the file
                            // name; ActionTypeNAtkB2 picks them by the same index.
                            m_ThunderLine_Org[i] = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/Eff_Boss013_Type001_ThunderLine_0" + i + ".prefab", typeof(GameObject)) as GameObject);
                     }
                     m_NearRushAttack_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/Eff_Boss013_Type001_NearRushAttack_00.prefab", typeof(GameObject)) as GameObject);
                     m_Slash_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/Eff_boss013_Type001_NearAttack1_Slash_00.prefab", typeof(GameObject)) as GameObject);
                     cChaseBullet0251.preload();
                     cChaseBullet0252.preload();
                     m_Loaded = true;
              }
       }

       /// <summary>
       /// Clears every shared prefab reference and the bullet types' own caches, and resets
       /// m_Loaded so the next preload loads them again.
       /// </summary>
       public static void unload()
       {
              m_Wind_00Org = null;
              m_Aria_Demo_00Org = null;
              for (int i = 0; i < 4; i++)
              {
                     m_ThunderLine_Org[i] = null;
              }
              m_NearRushAttack_00Org = null;
              m_Slash_00Org = null;
              m_SeObjOrg = null;
              cChaseBullet0251.unload();
              cChaseBullet0252.unload();
              m_Loaded = false;
       }

       /// <summary>
       /// Loads prefabs and sets the movement limits and restart trigger before base.Start runs, so
       /// base.Start sees those values. The aim state is reset afterwards.
       /// </summary>
       public override void Start()
       {
              preload();
              m_XMax = 2f;
              m_XSpeed = 2f;
              m_ActionRunning = false;
              m_Anim = GetComponentInChildren<Animator>();
              TR_RESTART_ENEMY = STATE_RESTART;
              base.Start();
              if (!(m_MakeMap == null))
              {
                     m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
              }
              if (m_SeObjOrg != null)
              {
                     // The sound object becomes a sibling of the boss under the same parent and is
                     // linked to the cChaseAudioClip on m_SeBody.
                     GameObject gameObject = UnityEngine.Object.Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
                     gameObject.transform.parent = base.gameObject.transform.parent;
                     cChaseAudioClip component = m_SeBody.GetComponent<cChaseAudioClip>();
                     if (component != null)
                     {
                            component.m_ReferAudioObj = gameObject;
                     }
              }
              m_LastYdeg = -180f;
              m_AimRate = 1f;
              IllSize = 1;
       }

       /// <summary>
       /// Turns the control object about Y to face the player on the XZ plane, easing toward the
       /// target each frame. It snaps to yaw 0 when base aiming is off or enemy HP is zero, and
       /// does nothing while m_AimRate is 0.
       /// </summary>
       public override void Update()
       {
              base.Update();
              if (m_MakeMap == null)
              {
                     return;
              }
              if (m_AimBaseRate == 0f || cBattleParam.instance.enemy.hp == 0)
              {
                     m_LastYdeg = 0f;
                     m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
              }
              else if (m_AimRate > 0f)
              {
                     Vector3 position = this.m_MakeMap.GetPlayer().transform.position;
                     Vector3 vector = this.m_ControlObject.transform.parent.InverseTransformPoint(position);
                     // atan2(-z, x) in degrees minus 90 gives the yaw that points the control
                     // object's local -Z axis at the player. A player at local (0, 0, -10) gives
                     // atan2(10, 0) = 90, so yaw 0; a player at (0, 0, 10) gives -180.
                     float f = Mathf.Atan2(0f - vector.z, vector.x);
                     float num = f * 57.29578f - 90f;
                     // Shifts the target by 360 so the lerp takes the short way round. With last
                     // yaw 170 and target -175, -175 is below 170 - 180 = -10, so the target
                     // becomes 185.
                     if (num > this.m_LastYdeg + 180f)
                     {
                            num -= 360f;
                     }
                     else if (num < this.m_LastYdeg - 180f)
                     {
                            num += 360f;
                     }
                     // Turn factor: 15 × frame time, capped at 1, then scaled by m_AimRate. At 60
                     // fps and full aim rate the boss covers a quarter of the remaining angle each
                     // frame.
                     num = Mathf.Lerp(this.m_LastYdeg, num, Mathf.Clamp01(15f * Time.deltaTime) * this.m_AimRate);
                     // Brings the result back into -180..180 after the 360 shift, for example 182
                     // becomes -178.
                     if (num > 180f)
                     {
                            num -= 360f;
                     }
                     else if (num < -180f)
                     {
                            num += 360f;
                     }
                     this.m_LastYdeg = num;
                     this.m_ControlObject.transform.localRotation = Quaternion.Euler(0f, num, 0f);
              }
       }

       /// <summary>
       /// Stops Update's tracking at once by zeroing m_AimRate, then eases the yaw linearly from
       /// its current value to 0 over time1 seconds; a non-positive time snaps it. m_AimRate stays
       /// 0 afterwards until ActionAimRecover or ActionTypeNAtkB3 raises it.
       /// </summary>
       private IEnumerator ActionAimReset(float time1)
       {
              this.m_AimRate = 0f;
              if (time1 <= 0f)
              {
                     this.m_LastYdeg = 0f;
                     this.m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
              }
              else
              {
                     float timeMax = time1;
                     float ydeg1 = this.m_LastYdeg;
                     while (time1 > 0f)
                     {
                            time1 -= Time.deltaTime;
                            // On the last frame time1 drops below zero, so the rate passes 1;
                            // Mathf.Lerp clamps it, and the yaw ends exactly at 0.
                            float rate = (timeMax - time1) / timeMax;
                            this.m_LastYdeg = Mathf.Lerp(ydeg1, 0f, rate);
                            this.m_ControlObject.transform.localRotation = Quaternion.Euler(0f, this.m_LastYdeg, 0f);
                            yield return 0;
                     }
              }
              yield return 0;
       }

       /// <summary>
       /// Ramps m_AimRate linearly from 0 to 1 over time1 seconds (at 0.3 s it is 0.5 after 0.15
       /// s). A non-positive time leaves m_AimRate unchanged.
       /// </summary>
       private IEnumerator ActionAimRecover(float time1)
       {
              float timeMax = time1;
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     this.m_AimRate = Mathf.Clamp01((timeMax - time1) / timeMax);
                     yield return 0;
              }
              yield return 0;
       }

       /// <summary>
       /// Fires timed events in ActionTypeAtkA when the elapsed time crosses a threshold within
       /// this frame. Since curTime only increases, each event fires at most once per action; a
       /// threshold at or below zero never fires.
       /// </summary>
       private void CheckAtkA(ref float curTime, float deltaTime)
       {
              float num = curTime + deltaTime;
              if (curTime < ATK_A_WIND_WAIT && num >= ATK_A_WIND_WAIT && m_Wind_00Org != null)
              {
                     Transform shadow = this.m_MakeMap.GetBoss().GetShadow().transform;
                     this.m_Wind_Obj = (UnityEngine.Object.Instantiate(m_Wind_00Org, shadow.position, shadow.rotation) as GameObject);
                     this.m_Wind_Obj.transform.parent = shadow;
              }
              if (curTime < ATK_A_TUTORIAL && num >= ATK_A_TUTORIAL)
              {
                     this.m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, this.m_MakeMap.m_IsTutorial);
              }
              curTime = num;
       }

       /// <summary>
       /// Wall-wind attack. The boss moves to 70 ahead, holds there for ATK_A_WAIT1, launches a
       /// wind bullet along the track, holds for ATK_A_WAIT2, and releases. The default 0.4 + 1.3 =
       /// 1.7 s covers both CheckAtkA events, at 0.5 s and 1 s.
       /// </summary>
       protected override IEnumerator ActionTypeAtkA()
       {
              float v001 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
              // A non-positive stage value falls back to 5, and the result is clamped to 0.1..10.
              if (v001 <= 0f)
              {
                     v001 = 5f;
              }
              this.ATK_A_EF_SPEED = Mathf.Clamp(v001, 0.1f, 10f);
              this.m_ActionRunning = true;
              this.m_Action = cBossBehaviour.eAction.ACTION_ATTACK_A;
              yield return StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
              this.SetNotCollision2D(true);
              yield return StartCoroutine(this.ActionMoveZ0(70f, 1f));
              this.m_Anim.SetTrigger(STATE_ATTACK006);
              float curTime = 0f;
              float time1 = this.ATK_A_WAIT1;
              float x1 = this.m_X;
              float z1 = this.m_Z;
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     this.m_X = x1;
                     // Rewriting Z every frame keeps the boss 70 units ahead of the player offset
                     // in world terms while the boss base position moves; m_Z is relative to
                     // GetBossZ.
                     this.m_Z = this.m_MakeMap.GetPlayerOffset() + 70f - this.m_MakeMap.GetBossZ();
                     this.CheckAtkA(ref curTime, Time.deltaTime);
                     this.ResetCollision2D();
                     yield return 0;
              }
              cChaseBullet0251 enemy = new cChaseBullet0251(this.m_MakeMap.gameObject);
              if (enemy != null)
              {
                     enemy.BULLET_SPEED = this.ATK_A_EF_SPEED0 * this.ATK_A_EF_SPEED;
                     // The bullet spawns at x 0 and at the boss's world Z (GetBossZ plus m_Z). If
                     // EntryDirect returns null, it is neither registered nor given a sound.
                     GameObject objX = enemy.EntryDirect(this.m_MakeMap.gameObject.transform, 0f, this.ATK_A_EF_POSY, this.m_MakeMap.GetBossZ() + this.m_Z, 0f);
                     if (objX == null)
                     {
                            enemy = null;
                     }
                     else
                     {
                            this.PlayAudio(SE_WALLWIND, objX);
                            this.m_MakeMap.AddBullets(enemy);
                            enemy.m_Wait = false;
                     }
              }
              time1 = this.ATK_A_WAIT2;
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     this.m_X = x1;
                     this.m_Z = this.m_MakeMap.GetPlayerOffset() + 70f - this.m_MakeMap.GetBossZ();
                     this.CheckAtkA(ref curTime, Time.deltaTime);
                     this.ResetCollision2D();
                     yield return 0;
              }
              this.SetNotCollision2D(false);
              if (this.m_NextAction == this.m_Action)
              {
                     this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
              }
              this.m_ActionRunning = false;
       }

       /// <summary>
       /// Spawns the damaging slash under the control object so it turns with the boss's aim, then
       /// measures the player's closest XZ distance during its lifetime and reports a dodge. For
       /// example, a closest distance of 2.4 counts as a near dodge, 5 as a plain dodge, and a hit
       /// sets it to 0 and reports nothing.
       /// </summary>
       private IEnumerator ActionTypeAtkNA1()
       {
              Transform target = this.m_ControlObject.transform;
              GameObject slashObj = UnityEngine.Object.Instantiate(m_Slash_00Org, target.position, target.rotation) as GameObject;
              slashObj.transform.parent = target;
              cChaseAttackInfo cai = slashObj.AddComponent<cChaseAttackInfo>();
              cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
              // Damage kind and slow-down amount for the slash come from stage parameters; the
              // slow-down is truncated to an integer.
              cai.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
              this.PlayAudio(SE_CLAW, null);
              float time1 = this.ATK_NA_SLASH_LIFE;
              float distanceMin = LARGE_NUM;
              while (time1 > 0f && this.m_NextAction != eAction.ACTION_DEAD)
              {
                     time1 -= Time.deltaTime;
                     if (distanceMin > 0f)
                     {
                            // The player is measured in the space of the control object's parent,
                            // so the distance is taken from the boss pivot and ignores its current
                            // yaw.
                            Vector3 a = this.m_ControlObject.transform.parent.InverseTransformPoint(this.m_MakeMap.GetPlayer().transform.position);
                            Vector2 vector = new Vector2(a.x, a.z);
                            float magnitude = vector.magnitude;
                            if (distanceMin > magnitude)
                            {
                                   distanceMin = magnitude;
                            }
                            // A damage camera or barrier count above zero means the player was hit
                            // or shielded. The distance is forced to 0, which stops further
                            // measuring and suppresses the dodge count.
                            if ((this.m_MakeMap.DamageCameraCount > 0f) || (this.m_MakeMap.BarrierWaitCount > 0f))
                            {
                                   distanceMin = 0f;
                            }
                     }
                     yield return 0;
              }
              if (distanceMin > this.ATK_NA_COOL)
              {
                     this.m_MakeMap.incNiceDodgeCount(false, false);
              }
              else if (distanceMin > 0f)
              {
                     this.m_MakeMap.incNiceDodgeCount(true, false);
              }
              if (slashObj != null)
              {
                     UnityEngine.Object.Destroy(slashObj);
                     slashObj = null;
              }
              yield return 0;
       }

       /// <summary>
       /// Spawns a wind effect under the boss shadow after waitTime; ActionTypeNAtkA uses it to
       /// time the landing wind.
       /// </summary>
       private IEnumerator ActionTypeAtkNA2(float waitTime)
       {
              yield return new WaitForSeconds(waitTime);
              Transform target = this.m_MakeMap.GetBoss().GetShadow().transform;
              this.m_Wind_Obj = (UnityEngine.Object.Instantiate(m_Wind_00Org, target.position, target.rotation) as GameObject);
              this.m_Wind_Obj.transform.parent = target;
       }

       /// <summary>
       /// Fires timed events for ActionTypeNAtkA on the same once-per-crossing rule as CheckAtkA.
       /// The move guide shows at ATK_NA_TUTORIAL2, wind spawns at 0.5 s, and the warning mark
       /// drops at the player at 1 s, which also fixes the swoop target.
       /// </summary>
       private void CheckAtkNA(ref float curTime, float deltaTime)
       {
              float nextTime = curTime + deltaTime;
              if (curTime < ATK_NA_TUTORIAL2 && nextTime >= ATK_NA_TUTORIAL2)
              {
                     this.m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, this.m_MakeMap.m_IsTutorial);
              }
              if (curTime < ATK_NA_WIND_WAIT && nextTime >= ATK_NA_WIND_WAIT && m_Wind_00Org != null)
              {
                     Transform shadow = this.m_MakeMap.GetBoss().GetShadow().transform;
                     this.m_Wind_Obj = (UnityEngine.Object.Instantiate(m_Wind_00Org, shadow.position, shadow.rotation) as GameObject);
                     this.m_Wind_Obj.transform.parent = shadow;
              }
              if (curTime < ATK_NA_MARK_WAIT && nextTime >= ATK_NA_MARK_WAIT)
              {
                     cChaseBullet0252 enemy = new cChaseBullet0252(this.m_MakeMap.gameObject);
                     if (enemy != null)
                     {
                            // Only ATK_NA_WAIT4 is divided by the speed, matching the swoop length
                            // in ActionTypeNAtkA. The mark therefore lives from its spawn to the
                            // swoop's end: with defaults 0.9 + 0.9 + 2 + 0.9 / 1 + 0 - 1 = 3.7 s.
                            enemy.LIFE_TIME1 = this.ATK_NA_WAIT1 + this.ATK_NA_WAIT2 + this.ATK_NA_WAIT3 + this.ATK_NA_WAIT4 / this.ATK_NA_SPEED + this.ATK_NA_LIFE_TIME1 - this.ATK_NA_MARK_WAIT;
                            enemy.LIFE_TIME2 = this.ATK_NA_LIFE_TIME2;
                            enemy.LIFE_TIME3 = this.ATK_NA_LIFE_TIME3;
                            this.m_TargetX = this.m_MakeMap.GetPlayerX();
                            this.m_TargetZ = this.m_MakeMap.GetPlayerZ();
                            // Boss-to-player vector with sideways offset weighted ×2.6 and forward
                            // offset ×0.3, which exaggerates sideways turning. A player 1 right
                            // and 20 ahead gives (2.6, 6): atan2(-6, 2.6) ≈ -66.6, so the yaw is ≈
                            // -156.6.
                            float weightedX = (this.m_TargetX - this.m_X) * 2.6f;
                            float weightedZ = (this.m_TargetZ - this.m_Z - this.m_MakeMap.GetBossZ()) * 0.3f;
                            this.m_LastYdeg = Mathf.Atan2(0f - weightedZ, weightedX) * 57.29578f - 90f;
                            this.m_ControlObject.transform.localRotation = Quaternion.Euler(0f, this.m_LastYdeg, 0f);
                            // The mark is placed at the stored player X and Z, just above the
                            // ground at ATK_NA_MARK_Y.
                            GameObject objX = enemy.EntryDirect(this.m_MakeMap.gameObject.transform, this.m_TargetX, this.ATK_NA_MARK_Y, this.m_TargetZ);
                            if (objX == null)
                            {
                                   enemy = null;
                            }
                            else
                            {
                                   this.PlayAudio(SE_ATK_SIGN, null);
                                   mbChaseLight componentInChildren = objX.GetComponentInChildren<mbChaseLight>();
                                   if (componentInChildren != null)
                                   {
                                          componentInChildren.m_Target = this.m_MakeMap.ChasePlayer.GetPlayer();
                                   }
                                   this.m_MakeMap.AddBullets(enemy);
                            }
                     }
              }
              curTime = nextTime;
       }

       /// <summary>
       /// Dive attack. The boss stands while the mark drops, rises to ATK_NA_POS_Y2, hovers, then
       /// swoops along eased X, Y and Z onto the marked point, slashing near the end, and recovers.
       /// Each phase polls ActionDeadCheck and returns immediately on death, which skips the
       /// closing steps.
       /// </summary>
       protected override IEnumerator ActionTypeNAtkA()
       {
              this.m_ActionRunning = true;
              this.m_Action = cBossBehaviour.eAction.ACTION_NEAR_ATTACK_A;
              yield return StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
              this.SetNotCollision2D(true);
              float v002 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
              float v003 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
              float v004 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
              // If BOSSVAR_002 is not positive, all three values fall back to defaults together,
              // even when BOSSVAR_003 or BOSSVAR_004 are set.
              if (v002 <= 0f)
              {
                     v002 = 2f;
                     v003 = 10f;
                     v004 = 1.5f;
              }
              this.ATK_NA_WAIT3 = Mathf.Clamp(v002, 0.1f, 10f);
              // The speed is the stage value divided by 10 after clamping to 0.1..20, so 0.01..2.
              // The default 10 gives 1, a 0.9 s swoop; 20 gives 2, a 0.45 s swoop.
              this.ATK_NA_SPEED = Mathf.Clamp(v003, 0.1f, 20f) * 0.1f;
              // Guide time equals the end of the swoop plus ATK_NA_TUTORIAL. With defaults: 0.9 +
              // 0.9 + 2 + 0.9 / 1 - 0.5 = 4.2 s.
              this.ATK_NA_TUTORIAL2 = this.ATK_NA_WAIT1 + this.ATK_NA_WAIT2 + this.ATK_NA_WAIT3 + this.ATK_NA_WAIT4 / this.ATK_NA_SPEED + this.ATK_NA_TUTORIAL;
              if (this.ATK_NA_TUTORIAL2 <= 0f)
              {
                     // The floor keeps the threshold above zero, since CheckAtkNA's crossing test
                     // cannot fire at 0 or below.
                     this.ATK_NA_TUTORIAL2 = 0.02f;
              }
              this.ATK_NA_WAIT5 = Mathf.Clamp(v004, 0.1f, 10f);
              float Z0 = this.m_Z;
              this.m_MakeMap.ChaseCamera.SetBossAim(0f);
              this.m_Anim.SetBool(STATE_ATTACK007, true);
              float curTime = 0f;
              float time1 = this.ATK_NA_WAIT1;
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     this.CheckAtkNA(ref curTime, Time.deltaTime);
                     this.ResetCollision2D();
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              // Not awaited: the yaw eases to 0 over ATK_NA_WAIT1 while the rise runs, and aiming
              // stays off until ActionAimRecover at the end.
              StartCoroutine(ActionAimReset(this.ATK_NA_WAIT1));
              this.m_MakeMap.GetBoss().SetCollision2D(false);
              time1 = this.ATK_NA_WAIT2;
              float oldY = this.m_Y;
              // oldZ holds the boss's world Z relative to the player offset. Adding it back each
              // frame keeps that gap fixed while the boss climbs.
              float oldZ = this.m_Z - this.m_MakeMap.GetPlayerOffset() + this.m_MakeMap.GetBossZ();
              float tgtZ = this.m_MakeMap.GetPlayerOffset() + this.ATK_NA_POS_Z2 - this.m_MakeMap.GetBossZ();
              cChaseInterpolate.Function ease = cChaseInterpolate.Ease(this.ATK_NA_EASE1);
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     float rate = Mathf.Clamp01((this.ATK_NA_WAIT2 - time1) / this.ATK_NA_WAIT2);
                     this.CheckAtkNA(ref curTime, Time.deltaTime);
                     // The ease is given the start value and the change (target minus start), so Y
                     // goes from its current height toward ATK_NA_POS_Y2 as the rate runs 0 to 1.
                     this.m_Y = ease(oldY, this.ATK_NA_POS_Y2 - oldY, rate, 1f);
                     this.m_Z = this.m_MakeMap.GetPlayerOffset() + oldZ - this.m_MakeMap.GetBossZ();
                     this.ResetCollision2D();
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              time1 = this.ATK_NA_WAIT3;
              oldZ = this.m_Z;
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     this.CheckAtkNA(ref curTime, Time.deltaTime);
                     this.ResetCollision2D();
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              this.PlayAudio(SE_SWOOP, null);
              float timeMax = this.ATK_NA_WAIT4 / this.ATK_NA_SPEED;
              time1 = timeMax;
              float oldX = this.m_X;
              oldY = this.m_Y;
              oldZ = this.m_Z - this.m_MakeMap.GetPlayerOffset() + this.m_MakeMap.GetBossZ();
              // Swoop goal expressed relative to the player offset, like oldZ, so the eased value
              // converts back to m_Z by adding the offset and subtracting the boss Z.
              tgtZ = this.m_TargetZ - this.m_MakeMap.GetPlayerOffset();
              ease = cChaseInterpolate.Ease(this.ATK_NA_EASE2);
              // Scheduled relative to the swoop start: 0.9 - 0.2 = 0.7 s in with default speed.
              StartCoroutine(this.ActionTypeAtkNA2(timeMax + ATK_NA_WIND_LAND));
              while (time1 > 0f)
              {
                     float t1 = time1;
                     time1 -= Time.deltaTime;
                     // The slash starts once the remaining swoop time crosses ATK_NA_EF_ZAN (0.5 s
                     // before landing). A swoop of 0.5 s or less starts below that mark, so no
                     // slash is spawned.
                     if (t1 > ATK_NA_EF_ZAN && time1 <= ATK_NA_EF_ZAN && m_Slash_00Org != null)
                     {
                            StartCoroutine(this.ActionTypeAtkNA1());
                     }
                     float rate = Mathf.Clamp01((timeMax - time1) / timeMax);
                     this.CheckAtkNA(ref curTime, Time.deltaTime);
                     this.m_X = ease(oldX, this.m_TargetX - oldX, rate, 1f);
                     // A change of -oldY brings the height back to 0 by the end of the swoop.
                     this.m_Y = ease(oldY, -oldY, rate, 1f);
                     this.m_Z = this.m_MakeMap.GetPlayerOffset() + ease(oldZ, tgtZ - oldZ, rate, 1f) - this.m_MakeMap.GetBossZ();
                     this.ResetCollision2D();
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              // Boss collision, turned off during the rise, is restored once the boss has landed.
              this.m_MakeMap.GetBoss().SetCollision2D(true);
              this.m_Anim.SetBool(STATE_ATTACK007, false);
              time1 = this.ATK_NA_WAIT5;
              oldZ = this.m_Z - this.m_MakeMap.GetPlayerOffset() + this.m_MakeMap.GetBossZ();
              ease = cChaseInterpolate.Ease(this.ATK_NA_EASE3);
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     float rate = Mathf.Clamp01((this.ATK_NA_WAIT5 - time1) / this.ATK_NA_WAIT5);
                     this.CheckAtkNA(ref curTime, Time.deltaTime);
                     this.m_Z = this.m_MakeMap.GetPlayerOffset() + oldZ - this.m_MakeMap.GetBossZ();
                     this.ResetCollision2D();
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              // Aiming ramps back over ATK_NA_WAIT7 before the camera aim and the wind effect are
              // released.
              yield return StartCoroutine(this.ActionAimRecover(this.ATK_NA_WAIT7));
              this.m_MakeMap.ChaseCamera.SetBossAim(1f);
              if (this.m_Wind_Obj != null)
              {
                     UnityEngine.Object.Destroy(this.m_Wind_Obj);
                     this.m_Wind_Obj = null;
              }
              if (this.m_NextAction == this.m_Action)
              {
                     this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
              }
              this.SetNotCollision2D(false);
              this.m_ActionRunning = false;
       }

       /// <summary>
       /// Shows the move guide after waitTime, or after a single frame when the wait is zero.
       /// </summary>
       private IEnumerator ActionTypeNAtkB1(float waitTime)
       {
              if (waitTime == 0f)
              {
                     yield return 0;
              }
              else
              {
                     yield return new WaitForSeconds(waitTime);
              }
              this.m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, this.m_MakeMap.m_IsTutorial);
       }

       /// <summary>
       /// Spawns thunder-line prefab idx under the boss at a local position and angle after w1
       /// seconds, keeps it until w2 seconds from the call, then stops its fades, disables its
       /// collision, and destroys it one second later. Only index 0 carries attack info; while it
       /// exists it feeds the shared closest-distance tracker.
       /// </summary>
       private IEnumerator ActionTypeNAtkB2(int idx, Vector3 pos, Vector3 ang, float w1, float w2)
       {
              if (w1 == 0f)
              {
                     yield return 0;
              }
              else
              {
                     yield return new WaitForSeconds(w1);
              }
              GameObject obj = UnityEngine.Object.Instantiate(m_ThunderLine_Org[idx], base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
              obj.transform.parent = base.gameObject.transform;
              obj.transform.localPosition = pos;
              obj.transform.localRotation = Quaternion.Euler(ang);
              if (idx == 0)
              {
                     cChaseAttackInfo cai = obj.AddComponent<cChaseAttackInfo>();
                     cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
                     cai.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
                     float time1 = w2 - w1;
                     while (time1 > 0f)
                     {
                            time1 -= Time.deltaTime;
                            if (this.m_DistanceMin > 0f)
                            {
                                   Vector3 v = obj.transform.InverseTransformPoint(this.m_MakeMap.GetPlayer().transform.position);
                                   // Only the local X offset is used: the distance across the
                                   // line, whatever the player's position along it.
                                   float distance = Mathf.Abs(v.x);
                                   if (this.m_DistanceMin > distance)
                                   {
                                          this.m_DistanceMin = distance;
                                   }
                                   if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f)
                                   {
                                          m_DistanceMin = 0f;
                                   }
                            }
                            yield return 0;
                     }
              }
              else
              {
                     yield return new WaitForSeconds(w2 - w1);
              }
              Eff_EnemyEffFade[] efs = obj.GetComponentsInChildren<Eff_EnemyEffFade>();
              foreach (Eff_EnemyEffFade ef in efs)
              {
                     ef.m_EffStop = true;
              }
              cChaseCollision[] ccs = obj.GetComponentsInChildren<cChaseCollision>();
              foreach (cChaseCollision cc in ccs)
              {
                     cc.enabled = false;
                     Collider c = cc.gameObject.GetComponent<Collider>();
                     if ((bool)c)
                     {
                            c.enabled = false;
                     }
              }
              yield return new WaitForSeconds(1f);
              UnityEngine.Object.Destroy(obj);
       }

       /// <summary>
       /// Sets m_AimRate to val after the delay as a hard switch, not a ramp, so aiming stops or
       /// resumes at full rate.
       /// </summary>
       private IEnumerator ActionTypeNAtkB3(float waitTime, float val)
       {
              if (waitTime == 0f)
              {
                     yield return 0;
              }
              else
              {
                     yield return new WaitForSeconds(waitTime);
              }
              this.m_AimRate = val;
       }

       /// <summary>
       /// Lightning attack. The boss moves to ATK_NB_POS_Z1 and casts, then runs
       /// ATK_NB_ATTACK_COUNT rounds. Each round fans three warning lines and three striking lines,
       /// plays the sign and lightning sounds, and scores the dodge; the attack ends with a fixed
       /// cooldown.
       /// </summary>
       protected override IEnumerator ActionTypeNAtkB()
       {
              this.m_ActionRunning = true;
              this.m_Action = cBossBehaviour.eAction.ACTION_NEAR_ATTACK_B;
              yield return StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
              this.SetNotCollision2D(true);
              float v005 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
              float v006 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
              float v007 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
              float v008 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
              float v009 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
              // If BOSSVAR_005 is not positive, all five values fall back to defaults together.
              if (v005 <= 0f)
              {
                     v005 = 2f;
                     v006 = 45f;
                     v007 = 2f;
                     v008 = 2f;
                     v009 = 3f;
              }
              this.ATK_NB_NOTICE_TIME = Mathf.Clamp(v005, 0.1f, 10f);
              this.ATK_NB_ANGLE_RANGE = Mathf.Clamp(v006, 0.1f, 90f);
              this.ATK_NB_EF_TIME = Mathf.Clamp(v007, 0.1f, 10f);
              // The count is clamped to 1..5 and truncated, so 2.7 gives 2 rounds.
              this.ATK_NB_ATTACK_COUNT = (int)Mathf.Clamp(v008, 1f, 5f);
              this.ATK_NB_AFTER_TIME = Mathf.Clamp(v009, 0.01f, 10f);
              float Z0 = this.m_Z;
              yield return StartCoroutine(this.ActionMoveZ0(this.ATK_NB_POS_Z1, 1f));
              // The casting effect is parented to the boss, not the control object, so aiming does
              // not turn it.
              GameObject obj = UnityEngine.Object.Instantiate(m_Aria_Demo_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
              obj.transform.parent = base.gameObject.transform;
              this.PlayAudio(SE_MAGIC_CAST, null);
              float curTime = 0f;
              float time1 = 0f;
              int i = 0;
              while (i < this.ATK_NB_ATTACK_COUNT)
              {
                     this.m_DistanceMin = LARGE_NUM;
                     // Only the first round adds ATK_NB_WAIT1 to the sign phase, and the tutorial
                     // guide is tied to that first round.
                     time1 = this.ATK_NB_NOTICE_TIME + ((i == 0) ? this.ATK_NB_WAIT1 : 0f);
                     this.PlayAudio(SE_SIGN_LOOP, null);
                     this.m_Anim.SetTrigger(STATE_ATTACK003);
                     if (i == 0)
                     {
                            StartCoroutine(this.ActionTypeNAtkB1(time1 + this.ATK_NB_TUTORIAL));
                     }
                     StartCoroutine(this.ActionTypeNAtkB3(this.ATK_NB_AIMOFF_TIME, 0f));
                     int j = 0;
                     while (j < 3)
                     {
                            // j = 0, 1, 2 gives xx = -1, 0, 1. With the defaults the lines sit at
                            // local x 0.5, 0 and -0.5 and turn to 135, 180 and 225 degrees,
                            // forming a fan.
                            float xx = j - 1;
                            Vector3 pos = new Vector3((0f - this.ATK_NB_EF_XWID) * xx, this.ATK_NB_EF_POSY, 0f);
                            Vector3 ang = new Vector3(0f, 180f + this.ATK_NB_ANGLE_RANGE * xx, 0f);
                            // With zero offsets, indices 1 and 3 are the warning lines, shown from
                            // the round start to ATK_NB_NOTICE_TIME. Indices 0 and 2 strike from
                            // then until NOTICE_TIME plus EF_TIME: 0–2 s and 2–4 s with defaults.
                            StartCoroutine(this.ActionTypeNAtkB2(1, pos, ang, this.ATK_NB_EF_WAITS[1], this.ATK_NB_NOTICE_TIME + this.ATK_NB_EF_WAITE[1]));
                            StartCoroutine(this.ActionTypeNAtkB2(3, pos, ang, this.ATK_NB_EF_WAITS[3], this.ATK_NB_NOTICE_TIME + this.ATK_NB_EF_WAITE[3]));
                            StartCoroutine(this.ActionTypeNAtkB2(0, pos, ang, this.ATK_NB_NOTICE_TIME + this.ATK_NB_EF_WAITS[0], this.ATK_NB_NOTICE_TIME + this.ATK_NB_EF_TIME + this.ATK_NB_EF_WAITE[0]));
                            StartCoroutine(this.ActionTypeNAtkB2(2, pos, ang, this.ATK_NB_NOTICE_TIME + this.ATK_NB_EF_WAITS[2], this.ATK_NB_NOTICE_TIME + this.ATK_NB_EF_TIME + this.ATK_NB_EF_WAITE[2]));
                            j++;
                     }
                     while (time1 > 0f)
                     {
                            time1 -= Time.deltaTime;
                            this.ResetCollision2D();
                            yield return StartCoroutine(this.ActionDeadCheck());
                            if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                            {
                                   yield break;
                            }
                     }
                     this.StopAudio(SE_SIGN_LOOP);
                     this.PlayAudio(SE_LIGHTNING_LOOP, null);
                     this.m_Anim.SetTrigger(STATE_ATTACK003);
                     time1 = this.ATK_NB_EF_TIME;
                     while (time1 > 0f)
                     {
                            time1 -= Time.deltaTime;
                            this.ResetCollision2D();
                            yield return StartCoroutine(this.ActionDeadCheck());
                            if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                            {
                                   yield break;
                            }
                     }
                     this.StopAudio(SE_LIGHTNING_LOOP);
                     this.m_Anim.SetTrigger(STATE_ATTACK003);
                     StartCoroutine(this.ActionTypeNAtkB3(this.ATK_NB_AIMON_TIME, 1f));
                     time1 = this.ATK_NB_WAIT2;
                     while (time1 > 0f)
                     {
                            time1 -= Time.deltaTime;
                            this.ResetCollision2D();
                            yield return StartCoroutine(this.ActionDeadCheck());
                            if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                            {
                                   yield break;
                            }
                     }
                     // Scored after the lightning and ATK_NB_WAIT2 phases, by which time the
                     // index-0 lines have stopped measuring as long as ATK_NB_EF_WAITE[0] is under
                     // ATK_NB_WAIT2. The rules match the slash: above ATK_NB_COOL is a plain
                     // dodge, positive at or below it a near dodge, and 0 scores nothing.
                     if (this.m_DistanceMin > this.ATK_NB_COOL)
                     {
                            this.m_MakeMap.incNiceDodgeCount(false, false);
                     }
                     else if (this.m_DistanceMin > 0f)
                     {
                            this.m_MakeMap.incNiceDodgeCount(true, false);
                     }
                     i++;
              }
              time1 = this.ATK_NB_AFTER_TIME;
              while (time1 > 0f)
              {
                     time1 -= Time.deltaTime;
                     this.ResetCollision2D();
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              if (this.m_NextAction == this.m_Action)
              {
                     this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
              }
              this.SetNotCollision2D(false);
              this.m_ActionRunning = false;
       }

       /// <summary>
       /// Fires timed events for ActionTypeNAtkC on the once-per-crossing rule. During the rush
       /// phase the caller feeds scaled time, so thresholds there pass faster than real time. With
       /// defaults the clock reaches 1.5 after the approach; the slide guide at 2 then fires about
       /// 0.5 / 7 ≈ 0.07 real seconds into the rush.
       /// </summary>
       private void CheckAtkNC(ref float curTime, float deltaTime)
       {
              float num = curTime + deltaTime;
              // Fires only when the clock started below zero, which ActionTypeNAtkC does for a
              // negative ATK_NC_EF_TIME.
              if (curTime < 0f && num >= 0f)
              {
                     this.m_Anim.SetBool(STATE_ATTACK005, true);
              }
              if (curTime < this.ATK_NC_EF_TIME && num >= this.ATK_NC_EF_TIME && m_NearRushAttack_00Org != null)
              {
                     Transform shadow = this.m_MakeMap.GetBoss().GetShadow().transform;
                     this.rushEffect = UnityEngine.Object.Instantiate(m_NearRushAttack_00Org, shadow.position, shadow.rotation) as GameObject;
                     this.rushEffect.transform.parent = shadow;
                     this.rushEffect.transform.localScale = Vector3.one * this.ATK_NC_EF_SCALE;
                     cChaseAttackInfo cai = this.rushEffect.AddComponent<cChaseAttackInfo>();
                     cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;
                     cai.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC);
              }
              if (curTime < this.ATK_NC_TUTORIAL && num >= this.ATK_NC_TUTORIAL)
              {
                     this.m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, this.m_MakeMap.m_IsTutorial);
              }
              if (curTime < ATK_NC_WIND_WAIT1 && num >= ATK_NC_WIND_WAIT1 && m_Wind_00Org != null)
              {
                     Transform shadow = this.m_MakeMap.GetBoss().GetShadow().transform;
                     this.m_Wind_Obj = (UnityEngine.Object.Instantiate(m_Wind_00Org, shadow.position, shadow.rotation) as GameObject);
                     this.m_Wind_Obj.transform.parent = shadow;
              }
              curTime = num;
       }

       /// <summary>
       /// Waits one frame, removes the rush effect, then spawns a trailing wind after
       /// ATK_NC_WIND_WAIT2. ActionTypeNAtkC starts it both on normal completion and when death
       /// ends the first three phases, so the rush effect is removed either way.
       /// </summary>
       private IEnumerator ActionTypeNAtkCEnd()
       {
              yield return 0;
              if (this.rushEffect != null)
              {
                     UnityEngine.Object.Destroy(this.rushEffect);
                     this.rushEffect = null;
              }
              yield return new WaitForSeconds(this.ATK_NC_WIND_WAIT2);
              if (m_Wind_00Org != null)
              {
                     Transform target = this.m_MakeMap.GetBoss().GetShadow().transform;
                     this.m_Wind_Obj = (UnityEngine.Object.Instantiate(m_Wind_00Org, target.position, target.rotation) as GameObject);
                     this.m_Wind_Obj.transform.parent = target;
              }
       }

       /// <summary>
       /// Rush attack. The boss centres and pulls ahead of the player, rushes past to behind, holds
       /// there, then returns to ahead while aiming recovers. Target Z values follow GetPlayerZ
       /// every frame, so each phase chases the player's current position.
       /// </summary>
       protected override IEnumerator ActionTypeNAtkC()
       {
              float val10 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
              // Non-positive stage values fall back to 7 (rush speed) and 2 (final hold time)
              // before clamping.
              if (val10 <= 0f)
              {
                     val10 = 7f;
              }
              this.ATK_NC_RUSH_SPEED = Mathf.Clamp(val10, 0.1f, 20f);
              float val11 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
              if (val11 <= 0f)
              {
                     val11 = 2f;
              }
              this.ATK_NC_WAIT4 = Mathf.Clamp(val11, 0.1f, 10f);
              this.m_ActionRunning = true;
              this.m_Action = cBossBehaviour.eAction.ACTION_NEAR_ATTACK_C;
              yield return StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
              this.SetNotCollision2D(true);
              this.m_MakeMap.ChaseCamera.SetBossAim(0f);
              // Awaited here: the yaw returns to 0 and the approach to ATK_NC_POS_Z1 both finish
              // before the rush begins. m_AimRate is zeroed again just below.
              yield return StartCoroutine(this.ActionAimReset(this.ATK_NC_WAIT0));
              yield return StartCoroutine(this.ActionMoveZ(this.ATK_NC_POS_Z1, this.ATK_NC_POS_SPD1));
              this.m_MakeMap.GetBoss().SetCollision2D(false);
              this.m_AimRate = 0f;
              cChaseInterpolate.Function eoq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseOutQuad);
              cChaseInterpolate.Function eiq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);
              // With a positive effect time the rush animation starts now; a negative one leaves
              // it to CheckAtkNC when its clock crosses zero.
              if (this.ATK_NC_EF_TIME > 0f)
              {
                     this.m_Anim.SetBool(STATE_ATTACK005, true);
              }
              float x1 = this.m_X;
              float z1 = this.m_Z;
              float z2 = this.m_Z;
              float time1 = this.ATK_NC_WAIT1;
              // The extra 0.01 places the start strictly below ATK_NC_EF_TIME, so the effect
              // threshold is crossed on the first frame.
              float curTime = (this.ATK_NC_EF_TIME < 0f) ? (this.ATK_NC_EF_TIME - 0.01f) : 0f;
              while (time1 > 0f)
              {
                     float dt = Time.deltaTime;
                     time1 -= dt;
                     float rate = Mathf.Clamp01((this.ATK_NC_WAIT1 - time1) / this.ATK_NC_WAIT1);
                     // X eases from its current value to 0, centring the boss on the track.
                     this.m_X = eoq(x1, 0f - x1, rate, 1f);
                     // Pull-ahead target: 90 in front of the player with defaults. It is
                     // recomputed each frame as the player moves.
                     z2 = this.m_MakeMap.GetPlayerZ() + this.ATK_NC_POS_Z2 - this.m_MakeMap.GetBossZ();
                     this.m_Z = eoq(z1, z2 - z1, rate, 1f);
                     this.ResetCollision2D();
                     this.CheckAtkNC(ref curTime, dt);
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            StartCoroutine(this.ActionTypeNAtkCEnd());
                            yield break;
                     }
              }
              x1 = this.m_X;
              z1 = this.m_Z;
              time1 = this.ATK_NC_WAIT2;
              while (time1 > 0f)
              {
                     float dt = Time.deltaTime * this.ATK_NC_RUSH_SPEED;
                     time1 -= dt;
                     float rate = Mathf.Clamp01((this.ATK_NC_WAIT2 - time1) / this.ATK_NC_WAIT2);
                     this.m_X = x1;
                     z2 = this.m_MakeMap.GetPlayerZ() + this.ATK_NC_POS_Z3 - this.m_MakeMap.GetBossZ();
                     // The ease-in rush ends at 50 behind the player with defaults.
                     this.m_Z = eiq(z1, z2 - z1, rate, 1f);
                     this.ResetCollision2D();
                     this.CheckAtkNC(ref curTime, dt);
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            StartCoroutine(this.ActionTypeNAtkCEnd());
                            yield break;
                     }
              }
              time1 = this.ATK_NC_WAIT3;
              while (time1 > 0f)
              {
                     float dt = Time.deltaTime;
                     time1 -= dt;
                     this.m_X = x1;
                     this.m_Z = this.m_MakeMap.GetPlayerZ() + this.ATK_NC_POS_Z3 - this.m_MakeMap.GetBossZ();
                     this.ResetCollision2D();
                     this.CheckAtkNC(ref curTime, dt);
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            StartCoroutine(this.ActionTypeNAtkCEnd());
                            yield break;
                     }
              }
              // Not awaited: the effect cleanup runs alongside the aim recovery.
              StartCoroutine(this.ActionTypeNAtkCEnd());
              yield return StartCoroutine(this.ActionAimRecover(this.ATK_NC_WAIT5));
              this.m_Anim.SetBool(STATE_ATTACK005, false);
              x1 = this.m_X;
              z1 = this.m_Z;
              time1 = this.ATK_NC_WAIT4;
              while (time1 > 0f)
              {
                     float dt = Time.deltaTime;
                     time1 -= dt;
                     this.m_X = x1;
                     // Final hold keeps the boss ATK_NC_POS_Z4 ahead of the player. CheckAtkNC
                     // keeps running here, so thresholds not yet reached can still fire.
                     this.m_Z = this.m_MakeMap.GetPlayerZ() + ATK_NC_POS_Z4 - this.m_MakeMap.GetBossZ();
                     this.ResetCollision2D();
                     this.CheckAtkNC(ref curTime, dt);
                     yield return StartCoroutine(this.ActionDeadCheck());
                     if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
                     {
                            yield break;
                     }
              }
              if (this.m_Wind_Obj != null)
              {
                     UnityEngine.Object.Destroy(this.m_Wind_Obj);
                     this.m_Wind_Obj = null;
              }
              if (this.m_NextAction == this.m_Action)
              {
                     this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
              }
              this.m_MakeMap.ChaseCamera.SetBossAim(1f);
              this.m_MakeMap.GetBoss().SetCollision2D(true);
              this.SetNotCollision2D(false);
              this.m_ActionRunning = false;
       }

       /// <summary>
       /// Death sequence. It holds the boss at the Z stored at the killing blow, plays fade-in
       /// effects in reverse under the control object, and keeps the boss there for 10 seconds
       /// before releasing the action.
       /// </summary>
       protected override IEnumerator ActionTypeDead()
       {
              this.m_ActionRunning = true;
              this.m_Action = cBossBehaviour.eAction.ACTION_DEAD;
              this.MoveZ(this.m_LastZ, 0.5f);
              yield return 0;
              if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
              {
                     // The fade effect is parented to the control object, so it follows the boss's
                     // last facing.
                     GameObject fadeIn = UnityEngine.Object.Instantiate(cBossBehaviour.m_FadeInM_00Org, 
                     this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject;
                     fadeIn.transform.parent = this.m_ControlObject.transform;
              }
              Eff_EnemyFade2[] efs = this.m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
              foreach (Eff_EnemyFade2 ef in efs)
              {
                     // The fade components on the control object are reversed and started.
                     ef.reverse = true;
                     ef.m_DoStart = true;
              }
              float time1 = 10f;
              while (time1 > 0f)
              {
                     time1 -= UnityEngine.Time.deltaTime;
                     // MoveZ is repeated every frame to keep the boss pinned at m_LastZ while the
                     // fade plays.
                     this.MoveZ(this.m_LastZ, 0.5f);
                     yield return 0;
              }
              if (this.m_NextAction == this.m_Action)
              {
                     this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
              }
              this.m_ActionRunning = false;
       }
}
