/*
 * Flies a fireball from the player's side to the boss along a tilted arc and, on arrival, drains
 * boss HP down to a shield floor. EntryDirect picks a random peak height, speed and tilt, then
 * derives the cycle time and gravity of the arc from the distance to the boss. UpdateEnemy moves X
 * and Z straight toward the boss's current position while Y follows a parabola, and rotates the
 * result by the tilt. At 95% of the flight the fireball adds energy, lowers HP, updates the HP
 * display and destroys itself.
 */
using System;
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	/// <summary>
    /// プレイヤー探索の敵の弾
    /// </summary>
    public class cChaseBulletM001 : cChaseEnemy
    {
        #region 定数
        const float BULLET_SPEED1   = 50.0f;                          // 弾移動の速度
        const float BULLET_SPEED2   = 60.0f;
        const float TOP_Y1          = 6.0f;                         // 弾の上昇限界
        const float TOP_Y2          = 11.0f;

        /// <summary>
        /// Tilt limit in degrees. Multiplying two random values in -1..1 makes small tilts more
        /// likely, and 0.017453292 converts degrees to radians.
        /// </summary>
        const float ANGLE_RANGE     = 60.0f;                        // 最大角度(度)
        const float BULLET_CYCLE    = 1.0f;                         // 空中にある時間（秒）
        const float BULLET_SCALE_WAIT=1.0f;
        /// <summary>
        /// Base height under the arc; Y starts and ends the flight at this value.
        /// </summary>
        const float EARTH_Y         = 0.5f;
        #endregion

        #region フィールド
        static private bool m_Loaded = false;                       // 既に作成しているかどうか
        
        private float m_BulletSpeed;                                // 弾の移動速度
        private float m_X0;
        private float m_Z0;
        private float m_Angle;
        private float m_AngSin;
        private float m_AngCos;
        #endregion
        #region パブリック
        public float m_Gravity;
        public float m_LapTime;
        public float m_TotalTime;
        public float m_CycleTime;
        public float m_TopY;
        #endregion
        #region プライベート
        private cChaseEnemy m_Boss;
        #endregion

        public cChaseBulletM001( GameObject obj ) : base( obj )
        {
            preload();
        }

        #region リソース
        static GameObject m_BulletOrg  = null;
        static public void preload()
        {
            if ( !m_Loaded )
            {
                m_BulletOrg  = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Eff_Fire_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            m_BulletOrg = null;
            m_Loaded = false;
        }
        ~cChaseBulletM001()
        {
        }
        #endregion

        private void SmokeEnabled( bool val )
        {
            ParticleSystem[] pss = m_ObjControl.GetComponentsInChildren<ParticleSystem>();
            foreach ( ParticleSystem p in pss )
            {
                p.enableEmission = val;
            }
        }

        #region 初期化系
        public GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            // m_MakeMap must have a boss, because m_Boss position is read on every update.
            m_Boss   = m_MakeMap.GetBoss();
            m_Object = UnityEngine.Object.Instantiate( m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation ) as GameObject;
            m_Object.transform.parent = parent;

            m_X0 = x;
            m_Z0 = z;

            m_X = x;
            m_Y = y;
            m_Z = z;

            m_TopY  = UnityEngine.Random.Range( TOP_Y1, TOP_Y2 );
            m_BulletSpeed   = UnityEngine.Random.Range( BULLET_SPEED1, BULLET_SPEED2 );
            m_Angle = (UnityEngine.Random.Range(-1.0f,1.0f)*UnityEngine.Random.Range(-1.0f,1.0f))*ANGLE_RANGE*0.017453292f;
            m_AngCos= Mathf.Cos( m_Angle );
            m_AngSin= Mathf.Sin( m_Angle );

            // Distance from the player to the boss along Z. With Z = 110, speed 55 and
            // BULLET_CYCLE 1, lapTime = 110 / 110 = 1.
            float Z = m_MakeMap.GetBossZ() + m_Boss.m_Z - m_MakeMap.GetPlayerOffset();
            float lapTime = (Z / ( m_BulletSpeed * BULLET_CYCLE * 2.0f ) );
            m_LapTime   = lapTime;
            m_TotalTime = 0.0f;
            m_CycleTime = lapTime * 2.0f;
            // Gravity chosen so that falling from the peak takes lapTime: 0.5·g·lapTime² = m_TopY.
            // With m_TopY = 8 and lapTime = 1, g = 16.
            m_Gravity   = 2.0f * m_TopY / (lapTime*lapTime);

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

            return m_Object;
        }
        #endregion

        #region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            switch ( m_State )
            {
            // 出現
            case eAIState.AI_STATE_APPEAR:
                m_State = eAIState.AI_STATE_ACCEL1;
                break;
            // 動作1
            case eAIState.AI_STATE_ACCEL1:
                float Ratio = 0.0f;
                m_TotalTime += Time.deltaTime;
                Ratio = m_TotalTime/m_CycleTime;
                // Clamped so the lerps stop at the target instead of overshooting.
                if( Ratio > 1.0f )
                {
                    Ratio=1.0f;
                }
                m_LapTime   += Time.deltaTime;
                if( m_LapTime > m_CycleTime )
                {
                    m_LapTime -= m_CycleTime;
                }

                float curveX = Mathf.Lerp( m_X0, m_Boss.m_X, Ratio );
                m_Z = Mathf.Lerp( m_Z0, m_MakeMap.GetBossZ() + m_Boss.m_Z, Ratio );
                // curveY is the time from the peak. m_LapTime starts at half the cycle, giving
                // curveY = lapTime and Y = EARTH_Y. curveY shrinks to 0 (Y = EARTH_Y + m_TopY) as
                // m_LapTime reaches the cycle and wraps, then grows again, so one arc spans the
                // whole flight.
                float   curveY = m_LapTime < m_CycleTime*0.5f ? m_LapTime : m_CycleTime - m_LapTime;
                float   Y = EARTH_Y + m_TopY - 0.5f * m_Gravity * curveY * curveY;
                // Rotates the (curveX, Y) point by m_Angle about the origin, which tilts the arc
                // sideways.
                m_X = curveX*m_AngCos - Y*m_AngSin;
                m_Y = curveX*m_AngSin + Y*m_AngCos;
                // Arrival counts as 95% of the flight time.
                if ( Ratio >= 0.95f )
                {
                    float shieldRate = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_SHIELD_RATE );
                    // HP floor for the drain. With hpMax = 10000 and a rate of 30, shieldHp =
                    // 3000.
                    long shieldHp    = (int)( cBattleParam.instance.enemy.hpMax * shieldRate * 0.01f );
                    if ( cBattleParam.instance.enemy.hp > shieldHp )
                    {
                        m_MakeMap.AddEnergy( 1 );
                        // Each arrival removes 100 HP. If that would go below the floor, HP is set
                        // to the floor and the shield turns on.
                        long hp = cBattleParam.instance.enemy.hp - 100;
                        if ( hp < shieldHp )
                        {
                            cBattleParam.instance.enemy.hp = shieldHp;
                            m_MakeMap.BossShield = true;
                        }
                        else
                        {
                            cBattleParam.instance.enemy.hp = hp;
                        }
                        m_MakeMap.raceView.SetEnemyHp( cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax );
                    }
                    else
                    {
                        // When HP is already at or below the floor, no energy is added, no damage
                        // is done, and the shield is set.
                        m_MakeMap.BossShield = true;
                    }
                    UnityEngine.Object.Destroy( m_Object );
                    m_Object = null;
                    m_ObjControl = null;
                    m_State = eAIState.AI_STATE_NONE;
                }
                break;
            }
        }
        #endregion
    }

}
