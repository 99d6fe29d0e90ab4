/*
 * Builds a window listing a weapon recipe's ingredients, each row showing a thumbnail, the
 * ingredient name, the required count and the player's current count. setRecipe rebuilds only when
 * the recipe id changes. createView tears down the old objects, then reads ingredients and counts
 * from cWeaponRecipeDB and the stock from cPlayerWealth. Every piece is parented under one root,
 * which moves to its final centered place only after the rows are laid out. destroyView releases
 * the window, captions, line and per-row objects, and finally the root.
 */
using System;
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;
using Utility = Rebirth1.Custom.Utility;


namespace Rebirth1.Custom
{
    public class cRecipeView
    {
        //------------------------------------------------------------
        // 定数
        //------------------------------------------------------------
        private const float WINDOW_WIDTH    = 482.0f;
        private const float WINDOW_HEIGHT   = 256.0f;


        //------------------------------------------------------------
        // メンバ変数
        //------------------------------------------------------------
        private eWeaponRecipe           m_ID;
        private GameObject              m_Parent;

        private GameObject              m_Window;
        private GameObject              m_CaptionIngredient;
        private GameObject              m_CaptionNumber;
        private GameObject              m_CaptionNecessary;

        /// <summary>
        /// Row count of the current view; destroyView loops over it and resets it to zero.
        /// </summary>
        private int                     m_IngredientNumber;
        private cIngredientThumbnail[]  m_Thumbs;
        private GameObject[]            m_NecessaryNumbers;
        /// <summary>
        /// Stock labels per row, filled from the player's ingredient box at build time only.
        /// </summary>
        private GameObject[]            m_CurrenctNumbers;
        private GameObject[]            m_IngredientNames;

        private GameObject              m_HorizontalBar;


        public cRecipeView()
        {
        }


        //------------------------------------------------------------
        // 表示をリフレッシュする
        //------------------------------------------------------------
        public void setRecipe( eWeaponRecipe id )
        {
            // Passing the current id again does nothing, so a change in the player's stock shows
            // only after createView is called directly.
            if ( id != m_ID )
            {
                m_ID    = id;
                createView();
            }
        }


        /************************************************************/
        //
        // 生成・破棄
        //
        //

        //------------------------------------------------------------
        // 表示を作成する
        //------------------------------------------------------------
        public void createView()
        {
            // データが不正なら戻る
            destroyView();
            // None leaves the view empty after the old objects are destroyed.
            if ( m_ID == eWeaponRecipe.None )
            {
                return;
            }


            // ゲームオブジェクトを作る
            m_Parent = new UnityEngine.GameObject( "cRecipeView" );
            cLayout.SetPosition( m_Parent.transform, eLayout.LEFT, 0, 0, 0 );


            // ウィンドウを作る
            m_Window    = cCommonWindow.GenerateObj( WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP );
            // The window is placed at z 10, a different depth from the captions and rows at z 0.
            cLayout.SetScale( m_Window.transform );
            cLayout.SetPosition( m_Window.transform, eLayout.LEFT, 0, 0, 10 );
            m_Window.transform.parent   = m_Parent.transform;


            // キャプションを作る
            cTextObjParam           param   = new cTextObjParam();
            param.fontSize          = 24;
            cTextObj    cap = new cTextObj( param );
            m_CaptionIngredient = cap.GenerateObj( "必要素材", eOriginIs.LEFT_TOP );

            cLayout.SetScale( m_CaptionIngredient.transform );
            cLayout.SetPosition( m_CaptionIngredient.transform, eLayout.LEFT, 24, 10, 0 );
            m_CaptionIngredient.transform.parent    = m_Parent.transform;

            m_CaptionNumber = cap.GenerateObj( "所持数", eOriginIs.LEFT_TOP );

            cLayout.SetScale( m_CaptionNumber.transform );
            cLayout.SetPosition( m_CaptionNumber.transform, eLayout.LEFT, 380, 10, 0 );
            m_CaptionNumber.transform.parent = m_Parent.transform;

            m_CaptionNecessary  = cap.GenerateObj( "必要数", eOriginIs.LEFT_TOP );
            Utility.set2D( m_CaptionNecessary, eLayout.LEFT, new Vector3( 300, 10, 0 ), Vector3.one, m_Parent );


            // 横線を作る
            m_HorizontalBar = cCommonLine.GenerateObj( eLineKind.ONE, 466, eOriginIs.LEFT_TOP );
            cLayout.SetScale( m_HorizontalBar.transform );
            cLayout.SetPosition( m_HorizontalBar.transform, eLayout.LEFT, 8, 32, 0 );
            m_HorizontalBar.transform.parent    = m_Parent.transform;


            param.fontSize          = 24;
            cap = new cTextObj( param );


            // 必要素材の数だけアイコンを作る
            m_IngredientNumber      = cWeaponRecipeDB.getIngredientNumber( m_ID );
            m_CurrenctNumbers       = new GameObject[ m_IngredientNumber ];
            m_NecessaryNumbers      = new GameObject[ m_IngredientNumber ];
            m_IngredientNames       = new GameObject[ m_IngredientNumber ];
            m_Thumbs                = new cIngredientThumbnail[ m_IngredientNumber ];
            // Scales 114-unit thumbnails down to 59.85, so each row is 59.85 + 4 = 63.85 tall.
            float enlargeRatio      = 0.525f;
            for ( int i=0; i<m_IngredientNumber; i++ )
            {
                // アイコン
                eIngredient ingID   = cWeaponRecipeDB.getIngredient( m_ID, i );
                    // アイコンはIngredientThumbnailを使う
                m_Thumbs[i]         = new cIngredientThumbnail();
                m_Thumbs[i].setIngredientDB( new cIngredientDB( ingID ) );
                // Row i's thumbnail top is at 44 + 63.85·i; for example, row 2 is at 171.7.
                cLayout.SetPosition( m_Thumbs[i].getGameObject().transform, eLayout.LEFT, 32, 44.0f + ( 114.0f*enlargeRatio+4 )*i, 0 );
                m_Thumbs[i].getGameObject().transform.localScale    = Vector3.one*enlargeRatio;
                m_Thumbs[i].getGameObject().transform.parent        = m_Parent.transform;


                // 必要数
                int needNumber  = cWeaponRecipeDB.getNumber( m_ID, i );
                // Right-aligned, so the required counts line up against x 352 whatever their digit
                // count.
                m_NecessaryNumbers[i]   = cap.GenerateObj( needNumber.ToString(), eOriginIs.RIGHT_TOP );
                // Text rows sit 23 lower than their thumbnail, so row 0's text is at y 67.
                Utility.set2D( m_NecessaryNumbers[i], eLayout.LEFT, new Vector3( 352, 67.0f + ( 114.0f*enlargeRatio+4 )*i ), Vector3.one, m_Parent );

                // 所持数
                int currentNumber   = cPlayerWealth.Instance.IngredientBox.getNumber( ingID );
                // Having exactly the needed amount counts as enough. With a need of 3, holding 3
                // prints "3", while holding 2 prints "[c赤]2".
                if ( currentNumber >= needNumber )
                {
                    m_CurrenctNumbers[i]    = cap.GenerateObj( currentNumber.ToString(), eOriginIs.RIGHT_TOP );
                }
                else
                {
                    m_CurrenctNumbers[i]    = cap.GenerateObj( "[c赤]"+currentNumber.ToString(), eOriginIs.RIGHT_TOP );
                }
                Utility.set2D( m_CurrenctNumbers[i], eLayout.LEFT, new Vector3( 438, 67.0f+(114.0f*enlargeRatio+4)*i ), Vector3.one, m_Parent );
            
                // 素材名
                m_IngredientNames[i]    = cap.GenerateObj( cIngredientDB.getName( ingID ), eOriginIs.LEFT_TOP );
                // The name starts 6 units right of the scaled thumbnail: 32 + 59.85 + 6 = 97.85.
                Utility.set2D( m_IngredientNames[i], eLayout.LEFT, new Vector3( 32+114*enlargeRatio+6, 67.0f+(114.0f*enlargeRatio+4)*i ), Vector3.one, m_Parent );
            }


            // Moved last because the children were laid out relative to a root at the origin; they
            // follow it to the centered spot.
            cLayout.SetPosition( m_Parent.transform, eLayout.CENTER, 185.5f, 192.0f, -200 );
        }


        //------------------------------------------------------------
        // 表示を削除する
        //------------------------------------------------------------
        public void destroyView()
        {
            if ( m_Window != null )
            {
                // Object.Destroy takes effect at the end of the frame, so old pieces can still be
                // on screen in the frame in which a rebuild happens.
                UnityEngine.Object.Destroy( m_Window );
                m_Window    = null;
            }
            if ( m_CaptionIngredient != null )
            {
                UnityEngine.Object.Destroy( m_CaptionIngredient );
                m_CaptionIngredient = null;
            }
            if ( m_CaptionNumber != null )
            {
                UnityEngine.Object.Destroy( m_CaptionNumber );
                m_CaptionNumber     = null;
            }

            Utility.destroy( ref m_CaptionNecessary );
            if ( m_HorizontalBar != null )
            {
                UnityEngine.Object.Destroy( m_HorizontalBar );
                m_HorizontalBar     = null;
            }

            // Runs over m_IngredientNumber rows, which is zero before the first build, so the loop
            // is skipped then.
            for ( int i=0; i<m_IngredientNumber; i++ )
            {
                m_Thumbs[i].destroyView();
                m_Thumbs[i] = null;
                Utility.destroy( ref m_NecessaryNumbers[i] );
                Utility.destroy( ref m_CurrenctNumbers[i] );
            }
            // Reset so that a second call skips the loop, since the m_Thumbs entries are already
            // null and calling destroyView on them would throw.
            m_IngredientNumber  = 0;
            Utility.destroy( ref m_Parent );
        }


        /************************************************************/
        //
        // アクセサ
        //
        //
        public GameObject   getGameObject()
        {
            return m_Parent;
        }
    }
}
