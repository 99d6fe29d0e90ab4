/*
 * Builds a scrollable grid of ingredient thumbnails from the player's ingredient box, with one
 * thumbnail for each owned ingredient id and three thumbnails to a row inside a fixed screen area.
 * createExpansion runs listup, which fills m_Containers, and destroyExpansion tears those
 * thumbnails down again. Tapping a thumbnail inside the area records it as the selection. While a
 * sort window is open, update waits for it to close, takes its sort type and re-sorts before the
 * base list update resumes. With IsReinforce set, only ingredients of the Addition type are
 * listed.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Sys;

namespace Rebirth1.Custom
{
    public class cIngredientList : cScrollList<cIngredientDB, cIngredientThumbnail>
    {
        public const float VIEW_PARAM_X = 16;
        public const float VIEW_PARAM_Y = 32;

        /// <summary>
        /// Only listup reads this flag, so a change takes effect the next time the list is rebuilt.
        /// </summary>
        public bool IsReinforce{ get{ return m_IsReinforce; } set{ m_IsReinforce = value; } }


        private cMateriaListParameter m_ExpandedParam;
        private eMateriaListMode m_Mode;
        private bool m_SortingMode = false;
        private bool m_IsReinforce = false;
        private cMateriaSortWindow.eSortType m_SortType = cMateriaSortWindow.eSortType.Atk;
        private int m_ElementFlag = 0;
        private cMateriaSortWindow m_SortWindow;


        public cIngredientList()
        {
            m_ExpandedParam = new cMateriaListParameter();
            m_Param = m_ExpandedParam;
            m_Param.RowNum = 2;
            m_Param.ColumnNum = 3;

            m_ExpandedParam.Area = new Rect( 300, 64, 400, 337 );

        }

        protected override void createExpansion()
        {
            listup();
        }

        public void listup()
        {
            cIngredientBox box = cPlayerWealth.Instance.IngredientBox;

            // The fixed capacity of 400 covers every id the loop can visit, and the slots past
            // m_ContainerNumber stay null.
            m_Containers = new cIngredientThumbnail[400];

            m_ContainerNumber = 0;

            float x = m_ExpandedParam.Area.x;
            float y = m_ExpandedParam.Area.y;

            // Ids 1 through 399 are scanned in order, and id 0 is never visited.
            for (int i=1; i<400; i++)
            {
                eIngredient id = (eIngredient)i;
                if(m_IsReinforce)
                {
                    if(cIngredientDB.getType(id) != eIngredientType.Addition)
                    {
                        continue;
                    }
                }

                int number = box.getNumber( id );

                // Ids whose count in the box is zero or below are skipped, which keeps the filled
                // slots packed with no gaps.
                if( number <= 0 )
                {
                    continue;
                }

                cIngredientDB db = new cIngredientDB( id );
                
                int serial = m_ContainerNumber++;
                // The grid cell comes from the running slot number. With ColumnNum 3, slot 4 gives
                // row 1 and column 1, so the thumbnail sits one ItemWidth right of and one
                // ItemHeight below the area's top-left corner at (300, 64).
                int gy = serial / m_ExpandedParam.ColumnNum;
                int gx = serial % m_ExpandedParam.ColumnNum;

                m_Containers[ serial ] = new cIngredientThumbnail( eLayer.GUI_Divide );
                // setNumber runs before setData, but the thumbnail's createView runs the count
                // update again, so the count shows once the view exists.
                m_Containers[ serial ].setNumber( number );
                m_Containers[ serial ].setPosition( m_ExpandedParam.Layout, new Vector3( x + gx * m_Param.ItemWidth, y + gy * m_Param.ItemHeight, -100f ) );
                m_Containers[ serial ].setData( db );
                m_Containers[ serial ].setTapCallBack( this.tapThumbnail );

            }
        }

        public void changeMode( eMateriaListMode mode ) 
        {
            if( m_Mode == mode ) { return; }

            m_Mode = mode;
        }

        #region //=== UI Update.

        public override void update() 
        {
            // While the sort window is open, the base update is skipped entirely, which freezes
            // scrolling and taps on the list.
            if( m_SortingMode ) 
            {
                if( m_SortWindow.isCanceld() ) 
                {
                    m_SortType = m_SortWindow.getSortType();
                    
                    sort();

                    m_SortWindow.destoryView();
                    m_SortWindow = null;
                    m_SortingMode = false;

                    // Releases the button layer held during sorting, so the list's buttons receive
                    // taps again.
                    cButtonReceiver.PopLayer();
                }
                else 
                {
                    return;
                }
            }

            base.update();
        }

        #endregion

        protected override void destroyExpansion()
        {
            if( m_Containers != null ) 
            {
                for( int i=0; i<m_Containers.Length; i++ ) 
                {
                    if( m_Containers[i] == null ) { continue; }

                    m_Containers[i].destroyView();
                    m_Containers[i] = null;
                }
                
                m_Containers = null;
                m_ContainerNumber = 0;
            }

        }

        private bool tapThumbnail( cIngredientDB data, cButtonInfo info )
        {
            if( !Activation ) { return false; }

            Vector3 pos = cLayout.instance.GetMousePosition( m_ExpandedParam.Layout, info.m_mousePosition );
            // Taps outside the visible area are refused, so a thumbnail scrolled out of view
            // cannot be selected.
            if( pos.y < m_ExpandedParam.Area.yMin || m_ExpandedParam.Area.yMax < pos.y ) { return false; }
            if( pos.x < m_ExpandedParam.Area.xMin || m_ExpandedParam.Area.xMax < pos.x ) { return false; }
            
            if( data == null ) { return false; }
            
            for( int i=0; i<m_Containers.Length; i++ ) 
            {
                // The match is by reference, so the thumbnail holding this exact data object
                // becomes the selected container.
                if( m_Containers[i].getData() == data )
                {
                    SelectedContainer = m_Containers[i];
                    break;
                }
            }
            
            SelectedData = data;
            
            Logger.info( SelectedData.getName() );
            
            return true;
        }
        /// <summary>
        /// Orders by ingredient id alone: it returns true when the first thumbnail's id is lower,
        /// and false when the ids are equal.
        /// </summary>
        protected override bool checkMoreFront( cIngredientThumbnail thum1, cIngredientThumbnail thum2 )
        {
            cIngredientDB d1 = thum1.getData();
            cIngredientDB d2 = thum2.getData();
            
            long a = (int)(d1.getID());
            long b = (int)(d2.getID());
            return a < b;
        }

    }
}
