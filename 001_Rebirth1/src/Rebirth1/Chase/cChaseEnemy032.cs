/*
 * Builds, drives and removes one kind of chase-mode enemy set up as one of three configured kinds.
 * Shared prefab and effect templates are loaded once into static fields by preload, which the
 * constructor calls, and are cleared by unload. EntryEnemy (from stage data in the target array)
 * or EntryPairEnemy (copying settings from an existing behaviour) then instantiates the model,
 * fills the attached mbChaseEnemy032 behaviour with tuning values and stores the start coordinates
 * on it. Each frame UpdateEnemy counts down the appear delay and runs UpdateA for falling, fence
 * and gimmick checks and cleanup, then takes X, Y and Z back from the behaviour. Weapon hits and
 * gimmick hits both end in SetDead, which spawns effects, may emit a life stream and hands over to
 * ExecDead.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;

//------------------------------------------//
//											//
//		敵クラス							//
//			従来の3D敵をリファクタ				//
//				雑魚1種					//
//											//
//------------------------------------------//
namespace Rebirth1.Chase
{
    /// <summary>
    /// Holds the state of one enemy; the static template fields below are shared by every instance,
    /// so unload affects all of them at once.
    /// </summary>
    public class cChaseEnemy032 : cChaseEnemy
    {
        public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";
        public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

        /// <summary>
        /// Behaviour found on the instantiated model; the entry methods fill it with tuning values
        /// and UpdateEnemy reads the position back from it.
        /// </summary>
        private mbChaseEnemy032 m_Beh;
        private string BODY_ROOT = "mdl_all";

        /// <summary>
        /// Templates shared by all instances; they are null until preload runs and again after
        /// unload, so entry must not run between unload and the next preload.
        /// </summary>
        static GameObject m_EnemyOrg = null;
        static GameObject m_HitEffect02Org = null;
        static GameObject m_OutEffect00Org = null;

        /// <summary>
        /// Direct child of the control object named "scale", or null if there is none; entry looks
        /// up the hips only when this was found.
        /// </summary>
        public GameObject m_ScaleObj;
        private GameObject m_HipsObj;
        private Animator m_Anim;
        /// <summary>
        /// Fall rate applied to m_Y, set to 0.25 when the floor under the enemy vanishes.
        /// </summary>
        private float m_Drop;

        /// <summary>
        /// These forward to the behaviour, so they throw a null reference until an entry method has
        /// assigned m_Beh.
        /// </summary>
        private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
        private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
        private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
        private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

        /// <summary>
        /// Guard shared by all instances so that preload loads only once until unload clears it.
        /// </summary>
        static bool m_Loaded = false;

        //---------------------------------------//
        //		cChaseEnemy032コンストラクタ		//
        //---------------------------------------//
        public cChaseEnemy032(GameObject obj) : base(obj)
        {
            // The first constructed instance fills the static templates here; later instances skip
            // the work through m_Loaded.
            preload ();
            m_Anim = null;
            m_EnemyId = 32;
            QuakeCancel = true;
            IllSize = 1;
        }

        //---------------------------------------//
        //		事前ロード							//
        //---------------------------------------//
        public static void preload()
        {
            if (!m_Loaded) {
                var path = "Assets/ABResources/Chase/";
                m_EnemyOrg = cResources.Load (path + "Enemy/enemy032.prefab") as GameObject;
                m_HitEffect02Org = cResources.Load (COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
                m_OutEffect00Org = cResources.Load (COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;

                // The behaviour and each bullet type load their own resources inside the same
                // guard, and unload clears the same set.
                mbChaseEnemy032.preload ();
                cChaseBulletE0321.preload ();
                cChaseBulletE0322.preload ();
                cChaseBulletE0323.preload ();
                cChaseBulletE0324.preload ();
                cChaseBulletE0325.preload ();
                cChaseBulletE0326.preload ();
                cChaseBulletE0327.preload ();

                m_Loaded = true;
            }
        }

        //---------------------------------------//
        //		データアンロード					//
        //---------------------------------------//
        public static void unload()
        {
            m_EnemyOrg = null;
            m_HitEffect02Org = null;
            m_OutEffect00Org = null;

            mbChaseEnemy032.unload();
            cChaseBulletE0321.unload ();
            cChaseBulletE0322.unload ();
            cChaseBulletE0323.unload ();
            cChaseBulletE0324.unload ();
            cChaseBulletE0325.unload ();
            cChaseBulletE0326.unload ();
            cChaseBulletE0327.unload ();

            // Reset so the next constructor call loads everything again.
            m_Loaded = false;
        }

        //---------------------------------------//
        //		cChaseEnemy032デストラクタ			//
        //---------------------------------------//
        ~cChaseEnemy032()
        {
        }

        //---------------------------------------//
        //            持ち込み機能               //
        //---------------------------------------//
        public GameObject EntryPairEnemy(mbChaseEnemy032 pairMbEnemy, Transform parentTransform)
        {
            // Both entry methods return null before creating anything when there is no map or when
            // ExistFloor(10f) is false.
            if (m_MakeMap == null) {
                return null;
            }

            if (!m_MakeMap.ExistFloor (10f)) {
                return null;
            }
            
            // Defense comes from the stage parameter; unlike EntryEnemy, this path also fetches
            // the defence table entry.
            m_Defense = (int)m_MakeMap.GetStageParam (cChaseStageParam.eStageParamKind.ENEMY_032_DEFENSE);
            m_DefenceParam = cBattleParam.GetEnemyDefenceParam (eChaseEnemy.z005006);
            m_IsGroup = true;
            m_X = pairMbEnemy.ATK02_POS_X2 - 2f;


            m_Z = 0f;
            
            m_Object = null;
            m_Kind = cChaseItem.eItemKind.ENEMY_032_02;
            m_Object = Object.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
            m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy032>();

            // The new behaviour keeps a link to the behaviour it was paired from, plus back links
            // to this enemy and the map.
            m_Beh.m_pairMbEnemy = pairMbEnemy;
            m_Beh.m_Enemy = this;
            m_Beh.m_MakeMap = m_MakeMap;

            //--------------------------//
            //   X,Z座標を直接親から    //
            //--------------------------//
            m_X = (pairMbEnemy.ATK02_POS_X2 - 20f) * 0.1f;
			// Same conversion EntryEnemy uses for kind 02, fed from the pair's stored raw
			// ATK02_POS_X2 and ATK02_POS_Z2; for example X2 = 30 gives m_X = (30 - 20) * 0.1 =
			// 1.0, and Z2 = 30 gives m_Z = offset + 3 / 0.3 = offset + 10.
			m_Z = m_MakeMap.GetPlayerOffset() + (pairMbEnemy.ATK02_POS_Z2 * 0.1f) / 0.3f;

            m_Type = eAIType.AI_PATTERN2;
            // Pattern-2 timing and spark values are copied already scaled, so this instance uses
            // the same settings as its pair.
            m_Beh.ATK02_WAIT = pairMbEnemy.ATK02_WAIT;
            m_Beh.ATK02_SPIN_DIR = pairMbEnemy.ATK02_SPIN_DIR;
            m_Beh.ATK02_MOVE_SPD = pairMbEnemy.ATK02_MOVE_SPD;
            m_Beh.ATK02_SPIN_TIME = pairMbEnemy.ATK02_SPIN_TIME;
            m_Beh.ATK02_SPARK_SCALE = pairMbEnemy.ATK02_SPARK_SCALE;
            m_Beh.ATK02_SPARK_ENABLE = pairMbEnemy.ATK02_SPARK_ENABLE;
            m_Object.transform.parent = parentTransform;
            m_Object.name = "enemy032_02";
            m_State = eAIState.AI_STATE_RUN;

            
            if( m_Object ) {
                m_Anim = m_Object.GetComponentInChildren<Animator>();
				
                SetEntry(0, "Hips", 0.6f, 1f);
                m_Rigidbody2D.mass = 1f;

                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                // The first sideways step points toward the centre: positive X gets -0.5, while
                // zero or negative X gets +0.5.
                m_Xadd = (m_X > 0f) ? -0.5f : 0.5f;

                // Collision position is X times the lane size and Z times the collision Y scale;
                // UpdateA divides by the same two factors to recover m_X and m_Z.
                m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0 );
                m_Collision2D.layer = 18;

                //--------------------------//
                //			Alpha			//
                //--------------------------//
                SetupAlphaShader("dummy", BODY_ROOT);

                m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                m_MakeMap.SetModelLayer(m_Object, 16);

                GetObjControl();

                //--------------------------//
                //     scaleハンドラを取得  //
                //--------------------------//
                Transform transform = m_ObjControl.transform;
                // Only direct children of the control object are searched for "scale", and the
                // first match wins.
                for (int i = 0; i < transform.childCount; i++) {
                    Transform childTransform = transform.GetChild (i);
                    if (childTransform == null) {
                        continue;
                    }
                    if (childTransform.name != "scale") {
                        continue;
                    }
                    m_ScaleObj = childTransform.gameObject;
                    break;
                }

                if (m_ScaleObj) {
                    // Hips is searched through the whole hierarchy, root included, and the first
                    // match gets an mbChasePostST; without a scale child, m_HipsObj stays null and
                    // the hips accessors at the end cannot be used.
                    Transform[] list = m_Object.GetComponentsInChildren<Transform> ();
                    foreach (Transform childTransform in list) {
                        if (childTransform.name == "Hips") {
                            m_HipsObj = childTransform.gameObject;
                            break;
                        }
                    }

                    if (m_HipsObj != null) {
                        m_HipsObj.AddComponent<mbChasePostST> ();
                    }
                }

                //--------------------------//
                //   影用ゲームオブジェクトを//
                //    取得しておく          //
                //--------------------------//
                for( int i = 0; i < m_Object.transform.childCount; i ++ ) {
                    // Shadow is looked for only among direct children of the root; m_ShadowObj is
                    // left unchanged if none matches.
                    Transform childTransform = m_Object.transform.GetChild( i );
                    if( childTransform == null ) {
                        continue;
                    }
                    if( childTransform.name != "shadow" ) {
                        continue;
                    }
                    
                    m_ShadowObj = childTransform.gameObject;
                    break;
                }

                // UpdateEnemy copies position back from the behaviour every frame, so the start
                // coordinates must be stored there; otherwise the first update would take whatever
                // values the behaviour already held.
                m_Beh.m_X = m_X;
                m_Beh.m_Z = m_Z;
            }

            return m_Object;
        }


        //---------------------------------------//
        //			登場機能					//
        //				group: true サイドから　//
        //					   false センターから//
        //---------------------------------------//
        public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
        {
            if (m_MakeMap == null) {
                return null;
            }

            if (!m_MakeMap.ExistFloor (10f)) {
                return null;
            }

            m_Defense = (int)m_MakeMap.GetStageParam (cChaseStageParam.eStageParamKind.ENEMY_032_DEFENSE);
            m_IsGroup = group;
            // This placeholder X is replaced in each of the three handled kind cases below.
            m_X = posX - 2f;
            m_Z = 0f;
            
            m_Object = null;
            m_Kind = kind;
            m_Object = Object.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
            m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy032>();

            m_Beh.m_Enemy = this;
            m_Beh.m_MakeMap = m_MakeMap;

            // The layout of target depends on kind: kinds 01 and 03 read six entries and kind 02
            // reads nine. Each wait or time slot turns zero or a negative value into 1 before
            // scaling by 1/100.
            switch( kind ) {
                case cChaseItem.eItemKind.ENEMY_032_01:
                    // Example: posX = 25 gives m_X = 0.5, and target[0] = 30 gives m_Z = player
                    // offset + 10.
                    m_X = (posX - 20f) * 0.1f;
                    m_Z = m_MakeMap.GetPlayerOffset() + (target[0] * 0.1f) / 0.3f;

                    m_Type = eAIType.AI_PATTERN1;
                    // Worked values: target[1] = 100 gives speed 2; target[2] = 0 becomes 1 and so
                    // a wait of 0.01; target[4] = 2 gives spark scale 0.7.
                    m_Beh.ATK01_MOVE_SPD = target[1] * (float)(1f/50);
                    m_Beh.ATK01_WAIT1 = ( target[2] > 0 ? target[2] : 1 ) * (float)(1f/100);
                    m_Beh.ATK01_WAIT2 = ( target[3] > 0 ? target[3] : 1 ) * (float)(1f/100);
                    m_Beh.ATK01_SPARK_SCALE = target[4] * 0.35f;
                    m_Beh.ATK01_SPARK_TIME = ( target[5] > 0 ? target[5] : 1 ) * (float)(1f/100);
                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy032_01";
                    m_State = eAIState.AI_STATE_RUN;
                    break;
                case cChaseItem.eItemKind.ENEMY_032_02:
                    m_X = (posX - 20f) * 0.1f;
					
					m_Z = m_MakeMap.GetPlayerOffset() + (target[0] * 0.1f) / 0.3f;

                    m_Type = eAIType.AI_PATTERN2;
                    // The second position is stored raw; EntryPairEnemy applies the (x - 20) * 0.1
                    // and * 0.1 / 0.3 conversions itself when it reads these values.
                    m_Beh.ATK02_POS_X2 = target[1];
                    m_Beh.ATK02_POS_Z2 = target[2];
                    m_Beh.ATK02_WAIT = ( target[3] > 0 ? target[3] : 1 ) * (float)(1f/100);
                    // Any positive target[4] gives spin direction 1, and zero or negative gives
                    // -1; target[8] is read as a flag the same way, and target[5] = 15 gives speed
                    // 1.5.
                    m_Beh.ATK02_SPIN_DIR = target[4] > 0 ? 1 : -1;
                    m_Beh.ATK02_MOVE_SPD = target[5] * 0.1f;
                    m_Beh.ATK02_SPIN_TIME = ( target[6] > 0 ? target[6] : 1 ) * (float)(1f/100);
                    m_Beh.ATK02_SPARK_SCALE = target[7] * 0.35f;
                    m_Beh.ATK02_SPARK_ENABLE = target[8] > 0 ? true : false;
                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy032_02";
                    m_State = eAIState.AI_STATE_RUN;
                    break;
                case cChaseItem.eItemKind.ENEMY_032_03:
                    m_X = (posX - 20f) * 0.1f;
					
					m_Z = m_MakeMap.GetPlayerOffset() + (target[0] * 0.1f) / 0.3f;

                    // Kind 03 reads the same six ATK01 slots as kind 01 but runs as pattern 3.
                    m_Type = eAIType.AI_PATTERN3;
                    m_Beh.ATK01_MOVE_SPD = target[1] * (float)(1f/50);
                    m_Beh.ATK01_WAIT1 = ( target[2] > 0 ? target[2] : 1 ) * (float)(1f/100);
                    m_Beh.ATK01_WAIT2 = ( target[3] > 0 ? target[3] : 1 ) * (float)(1f/100);
                    m_Beh.ATK01_SPARK_SCALE = target[4] * 0.35f;
                    m_Beh.ATK01_SPARK_TIME = ( target[5] > 0 ? target[5] : 1 ) * (float)(1f/100);
                    m_Object.transform.parent = parent;
                    m_Object.name = "enemy032_03";
                    m_State = eAIState.AI_STATE_RUN;
                    break;
                case cChaseItem.eItemKind.ENEMY_032_04:
                    // Kind 04 is rejected after the instance has already been created and
                    // parented, so the object is destroyed again and this enemy returns null.
                    Object.Destroy( m_Object );
                    return null;
            }

            // Common setup after the kind-specific part, matching EntryPairEnemy step for step
            // except that the entry delay comes from the caller.
            if( m_Object ) {
                m_Anim = m_Object.GetComponentInChildren<Animator>();

                SetEntry(delay, "Hips", 0.6f, 1f);
                m_Rigidbody2D.mass = 1f;

                m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                m_Xadd = (m_X > 0f) ? -0.5f : 0.5f;

                m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0 );
                m_Collision2D.layer = 18;

                //--------------------------//
                //			Alpha			//
                //--------------------------//
                SetupAlphaShader("dummy", BODY_ROOT);

                m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                m_MakeMap.SetModelLayer(m_Object, 16);

                GetObjControl();

                //--------------------------//
                //     scaleハンドラを取得  //
                //--------------------------//
                Transform transform = m_ObjControl.transform;
                // Same direct-child "scale" search as in EntryPairEnemy.
                for (int i = 0; i < transform.childCount; i++) {
                    Transform childTransform = transform.GetChild (i);
                    if (childTransform == null) {
                        continue;
                    }
                    if (childTransform.name != "scale") {
                        continue;
                    }
                    m_ScaleObj = childTransform.gameObject;
                    break;
                }

                if (m_ScaleObj) {
                    Transform[] list = m_Object.GetComponentsInChildren<Transform> ();
                    foreach (Transform childTransform in list) {
                        if (childTransform.name == "Hips") {
                            m_HipsObj = childTransform.gameObject;
                            break;
                        }
                    }

                    if (m_HipsObj != null) {
                        m_HipsObj.AddComponent<mbChasePostST> ();
                    }
                }

                //--------------------------//
                //   影用ゲームオブジェクトを//
                //    取得しておく          //
                //--------------------------//
                for( int i = 0; i < m_Object.transform.childCount; i ++ ) {
                    Transform childTransform = m_Object.transform.GetChild( i );
                    if( childTransform == null ) {
                        continue;
                    }
                    if( childTransform.name != "shadow" ) {
                        continue;
                    }
                    
                    m_ShadowObj = childTransform.gameObject;
                    break;
                }

                // Start coordinates are handed to the behaviour for the same reason as in
                // EntryPairEnemy.
                m_Beh.m_X = m_X;
                m_Beh.m_Z = m_Z;
            }

            return m_Object;
        }
        
        //---------------------------------------//
        //シュートされたときに呼ばれます。			//
        //---------------------------------------//
        private void SetDead( cChaseEnemy.eCauseOfDeath deadType )
        {
            // The cause of death is stored before the effect choices below, which branch on the
            // same value.
            SetCollision2D(false);
            RemoveCollision();
            m_CauseOfDeath = deadType;

            // Audio playing on the control object is stopped and the running flag is cleared, but
            // only while it is still set.
            if( m_Running && m_ObjControl != null ) {
                if( m_ObjControl.audio != null ) {
                    m_ObjControl.audio.Stop();
                }
                m_Running = false;
            }

            m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );

            m_State = eAIState.AI_STATE_DEAD;
            m_Alpha = 1.0f;
            avt = 0;
            
            GameObject effect = null;
            // Weapon kills skip the knock-hit effect, while every cause gets the fade-out effect;
            // both effects are parented to the enemy so they follow it.
            if( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON ) {
                effect = Object.Instantiate( m_HitEffect02Org,  m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
                effect.transform.parent = m_Object.transform;
            }

            effect = Object.Instantiate( m_OutEffect00Org,  m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
            effect.transform.parent = m_Object.transform;

            // Fence deaths emit no life stream; other causes emit the stage-configured particle
            // count together with the limit point from the battle table.
            if( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE ) {
                var lifeAbsorbanceParticleNum = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_032_PARTICLE);
                var limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z005006);
				EmitLifeStream( m_Object, 0f, lifeAbsorbanceParticleNum, limitPoint );
            }

            if( m_Anim ) {
                m_Anim.SetBool( STATE_DEATH, true );
            }

            // Dead state, alpha and avt are all set before ExecDead runs.
            ExecDead();
        }

        //---------------------------------------//
        //			シュートされたときの処理			//
        //---------------------------------------//
        protected override void ExecDamage( long damageValue, int flag )
        {
            // 死んでる場合は何もしない
            if( m_State == eAIState.AI_STATE_DEAD ) {
                // Returning here also skips base.ExecDamage, so hits on a dead enemy have no
                // effect at all.
                return;
            }

            // ダメージゼロのときは何もしない。
            if (damageValue <= 0) {
                
            }
            // ＨＰゼロ(シュートしたとき)
            else if( avt <= 0 ) {
                // This branch reads avt as it stands before base.ExecDamage runs at the end, so
                // the kill happens on a hit that arrives when avt is already zero or below.
                avt = 0;

                if( flag == 0 ) {
                    m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
                }
    
                m_State = eAIState.AI_STATE_DEAD;
                // Fade-in is switched off before SetDead spawns the fade-out effect.
                SetUniqueFadeIn (false);
                SetDead( cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON );
                m_Anim.SetBool( STATE_DEATH, true );
				DestroyLockOn();
			}
            else {
                if( flag == 0 ) {
                    m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
                }
                // The damage animation plays only when the behaviour allows it; only flag 0 adds
                // the sword sound.
                if( m_Beh.m_DamageMotionEnable ) {
                    m_Anim.SetBool( STATE_DAMAGE, true );
                }
            }

            // Reached for every hit on a living enemy, including zero damage and the killing hit.
            base.ExecDamage( damageValue, flag );
        }

        //---------------------------------------//
        //			ギミックにあたったかチェック	//
        //---------------------------------------//
        private void CheckDead()
        {
            if( m_MakeMap == null ) {
                return;
            }
            
            // Only a running enemy with a live object is checked, so the second call in a frame
            // (UpdateEnemy, then UpdateA's RUN case) does nothing after a death.
            if( m_Object == null || m_State != eAIState.AI_STATE_RUN ) {
                return;
            }

            // A fence hit that has a cChaseCollision below it and passes IsChild kills this enemy,
            // and that entry is removed from the shared list so it is used up; at most one entry
            // is handled per call.
            System.Collections.ArrayList fenceHitList = m_MakeMap.GetEnemyFenceHit();
            for( int i = 0; i < fenceHitList.Count; i ++ ) {
                GameObject obj = fenceHitList[i] as GameObject;
                cChaseCollision cc = obj.GetComponentInChildren<cChaseCollision>();
                if( cc != null && IsChild( obj )) {
                    setDeadByGimmick ();
                    fenceHitList.RemoveAt (i);
                    // １フレーム内にFenceHit内を走査するのは１回まで。for文を抜ける
                    return;
                }
            }

            // If no fence entry matched, checkThroughGimmicks decides whether the enemy dies.
            if (checkThroughGimmicks ()) {
                setDeadByGimmick ();
            }
        }

        /// <summary>
        /// Shared death path for fences and gimmicks; because it ends with avt = 0, UpdateEnemy
        /// keeps calling UpdateA even when IsRaceStatRace is false or the enemy is frozen.
        /// </summary>
        private void setDeadByGimmick()
        {
            m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
            m_State = eAIState.AI_STATE_DEAD;
            
            SetDead( cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE );
            DestroyLockOn();
            avt = 0;
        }


        //---------------------------------------//
        //	更新機能								//
        //---------------------------------------//
        private void UpdateA( float px, float pz )
        {
            UpdateLockOn ();
            float deltaTime = GetDeltaTime ();
            // With no floor at the current Z, the enemy switches once to falling: collision goes
            // off, movement points down and m_Drop is set. FALL and KILL are excluded so the
            // switch does not restart.
            if ( m_State != eAIState.AI_STATE_FALL && 
                m_State != eAIState.AI_STATE_KILL && 
                !m_MakeMap.ExistFloor( m_Z )            ) {
                SetCollision2D (false);
                Move2D.SetDirection (0f, -1f);
                m_State = eAIState.AI_STATE_FALL;
                m_Drop = 0.25f;
            }

            float f = m_MakeMap.GetLaneSize ();
            float f2 = m_MakeMap.GetCollision2DScaleY ();
            // Position is recovered from the collision body with the inverse of the entry scaling,
            // and Z is then clamped to the behaviour's lower limit.
            m_X = m_Collision2D.transform.position.x / f;
            m_Z = m_Collision2D.transform.position.y / f2;
			if( m_Z < POS_Z_LIMIT ) {
				m_Z = POS_Z_LIMIT;
			}
            switch( m_State ) {

            //----------------------------- 通常 -----------------------------
            case eAIState.AI_STATE_NONE:
                break;

           //----------------------------- 通常 -----------------------------
            case eAIState.AI_STATE_RUN:
                CheckDead();
                break;

            //----------------------------- 消滅 -----------------------------
            case eAIState.AI_STATE_KILL:
                // Cleanup runs once: object and control references are cleared and the state moves
                // to NONE, which does nothing on later frames.
                SeSuccession();
                DestroyLockOn ();
                Object.Destroy( m_Object );
                m_Object = null;
                m_ObjControl = null;
                DestroyCollision();
                m_State = eAIState.AI_STATE_NONE;
                break;

            //----------------------------- 落下 -----------------------------
            case eAIState.AI_STATE_FALL:
                // Each frame m_Y drops by 0.25 * deltaTime (0.004 at 16 ms) while the body moves
                // down at speed 3; once Z is below -5 the object is hidden, and KILL destroys it
                // on the next update.
                m_Y -= m_Drop * deltaTime;
                Move2D.SetDirection (0f, -1f);
                Move2D.SetSpeed (3f);
                if( m_Z < -5f ) {
                    m_Object.SetActive(false);
                    m_State = eAIState.AI_STATE_KILL;
                }
                break;
            }
        }

        //---------------------------------------//
        //			更新機能					//
        //---------------------------------------//
        public override void UpdateEnemy( float px, float pz )
        {
            if( m_MakeMap == null ) {
                return;
            }

            // The base update runs first, then the fence and gimmick check, both before the appear
            // wait can return early.
            base.UpdateEnemy( px, pz );
            CheckDead();


            //--------------------------//
            //      登場待機            //
            //--------------------------//
            if( m_AppearWait > 0 ) {
                // The delay counts down only while the race is running. It ends once it goes below
                // zero, when it is clamped to 0 and the renderer is shown; until then the update
                // stops here.
                if( m_MakeMap.IsRaceStatRace () ) {
                    m_AppearWait -= Time.deltaTime;
                }
                if ( m_AppearWait < 0 ) {
                    m_AppearWait = 0f;
                    SetRenderer( true );
                } 
				else {
					return;
                }
			}

			// By C# precedence this reads as (racing and not frozen) or avt == 0, so once avt is
			// zero, as after any death, UpdateA runs regardless of race state or freeze.
			if( m_MakeMap.IsRaceStatRace () && !Freezed || avt == 0) {
				switch( m_Type ) {
                case eAIType.AI_NONE:
					break;
                case eAIType.AI_PATTERN1:
                case eAIType.AI_PATTERN2:
                case eAIType.AI_PATTERN3:
                case eAIType.AI_PATTERN4:
					UpdateA( px, pz );
					break;
				}
            }
            
            // The behaviour owns the final position, so the values UpdateA derived from the
            // collision body are overwritten here.
            m_X = m_Beh.m_X;
            m_Y = m_Beh.m_Y;
            m_Z = m_Beh.m_Z;
		}

		/// <summary>
		/// Public entry point for the fade-in switch, used by ExecDamage before a kill.
		/// </summary>
		public void SetUniqueFadeIn( bool val )
		{
			SetFadeIn( val );
		}

		public void SetFadeDisable()
		{
			// Sets the fade value to 0 on every Eff_EnemyFade2 under the target transform;
			// SetFadeEnable below sets 1 on the same set.
			Eff_EnemyFade2[] eff = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();

			foreach( var e in eff ) {
				e.m_fade_in = 0f;
			}
		}

		public void SetFadeEnable()
		{
			Eff_EnemyFade2[] eff = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();

			foreach( var e in eff ) {
				e.m_fade_in = 1f;
			}
		}

        public float GetPosY()
        {
            // Hips height relative to the root; this needs m_HipsObj, which entry finds only when
            // a scale child exists.
            return m_HipsObj.transform.position.y - m_Object.transform.position.y;
        }

        public GameObject GetHipsObject()
        {
            return m_HipsObj;
		}

		public Transform GetControlTransform()
		{
			return m_ObjControl.transform;
        }

        public mbChasePostST GetHipsPostST()
        {
            // Returns the mbChasePostST that entry added to the hips.
            return m_HipsObj.GetComponent<mbChasePostST> ();
        }

        public void DestroyHipsPostST()
        {
            // Removes only that component; the hips object itself stays in place.
            Object.Destroy (m_HipsObj.GetComponent<mbChasePostST> ());
        }

        /// <summary>
        /// Exposes the behaviour, whose ATK02 values EntryPairEnemy reads when another instance is
        /// paired to it.
        /// </summary>
        public mbChaseEnemy032 GetMbEnemy032()
        {
            return m_Beh;
		}
	}
}
