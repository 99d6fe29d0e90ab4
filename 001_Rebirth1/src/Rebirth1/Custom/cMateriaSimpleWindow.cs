/*
 * Shows one materia as a compact list row made of a thumbnail, a framed window, the name with an
 * underline bar, and ATK and HP plates with their numbers. setData or setMateria stores the
 * materia and calls createView. createView first tears down the old view, then builds each piece
 * at fixed offsets and gathers them under one new parent object set to the row's layer.
 * updatePosition later moves that parent and the thumbnail to the scroll list's position, and once
 * a tap callback exists it attaches a touch button to the window. destroyView drops the button and
 * the parent, and the parent takes its attached children with it.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.GM;

namespace Rebirth1.Custom
{
    public class cMateriaSimpleWindow : cScrollListItem<cMateria>
    {
        /// <summary>
        /// The X/Y constants are offsets from the row's left edge, passed to cLayout.SetPosition
        /// with eLayout.LEFT. ATK_STR_X and HP_STR_X mark where the numbers end, because those
        /// strings are generated with a right origin.
        /// </summary>
        public const float THUMBNAIL_X = 15;
        public const float THUMBNAIL_Y = 13;
        public const float NAME_X = 140;
        public const float NAME_Y = 34;
        public const float NAME_UNDER_BAR_X = 136;
        public const float NAME_UNDER_BAR_Y = 60;
        public const float ATK_LABEL_X = 146;
        public const float ATK_LABEL_Y = 72;
        public const float HP_LABEL_X = 146;
        public const float HP_LABEL_Y = 100;
        public const float ATK_STR_X = 332;
        public const float HP_STR_X = 332;
        public const float ATK_STR_Y = 75;
        public const float HP_STR_Y = 103;
        public const float WINDOW_WIDTH = 368;
        public const float WINDOW_HEIGHT = 142;
        GameObject m_Window;
        GameObject m_Name;
        GameObject m_NameUnderBar;
        GameObject m_AtkLabel;
        GameObject m_HpLabel;
        GameObject m_AtkStr;
        GameObject m_HpStr;
        /// <summary>
        /// Shared text style for both number strings: 26-point NRODIN1, white with a black edge. It
        /// is set once in the constructor and reused by every rebuild.
        /// </summary>
        Common.cCommonString m_ParamStringProperty;
        cMateriaThumbnailOld m_Thumbnail;
        cCustomButton m_CustomButton;
        
        public cMateriaSimpleWindow(int layer) {
            m_Layer = layer;
            m_ParamStringProperty = new cCommonString(eFont.NRODIN1);
            m_ParamStringProperty.mojiColor = Color.white;
            m_ParamStringProperty.edgeColor = Color.black;
            m_ParamStringProperty.fontSize = 26;
        }
        public void setMateria(GM.cMateria materia) {
            // This is a reference comparison, so passing the materia already shown skips the
            // rebuild. Passing null clears m_Data, and createView then leaves the row empty.
            if (m_Data == materia)
                return;
            m_Data = materia;
            createView();
        }
        public override void setData(GM.cMateria data)
        {
            setMateria(data);
        }

        public override void createView() {
            // Destroys the previous parent, and with it the children attached by conectParent, so
            // a rebuild leaves no old objects behind. With no data the method stops right after
            // this, and nothing is on screen.
            destroyView();
            
            if (m_Data == null)
                return;

            m_Thumbnail = new cMateriaThumbnailOld(m_Layer);
            m_Thumbnail.setMateria(m_Data);
            GameObject thumbobj = m_Thumbnail.getGameObject();
            // The thumbnail may produce no object. In that case positioning is skipped here, and
            // conectParent checks for it too.
            if (thumbobj!=null)
                cLayout.SetPosition( m_Thumbnail.getGameObject().transform, eLayout.LEFT, THUMBNAIL_X, THUMBNAIL_Y, -10 );

            m_Window = cCommonWindow.GenerateObj(WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.Left);
            cLayout.SetPosition( m_Window.transform, eLayout.LEFT, 0, 0, 0);
            cLayout.SetScale( m_Window.transform );

            cTextObjParam param = new cTextObjParam();
            param.fontSize = 22;
            cTextObj textobj = new cTextObj( param );
            m_Name = textobj.GenerateObj( m_Data.getName() );
            cLayout.SetPosition( m_Name.transform, eLayout.LEFT, NAME_X , NAME_Y, -10);

            m_NameUnderBar = c2dResourceManager.createTexObj( eTexScrap.CustomDetail_HorizontalBar );
            m_NameUnderBar.transform.localScale = new Vector3( 0.5f, 1, 1);
            cLayout.SetScale( m_NameUnderBar.transform );
            cLayout.SetPosition( m_NameUnderBar.transform, eLayout.LEFT, NAME_UNDER_BAR_X, NAME_UNDER_BAR_Y, -10);

            m_AtkLabel = c2dResourceManager.createTexObj( eTexScrap.CustomDetail_Atk_Plate );
            cLayout.SetPosition( m_AtkLabel.transform, eLayout.LEFT, ATK_LABEL_X , ATK_LABEL_Y , -10);

            m_HpLabel = c2dResourceManager.createTexObj( eTexScrap.CustomDetail_Hp_Plate );
            cLayout.SetPosition( m_HpLabel.transform, eLayout.LEFT, HP_LABEL_X , HP_LABEL_Y, -10);

            // A right origin makes, for example, HP 1200 and HP 80 both end at x 332. The numbers
            // sit at z -11, against -10 for the name and the plates.
            m_HpStr = m_ParamStringProperty.generateObj( m_Data.getHp().ToString() , eOriginIs.Right);
            cLayout.SetScale( m_HpStr.transform );
            cLayout.SetPosition( m_HpStr.transform, eLayout.LEFT, HP_STR_X , HP_STR_Y, -11);
            
            m_AtkStr = m_ParamStringProperty.generateObj( m_Data.getAttack().ToString() , eOriginIs.Right);
            cLayout.SetScale( m_AtkStr.transform );
            cLayout.SetPosition( m_AtkStr.transform, eLayout.LEFT, ATK_STR_X , ATK_STR_Y, -11);

            // The parent is made last, after every child exists, because conectParent attaches
            // them all in one pass. Its z of -100 is replaced when updatePosition runs.
            m_Parent = new GameObject( "cMateriaSimpleWindow");
            cLayout.SetPosition(m_Parent.transform, eLayout.LEFT, 0, 0, -100);

            conectParent();
        }

        public override void destroyView() {
            if (m_CustomButton!=null) {
                m_CustomButton.clear();
                m_CustomButton = null;
            }
            if (m_Parent!=null) {
                GameObject.Destroy(m_Parent);
                m_Parent = null;
            }
        }

        void releaseParent() {
            m_Window.transform.parent = null;
            m_Name.transform.parent = null;
            m_NameUnderBar.transform.parent = null;
            m_AtkLabel.transform.parent = null;
            m_HpLabel.transform.parent = null;
            m_AtkStr.transform.parent = null;
            m_HpStr.transform.parent = null;
            if (m_Thumbnail != null ) {
                GameObject thumbnail = m_Thumbnail.getGameObject();
                if (thumbnail!=null) {
                    thumbnail.transform.parent = null;
                }
            }
        }
        void conectParent() {
            m_Window.transform.parent = m_Parent.transform;
            m_Name.transform.parent = m_Parent.transform;
            m_NameUnderBar.transform.parent = m_Parent.transform;
            m_AtkLabel.transform.parent = m_Parent.transform;
            m_HpLabel.transform.parent = m_Parent.transform;
            m_AtkStr.transform.parent = m_Parent.transform;
            m_HpStr.transform.parent = m_Parent.transform;
            if (m_Thumbnail != null ) {
                GameObject thumbnail = m_Thumbnail.getGameObject();
                if (thumbnail!=null) {
                    thumbnail.transform.parent = m_Parent.transform;
                }
            }
            
            // Runs after the reparenting so that the layer reaches every child, including the
            // thumbnail.
            cMisc.SetLayerRecursively( m_Parent, m_Layer );
        }
        protected override void updatePosition() {
            
            // Nothing can be placed until createView has built a view.
            if (m_Parent == null)
                return;
            cLayout.SetPosition(m_Parent.transform, m_Layout, m_Position.x, m_Position.y , m_Position.z );
            // The thumbnail is placed through its own setPosition, at the row position plus the
            // same offsets createView used.
            m_Thumbnail.setPosition(m_Layout, m_Position + new Vector3(THUMBNAIL_X, THUMBNAIL_Y, -10) );
            // The touch button is made lazily: only after a tap callback has been assigned, and
            // only once. destroyView clears it, so the first updatePosition after a rebuild makes
            // a new one bound to the new parent and window.
            if (m_TapCallBack!=null && m_CustomButton == null ) {
                m_CustomButton = new cCustomButton();
                m_CustomButton.setCallBack( new dButtonReceiverCB( tap ) );
                m_CustomButton.setObject( m_Parent, m_Window );
            }
        }

        public void changeParam( eMateriaParam ptype ) {
            // Forwards the parameter choice to the thumbnail, and does nothing while no view
            // exists.
            if (m_Thumbnail==null)
                return;
            m_Thumbnail.changeParam( ptype );
            
        }
        public cMateria getMateria()
        {
            return m_Data;
        }
        public cMateriaThumbnailOld getThumbnail()
        {
            return m_Thumbnail;
        }
    }
}
