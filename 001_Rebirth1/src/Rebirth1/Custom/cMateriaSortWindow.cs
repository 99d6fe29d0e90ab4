/*
 * Builds a filter-and-sort dialog for the materia list, with a row of ten element toggles, a
 * two-column grid of eight sort choices and a close cross. Its state lives in two fields: a
 * bitmask of selected elements, where bit i stands for eFilterElement i, and the single chosen
 * eSortType. Callers pass both into the constructor, read them back through getSortType and
 * getFilterFlag, and poll isCanceld to learn whether the cross was tapped. The constructor makes
 * the touch objects once and calls createView to build the images. Nothing is placed or wired to a
 * handler until setPosition runs updatePosition. Static helpers translate between eFilterElement
 * and GameEnum.Element by member name and test an element against a mask.
 */
using System;
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.GM;

namespace Rebirth1.Custom {
    public class cMateriaSortWindow
    {
        /// <summary>
        /// Max is the count (8) that sizes the sort arrays. Member order also fixes the texture
        /// offsets, the callback array order and each entry's grid position.
        /// </summary>
        public enum eSortType {
            Element,
            Rarity,
            Atk,
            Favorite,
            Level,
            Cost,
            Hp,
            Date,
            Max
        }

        /// <summary>
        /// Max is the count (10). Each value's index is its bit in the filter mask; for example,
        /// Thunder is 2, so its bit is 4. The names must match GameEnum.Element members for the
        /// conversion helpers to work.
        /// </summary>
        public enum eFilterElement {
            Fire,
            Freeze,
            Thunder,
            Earth,
            Poison,
            Gravity,
            Water,
            Air,
            Holy,
            None,
            Max,
        }

        public const float WINDOW_WIDTH = 458;
        public const float WINDOW_HEIGHT = 292;

        GameObject m_Caption;
        GameObject m_Window;
        GameObject m_CancelButton;
        cCustomButton m_CancelButtonTouch;

        /// <summary>
        /// For each element there is a selected image, an unselected image, and an empty named
        /// holder object containing both. The holder is what gets attached to m_Root and destroyed.
        /// </summary>
        GameObject[] m_ElementOnButtons = new GameObject[(int)eFilterElement.Max];
        GameObject[] m_ElementOffButtons = new GameObject[(int)eFilterElement.Max];
        GameObject[] m_ElementDummyButtons = new GameObject[(int)eFilterElement.Max];
        GameObject[] m_SortOnButtons = new GameObject[(int)eSortType.Max];
        GameObject[] m_SortOffButtons = new GameObject[(int)eSortType.Max];
        GameObject[] m_SortDummyButtons = new GameObject[(int)eSortType.Max];

        /// <summary>
        /// Created once in the constructor and kept across createView and destoryView; these
        /// objects are cleared there, never replaced.
        /// </summary>
        cCustomButton[] m_ElementTouches = new cCustomButton[(int)eFilterElement.Max];
        cCustomButton[] m_SortTouches = new cCustomButton[(int)eSortType.Max];


        GameObject m_Root;

        eSortType m_SortType;
        /// <summary>
        /// Bitmask of the chosen elements. A set bit means that element passes checkElementFilter.
        /// </summary>
        int m_ElementFilters;

        eLayout m_Layout;
        Vector3 m_Position;

        /// <summary>
        /// Set by tapCancel and reset by each createView.
        /// </summary>
        bool m_Canceled;

        public cMateriaSortWindow( eSortType type, int elements_flags ) {
            m_SortType = type;
            m_ElementFilters = elements_flags;
            
            for( int i = 0; i <(int)eFilterElement.Max; ++i) {
                m_ElementTouches[i] = new cCustomButton();
            }
            for( int i = 0; i <(int)eSortType.Max; ++i) {
                m_SortTouches[i] = new cCustomButton();
            }
            m_CancelButtonTouch = new cCustomButton();

            // This builds the images only. setPosition must be called before the dialog appears in
            // place and responds to taps.
            createView();
        }

        public eSortType getSortType() { return m_SortType; }
        public int getFilterFlag() { return m_ElementFilters; }

        public void createView() {
            destoryView();

            m_Canceled = false;

            m_Root = new GameObject("MateriaSortWindow");
            m_Caption = c2dResourceManager.createTexObj( eTexScrap.MateriaFilter_Text );
            m_Window = cCommonWindow.GenerateObj(WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_TOP);
            m_CancelButton = c2dResourceManager.createTexObj( eTexScrap.Window00_CrossMark );
            // The cross serves as both its own parent object and its image.
            m_CancelButtonTouch.setObject( m_CancelButton, m_CancelButton );
            m_CancelButtonTouch.setCallBack( new dButtonReceiverCB(tapCancel) );
            
            for ( int i = 0; i < (int)eFilterElement.Max; ++i) {
                // Textures are found by offset from ElementIcon_Fire_Selected/ElementIcon_Fire, so the eTexScrap entries must
                // run in eFilterElement order.
                m_ElementOnButtons[i] = c2dResourceManager.createTexObj( (eTexScrap)((int)eTexScrap.ElementIcon_Fire_Selected + i) );
                m_ElementOffButtons[i] = c2dResourceManager.createTexObj( (eTexScrap)((int)eTexScrap.ElementIcon_Fire + i) );
                m_ElementDummyButtons[i] = new GameObject( ((eFilterElement)i).ToString() );
                m_ElementOnButtons[i].transform.parent = m_ElementDummyButtons[i].transform;
                m_ElementOffButtons[i].transform.parent = m_ElementDummyButtons[i].transform;
            }
             for ( int i = 0; i < (int)eSortType.Max; ++i) {
                // Sort textures are likewise found by offset from MateriaFilter_Element_Selected/MateriaFilter_Element, in
                // eSortType order.
                m_SortOnButtons[i] = c2dResourceManager.createTexObj( (eTexScrap)((int)eTexScrap.MateriaFilter_Element_Selected + i) );
                m_SortOffButtons[i] = c2dResourceManager.createTexObj( (eTexScrap)((int)eTexScrap.MateriaFilter_Element + i) );
                m_SortDummyButtons[i] = new GameObject( ((eSortType)i).ToString() );
                m_SortOnButtons[i].transform.parent = m_SortDummyButtons[i].transform;
                m_SortOffButtons[i].transform.parent = m_SortDummyButtons[i].transform;
            }
        }

        /// <summary>
        /// Clears the reused touch objects instead of discarding them, then destroys the images.
        /// Destroying a holder also removes its on and off children, so only the holder is
        /// destroyed and the child references are just nulled.
        /// </summary>
        public void destoryView() {
            for( int i = 0; i <(int)eFilterElement.Max; ++i) {
                m_ElementTouches[i].clear();
            }
            for( int i = 0; i <(int)eSortType.Max; ++i) {
                m_SortTouches[i].clear();
            }
            
            if (m_Caption!=null) {
                GameObject.Destroy( m_Caption);
                m_Caption = null;
            }
            if (m_Window!=null) {
                GameObject.Destroy( m_Window);
                m_Window = null;
            }
            if (m_CancelButton!=null) {
                GameObject.Destroy( m_CancelButton);
                m_CancelButton = null;
            }
            for ( int i = 0; i < (int)eFilterElement.Max; ++i) {
                if (m_ElementDummyButtons[i]!=null) {
                    GameObject.Destroy(m_ElementDummyButtons[i]);
                    m_ElementDummyButtons[i] = null;
                    m_ElementOnButtons[i] = null;
                    m_ElementOffButtons[i] = null;
                }
            }
            for ( int i = 0; i < (int)eSortType.Max; ++i) {
                if (m_SortDummyButtons[i]!=null) {
                    GameObject.Destroy(m_SortDummyButtons[i]);
                    m_SortDummyButtons[i] = null;
                    m_SortOnButtons[i] = null;
                    m_SortOffButtons[i] = null;
                }
            }
            if (m_Root!=null) {
                GameObject.Destroy( m_Root );
            }
        }
 
        public void setPosition( eLayout layout, Vector3 pos ) {
            m_Layout = layout;
            m_Position = pos;
            updatePosition();
        }

        void updatePosition() {
            // Everything is detached from m_Root first so each piece is placed from the layout
            // origin, not relative to a root that is being moved at the same time. The pieces are
            // re-attached further below.
            m_Caption.transform.parent = null;
            m_Window.transform.parent = null;
            m_CancelButton.transform.parent = null;
            for (int i = 0; i < (int)eFilterElement.Max; ++i) {
                m_ElementDummyButtons[i].transform.parent = null;
            }
             for (int i = 0; i < (int)eSortType.Max; ++i) {
                m_SortDummyButtons[i].transform.parent = null;
            }
            
            cLayout.SetPosition( m_Root.transform, m_Layout, m_Position.x, m_Position.y ,m_Position.z );
            // Offsets are relative to the window's top-left corner: the caption sits at (10,10)
            // and the cross at (400,12). The window itself is pushed 5 units further along z.
            cLayout.SetPosition( m_Caption.transform, m_Layout, m_Position.x + 10, m_Position.y + 10 ,m_Position.z );
            cLayout.SetPosition( m_Window.transform, m_Layout, m_Position.x, m_Position.y , m_Position.z + 5);
            cLayout.SetScale( m_Window.transform );
            cLayout.SetPosition( m_CancelButton.transform, m_Layout, m_Position.x + 400, m_Position.y + 12 , m_Position.z);
            for (int i = 0; i < (int)eFilterElement.Max; ++i) {
                // The element icons form one row, 33 units apart, starting at x 70. For example,
                // None (index 9) lands at 70 + 297 = 367.
                cLayout.SetPosition( m_ElementOnButtons[i].transform, m_Layout, m_Position.x + 70 + 33 * i, m_Position.y + 50 ,m_Position.z);
                cLayout.SetPosition( m_ElementOffButtons[i].transform, m_Layout, m_Position.x + 70 + 33 * i,m_Position.y + 50 ,m_Position.z);
            }
            for( int i = 0; i < (int)eSortType.Max; ++i) {
                // Integer division fills a column of four, then moves 180 to the right. For
                // example, Cost (index 5) gives x = 64 + 180 = 244 and y = 112 + 40 = 152.
                float x = 64 + (i/4)*180;
                float y = 112 + (i%4)*40;
                cLayout.SetPosition( m_SortOnButtons[i].transform, m_Layout, m_Position.x + x, m_Position.y + y ,m_Position.z);
                cLayout.SetPosition( m_SortOffButtons[i].transform, m_Layout, m_Position.x + x, m_Position.y + y ,m_Position.z );
            }
            
            // The order must match eFilterElement, because entry i is wired to button i. The
            // second entry handles Freeze.
            dButtonReceiverCB[] element_callbacks = {
                new dButtonReceiverCB( tapElementFire ),
                new dButtonReceiverCB( tapElementBlizzard ),
                new dButtonReceiverCB( tapElementThunder ),
                new dButtonReceiverCB( tapElementEarth ),
                new dButtonReceiverCB( tapElementPoison ),
                new dButtonReceiverCB( tapElementGravity ),
                new dButtonReceiverCB( tapElementWater ),
                new dButtonReceiverCB( tapElementAir ),
                new dButtonReceiverCB( tapElementHoly ),
                new dButtonReceiverCB( tapElementNone ),
            };

            // The order must match eSortType for the same reason: entry i goes to sort button i.
            dButtonReceiverCB[] sort_callbacks = {
                new dButtonReceiverCB( tapSortElement),
                new dButtonReceiverCB( tapSortRarity),
                new dButtonReceiverCB( tapSortAtk),
                new dButtonReceiverCB( tapSortFavorite),
                new dButtonReceiverCB( tapSortLevel),
                new dButtonReceiverCB( tapSortCost),
                new dButtonReceiverCB( tapSortHp),
                new dButtonReceiverCB( tapSortDate),
            };

            m_Caption.transform.parent = m_Root.transform;
            m_Window.transform.parent = m_Root.transform;
            m_CancelButton.transform.parent = m_Root.transform;
            // Each bit is inverted just before its toggleElement call below, which flips it back
            // while also choosing the right on/off image; a button that already has a callback is
            // skipped and its bit is left untouched.
            for ( int i = 0; i < (int)eFilterElement.Max; ++i) {
                m_ElementDummyButtons[i].transform.parent = m_Root.transform;
                if (m_ElementTouches[i].getCallBack() == null ) {
                    m_ElementFilters ^= (1 << i); // toggleメソッドで元通りになる
                    toggleElement( (eFilterElement)i );
                    m_ElementTouches[i].setCallBack( element_callbacks[i]);
                }
            }
            // As with the elements, a sort button that already has a callback keeps it.
            for ( int i = 0; i < (int)eSortType.Max; ++i) {
                m_SortDummyButtons[i].transform.parent = m_Root.transform;
                if (m_SortTouches[i].getCallBack() == null ) {
                    m_SortTouches[i].setCallBack( sort_callbacks[i]);
                }
            }
            // Re-applies the images for the current sort. No sound plays here, because the type
            // does not change.
            selectSortType( m_SortType);
        }

        /// <summary>
        /// Only raises the flag. The owner sees it through isCanceld and decides what to do.
        /// </summary>
        public bool tapCancel( cButtonInfo info ) {
            cSe.PlayOneShot( eSeId.CANCEL );
            m_Canceled = true;
            return false;
        }

        /// <summary>
        /// Each element handler toggles its own bit and always plays the decide sound, so a single
        /// tap both changes the mask and swaps the image.
        /// </summary>
        public bool tapElementFire( cButtonInfo info ) {
            toggleElement( eFilterElement.Fire );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }

        public bool tapElementBlizzard( cButtonInfo info ) {
            toggleElement( eFilterElement.Freeze );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }

        public bool tapElementThunder( cButtonInfo info ) {
            toggleElement( eFilterElement.Thunder );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }

        public bool tapElementEarth( cButtonInfo info ) {
            toggleElement( eFilterElement.Earth );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }

        public bool tapElementPoison( cButtonInfo info ) {
            toggleElement( eFilterElement.Poison );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }
        public bool tapElementGravity( cButtonInfo info ) {
            toggleElement( eFilterElement.Gravity );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }
        public bool tapElementWater( cButtonInfo info ) {
            toggleElement( eFilterElement.Water );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }
        public bool tapElementAir( cButtonInfo info ) {
            toggleElement( eFilterElement.Air );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }

        public bool tapElementHoly( cButtonInfo info ) {
            toggleElement( eFilterElement.Holy );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }
        public bool tapElementNone( cButtonInfo info ) {
            toggleElement( eFilterElement.None );
            cSe.PlayOneShot( eSeId.DECIDE );
            return false;
        }

        /// <summary>
        /// Flips one bit and re-registers the button with its two images in swapped order. Example:
        /// with flags 5 (Fire and Thunder), toggling Thunder finds mask 4 set, takes the on-to-off
        /// branch, and leaves 1.
        /// </summary>
        void toggleElement( eFilterElement element ) {
            int id = (int)element; 
            int mask = 1 << id;
            if ((m_ElementFilters & mask) != 0) { // on ---> off
                m_ElementTouches[id].setObject( m_ElementDummyButtons[id], m_ElementOnButtons[id], m_ElementOffButtons[id] );
                m_ElementFilters &= ~mask;
            } else { // off ---> on
                m_ElementTouches[id].setObject( m_ElementDummyButtons[id], m_ElementOffButtons[id], m_ElementOnButtons[id] );
                m_ElementFilters |= mask;
            }
        }

        /// <summary>
        /// Unlike the element handlers, the sort handlers leave the sound to selectSortType.
        /// </summary>
        public bool tapSortElement( cButtonInfo info ) {
            selectSortType(eSortType.Element);
            return false;
        }
        public bool tapSortRarity( cButtonInfo info ) {
            selectSortType(eSortType.Rarity);
            return false;
        }
        public bool tapSortAtk( cButtonInfo info ) {
            selectSortType(eSortType.Atk);
            return false;
        }
        public bool tapSortFavorite( cButtonInfo info ) {
            selectSortType(eSortType.Favorite);
            return false;
        }
        public bool tapSortLevel( cButtonInfo info ) {
            selectSortType(eSortType.Level);
            return false;
        }
        public bool tapSortCost( cButtonInfo info ) {
            selectSortType(eSortType.Cost);
            return false;
        }
        public bool tapSortHp( cButtonInfo info ) {
            selectSortType(eSortType.Hp);
            return false;
        }
        public bool tapSortDate( cButtonInfo info ) {
            selectSortType(eSortType.Date);
            return false;
        }

        /// <summary>
        /// Works like radio buttons. The chosen entry is registered with its selected image alone,
        /// and every other entry with its off and on images. The decide sound plays only when the
        /// choice actually changes, so tapping the current sort is silent.
        /// </summary>
        void selectSortType( eSortType type ) {
            // change button
            for ( int i = 0; i < (int)eSortType.Max; ++i) {
                if (i == (int)type) {
                    m_SortTouches[i].setObject( m_SortDummyButtons[i], m_SortOnButtons[i] );
                } else {
                    m_SortTouches[i].setObject( m_SortDummyButtons[i], m_SortOffButtons[i], m_SortOnButtons[i] );
                }
            }
            if (m_SortType != type) {
                cSe.PlayOneShot( eSeId.DECIDE );
                
            }
            m_SortType = type;
        }

        /// <summary>
        /// Converts by member name with Enum.Parse, which throws ArgumentException if
        /// GameEnum.Element has no member of that name.
        /// </summary>
        public static GameEnum.Element eFilterElement2eElement( eFilterElement fe ) {
            string s = fe.ToString();
            GameEnum.Element e = (GameEnum.Element)System.Enum.Parse( typeof( GameEnum.Element ), s );
            return e;
        }
        /// <summary>
        /// The same name-based conversion in the other direction. An element with no eFilterElement
        /// member of the same name makes Enum.Parse throw.
        /// </summary>
        public static eFilterElement eElement2eFilterElement( GameEnum.Element el ) {
            string s = el.ToString();
            eFilterElement e = (eFilterElement)System.Enum.Parse( typeof( eFilterElement ), s );
            return e;
        }
        /// <summary>
        /// Example: mask 1 (only Fire) with element Fire tests bit 1 and returns true; with Thunder
        /// it tests bit 4 and returns false.
        /// </summary>
        public static bool checkElementFilter( int mask, GameEnum.Element el ) {
            eFilterElement fe = eElement2eFilterElement(el);
            return ((mask & (1 << (int)fe)) != 0);
        }

        public bool isCanceld() { return m_Canceled; }
    }
}
