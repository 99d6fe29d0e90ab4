/*
 * Shows the large hit effect on the ground at the given X and Z and destroys it about 2.1 seconds
 * later; the y argument is ignored. preload loads the prefab once into a shared static field, so
 * it must be loaded before EntryDirect instantiates it. UpdateEnemy runs a two-state countdown.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
    /// プレイヤー探索の敵の弾
    /// </summary>
    public class cChaseBulletH002 : cChaseEnemy
    {
        #region 定数
        const float LIFE_SPAN = 2.1f;
        #endregion

        #region フィールド
        #region リソース
        static GameObject m_HitOrg = null;
        #endregion

        static private bool m_Loaded = false;                       // 既に作成しているかどうか
        #endregion

        public bool m_Wait = false;

        public cChaseBulletH002( GameObject obj ) : base( obj )
        {
            preload();
        }

        #region リソース
        static public void preload()
        {
            if ( !m_Loaded )
            {
                m_HitOrg = cResources.Load( "Assets/ABResources/Chase/Effect/Hit/Eff_Hit_BigType_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
            }
        }
        static public void unload()
        {
            m_HitOrg = null;
            m_Loaded = false;
        }
        ~cChaseBulletH002()
        {
        }
        #endregion

        #region 初期化系
        public override GameObject EntryDirect( Transform parent, float x, float y, float z )
        {
            m_Object = UnityEngine.Object.Instantiate( m_HitOrg, m_HitOrg.transform.position, m_HitOrg.transform.rotation ) as GameObject;
            m_Object.transform.parent = parent;

            m_X = x;
            // Height is forced to zero whatever y the caller passes.
            m_Y = 0;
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
                m_State = eAIState.AI_STATE_ACCEL1;
                // The first update only loads the timer; the countdown starts on the next frame.
                avs     = LIFE_SPAN;
                break;
            // 動作1
            case eAIState.AI_STATE_ACCEL1:
                if ( avs > 0.0f )
                {
                    avs -= dt;
                    // The effect is removed once the timer goes below zero. With dt = 1.0 the
                    // timer goes 2.1, 1.1, 0.1, -0.9, so the third counting frame removes it and
                    // sets the state to NONE.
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
