/*
 * Drives a falling ice attack built from three effects: the falling piece, a ground shadow placed
 * at the player's position, and a break effect placed where the piece lands. The piece creates and
 * registers the shadow in EntryDirect, waits FALL_TIME, shows its "bomb" child and then drops with
 * constant acceleration. Once the piece is low it creates the break effect; on landing it stops
 * its own and the shadow's effects and destroys itself after LIFE_SPAN. Each class loads its own
 * prefab once through a static preload guarded by its own flag. Each class also attaches attack
 * info, so touching it slows the player.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
    /// プレイヤー探索の敵の弾
    /// </summary>
    public class cChaseBulletE0841 : cChaseEnemy
    {
        #region 定数

        #endregion

        #region フィールド
        #region リソース
        /// <summary>
        /// Prefab shared by every piece; it is null until preload loads it and again after unload.
        /// </summary>
        static private GameObject m_Eff_00Org = null;
        #endregion

        static private bool m_Loaded = false;                       // 既に作成しているかどうか
        /// <summary>
        /// Time since the fall began, used in the fall equation.
        /// </summary>
        private float m_timer;
        #endregion

        /// <summary>
        /// Shadow created in EntryDirect; it is stopped when the piece lands or when StopEffect is
        /// called.
        /// </summary>
        cChaseBulletE0842 m_shadowEff;
        /// <summary>
        /// Optional spawner. When it has an mbChaseEnemy084, that component plays the fall and
        /// crash sounds and is told when the piece lands.
        /// </summary>
        public GameObject m_ParentObj;
        /// <summary>
        /// Copied to the break effect, which applies it as Euler angles.
        /// </summary>
        public Vector3 m_Angle;

        #region デバッグ用設定値
        #region 定数
        public float SPEED_DECELERATION = 50.0f;                     // プレイヤーに触れた時の速度低下率
        /// <summary>
        /// Fall acceleration in units per second squared. It has no default, and at zero m_Y stays
        /// at its starting height.
        /// </summary>
        public float BULLET_SPEED;                                   // 弾走行時のスピード
        public float BULLET_SCALE       = 1.0f;
        public float FALL_TIME          = 1.0f;
        public float LIFE_SPAN          = 3.0f;                      // 消滅までの時間
        #endregion
        #endregion

        public cChaseBulletE0841( GameObject obj ) : base( obj )
        {
            preload();
        }

        #region リソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne021_001/";
        static public void preload()
        {
            if ( !m_Loaded )
            {
                m_Eff_00Org = cResources.Load( EFFPATH + "Eff_ne021_001_Blizzaga_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }
        ~cChaseBulletE0841()
        {
        }
        #endregion

        #region 初期化系
        public override GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            // Without the prefab, nothing is created and null is returned.
            if ( m_Eff_00Org == null )
            {
                return null;
            }
            m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
            m_Object.transform.parent = parent;

            cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
            attackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK1;
            attackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

            // Height at entry, where the fall starts.
            m_firstY = m_Y;
            m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

            // If the shadow cannot be created, the piece is destroyed and null is returned, so
            // callers never receive a piece without a shadow.
            if ( !createShadowEffect() )
            {
                UnityEngine.Object.Destroy( m_Object );
                m_Object = null;
                return null;
            }

            // The "bomb" child stays hidden during the delay before the fall.
            visibleBomb( false );

			return m_Object;
		}
		#endregion

        /// <summary>
        /// m_firstY holds the start height. createdBreakEffect is set on the first call to
        /// createBulletBreakEffect, so the break effect and crash sound happen only once.
        /// </summary>
        float m_firstY;
        bool createdBreakEffect;

		#region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            if ( m_Object == null )
            {
                return;
            }

            float dt = Time.deltaTime;

            switch ( m_State )
            {
            // 出現
            case eAIState.AI_STATE_APPEAR:
                // The first update only loads the fall delay into avs; the countdown starts on the
                // next frame.
                m_State = eAIState.AI_STATE_ACCEL1;
                avs     = FALL_TIME;
                break;
            // 動作1
            case eAIState.AI_STATE_ACCEL1:
                // The state changes only when avs crosses below zero; a delay of exactly zero
                // still counts down once and starts the fall.
                if ( avs >= 0.0f )
                {
                    avs -= dt;
                    if ( avs < 0.0f )
                    {
                        m_timer = 0.0f;
                        visibleBomb( true );
                        m_State = eAIState.AI_STATE_ACCEL2;

                        if ( m_ParentObj != null )
                        {
                            mbChaseEnemy084 parentObj = m_ParentObj.GetComponent<mbChaseEnemy084>();
                            if ( parentObj != null )
                            {
                                parentObj.PlayAudio( parentObj.SE_FALL_ICE, m_Object );
                            }
                        }
                    }
                }
                break;
            // 動作2
            case eAIState.AI_STATE_ACCEL2:
                m_timer += dt;
                // Fall from rest under constant acceleration: y = y0 - a·t²/2. With m_firstY = 5
                // and BULLET_SPEED = 10, m_Y is 5 - 0.5·10·0.25 = 3.75 after 0.5 s, and the piece
                // reaches the ground after 1 s.
                m_Y = m_firstY - 0.5f * BULLET_SPEED * m_timer * m_timer;
                // On landing the break effect is created (no effect if it already exists), the
                // piece and shadow effects stop, the bomb child is removed, and the object remains
                // for LIFE_SPAN seconds.
                if ( m_Y < 0 )
                {
                    avs = 2.0f;

                    createBulletBreakEffect();
                    StopEffect( m_Object );

                    DeleteBomb();

                    m_shadowEff.StopEffect();

                    avs = LIFE_SPAN;
                    m_State = eAIState.AI_STATE_ACCEL3;
                }
                else if ( m_Y < 0.5f )
                {
                    // Below half a unit the break effect is created early, so it appears before
                    // impact. The break statement only leaves the switch.
                    if ( !createBulletBreakEffect() )
                    {
                        break;
                    }
                }
                break;
            // 動作3
            case eAIState.AI_STATE_ACCEL3:
                // Time the piece stays after landing, before it is destroyed and set to NONE.
                avs -= dt;
                if ( avs < 0 )
                {
                    UnityEngine.Object.Destroy( m_Object );
                    m_Object = null;
                    m_State = eAIState.AI_STATE_NONE;
                }
                break;
            }
        }
        /// <summary>
        /// Searches inactive children too, so a hidden bomb can be found again and shown.
        /// </summary>
        private void visibleBomb( bool enable )
        {
            Transform[] t = m_Object.GetComponentsInChildren<Transform>(true);
            foreach ( Transform t2 in t )
            {
                if ( t2.name == "bomb" )
                {
                    t2.gameObject.SetActive( enable );
                }
            }
        }
        /// <summary>
        /// Puts the shadow on the ground at the player's current X and Z, copies the scale, and
        /// registers it with m_MakeMap so it updates with the other bullets. If EntryDirect fails,
        /// it clears m_shadowEff and returns false.
        /// </summary>
        private bool createShadowEffect()
        {
            m_shadowEff = new cChaseBulletE0842(m_MakeMap.gameObject);
            if ( m_shadowEff == null )
            {
                return false;
            }
            m_shadowEff.BULLET_SCALE = BULLET_SCALE;
            GameObject effect = m_shadowEff.EntryDirect( m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), 0, m_MakeMap.GetPlayerZ() );
            if ( effect == null )
            {
                m_shadowEff = null;
                return false;
            }

            m_MakeMap.AddBullets( m_shadowEff );

            return true;
        }
        /// <summary>
        /// Runs its body once per piece. The flag is set before the attempt, so a failed attempt is
        /// not retried and later calls return true.
        /// </summary>
        private bool createBulletBreakEffect()
        {
            if ( createdBreakEffect )
            { 
                return true;
            }
            createdBreakEffect = true;

            cChaseBulletE0843 breakEffect = new cChaseBulletE0843( m_MakeMap.gameObject );
            if ( breakEffect == null)
            {
                return false;
            }

            breakEffect.m_Angle = m_Angle;

            breakEffect.BULLET_SCALE = BULLET_SCALE;
            // The break effect sits on the ground under the piece's current X and Z.
            GameObject effect = breakEffect.EntryDirect( m_MakeMap.gameObject.transform, m_X, 0, m_Z );
            if (effect == null)
            {
                return false;
            }

            m_MakeMap.AddBullets( breakEffect );

            // After playing the crash sound and reporting the landing, the spawner link is
            // cleared.
            if ( m_ParentObj && m_ParentObj != null )
            {
                mbChaseEnemy084 breakEffectParent = m_ParentObj.GetComponent<mbChaseEnemy084>();
                if ( breakEffectParent != null )
                {
                    breakEffectParent.PlayAudio( breakEffectParent.SE_CRASH_ICE, effect );
                    breakEffectParent.FalledBillizaga();
                }
                m_ParentObj = null;
            }


            return true;
        }

        /// <summary>
        /// Sets every fade component under the given object to stop; the object itself is left in
        /// place.
        /// </summary>
        private void StopEffect( GameObject effect )
        {
            if ( effect == null ) return;

            Eff_EnemyEffFade[] efe = effect.GetComponentsInChildren<Eff_EnemyEffFade>();

            foreach ( Eff_EnemyEffFade v in efe )
            {
                v.m_EffStop = true;
            }
        }

        /// <summary>
        /// Removes only the first child named "bomb".
        /// </summary>
        private void DeleteBomb()
        {
            Transform[] t = m_Object.GetComponentsInChildren<Transform>();
            foreach ( Transform t2 in t )
            {
                if ( t2.name == "bomb" )
                {
                    UnityEngine.Object.Destroy( t2.gameObject );
                    break;
                }
            }

        }

        /// <summary>
        /// Lets outside code stop the piece and its shadow. m_Object is cleared without being
        /// destroyed, so later UpdateEnemy calls return at once.
        /// </summary>
        public void StopEffect()
        {
            if ( m_Object != null )
            {
                DeleteBomb();
                StopEffect( m_Object );
                m_Object = null;
            }

            if ( m_shadowEff != null )
            {
                m_shadowEff.StopEffect();
            }
        }
        #endregion
    }

    /// <summary>
    /// Ground shadow of the falling piece. It carries attack info, counts LIFE_SPAN down from
    /// entry, destroys itself at zero, and the piece can stop its fade effects earlier through
    /// StopEffect.
    /// </summary>
    public class cChaseBulletE0842 : cChaseEnemy
    {
        static private GameObject m_Eff_01Org = null;

        #region 定数

        #endregion

        #region デバッグ用設定値
        #region 定数
        public float SPEED_DECELERATION = 50.0f;                     // プレイヤーに触れた時の速度低下率
        public float BULLET_SCALE       = 1.0f;
        public float LIFE_SPAN          = 10.0f;                      // 消滅までの時間
        public bool m_Wait              = false;
        public float m_AddX             = 0;
        public float m_AddY             = 0;
        public float m_AddZ             = 0;
        public float m_Angle            = 0;
        #endregion
        #endregion

        private float m_timer;

        private static bool m_Loaded = false;                       // 既に作成しているかどうか

        public cChaseBulletE0842( GameObject obj ) : base( obj )
        {
            preload();
        }
        #region リソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne021_001/";
        static public void preload()
        {
            if ( !m_Loaded )
            {
                m_Eff_01Org = cResources.Load( EFFPATH + "Eff_ne021_001_Blizzaga_01.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            m_Eff_01Org = null;
            m_Loaded = false;
        }
        ~cChaseBulletE0842()
        {
        }
        #endregion

        #region 初期化系
        public override GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            if ( m_Eff_01Org == null )
            {
                return null;
            }
            m_Object = UnityEngine.Object.Instantiate( m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation ) as GameObject;
            m_Object.transform.parent = parent;

            cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
            attackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK2;
            attackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
            // The countdown starts at entry, not on the first update as the piece's delay does.
            m_timer = LIFE_SPAN;

            m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;
            return m_Object;
        }
        #endregion

        #region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            if ( m_Object == null )
            {
                return;
            }

            // Once the time is below zero the object is destroyed and m_Object cleared, so later
            // updates and StopEffect do nothing.
            m_timer -= Time.deltaTime;
            if ( m_timer < 0 )
            {
                UnityEngine.Object.Destroy( m_Object );
                m_Object = null;
            }
        }
        #endregion

        /// <summary>
        /// Does nothing once the lifetime has run out and m_Object is null.
        /// </summary>
        public void StopEffect()
        {
            if ( m_Object == null ) return;
            Eff_EnemyEffFade[] efe = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();

            foreach ( Eff_EnemyEffFade v in efe )
            {
                v.m_EffStop = true;
            }
        }

    }

    /// <summary>
    /// Break effect at the landing point. It is oriented by m_Angle, lifts its "pos" child slightly
    /// above the ground, and is destroyed after LIFE_SPAN.
    /// </summary>
    public class cChaseBulletE0843 : cChaseEnemy
    {
        static private GameObject m_Eff_02Org = null;

        #region 定数

        #endregion

        #region デバッグ用設定値
        #region 定数
        public float SPEED_DECELERATION = 50.0f;                     // プレイヤーに触れた時の速度低下率
        public float BULLET_SCALE       = 1.0f;
        public float LIFE_SPAN          = 3.0f;                      // 消滅までの時間
        #endregion
        #endregion

        public Vector3 m_Angle;
        private float m_timer;
        public GameObject m_ParentObj;

        private static bool m_Loaded = false;                       // 既に作成しているかどうか

        public cChaseBulletE0843( GameObject obj ) : base( obj )
        {
            preload();
        }
        #region リソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne021_001/";
        static public void preload()
        {
            if ( !m_Loaded )
            {
                m_Eff_02Org = cResources.Load( EFFPATH + "Eff_ne021_001_Blizzaga_02.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            m_Eff_02Org = null;
            m_Loaded = false;
        }
        ~cChaseBulletE0843()
        {
        }
        #endregion

        #region 初期化系
        public override GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            if ( m_Eff_02Org == null )
            {
                return null;
            }
            m_Object = UnityEngine.Object.Instantiate( m_Eff_02Org, m_Eff_02Org.transform.position, m_Eff_02Org.transform.rotation ) as GameObject;
            m_Object.transform.parent = parent;

            cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
            attackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK2;
            attackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
            m_timer = LIFE_SPAN;
            // m_Angle must be set before EntryDirect; createBulletBreakEffect copies it from the
            // piece.
            m_Object.transform.eulerAngles = m_Angle;

            m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

            // 炎は地面から少し浮かす
            Transform[] ts = m_ObjControl.GetComponentsInChildren<Transform>();
            // Only the first child named "pos" is raised, by 0.1 units.
            foreach( Transform t in ts )
            {
                if ( t.name == "pos" )
                {
                    t.localPosition = new Vector3( 0, 0.1f, 0 );
                    break;
                }
            }

            return m_Object;
        }
        #endregion

        #region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            m_timer -= Time.deltaTime;
            if ( m_timer < 0 )
            {
                UnityEngine.Object.Destroy( m_Object );
            }
        }

        #endregion
    }
}
