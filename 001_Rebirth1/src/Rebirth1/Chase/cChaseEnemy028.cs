/*
 * Runs one placed type-028 enemy in the chase stage. The static preload fetches its prefab, its
 * destruction effect, and the behaviour and bullet classes once. EntryEnemy clones the prefab,
 * copies placement values from the target array into the mbChaseEnemy028 component, and sets up
 * colliders and layers; UpdateEnemy then runs every frame. Position passes between three places:
 * the collider holds lane-scaled coordinates, UpdateA divides them back, and UpdateEnemy finally
 * takes m_X, m_Y and m_Z from the behaviour. Death comes from ExecDamage on a weapon hit or from
 * CheckDead on a fence or gimmick, and both go through SetDead; losing the floor leads through a
 * fall sub-state to destruction.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
    public class cChaseEnemy028 : cChaseEnemy
    {
        public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_001/";

        /// <summary>
        /// Sub-state read by the switch in UpdateA. EntryEnemy sets EAI_01_RUN, losing the floor
        /// sets EAI_FALL, a deep enough fall sets EAI_KILL, and EAI_KILL destroys the model and
        /// parks at EAI_NONE. No method in this class assigns EAI_DEAD.
        /// </summary>
        public enum eEAI
        {
            EAI_NONE,       //----- 初期化
            EAI_FALL,       //----- 落下(コース外に落下)
            EAI_DEAD,       //----- 死亡
            EAI_KILL,       //----- 死亡後の処理
            EAI_01_RUN,     //----- 走る(通常の状態)
        }
        public eEAI m_Eai;

        /// <summary>
        /// Behaviour component found in the cloned prefab; it holds the attack tuning, sounds,
        /// effect fading and the position that UpdateEnemy copies back. It is null until EntryEnemy
        /// runs, so the properties below, ExecDamage and the update methods need a finished entry.
        /// </summary>
        private mbChaseEnemy028 m_Beh;

        /// <summary>
        /// Templates shared by all instances of this class; preload assigns the enemy and
        /// destruction-effect templates, and unload nulls all three fields.
        /// </summary>
        private static GameObject m_EnemyOrg;       //----- 敵のプレハブソース
        private static GameObject m_HitEffect01Org; //-----　被弾エフェクト
        private static GameObject m_HitEffect02Org; //-----　破壊エフェクト


        private Animator m_Anim;

        private Quaternion m_Quat1;
        private Quaternion m_Quat2;
        private float m_interTimeMax;
        private float m_interTime;
        /// <summary>
        /// Fall speed per unit of GetDeltaTime, set to 0.25 when the floor vanishes; with a delta
        /// of 0.5 the EAI_FALL step lowers m_Y by 0.125.
        /// </summary>
        private float m_Drop;

        //=============================================================
        //----- STATEの名称を取得
        //=============================================================
        private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }     //----- 死亡
        private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }   //----- ダメージ

        /// <summary>
        /// These values are read through m_Beh on every access, so the behaviour's current tuning
        /// always applies and nothing is cached here.
        /// </summary>
        private float LOCKON_POS_Z { get { return m_Beh.LOCKON_POS_Z; } } //----- ロックオン
        private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } } //----- 死亡時の移動速度
        private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } } //----- Ｚ位置の下限値

        private void SetDead(eCauseOfDeath deadType)
        {
            // Collision is switched off and removed before anything else, then the cause is
            // recorded for code that reads m_CauseOfDeath.
            SetCollision2D(false);
            RemoveCollision();

            m_CauseOfDeath = deadType;
            // m_Running is cleared only when an object control exists; without one the audio stop
            // is skipped and the flag stays set.
            if (m_Running)
            {
                if (m_ObjControl != null)
                {
                    if (m_ObjControl.audio != null)
                    {
                        m_ObjControl.audio.Stop();
                    }
                    m_Running = false;
                }
            }
            m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

            m_State = eAIState.AI_STATE_DEAD;
            //----- フェードアウト
            m_Alpha = 1.0f;

            // avt is zeroed here as well as in both callers, so ExecDamage and the movement test
            // in UpdateEnemy see zero after any death.
            avt = 0;
            //----- 破壊用エフェクト表示
            GameObject obj = null;
            // Weapon deaths get no destruction effect; fence and any other cause spawn one at the
            // model's position and rotation, left without a parent.
            if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
            {
                obj = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
            }

            //----- エフェクト表示終了
            m_Beh.FadeOutEffect();

            // Fence deaths emit no particles. Other causes take the count from the stage
            // parameter, truncated to int, and the points from the battle parameter for this enemy
            // kind.
            if (deadType != eCauseOfDeath.HIT_TO_FENCE)
            {
                //----- パーティクル
                //----- ﾊﾟｰﾃｨﾙの出現数
                int cnt = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_028_PARTICLE);

                var addPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z011001);

                EmitLifeStream(m_Object, 0, cnt, addPoint);
            }

            ExecDead();
        }

        /// <summary>
        /// 攻撃力、攻撃倍率の設定
        /// </summary>
        /// <param name="kind">ステージパラメータの種類</param>
        /// <param name="decval">ステージパラメータの設定値</param>
        private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
        {
            // Reuses a cChaseAttackInfo already on the model or adds one, so repeated calls
            // overwrite the same component instead of stacking new ones.
            cChaseAttackInfo info = m_Object.GetComponent<cChaseAttackInfo>();
            if (info == null)
            {
                info = m_Object.AddComponent<cChaseAttackInfo>();
            }
            info.m_Kind = kind;
            info.m_SpeedDeceleration = decval;
        }

        public cChaseEnemy028(GameObject obj) : base(obj)
        {
            // The first construction loads the shared templates; later instances skip the work
            // because m_Loaded is already set.
            preload();
            m_Anim = null;
            m_EnemyId = 28;
            IllSize = 1; // AI状態設定用番号
        }
        /// <summary>
        /// Guards preload so the templates and dependent classes load once until unload clears the
        /// flag.
        /// </summary>
        private static bool m_Loaded = false;
        //=============================================================
        //----- ﾌﾟﾘﾛｰﾄﾞ
        //=============================================================
        public static void preload()
        {
            if (!m_Loaded)
            {
                var path = "Assets/ABResources/Chase/";
                m_EnemyOrg = cResources.Load(path + "Enemy/enemy028" + ".prefab") as GameObject;
                m_HitEffect02Org = cResources.Load(path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;

                mbChaseEnemy028.preload();
                cChaseBulletE0281.preload();
                cChaseBulletE0282.preload();
                cChaseBulletE0283.preload();

                m_Loaded = true;
            }
        }
        //=============================================================
        //----- 開放
        //=============================================================
        public static void unload()
        {
            m_EnemyOrg = null;
            m_HitEffect01Org = null;
            m_HitEffect02Org = null;
            mbChaseEnemy028.unload();
            cChaseBulletE0281.unload();
            cChaseBulletE0282.unload();
            cChaseBulletE0283.unload();
            // Clearing the flag lets the next preload, or the next constructor, load everything
            // again.
            m_Loaded = false;
        }
        ~cChaseEnemy028()
        {
            // IL2CPPでデストラクタをやると強制終了してしまうことがある…
        }
        /// <summary>
        /// エネミー配置設定と、モデルのインスタンス作成
        /// 1mにつき0.1の値でやりとりする
        /// </summary>
        /// <param name="parent">配置用の親</param>
        /// <param name="kind">アイテムの種類</param>
        /// <param name="posX">Ｘ位置</param>
        /// <param name="group">グループ化するかどうか</param>
        /// <returns></returns>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
        {
            //----- ここでＺ位置情報を確認
            if (m_MakeMap == null)
            {
                // Entry returns null before cloning anything when no map is attached or the floor
                // check at 10 fails, so the caller gets no object.
                return null;
            }
            if (!m_MakeMap.ExistFloor(10f))
            {
                //----- ＺがFLOORの外の場合は何もせず終了
                return null;
            }

            //----- 防御力はACの共通なので代入
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_028_DEFENSE);
            m_IsGroup = group;

            // Provisional values. Each placed variant overwrites both, while a kind with no case
            // keeps posX - 2 and 0, stays unparented and leaves m_State as it was.
            m_X = posX - 2f;	//配置設定からレーンを取得して反映
            m_Z = 0f;	//配置設定から速度を取得して反映

            m_Object = null;
            m_Kind = kind;

            m_Type = eAIType.AI_NONE;
            // The clone takes the prefab's own position and rotation; the actual placement is
            // applied later through the collider position.
            m_Object = UnityEngine.Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
            m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy028>();
            // Back-links let the behaviour reach this enemy and the map.
            m_Beh.m_Enemy = this;
            m_Beh.m_MakeMap = m_MakeMap;
            //ダメージの速さを1秒.5秒.0.1秒で配置設定ごとに入力
            //移動の速さをステージ設定ごとに設定
            switch (kind)
            {
                // Variants 01 to 03 place the enemy from placement data; 04 is not built here and
                // returns null after the instantiated object is destroyed.
                case cChaseItem.eItemKind.ENEMY_028_01:
                    {
                        // プレイヤーのレーンを狙う設定が入っているので、そのまま突撃する
                        float px = ((float)(posX - 20)) * 0.1f;
                        // Placement data is in tenths. posX 25 gives px = 5 * 0.1 = 0.5, and
                        // target[0] 3 puts the enemy 3 * 0.1 / 0.3 = 1.0 past the player offset.
                        float pz = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
                        m_X = px;
                        m_Z = pz;
                        m_Object.transform.parent = parent;
                        m_Object.name = "enemy028_01";
                        m_State = eAIState.AI_STATE_RUN;
                        // Each slot treats zero or negative input as 1 before scaling: target[2] 0
                        // gives a wait of 0.01, and 50 gives 0.5. A nonzero target[1] then flips
                        // the sign of the move speed, and this variant reads four entries.
                        m_Beh.ATK01_WAIT2 = ((target[2] <= 0) ? 1 : target[2]) * 0.01f;
                        m_Beh.ATK01_MOVE_SPD2 = ((target[3] <= 0) ? 1 : target[3]) * 1.0f;
                        if (target[1] != 0)
                        {
                            m_Beh.ATK01_MOVE_SPD2 *= (-1);
                        }
                        break;
                    }
                case cChaseItem.eItemKind.ENEMY_028_02:
                    {
                        // プレイヤーのレーンを狙う設定が入っているので、そのまま突撃する
                        float px = ((float)(posX - 20)) * 0.1f;
                        float pz = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
                        m_X = px;
                        m_Z = pz;
                        m_Object.transform.parent = parent;
                        m_Object.name = "enemy028_02";
                        m_State = eAIState.AI_STATE_RUN;
                        m_Beh.ATK02_WAIT1 = ((target[2] <= 0) ? 1 : target[2]) * 0.01f;
                        m_Beh.ATK02_MOVE_SPD1 = ((target[3] <= 0) ? 1 : target[3]) * 0.05f;
                        if (target[1] != 0)
                        {
                            m_Beh.ATK02_MOVE_SPD1 *= (-1);
                        }
                        // Variant 02 reads target[4] to target[6], so its array needs seven
                        // entries; target[5] 10 gives ATK02_MOVE_SPD2 = 2.0.
                        m_Beh.ATK02_ATTACK_Z = ((target[4] <= 0) ? 1 : target[4]) * 0.1f;
                        m_Beh.ATK02_MOVE_SPD2 = ((target[5] <= 0) ? 1 : target[5]) * 0.2f;
                        m_Beh.ATK02_POS_LEN = ((target[6] <= 0) ? 1 : target[6]) * 0.1f;
                        break;
                    }
                case cChaseItem.eItemKind.ENEMY_028_03:
                    {
                        // プレイヤーのレーンを狙う設定が入っているので、そのまま突撃する
                        float px = ((float)(posX - 20)) * 0.1f;
                        float pz = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
                        m_X = px;
                        m_Z = pz;
						m_Object.transform.parent = parent;
                        m_Object.name = "enemy028_03";
                        m_State = eAIState.AI_STATE_RUN;
                        m_Beh.ATK03_WAIT2 = ((target[2] <= 0) ? 1 : target[2]) * 0.01f;
                        m_Beh.ATK03_MOVE_SPD2 = ((target[3] <= 0) ? 1 : target[3]) * 1.0f;
                        // Variant 03 also reads seven entries. target[5] 0 falls back to 1 and
                        // gives a bullet scale of 0.1, and the sign flip from target[1] is applied
                        // after all values are set.
                        m_Beh.ATK03_BULLET_SPD = ((target[4] <= 0) ? 1 : target[4]) * 1.0f;
                        m_Beh.ATK03_BULLET_SCALE = ((target[5] <= 0) ? 1 : target[5]) * 0.1f;
                        m_Beh.ATK03_WAIT3 = ((target[6] <= 0) ? 1 : target[6]) * 0.01f;
                        if (target[1] != 0)
                        {
                            m_Beh.ATK03_MOVE_SPD2 *= (-1);
                        }
                        break;
                    }
                case cChaseItem.eItemKind.ENEMY_028_04:
                    {
                        UnityEngine.Object.Destroy(m_Object);
                        m_Object = null;
                        return null;
                    }
            }
            if (m_Object)
            {
                // The Animator is fetched only here, and ExecDamage uses it to raise the death
                // flag.
                m_Anim = m_Object.GetComponentInChildren<Animator>();

                Transform[] children = m_Object.GetComponentsInChildren<Transform>();
                foreach (Transform child in children)
                {
                    // The Hips bone becomes the particle emitter. Each Head bone gets a new
                    // "signal" child raised by SIGNAL_POSY in the head's local space.
                    if (child.name == "Hips")
                    {
                        m_Emitter = child.gameObject;
                    }
                    else if (child.name == "Head")
                    {
                        m_Signal = new GameObject("signal");
                        m_Signal.transform.parent = child;
                        m_Signal.transform.localScale = Vector3.one;
                        m_Signal.transform.localRotation = Quaternion.identity;
                        m_Signal.transform.localPosition = new Vector3(0.0f, m_Beh.SIGNAL_POSY, 0.0f);
                    }
                }

                //----- エントリー用の変数初期化を行いエントリーモード移行
                SetEntry(0, "Hips", new Vector3(0, 0.5f, 0), 0.6f, 0.65f, false);

                m_Rigidbody2D.mass = 1.0f;

                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

                //----- キャラ配置位置の人にぶつからないように、LANEと行列レーンサイズから距離を調整する
                m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);

                m_Collision2D.layer = 18;

                //----- AlphaShaderの取得処理
                SetupAlphaShader("dummy", m_Beh.BODY_ROOT);

                //----- レイヤーの設定
                m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                m_MakeMap.SetModelLayer(m_Object, 16);

                GetObjControl();
                //----- 初期値格納
                m_Beh.m_X = m_X;
                m_Beh.m_Z = m_Z;

                // Only at this point does the enemy enter the run sub-state, which lets UpdateA
                // call CheckDead.
                m_Eai = eEAI.EAI_01_RUN;
            }
            return m_Object;
        }

        /// <summary>
        /// ダメージを受けた際の処理
        /// </summary>
        /// <param name="damageValue">ダメージ量</param>
        /// <param name="flag">フラグ情報</param>
        protected override void ExecDamage(long damageValue, int flag)
        {
            // Once the enemy is dead, calls are ignored. Positive damage with avt at or below zero
            // kills at once with a weapon cause. Other positive damage plays the hit sound only
            // when flag is 0 and lets the behaviour react. The base handler runs for every call
            // that gets past this check, including zero damage.
            if (m_State == eAIState.AI_STATE_DEAD)
            {
                return;
            }
            if (damageValue > 0)
            {
                if (avt <= 0)
                {
                    avt = 0;

                    if (flag == 0)
                    {
                        m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
                    }

                    // ロックオン外れ死亡に合わせて調整
                    m_State = eAIState.AI_STATE_DEAD;
                    SetFadeIn(false);
                    SetDead(eCauseOfDeath.HIT_TO_WEAPON);
                    // m_Anim is set only in EntryEnemy, so this line relies on a completed entry.
                    m_Anim.SetBool(STATE_DEATH, true);
                    DestroyLockOn();
                }
                else
                {
                    if (flag == 0)
                    {
                        m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
                    }
                    m_Beh.Damage();
                }
            }

            base.ExecDamage(damageValue, flag);
        }

        /// <summary>
        /// Acts only for a running enemy that has a map and a model. The loop looks for a fence-hit
        /// entry that carries a cChaseCollision and passes IsChild, kills the enemy as a fence
        /// death, removes that single entry and returns at once, so the index shift from RemoveAt
        /// never reaches the loop. With no match it checks continuous gimmicks.
        /// </summary>
        private void CheckDead()
        {
            if (m_MakeMap == null)
            {
                return;
            }
            //----- モデルが死んでいる場合、実行をしない
            if (m_Object == null)
            {
                return;
            }
            //----- 敵が生きていないと判断処理を行わない
            if (m_State != eAIState.AI_STATE_RUN)
            {
                return;
            }
            // 遅延リストを取得して、死んでいる場合はダメージ処理を行う
            //----- 遅延あり場合、GetEnemyFenceHitを読み込むことでその遅延リストを取得ができる
            var list = m_MakeMap.GetEnemyFenceHit();
            //----- リストの数を確認する
            for (int i = 0; i < list.Count; i++)
            {
                GameObject obj = list[i] as GameObject;
                //----- 子のコンポーネントであるオブジェクトの取得
                var trap = obj.GetComponentInChildren<cChaseCollision>();
                if (trap != null)
                {
                    // 死んでいかつ、トラップの子に自オブジェクトが入っているか確認
                    if (IsChild(obj))
                    {
                        //これでHIT_TO_FENCEがダメージ処理として流れる
                        setDeadByGimmick();
                        list.RemoveAt(i);
                        return;
                    }
                }
            }

            //----　継続型のギミック（歯車床）の処理
            if (checkThroughGimmicks())
            {
                setDeadByGimmick();
            }
        }

        /// <summary>
        /// The fence or gimmick kill sets the dead state before calling SetDead with HIT_TO_FENCE.
        /// That cause spawns the destruction effect but emits no particles, and the lock-on is
        /// dropped afterwards.
        /// </summary>
        private void setDeadByGimmick()
        {
            m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
            m_State = eAIState.AI_STATE_DEAD;
            SetDead(eCauseOfDeath.HIT_TO_FENCE);
            DestroyLockOn();
            avt = 0;
        }


        /// <summary>
        /// Per-frame movement step for the pattern types. It first checks the floor at the current
        /// m_Z and, unless the enemy is already in the fall or kill state, starts a downward fall
        /// with collision off. It then rebuilds m_X and m_Z from the collider, clamps m_Z and runs
        /// the sub-state.
        /// </summary>
        private void UpdateA(float px, float pz)
        {
            UpdateLockOn();

            float dt = Time.deltaTime;

            //----- 時間を取得(静止画用)
            float delta = GetDeltaTime();

            //----- 敵が生きているときのみ、死亡処理関係は、【CheckDead】で実行
            if (m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z))
            {
                SetCollision2D(false);
                m_Move2D.SetDirection(0, -1);
                m_Eai = eEAI.EAI_FALL;
                m_Drop = 0.25f;
            }

            float lane_size = m_MakeMap.GetLaneSize();
            float CollisionSizeY = m_MakeMap.GetCollision2DScaleY();

            //ここで設定している場所をコライダー（見えない床）に反映して
            m_X = m_Collision2D.transform.position.x / lane_size;   //Xの段階で行列レーンサイズを掛けているのを解除して入力
            // With a collision scale of 0.5 and a collider y of 2, m_Z becomes 4; any result below
            // POS_Z_LIMIT is raised to it.
            m_Z = m_Collision2D.transform.position.y / CollisionSizeY;

            if (m_Z < POS_Z_LIMIT)
            {
                m_Z = POS_Z_LIMIT;
            }

            //----- 敵の行動タイプ別考慮
            switch (m_Eai)
            {
                case eEAI.EAI_NONE: break;

                case eEAI.EAI_01_RUN:
                    {
                        CheckDead();
                        break;
                    }

                case eEAI.EAI_KILL:     //----- 落下点=敵の抹殺処理
                    {
                        // Final cleanup drops the lock-on, destroys the model, clears both
                        // references and the collision, and parks both states at NONE so later
                        // frames do nothing here.
                        SeSuccession();

                        DestroyLockOn();

                        // オブジェクトに紐付いた親のオブジェクトを破棄
                        UnityEngine.Object.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        DestroyCollision();

                        m_State = eAIState.AI_STATE_NONE;
                        m_Eai = eEAI.EAI_NONE;

                        break; ;
                    }

                case eEAI.EAI_FALL:     //----- 落下地点処理
                    {
                        // The fall uses the frame delta from GetDeltaTime; once m_Z is under -5
                        // the model is hidden and the kill sub-state takes over on the next pass.
                        m_Y -= m_Drop * delta;

                        if (m_Z < -5.0f)
                        {
                            m_Object.SetActive(false);
                            m_State = eAIState.AI_STATE_KILL;
                            m_Eai = eEAI.EAI_KILL;
                        }
                        break;
                    }
                //----- 敵の死んだ時の処理
                case eEAI.EAI_DEAD: break;
            }
        }

        //=========================================================================================
        //----- Ａ位置更新
        //----- 実行確認[ kPROCESS_INITIALIZE]
        //=========================================================================================
        public override void UpdateEnemy(float px, float pz)
        {
            //----- 所属未定が場合は何もせずに戻る
            if (m_MakeMap == null)
            {
                return;
            }

            //----- アニメーションの処理
            base.UpdateEnemy(px, pz);
            //----- モデルチェック処理
            CheckDead();

            //----- 出現待ちの確認を行い、時間が0になったら処理を行う
            if (m_AppearWait > 0.0f)
            {
                //----- レース中のみ処理を入れる
                if (m_MakeMap.IsRaceStatRace())
                {
                    // The appearance delay counts down only while the race runs. For example, 0.1
                    // with a frame of 0.016 leaves 0.084, and the method returns before any
                    // movement or position copy.
                    m_AppearWait -= UnityEngine.Time.deltaTime;
                }

                //----- 時間が0になったらレンダラーの表示を行う
                if (m_AppearWait < 0.0f)
                {
                    // Once the wait drops below zero it is clamped to 0 and the renderer is turned
                    // on, and the frame goes on into movement.
                    m_AppearWait = 0.0f;
                    //----- 表示
                    SetRenderer(true);
                }
                else
                {
                    return;
                }
            }

            //----- フリーズしていない、またはダメージ時間中の場合動かす
            if (m_MakeMap.IsRaceStatRace() && !this.Freezed || avt == 0)
            {
                // Because && binds tighter than ||, movement runs when the race is on and the
                // enemy is not frozen, or whenever avt is 0. Only the four pattern types reach
                // UpdateA.
                switch (m_Type)
                {
                    //----- 未設定の場合何もせず戻る
                    case eAIType.AI_NONE:
                        break;

                    //----- 各タイプ別変更処理
                    case eAIType.AI_PATTERN1:
                    case eAIType.AI_PATTERN2:
                    case eAIType.AI_PATTERN3:
                    case eAIType.AI_PATTERN4:
                        UpdateA(px, pz);    //----- 実体敵は毎回更新
                        break;
                }
            }

            //----- ここでビヘイビアのＸ、Ｙ、Ｚ位置をコライダーに格納して、
            //----- 共通処理で全ての敵の座標を確定して反映し移動

            m_X = m_Beh.m_X;
            // Together with the line above, the behaviour's coordinates replace what UpdateA
            // derived from the collider, so the behaviour decides the final position for this
            // frame.
            m_Y = m_Beh.m_Y;
            m_Z = m_Beh.m_Z;
        }

        //=============================================================================
        //----- フェードイン
        //=============================================================================
        public void SetFadeIn(bool val)
        {
            // Forwards to the base fade; ExecDamage calls it with false just before SetDead.
            base.SetFadeIn(val);
        }
    }
}
