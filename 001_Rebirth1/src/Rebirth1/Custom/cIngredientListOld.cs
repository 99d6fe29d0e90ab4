/*
 * Shows the player's materia box as a grid of thumbnails in a scrolling list, for picking a
 * synthesis ingredient. When the view is built, createExpansion adds a sort button and a tappable
 * label naming the stat the thumbnails show, then listup fills the grid. Tapping sort pushes a
 * button layer and opens a sort window. update then holds the list until that window closes, takes
 * its sort type and element filter, and re-sorts through checkMoreFront. changeMode rebuilds the
 * whole view, and destroyExpansion tears down what createExpansion and listup built.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Sys;


namespace Rebirth1.Custom
{
    public class cIngredientListOld : cScrollList<cMateria, cMateriaThumbnailOld>
    {
        /// <summary>
        /// Centre-anchored layout position of the view-stat label texture that setupParamButton
        /// creates.
        /// </summary>
        public const float VIEW_PARAM_X = 16;
        public const float VIEW_PARAM_Y = 32;

        
        private GameObject m_ViewParamTextParent;
        private GameObject m_ViewParamCurrentText;
        private cCustomButton m_ViewParamTouch;
        /// <summary>
        /// These four arrays have three slots, but setupParamButton fills only as many as its
        /// positions array holds, which is one. destroyExpansion checks all three for null.
        /// </summary>
        private cCustomButton[] m_Buttons = new cCustomButton[3];
        private GameObject[] m_ButtonIcons = new GameObject[3];
        private GameObject[] m_SelectingIcons = new GameObject[3];
        private GameObject[] m_ViewParamTexts = new GameObject[3];

        private cIngredientListParameter m_ExpandedParam;
        private eIngredientListMode m_Mode;
        /// <summary>
        /// Set by tapSort. While it is true, update does nothing but wait for the sort window to
        /// close.
        /// </summary>
        private bool m_SortingMode = false;
        private cMateriaSortWindow.eSortType m_SortType = cMateriaSortWindow.eSortType.Atk;
        /// <summary>
        /// Element filter from the sort window. It is passed to
        /// cMateriaSortWindow.checkElementFilter when ordering, and fed back into the window when
        /// it is next opened.
        /// </summary>
        private int m_ElementFlag = 0;
        private cMateriaSortWindow m_SortWindow;


        public cIngredientListOld()
        {
            // The same object is held both as the base m_Param and as the typed m_ExpandedParam,
            // so layout fields and this list's ViewParam and Filter are read from one place.
            m_ExpandedParam = new cIngredientListParameter();
            m_Param = m_ExpandedParam;
        }

        protected override void createExpansion()
        {
            // The param button comes first. listup only builds thumbnails, and destroyExpansion
            // frees both.
            setupParamButton();
            listup();
        }

        public void listup()
        {
            cMateriaBox box = cPlayerWealth.Instance.MateriaBox;
            
            // Sized for the whole box, but only the first m_ContainerNumber slots are filled.
            // Materia rejected by checkFilter leave the tail of the array null.
            m_Containers = new cMateriaThumbnailOld[ box.getNumber() ];
            
            m_ContainerNumber = 0;
            
            float x = m_ExpandedParam.Area.x;
            float y = m_ExpandedParam.Area.y;
            
            for( int i=0; i<m_Containers.Length; i++ )
            {
                cMateria m = box.getMateria( i );
                
                if( !checkFilter( m, m_ExpandedParam.Filter ) )
                {
                    continue;
                }
                
                // Only accepted materia take a serial, so the grid has no gaps. With ColumnNum 4,
                // serial 5 gives row gy 1 and column gx 1, placed one ItemWidth right and one
                // ItemHeight down from the area's top-left.
                int serial = m_ContainerNumber++;
                int gy = serial / m_ExpandedParam.ColumnNum;
                int gx = serial % m_ExpandedParam.ColumnNum;
                
                m_Containers[ serial ] = new cMateriaThumbnailOld( eLayer.GUI_Divide );
                
                m_Containers[ serial ].setPosition( m_ExpandedParam.Layout, new Vector3( x + gx * m_Param.ItemWidth, y + gy * m_Param.ItemHeight, -100f ) );
                m_Containers[ serial ].setMateria( m );
                
                // In SynthesisSelect mode the thumbnails always show rarity, whatever ViewParam
                // holds.
                if( m_Mode == eIngredientListMode.SynthesisSelect ) 
                {
                    m_Containers[ serial ].changeParam( eMateriaParam.Rarity );
                }
                else 
                {
                    m_Containers[ serial ].changeParam( m_ExpandedParam.ViewParam );
                }
                
                m_Containers[ serial ].setTapCallBack( this.tapThumbnail );
                
            }
        }

        public void changeMode( eIngredientListMode mode ) 
        {
            if( m_Mode == mode ) { return; }

            // The mode and the filter below must be set before createView, because listup reads
            // both when it rebuilds the thumbnails.
            m_Mode = mode;
            
            destroyView();
            
            switch ( mode ) 
            {
            case eIngredientListMode.SingleSelect:
                m_ExpandedParam.Filter = eIngredientFilter.AsSynthesisBase;
                // createView sets up the param button through createExpansion.
                break;

            case eIngredientListMode.SynthesisSelect:
                m_ExpandedParam.Filter = eIngredientFilter.NotEquip;
                break;
            }
            
            createView();
        }

        public void changeViewParam( eMateriaParam param )
        {
            m_ExpandedParam.ViewParam = param;
            
            // Only the filled slots are touched. listup fills them from index 0 without gaps, so
            // the count is the bound.
            for( int i=0; i<m_ContainerNumber; i++ ) 
            {
                m_Containers[i].changeParam( m_ExpandedParam.ViewParam );
            }
        }
        
        #region //=== UI Update.

        public override void update() 
        {
            if( m_SortingMode ) 
            {
                // The sort choices are read before the window is destroyed. sort then orders the
                // thumbnails through checkMoreFront with the new type and element flag.
                if( m_SortWindow.isCanceld() ) 
                {
                    m_SortType = m_SortWindow.getSortType();
                    m_ElementFlag = m_SortWindow.getFilterFlag();
                    
                    sort();

                    m_SortWindow.destoryView();
                    m_SortWindow = null;
                    m_SortingMode = false;

                    // Matches the PushLayer in tapSort and unlocks the buttons under the sort
                    // window.
                    cButtonReceiver.PopLayer();
                }
                else 
                {
                    // base.update is skipped while the window is open, so the list neither scrolls
                    // nor takes taps behind it.
                    return;
                }
            }

            base.update();
        }

        #endregion

        protected override void destroyExpansion()
        {
            for( int i=0; i<3; i++ ) 
            {
                if( m_Buttons[i] != null ) 
                {
                    GameObject parent = m_Buttons[i].getParent();
                    
                    m_Buttons[i].clear();
                    m_Buttons[i] = null;
                    
                    if( parent != null ) 
                    {
                        GameObject.Destroy( parent );
                    }
                }
                
                if( m_ButtonIcons[i] != null ) 
                {
                    GameObject.Destroy( m_ButtonIcons[i] );
                    m_ButtonIcons[i] = null;
                }
                
                if( m_SelectingIcons[i] != null ) 
                {
                    GameObject.Destroy( m_SelectingIcons[i] );
                    m_SelectingIcons[i] = null;
                }
            }
            
            if( m_Containers != null ) 
            {
                for( int i=0; i<m_Containers.Length; i++ ) 
                {
                    // Slots past m_ContainerNumber were never filled by listup, so they are
                    // skipped.
                    if( m_Containers[i] == null ) { continue; }

                    m_Containers[i].destroyView();
                    m_Containers[i] = null;
                }
                
                m_Containers = null;
                m_ContainerNumber = 0;
            }
            
            // Destroying the label parent also destroys m_ViewParamCurrentText, because
            // tapViewParam and setupParamButton parent it there. Only the reference needs
            // clearing.
            if( m_ViewParamTextParent != null ) 
            {
                GameObject.Destroy( m_ViewParamTextParent );
                
                m_ViewParamTextParent = null;
                m_ViewParamCurrentText = null;
                m_ViewParamTouch.clear();
            }
        }

        private void setupParamButton()
        {
            eTexScrap[] scraps = 
            {
                eTexScrap.SortButton,
            };
            eTexScrap[] scrapsOn = 
            {
                eTexScrap.SortButton_Selected,
            };
            
            dButtonReceiverCB[] callbacks = 
            {
                this.tapSort,
            };
            
            float boxWidth = 120;
            float boxHeight = 120;
            
            float x0 = 733;
            float y0 = 150;
            
            Vector3[] positions = 
            {
                new Vector3( x0, y0, -100f ),
            };

            // The loop runs once per entry in positions, so with one position only index 0 of the
            // three-slot arrays is used. The normal and selected icons share one position and one
            // parent, and that parent is the button object.
            for( int i=0; i<positions.Length; i++ ) 
            {
                m_ButtonIcons[i] = c2dResourceManager.createTexObj( scraps[i] );
                m_SelectingIcons[i] = c2dResourceManager.createTexObj( scrapsOn[i] );
                
                cLayout.SetPosition( m_ButtonIcons[i].transform, eLayout.RIGHT, positions[i].x, positions[i].y, positions[i].z );
                cLayout.SetPosition( m_SelectingIcons[i].transform, eLayout.RIGHT, positions[i].x, positions[i].y, positions[i].z );

                GameObject parent = new GameObject();
                parent.name = "2dButton_"+((eMateriaParam)i).ToString();

                m_ButtonIcons[i].transform.parent = parent.transform;
                m_SelectingIcons[i].transform.parent = parent.transform;

                m_Buttons[i] = new cCustomButton();
                
                m_Buttons[i].setObject( parent, m_ButtonIcons[i], m_SelectingIcons[i] );
                m_Buttons[i].setCallBack( callbacks[i] );
            }
            
            m_ViewParamTextParent = c2dResourceManager.createTexObj( eTexScrap.MateriaBox_Text_Sorting );
            m_ViewParamTextParent.name = "ViewParamText";
            cLayout.SetPosition( m_ViewParamTextParent.transform, eLayout.CENTER, VIEW_PARAM_X, VIEW_PARAM_Y, -100f );
            
            m_ViewParamCurrentText = cTextObj.Generate( "[e黒]Level", eOriginIs.LEFT_TOP );

            cLayout.SetScale( m_ViewParamCurrentText.transform );
            cLayout.SetPosition( m_ViewParamCurrentText.transform, eLayout.CENTER, 112, 36f, -100f );
            
            m_ViewParamCurrentText.transform.parent = m_ViewParamTextParent.transform;
            
            GameObject buttonDummy = new GameObject( "button_dummy" );
            buttonDummy.transform.parent = m_ViewParamTextParent.transform;
            
            m_ViewParamTouch = new cCustomButton();
            
            // The whole label texture is registered as the touch object for cycling the shown
            // stat.
            m_ViewParamTouch.setObject( m_ViewParamTextParent, buttonDummy );
            m_ViewParamTouch.setCallBack( this.tapViewParam );
        }

        private bool tapSort( cButtonInfo info ) 
        {
            // The layer pushed here locks the buttons under the sort window. update pops it once
            // the window closes.
            cButtonReceiver.PushLayer();
            
            // The window opens with the current sort type and element flag, so earlier choices
            // carry over.
            m_SortWindow = new cMateriaSortWindow( m_SortType, m_ElementFlag );
            m_SortWindow.setPosition( eLayout.CENTER, new Vector3(197.5f,174,-300f) );
            
            m_SortingMode = true;
            
            cSe.PlayOneShot( eSeId.DECIDE );
            
            return false;
        }

        private bool tapViewParam( cButtonInfo info ) 
        {
            // Steps to the next eMateriaParam and wraps to Level when Max is reached. From the
            // value just before Max, one tap gives Level.
            m_ExpandedParam.ViewParam += 1;
            if( m_ExpandedParam.ViewParam >= eMateriaParam.Max ) 
            { 
                m_ExpandedParam.ViewParam = eMateriaParam.Level;
            }
            
            cSe.PlayOneShot( eSeId.DECIDE );
            
            changeViewParam( m_ExpandedParam.ViewParam );

            // The label text is regenerated for the new stat name instead of edited in place. The
            // old object is destroyed and the new one is parented under the label so
            // destroyExpansion frees it.
            if( m_ViewParamCurrentText != null ) 
            {
                GameObject.Destroy( m_ViewParamCurrentText );
            }

            m_ViewParamCurrentText = cTextObj.Generate( "[e黒]"+m_ExpandedParam.ViewParam.ToString(), eOriginIs.LEFT_TOP );

            cLayout.SetScale( m_ViewParamCurrentText.transform );
            cLayout.SetPosition( m_ViewParamCurrentText.transform, eLayout.CENTER, 112, 36f, -100f );
            
            m_ViewParamCurrentText.transform.parent = m_ViewParamTextParent.transform;

            return false;
        }
        
        /// <summary>
        /// Plays the decide sound through PlaySlot rather than PlayOneShot and switches straight to
        /// rarity. The two handlers that follow do the same for level and cost.
        /// </summary>
        private bool tapViewRarity( cButtonInfo info ) 
        {
            cSe.PlaySlot( eSeId.DECIDE, false );
            changeViewParam( eMateriaParam.Rarity );
            return false;
        }
        
        private bool tapViewLevel( cButtonInfo info ) 
        {
            cSe.PlaySlot( eSeId.DECIDE, false );
            changeViewParam( eMateriaParam.Level );
            return false;
        }
        
        private bool tapViewCost( cButtonInfo info ) 
        {
            cSe.PlaySlot( eSeId.DECIDE, false );
            changeViewParam( eMateriaParam.Cost );
            return false;
        }
        
        private bool tapThumbnail( cMateria data, cButtonInfo info )
        {
            // Taps are rejected while the list is inactive, or when the touch, converted to the
            // list's layout coordinates, falls outside Area. Both edges count as inside.
            if( !Activation ) { return false; }

            Vector3 pos = cLayout.instance.GetMousePosition( m_ExpandedParam.Layout, info.m_mousePosition );
            if( pos.y < m_ExpandedParam.Area.yMin || m_ExpandedParam.Area.yMax < pos.y ) { return false; }
            if( pos.x < m_ExpandedParam.Area.xMin || m_ExpandedParam.Area.xMax < pos.x ) { return false; }
            
            if( data == null ) { return false; }
            
            // Finds the thumbnail holding this exact materia object, compared by reference, and
            // records it as the selection.
            for( int i=0; i<m_Containers.Length; i++ ) 
            {
                if( m_Containers[i].getMateria() == data )
                {
                    SelectedContainer = m_Containers[i];
                    break;
                }
            }
            
            SelectedData = data;
            
            Logger.info( SelectedData.getName() );
            
            return true;
        }

        protected override bool checkMoreFront( cMateriaThumbnailOld thum1, cMateriaThumbnailOld thum2 )
        {
            cMateria d1 = thum1.getMateria();
            cMateria d2 = thum2.getMateria();
            
            // The element filter decides first. When d2 passes it and d1 does not, the result is
            // true, and in the opposite case it is false. Only when both pass or both fail is the
            // sort key compared.
            if( cMateriaSortWindow.checkElementFilter( m_ElementFlag, d2.getElement() ) 
                && !cMateriaSortWindow.checkElementFilter( m_ElementFlag, d1.getElement() ) ) 
            {
                return true;
            }
            if( cMateriaSortWindow.checkElementFilter( m_ElementFlag, d1.getElement() ) 
                && !cMateriaSortWindow.checkElementFilter( m_ElementFlag, d2.getElement() ) ) 
            {
                return false;
            }
            
            long a = 0;
            long b = 0;

            switch( m_SortType ) 
            {
            case cMateriaSortWindow.eSortType.Atk:
                a = d1.getAttack();
                b = d2.getAttack();
                break;
                
            case cMateriaSortWindow.eSortType.Cost:

                a = d1.getCost();
                b = d2.getCost();
                break;

            // Date sets no key, so both stay 0 and a < b is false for every pair.
            case cMateriaSortWindow.eSortType.Date: 
                break;
                
            case cMateriaSortWindow.eSortType.Element:
                // a and b are swapped here, so element order runs opposite to the other keys. For
                // elements 1 and 3 the result is 3 < 1, which is false.
                b = (int)d1.getElement();
                a = (int)d2.getElement();
                break;
                
            case cMateriaSortWindow.eSortType.Favorite:
                // A favourite counts as 1 and any other materia as 0, so a pair is true only when
                // d1 is not a favourite and d2 is.
                a = d1.checkFlag( eMateriaFlag.Favorite ) ? 1 : 0;
                b = d2.checkFlag( eMateriaFlag.Favorite ) ? 1 : 0;
                
                break;
            case cMateriaSortWindow.eSortType.Hp:
                a = d1.getHp();
                b = d2.getHp();
                break;

            case cMateriaSortWindow.eSortType.Level:
                a = d1.getLevel();
                b = d2.getLevel();
                break;
                
            case cMateriaSortWindow.eSortType.Rarity:
                a = (int)d1.getRarity();
                b = (int)d2.getRarity();
                break;
            }
            
            // Strictly less, so equal keys give false. For example, attack 100 against 200 gives
            // true.
            return a < b;
        }

        private static bool checkFilter( cMateria materia, eIngredientFilter filter )
        {
            // A materia is listed only when it is non-null and carries JustAsSynthesisIngredient.
            if( materia == null ) { return false; }

            return materia.checkFlag( eMateriaFlag.JustAsSynthesisIngredient );
        }
    }

    /// <summary>
    /// Adds to the scroll list settings the stat the thumbnails show and the filter used when
    /// listing. Filter starts as AsSynthesisBase.
    /// </summary>
    public class cIngredientListParameter : cScrollListParameter
    {
        public eMateriaParam ViewParam;
        public eIngredientFilter Filter = eIngredientFilter.AsSynthesisBase;
    }
}
