/*
 * Spawns and runs one chase-mode boss. The boss prefab and a foot-spark effect prefab are cached
 * in static fields by preload. EntryEnemy clones the boss, wires its named child objects, physics
 * and collision, and puts a spark clone under the shadow node. UpdateEnemy then runs every frame.
 * It turns the spark emitters on or off to match whether the Animator is in the run state, copies
 * position values from the shared boss behaviour, and makes the boss jump when a fence hit shows
 * it is caught on a step. A countdown limits how often that jump can fire.
 */
using System.Collections;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    /**
	 * 大ボスコントローラー0012
	 */
    public class cChaseBoss012 : cChaseEnemy
    {
        /** ボス質量 */
        private const float BOSS_MASS = 10.0f;

        /** 死亡時カメラの距離オフセット値 */
        private const float DISTANCE_OFFSET = 17.0f;

        /** 段差に引っかかったと判定するジャンプ間隔 */
        private const float JUMP_WAIT_TIME = 0.5f;

        /// <summary>
        /// Boss prefab shared by every instance. It stays null until preload runs and is cleared
        /// again by unload, and EntryEnemy will not spawn while it is null.
        /// </summary>
        private static GameObject m_Enemy01Org = null;

        /** エフェクトイメージ */
        private static GameObject m_Eff_FootSpark_00Org = null;

        /** ボス共通 */
        private cBossBehaviour m_Behaviour;

        /** パラメータ */
        private cBoss012Behaviour m_Beh;

        /// <summary>
        /// Spark clone parented under the "shadow" child. If several children carry that name, this
        /// holds the last clone made.
        /// </summary>
        private GameObject m_FootSparkObj;
        /// <summary>
        /// Animator found under m_ObjControl. Its layer-0 state decides whether the sparks play.
        /// </summary>
        private Animator m_FootSparkAnim;
        /// <summary>
        /// Last state sent to the spark emitters. Because it starts at true, the first frame
        /// outside the run state switches them off, and a first frame inside it changes nothing.
        /// </summary>
        private bool m_FootSparkActive = true;

        /// <summary>
        /// Seconds left before another step jump may fire. Only an exact zero allows a jump.
        /// </summary>
        private float m_JumpCountWait1;

        /**
		 * コンストラクタ
		 */
        public cChaseBoss012(GameObject obj)
            : base(obj)
        {
            preload();
            m_JumpCountWait1 = 0.0f;
            BossDistanceOffset = DISTANCE_OFFSET;
        }

        /// <summary>
        /// Shared by all instances, so the loads in preload run once until unload resets it.
        /// </summary>
        private static bool m_Loaded = false;

        /**
		 * プリロード
		 */
        public static void preload()
        {
            // The constructor calls this for every new instance, so the flag turns repeat calls
            // into no-ops.
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss012.prefab") as GameObject;
                m_Eff_FootSpark_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/Eff_Boss012_FootSpark_Instance_00.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }

        /**
		 * アンロード
		 */
        public static void unload()
        {
            // Clearing the references and the flag makes the next preload load both assets again.
            m_Enemy01Org = null;
            m_Eff_FootSpark_00Org = null;
            m_Loaded = false;
        }

        /**
		 * デストラクタ
		 */
        ~cChaseBoss012()
        {
        }


        /**
		 * 出現処理
		 */
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            // チェイスマップ情報取得失敗
            if (m_MakeMap == null)
            {
                return null;
            }
            // Defense is read before the prefab check, so it is set even when the spawn then
            // returns null.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
            if (m_Enemy01Org == null)
            {
                return null;
            }

            // Cleared first so that any kind other than BOSS012 returns null instead of an earlier
            // object.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS012:	// ボス
                    m_Kind = kind;
                    m_Type = eAIType.AI_NONE;
                    // The clone takes the prefab's own position and rotation. Assigning the parent
                    // next keeps that world pose.
                    m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<cBoss012Behaviour>();
                    m_Object.transform.parent = parent;
                    GetObjControl();

                    // Every descendant is checked by name. Where a name repeats, the last match
                    // wins for m_Signal and m_Emitter.
                    Transform[] top_trans = m_Object.GetComponentsInChildren<Transform>();
                    foreach (Transform col in top_trans)
                    {
                        if (col.gameObject.name == "signal")
                        {
                            m_Signal = col.gameObject;
                        }
                        if (col.gameObject.name == "shadow")
                        {
                            SetupShadow(col.gameObject);

                            // The spark effect is optional: without its prefab the boss spawns
                            // with no sparks.
                            if (m_Eff_FootSpark_00Org != null)
                            {
                                m_FootSparkObj = GameObject.Instantiate(m_Eff_FootSpark_00Org, m_Eff_FootSpark_00Org.transform.position, m_Eff_FootSpark_00Org.transform.rotation) as GameObject;
                                m_FootSparkObj.transform.parent = col.gameObject.transform;
                            }
                        }
                        if (col.gameObject.name == "Emitter")
                        {
                            m_Emitter = col.gameObject;
                        }
                    }

                    // Every child body gets interpolation and continuous collision before the map
                    // applies its own layer setup.
                    Rigidbody[] rigid = m_Object.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rig in rigid)
                    {
                        rig.interpolation = RigidbodyInterpolation.Interpolate;
                        rig.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                    m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                    m_MakeMap.SetModelLayer(m_Object, 16);

                    // m_ObjControl is cleared and fetched again on the finished hierarchy. The
                    // Animator lookup below reads m_ObjControl, so that lookup must come after
                    // this.
                    m_ObjControl = null;
                    GetObjControl();

                    m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                    // Seeds the shared behaviour's m_X with 2. UpdateEnemy copies that value into
                    // the enemy's own m_X each frame.
                    m_Behaviour.m_X = 2.0f;
                    m_FootSparkAnim = m_ObjControl.GetComponentInChildren<Animator>();

                    // m_Emitter is the "Emitter" child found by the scan above.
                    SetupBossCollision(m_Emitter, 1.0f, 0.0f, Vector3.zero);

                    m_Rigidbody2D.mass = BOSS_MASS;

                    // Wall-attack radius and limit come from the parameter component fetched right
                    // after cloning.
                    m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                    m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

                    break;
                default:
                    break;
            }
            return m_Object;
        }

        private void UpdateA(float px, float pz)
        {
        }

        /**
		 * 進行処理
		 */
        public override void UpdateEnemy(float px, float pz)
        {
            // チェイスマップ情報取得失敗
            if (m_MakeMap == null)
            {
                return;
            }

            // The base update, lock-on and spark handling all run before the wall-attack return
            // below, so they keep running during a wall attack.
            base.UpdateEnemy(px, pz);
           
            UpdateLockOn();

            UpdateLockOnBoss(18.0f);

            if (m_FootSparkAnim != null)
            {
                AnimatorStateInfo nowAnimState = m_FootSparkAnim.GetCurrentAnimatorStateInfo(0);

                // Compares the current layer-0 state with the run-state name held by the parameter
                // component.
                if (nowAnimState.IsName(m_Beh.STATE_RUN))
                {
                    // Emitters are changed only when the run state flips, so each start and each
                    // end of running costs one child search.
                    if (!m_FootSparkActive)
                    {
                        Eff_BOXAreaRandomInstance_Repeat01[] ars = m_FootSparkObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>();
                        foreach (Eff_BOXAreaRandomInstance_Repeat01 ar in ars)
                        {
                            ar.Active = true;
                        }
                        m_FootSparkActive = true;
                    }
                }
                else
                {
                    if (m_FootSparkActive)
                    {
                        Eff_BOXAreaRandomInstance_Repeat01[] ars = m_FootSparkObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>();
                        foreach (Eff_BOXAreaRandomInstance_Repeat01 ar in ars)
                        {
                            ar.Active = false;
                        }
                        m_FootSparkActive = false;
                    }
                }
            }

            // 壁攻撃中は何もしない
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                // Returning here also skips the countdown at the end, so the jump wait stays
                // frozen while a wall attack lasts.
                return;
            }

            // The enemy's position values follow the shared boss behaviour, which EntryEnemy
            // seeded with m_X = 2.
            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;

            // フェンス判定		
            ArrayList objs = m_MakeMap.GetBossFenceHit();
            // A jump needs three things: a hit object named "bikecollisionU", its cChaseCollision
            // touching an object named "GoodWall", and a wait of exactly zero. Setting the wait to
            // 0.5 then blocks the rest of the list and later frames.
            if (objs.Count > 0)
            {
                for (int i = 0; i < objs.Count; i++)
                {
                    GameObject obj = objs[i] as GameObject;
                    cChaseCollision coll = obj.GetComponentInChildren<cChaseCollision>();

                    // 段差に引っかかったらジャンプ
                    if (coll != null && coll.m_OtherObject.name == "GoodWall")
                    {
                        if (m_JumpCountWait1 == 0.0f && obj.name == "bikecollisionU")
                        {
                            m_JumpCountWait1 = JUMP_WAIT_TIME;
                            m_Behaviour.SetAction(cBossBehaviour.eAction.ACTION_JUMP);
                        }
                    }
                }
            }

            // The countdown starts in the same frame the jump was set, then clamps at zero so the
            // exact-zero test can pass again. For example, at 60 frames per second (about 0.0167 s
            // each), 0.5 s lasts roughly 30 frames.
            m_JumpCountWait1 -= Time.deltaTime;
            if (m_JumpCountWait1 < 0.0f)
            {
                m_JumpCountWait1 = 0.0f;
            }
        }
    }
}
