/*
 * Shows a hit effect at the given point and destroys it about 2.1 seconds later. preload loads the
 * prefab once into a static field shared by all instances. EntryDirect instantiates that prefab,
 * so it must be loaded before entry. UpdateEnemy then runs a two-state countdown.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
    /// プレイヤー探索の敵の弾
    /// </summary>
    public class cChaseBulletH001 : cChaseEnemy
    {
        #region 定数
        /// <summary>
        /// Seconds counted from the second update until the effect is destroyed.
        /// </summary>
        const float LIFE_SPAN = 2.1f;
        #endregion

        #region フィールド
        #region リソース
        static GameObject m_HitOrg = null;
        #endregion

        static private bool m_Loaded = false;                       // 既に作成しているかどうか
        #endregion

        public bool m_Wait = false;

        public cChaseBulletH001( GameObject obj ) : base( obj )
        {
            preload();
        }

        #region リソース
        static public void preload()
        {
            if ( !m_Loaded )
            {
                m_HitOrg = cResources.Load( "Assets/ABResources/Chase/Effect/Hit/Eff_Hit_Demo_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            m_HitOrg = null;
            m_Loaded = false;
        }
        ~cChaseBulletH001()
        {
        }
        #endregion

        #region 初期化系
        public override GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            m_Object = UnityEngine.Object.Instantiate( m_HitOrg, m_HitOrg.transform.position, m_HitOrg.transform.rotation ) as GameObject;
            m_Object.transform.parent = parent;

            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

            return m_Object;
        }
		#endregion
		
		#region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            float dt = Time.deltaTime;

            switch (m_State)
            {
            // 出現
            case eAIState.AI_STATE_APPEAR:
                // The first update only loads the timer; counting starts on the next frame, so the
                // effect lasts LIFE_SPAN plus one frame.
                m_State = eAIState.AI_STATE_ACCEL1;
                avs     = LIFE_SPAN;
                break;
            // 動作1
            case eAIState.AI_STATE_ACCEL1:
                if ( avs > 0.0f )
                {
                    avs -= dt;
                    // The effect is destroyed once the timer drops below zero. With dt = 0.5 the
                    // timer goes 2.1, 1.6, 1.1, 0.6, 0.1, -0.4, so the fifth counting frame
                    // removes it.
                    if ( avs < 0.0f )
                    {
                        avs = 0.0f;
                        UnityEngine.Object.Destroy( m_Object );
                        m_Object    = null;
                        m_ObjControl= null;
                        m_State     = eAIState.AI_STATE_NONE;
                    }
                }
                break;
            }
        }
        #endregion
    }
}
