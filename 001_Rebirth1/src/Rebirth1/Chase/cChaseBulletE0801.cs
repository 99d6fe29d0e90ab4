/*
 * Spawns a tornado effect a short distance ahead of a firing point and moves it in a straight line
 * until its life runs out or it passes the road edge. It then fades the tornado out and destroys
 * it one second later. The constructor calls preload because EntryDirect needs both shared
 * prefabs; unload clears them so the next preload loads them again. Callers set BULLET_DIRECTION,
 * m_ScaleX and m_ScaleZ before EntryDirect. EntryDirect turns the direction into a per-second
 * velocity, and UpdateEnemy adds that velocity each frame.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
    /// プレイヤー探索の敵の弾
    /// </summary>
    public class cChaseBulletE0801 : cChaseEnemy
    {
        #region 定数
        /// <summary>
        /// Half-width of the road on the X axis. The bullet leaves the moving state once m_X passes
        /// +ROAD_WIDTH while heading right, or -ROAD_WIDTH while heading left.
        /// </summary>
        private const float ROAD_WIDTH = 2.0f;                      // 道路幅
        #endregion

        #region フィールド
        #region リソース
        static private GameObject s_Eff_00Org = null;
        static private GameObject s_Eff_01Org = null;
        #endregion

        /// <summary>
        /// Shared by all instances together with the two prefab fields, so each prefab loads once
        /// until unload resets the flag.
        /// </summary>
        static private bool m_Loaded = false;                       // 既に作成しているかどうか
        #region パブリック
        public float m_ScaleX;
        public float m_ScaleZ;
        /// <summary>
        /// Read as a direction by EntryDirect, which then overwrites it in place with the velocity.
        /// A second EntryDirect on the same instance would scale it again.
        /// </summary>
        public Vector3 BULLET_DIRECTION;                            // 弾の進行方向
        #endregion

        #region プライベート
        private float m_lifeTime;                                   // 生存時間
        private Vector3 m_moveDirection;                            // 動くとき用の方向
        #endregion
        #endregion

        #region デバッグ用設定値
        #region 定数
        public float SPEED_DECELERATION = 10.0f;                     // プレイヤーに触れた時の速度低下率
        public float BULLET_SPEED       = 6.0f;                      // 弾走行時のスピード
        public float LIFE_TIME          = 3.0f;
        public float TORNADE_APPEAR_DIST = 2.0f;                    // 竜巻発生位置

        #endregion
        #endregion

        public cChaseBulletE0801( GameObject obj ) : base( obj )
        {
            preload();
        }

		#region リソース
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne020_001/";

        static public void preload()
        {
            if ( !m_Loaded )
            {
                s_Eff_00Org = cResources.Load( EFFPATH + "Eff_ne020_001_Destruct_00.prefab", typeof(GameObject) ) as GameObject;
                s_Eff_01Org = cResources.Load( EFFPATH + "Eff_ne020_001_Tornado_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            s_Eff_00Org = null;
            s_Eff_01Org = null;
            m_Loaded = false;
        }
        ~cChaseBulletE0801()
        {
        }
        #endregion

        #region 初期化系
        public override GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            // Both prefabs are needed; if either is missing, nothing is created and null is
            // returned.
            if ( s_Eff_00Org == null || s_Eff_01Org == null )
            {
                Logger.error("TornadeEffect is null.");
                return null;
            }
            // The tornado becomes the root object that carries the attack info. The destruct
            // effect is parented under it, so destroying the root removes both.
            m_Object = UnityEngine.Object.Instantiate( s_Eff_01Org, s_Eff_01Org.transform.position, s_Eff_01Org.transform.rotation ) as GameObject;

            cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
            attackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_080_ATTACK2;
            attackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

            GameObject simpleEffect = UnityEngine.Object.Instantiate( s_Eff_00Org, s_Eff_00Org.transform.position, s_Eff_00Org.transform.rotation ) as GameObject;
            simpleEffect.transform.parent = m_Object.transform;

            m_Object.transform.parent = parent;

            float pos = TORNADE_APPEAR_DIST;

            // The start point lies TORNADE_APPEAR_DIST along the direction, divided by the axis
            // scale. For example, x = 0, direction.x = 1, m_ScaleX = 1 and a distance of 2 give
            // m_X = 2. Y is pinned to the ground.
            m_X = x + BULLET_DIRECTION.x / m_ScaleX * pos;
            m_Y = 0;
            m_Z = z + BULLET_DIRECTION.z / m_ScaleZ * pos;

            GetObjControl();
            m_State  = eAIState.AI_STATE_ACCEL1;
            m_lifeTime = LIFE_TIME;


            // Scaling happens after the start point is computed, so the start offset still uses
            // the raw direction. With BULLET_SPEED 6 and scale 1, a direction.x of 1 becomes 6
            // units per second.
            BULLET_DIRECTION.x *= BULLET_SPEED / m_ScaleX;
            BULLET_DIRECTION.z *= BULLET_SPEED / m_ScaleZ;
			
			return m_Object;
		}
		#endregion

		#region 消去処理
        /// <summary>
        /// Removes every child named "bomb", sets every Eff_EnemyEffFade to stop and mutes all
        /// audio. The object then stays in the scene for one more second before destroyEffect
        /// removes it.
        /// </summary>
        private void fadeOutEffect()
        {
            if ( m_Object == null )  return;

            // 打ち上げ効果をフェードで消すためにEff_EnemyEffFadeを操作する
            Transform[] t = m_Object.GetComponentsInChildren<Transform>();
            foreach ( Transform t2 in t )
            {
                if ( t2.name == "bomb" )
                {
                    UnityEngine.Object.Destroy( t2.gameObject );
                }
            }

            Eff_EnemyEffFade[] efe = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();

            foreach ( Eff_EnemyEffFade v in efe )
            {
                v.m_EffStop = true;
            }

            // とりあえずBGM、SE音量を消しておく
            AudioSource[] audio = m_Object.GetComponentsInChildren<AudioSource>();
            foreach ( AudioSource a in audio )
            {
                a.volume = 0;
            }
        }

        private void destroyEffect()
        {
            if ( m_Object == null) return;

            // 親オブジェクトを消す
            UnityEngine.Object.Destroy( m_Object );
            m_Object = null;
        }
        #endregion

        #region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            if ( m_Object == null )
            {
                return;
            }

            // Position advances every frame in both states, so the fading tornado keeps drifting
            // during its last second.
            m_X += BULLET_DIRECTION.x * Time.deltaTime;
            m_Z += BULLET_DIRECTION.z * Time.deltaTime;

            m_lifeTime -= Time.deltaTime;

            switch ( m_State )
            {
            // 動作1
            case eAIState.AI_STATE_ACCEL1:
                // The sign of the velocity picks which road edge is checked; an X velocity of zero
                // counts as heading left.
                if ( m_lifeTime < 0 ||
                     (BULLET_DIRECTION.x> 0 && m_X > ROAD_WIDTH) ||
                     (BULLET_DIRECTION.x<= 0 && m_X < -ROAD_WIDTH) )
                {
                    m_State = eAIState.AI01_STATE_ACCEL2;
                    fadeOutEffect();
                    // Reuses the life timer as the one-second delay between fade and destruction.
                    m_lifeTime = 1.0f;
                }
                break;
            case eAIState.AI01_STATE_ACCEL2:
                if( m_lifeTime < 0 )
                {
                    m_State = eAIState.AI01_STATE_ACCEL3;
                    // After this m_Object is null, so later calls return at the top of the method.
                    destroyEffect();
                }
                break;

            }

            // When the race is closing, the object is removed at once in any state; destroyEffect
            // returns early if it is already gone.
            if ( m_MakeMap.IsRaceStatClosing() )
            {
                destroyEffect();
            }
        }

        #endregion
    }

}
