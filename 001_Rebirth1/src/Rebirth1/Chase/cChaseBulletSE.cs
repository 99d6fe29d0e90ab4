/*
 * Keeps a dying enemy's sounds playing after the enemy is gone. EntryDirect creates an empty
 * holder at the enemy's position and moves every currently playing AudioSource object under it.
 * UpdateEnemy destroys the holder once the inherited IsAudioPlaying returns false.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
    /// プレイヤー探索の敵の弾
    /// </summary>
    public class cChaseBulletSE : cChaseEnemy
    {
        #region 定数

        #endregion

        #region フィールド
        #endregion

        #region デバッグ用設定値
        #region 定数

        #endregion
        #endregion

        public cChaseBulletSE( GameObject obj ) : base( obj )
        {
        }
        ~cChaseBulletSE()
        {
        }
        #region 初期化系
        public GameObject EntryDirect( Transform parent, cChaseEnemy orgEnemy )
        {
            m_Object = new GameObject();
            m_Object.transform.parent = parent;
            // The name is built from the original enemy object, so that object must still exist at
            // this call.
            m_Object.name = "DeadSe_" + orgEnemy.GetObject().name;

            AudioSource[] audios = orgEnemy.GetObject().GetComponentsInChildren<AudioSource>();
            foreach ( AudioSource a in audios )
            {
                if ( a.isPlaying )
                {
                    // Reparented with a reset local transform so the sound sits at the holder's
                    // origin; sources that are not playing stay with the enemy.
                    a.gameObject.transform.parent = m_Object.transform;
                    a.gameObject.transform.localPosition = Vector3.zero;
                    a.gameObject.transform.localRotation = Quaternion.identity;
                    a.gameObject.transform.localScale    = Vector3.one;
                }
            }

            m_X = orgEnemy.m_X;
            m_Y = orgEnemy.m_Y;
            m_Z = orgEnemy.m_Z;

            // Starts directly in the waiting state, with no appear step.
            m_State = eAIState.AI_STATE_ACCEL1;

            return m_Object;
        }
        #endregion

        #region 更新
        public override void UpdateEnemy( float px, float pz )
        {
            float dt = Time.deltaTime;

            switch ( m_State )
            {
            case eAIState.AI_STATE_ACCEL1:
                // Checked every frame; the holder is removed on the first frame it returns false.
                bool isLoop = IsAudioPlaying();
                if ( isLoop == false )
                {
                    avs = 0;
                    UnityEngine.Object.Destroy( m_Object );
                    m_Object     = null;
                    m_ObjControl = null;
                    m_State      = eAIState.AI_STATE_NONE;
                }
                break;
            }
        }
        #endregion
    }
}
