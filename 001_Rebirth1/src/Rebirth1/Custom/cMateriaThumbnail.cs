/*
 * Displays one materia as a scroll-list tile: a parent object holding a background, the materia
 * icon, empty placeholder objects for the favourite and equip markers, and a hidden name label.
 * setData rebuilds the view only when the materia changes, and then re-lays it out. updatePosition
 * detaches each child, places it relative to m_Position, reattaches it and applies the parent's
 * layer to all of them, and creates the tap button once if a tap callback is set. select adds or
 * removes a numbered badge (1–5) that also belongs to the parent, so it is destroyed together with
 * the view.
 */
namespace Rebirth1.Custom
{
    using UnityEngine;
    using Rebirth1.Duel;
    using Rebirth1.Sys;
    using Rebirth1.GM;
    using Rebirth1.Common;

    public class cMateriaThumbnail : cScrollListItem<cMateria>
    {
        public const float THUMBNAIL_WIDTH = 100.0f;
        public const float THUMBNAIL_HEIGHT = 100.0f;

        private GameObject m_Back;
        private GameObject m_MainIcon;
        private GameObject m_Favorite;
        private GameObject m_Equip;
        private GameObject m_Name;
        private GameObject m_Selected;
        private cCustomButton m_CustomButton;

        /// <summary>
        /// Defaults to the GUI3D layer; the other constructor takes any layer number.
        /// </summary>
        public cMateriaThumbnail()
        {
            m_Layer = eLayer.GUI3D;
        }
        public cMateriaThumbnail(int layer)
        {
            m_Layer = layer;
        }

        public override void setData(cMateria data)
        {
            if (data != m_Data)
            {
                m_Data = data;

                createView();
                updatePosition();
            }
        }

        /// <summary>
        /// Rebuilds from scratch: destroyView runs first, so repeated calls never stack views, and
        /// a null materia leaves no view at all.
        /// </summary>
        public override void createView()
        {
            destroyView();
            if (m_Data == null)
            {
                return;
            }

            m_Parent = new GameObject("MateriaThumbnail_" + m_Data.getID());
            m_Parent.layer = m_Layer;

            m_Back = cChaseDuelAtlas.instance.GenerateObj("icon_bg1", eOriginIs.LEFT_TOP, 0.0f, 0.0f, false);
            m_MainIcon = cIconManager.GenerateObj(m_Data.getID(), eOriginIs.LEFT_TOP);
            m_Favorite = new GameObject("Favorite_Dummy");
            m_Equip = new GameObject("EquipIcon_Dummy");

            cTextObjParam param = new cTextObjParam();
            param.fontSize = 18;
            cTextObj textObj = new cTextObj(param);

            m_Name = textObj.GenerateObj("[e黒]" + m_Data.getName(), eOriginIs.CENTER);
            // The name is created hidden; setNameVisible shows it.
            m_Name.SetActive(false);
        }

        /// <summary>
        /// Destroying m_Parent also destroys every child attached to it, including the select
        /// badge; the button is cleared and nulled so that updatePosition creates a new one for the
        /// next view.
        /// </summary>
        public override void destroyView()
        {
            if (m_CustomButton != null)
            {
                m_CustomButton.clear();
                m_CustomButton = null;
            }
                

            if (m_Parent != null)
            {
                GameObject.Destroy(m_Parent);
                m_Parent = null;
            }
        }

        /// <summary>
        /// Any existing badge is removed first; a number outside 1..5 only clears it. A valid
        /// number needs the view to exist, because the badge is attached to m_Parent.
        /// </summary>
        public override void select(int number)
        {
            if (m_Selected != null)
            {
                GameObject.Destroy(m_Selected);
                m_Selected = null;
            }

            if (number <= 0 || number > 5)
                return;

            // Relies on the select-number textures following SelectNumber1 in order within
            // eTexScrap.
            m_Selected = c2dResourceManager.createTexObj((eTexScrap)((int)eTexScrap.CustomDetail_SelectNumber1 + (number - 1)));
            cLayout.SetPosition(m_Selected.transform, m_Layout, m_Position.x + THUMBNAIL_WIDTH / 2 - 6, m_Position.y + THUMBNAIL_HEIGHT / 2 - 6, m_Position.z - 1.0f);
            m_Selected.transform.parent = m_Parent.transform;
        }

        protected override void updatePosition()
        {
            if (m_Parent == null)
                return;

            // Children are detached so that cLayout places each one independently of the parent's
            // transform, then reattached below.
            m_Back.transform.parent = null;
            m_MainIcon.transform.parent = null;
            m_Favorite.transform.parent = null;
            m_Equip.transform.parent = null;
            m_Name.transform.parent = null;

            cLayout.SetPosition(m_Parent.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z);
            cLayout.SetPosition(m_Back.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z + 10);
            cLayout.SetPosition(m_MainIcon.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z + 5);
            cLayout.SetPosition(m_Favorite.transform, m_Layout, m_Position.x + 12, m_Position.y + 4, m_Position.z);
            // Materia flagged New place the equip marker at x+46 instead of x+38.
            if (m_Data.checkFlag(eMateriaFlag.New))
            {
                cLayout.SetPosition(m_Equip.transform, m_Layout, m_Position.x + 120 - 64 - 10, m_Position.y - 2, m_Position.z);
            }
            else
            {
                cLayout.SetPosition(m_Equip.transform, m_Layout, m_Position.x + 120 - 72 - 10, m_Position.y - 2, m_Position.z);
            }

            cLayout.SetPosition(m_Name.transform, m_Layout, m_Position.x + THUMBNAIL_WIDTH / 2 + 7, m_Position.y + 114 - 20, m_Position.z - 1.0f);

            m_Back.transform.parent = m_Parent.transform;
            m_MainIcon.transform.parent = m_Parent.transform;
            m_Favorite.transform.parent = m_Parent.transform;
            m_Equip.transform.parent = m_Parent.transform;
            m_Name.transform.parent = m_Parent.transform;

            if (m_Selected != null)
            {
                m_Selected.transform.parent = null;
                cLayout.SetPosition(m_Selected.transform, m_Layout, m_Position.x + THUMBNAIL_WIDTH / 2 - 6, m_Position.y + THUMBNAIL_HEIGHT / 2 - 6, m_Position.z - 1.0f);
                m_Selected.transform.parent = m_Parent.transform;
            }

            // Children created by the atlas and icon manager take the parent's layer only through
            // this call.
            cMisc.SetLayerRecursively(m_Parent, m_Parent.layer);

            if (m_TapCallBack != null)
            {
                if (m_CustomButton == null)
                {
                    m_CustomButton = new cCustomButton();
                    m_CustomButton.setCallBack(tap);
                    m_CustomButton.setObject(m_Parent, m_MainIcon);
                }
            }
        }

        public void setNameVisible(bool flag)
        {
            if (m_Name != null)
                m_Name.SetActive(flag);
        }
        
        public cMateria getMateria()
        {
            return m_Data;
        }
    }
}
