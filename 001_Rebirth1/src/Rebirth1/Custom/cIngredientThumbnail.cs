/*
 * Draws one ingredient cell of the scroll list: a background, the ingredient's icon, an optional
 * owned-count label and an optional numbered selection marker, all grouped under one parent
 * GameObject. setData rebuilds the view only when the data object changes, and then places it.
 * updatePosition lays out each part in layout coordinates and creates the tap button once a tap
 * callback is present. Destroying the parent removes the whole cell together with its children.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Custom
{
    public class cIngredientThumbnail : cScrollListItem<cIngredientDB>
    {
        public const float THUMBNAIL_WIDTH = 100;
        public const float THUMBNAIL_HEIGHT = 100;

        private GameObject m_NumberText;
        private GameObject m_Back;
        private GameObject m_MainIcon;
        private GameObject m_Selected;

        private cCustomButton m_CustomButton;

        /// <summary>
        /// A value of -1 means no count label; setNumber with any value of 0 or more makes
        /// updateNumber show one.
        /// </summary>
        private int m_Number = -1;

        public cIngredientThumbnail() 
        {
            m_Layer = eLayer.GUI3D;
        }

        public cIngredientThumbnail( int layer ) 
        {
            m_Layer = layer;
        }

        public void setIngredientDB( cIngredientDB data ) 
        {
            // This is a reference comparison, so passing the same object again causes no rebuild
            // and no repositioning.
            if( data != m_Data ) 
            {
                m_Data = data;
                createView();
                updatePosition();
            }
        }
        public override void setData(cIngredientDB data)
        {
            setIngredientDB( data );
        }

        public override void createView()
        {
            // Each build starts from scratch, so a rebuild never leaves the previous parent or
            // button behind.
            destroyView();

            if( m_Data == null ) { return; }

            m_Parent = new GameObject( "IngredientDBThumbnail_" + m_Data.getID() );
            m_Parent.layer = m_Layer;

            // The None id gets empty placeholder objects instead of textures, so positioning and
            // parenting still work on them.
            if( m_Data.getID() == eIngredient.None ) 
            {
                m_MainIcon = new GameObject("dummy_icon");
                m_Back = new GameObject( "dummy_back" );
            }
            else 
            {
                m_MainIcon = cIconManager.GenerateObj( m_Data.m_ID, eOriginIs.LEFT_TOP );
                m_Back = cChaseDuelAtlas.instance.GenerateObj( "icon_bg1", eOriginIs.LEFT_TOP );

            }
            
            // Re-creates the count label now that the parent exists, which covers a count that was
            // set before the data.
            updateNumber();
        }

        public override void destroyView()
        {
            if( m_CustomButton != null ) 
            {
                m_CustomButton.clear();
                m_CustomButton = null;
            }
            
            if( m_Parent != null ) 
            {
                GameObject.Destroy( m_Parent );
                m_Parent = null;
            }

        }

        public override void select( int number )
        {
            if( m_Selected != null )
            {
                GameObject.Destroy( m_Selected );
                m_Selected = null;
            }
            // Any previous marker is always removed; numbers outside 1 to 5 leave the thumbnail
            // unmarked.
            if( number <= 0 || number > 5 )
            {
                return;
            }

            // Marker texture is picked by offset from CustomDetail_SelectNumber1, so number 1 maps to
            // that first entry.
            m_Selected = Duel.c2dResourceManager.createTexObj( (eTexScrap)((int)eTexScrap.CustomDetail_SelectNumber1+number-1) );
            // The marker sits 44 units in from the cell origin and one step in front of the cell;
            // updatePosition reuses the same offsets.
            cLayout.SetPosition( m_Selected.transform, m_Layout, m_Position.x+44, m_Position.y+44, m_Position.z-1f );

            m_Selected.transform.parent = m_Parent.transform;
        }

        protected override void updatePosition()
        {
            if( m_Parent == null ) { return; }

            // The background and icon are detached before positioning so that cLayout.SetPosition
            // places them independently of the parent, and they are reattached below.
            if( m_Back != null ) { m_Back.transform.parent = null; }
            if( m_MainIcon != null ) { m_MainIcon.transform.parent = null; }

            if( m_NumberText != null ) 
            {
                m_NumberText.transform.parent = m_Parent.transform;
                // This local offset under the parent replaces the position that updateNumber gave
                // the label.
                m_NumberText.transform.localPosition = new Vector3( 110f, -110f, 1f );
            }

            cLayout.SetPosition( m_Parent.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z );
            
            // The depth offsets stack the parts: the background at z+10, the icon at z+5, and the
            // marker and count label at z-1.
            if( m_Back != null )        { cLayout.SetPosition( m_Back.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z+10f ); }
            if( m_MainIcon != null )    { cLayout.SetPosition( m_MainIcon.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z+5f ); }

            if( m_Back != null ) { m_Back.transform.parent = m_Parent.transform; }
            if( m_MainIcon != null ) { m_MainIcon.transform.parent = m_Parent.transform; }
            
            if( m_Selected != null )
            {
                m_Selected.transform.parent = null;
                cLayout.SetPosition( m_Selected.transform, m_Layout, m_Position.x+44f, m_Position.y+44f, m_Position.z-1f );
                m_Selected.transform.parent = m_Parent.transform;
            }
			cMisc.SetLayerRecursively(m_Parent, m_Parent.layer);
            
            
            // The button is created only once, and only when a tap callback exists; its object is
            // set only when a main icon is present.
            if( m_TapCallBack != null && m_CustomButton == null ) 
            {
                m_CustomButton = new cCustomButton();
                
                m_CustomButton.setCallBack( this.tap );
                if( m_MainIcon != null ) 
                {
                    m_CustomButton.setObject( m_Parent, m_MainIcon );
                }
                
            }
        }

        private void updateNumber() 
        {
            Utility.destroy( ref m_NumberText );
            
            if( m_Number < 0 ) { return; }

            m_NumberText = cTextObj.Generate( m_Number.ToString(), eOriginIs.RIGHT_BOTTOM );

            // The count is anchored at its right-bottom corner, 110 units right and 110 down from
            // the cell origin, and parented to m_Parent.
            Utility.set2D( m_NumberText, m_Layout, new Vector3( m_Position.x+110f, m_Position.y+110f, m_Position.z-1f ), Vector3.one, m_Parent );
        }

        public void setNumber( int number ) 
        {
            // Passing the same value again skips rebuilding the label.
            if( m_Number == number ) { return; }

            m_Number = number;
            updateNumber();
        }
    }


}
