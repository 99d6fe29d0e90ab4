/*
 * Shows one cWeapon in a scroll list as a tile made of a background, the weapon icon, a favorite
 * mark and an equip mark under one parent object. setData rebuilds the objects only when a
 * different weapon is assigned. createView builds them unplaced, and updatePosition lays them out
 * around m_Position, applies the parent's layer to all of them and attaches a button once if a tap
 * callback exists. destroyView removes the button and the parent, and the attached children go
 * with the parent.
 */
namespace Rebirth1.Custom
{
    using UnityEngine;
    using Rebirth1.Duel;
    using Rebirth1.Sys;
    using Rebirth1.GM;
    using Rebirth1.Common;

    /// <summary>
    /// Scroll list item that shows one weapon as a 100 by 100 icon tile, with its equip and
    /// favorite marks.
    /// </summary>
    public class cWeaponThumbnail : cScrollListItem<cWeapon>
    {
        public const float THUMBNAIL_WIDTH = 100.0f;
        public const float THUMBNAIL_HEIGHT = 100.0f;

        private GameObject m_Back;
        private GameObject m_MainIcon;
        private GameObject m_Favorite;
        private GameObject m_Equip;
        private cCustomButton m_CustomButton;

        public cWeaponThumbnail()
        {
            // Default layer; the other constructor takes any layer number.
            m_Layer = eLayer.GUI3D;
        }
        public cWeaponThumbnail(int layer)
        {
            m_Layer = layer;
        }

        /// <summary>
        /// Rebuilds the view only when the data reference changes.
        /// </summary>
        public override void setData(cWeapon data)
        {
            // The comparison is by reference: passing the same object again keeps the current view
            // even if its flags changed, and passing null clears the view.
            if (data != m_Data)
            {
                m_Data = data;

                createView();
                updatePosition();
            }
        }

        public void setWeapon(cWeapon weapon)
        {
            setData(weapon);
        }

        public cWeapon getWeapon()
        {
            return m_Data;
        }

        public override void createView()
        {
            destroyView();
            if (m_Data == null)
            {
                return;
            }

            // The parent's name carries the weapon ID.
            m_Parent = new GameObject("WeaponThumbnail_" + m_Data.getID());
            m_Parent.layer = m_Layer;

            m_Back = cChaseDuelAtlas.instance.GenerateObj("icon_bg1", eOriginIs.LEFT_TOP, 0.0f, 0.0f, false);
            m_MainIcon = cIconManager.GenerateObj(m_Data.getID(), eOriginIs.LEFT_TOP);
            // Marks the weapon lacks are kept as empty objects, so updatePosition treats every
            // child the same way.
            m_Favorite = m_Data.checkFlag(eMateriaFlag.Favorite) ? c2dResourceManager.createTexObj(eTexScrap.MateriaBox_Icon_Favorite) : new GameObject("Favorite_Dummy");
            m_Equip = m_Data.checkFlag(eMateriaFlag.Equip) ? c2dResourceManager.createTexObj(eTexScrap.MateriaBox_Icon_Equip) : new GameObject("EquipIcon_Dummy");
        }

        public override void destroyView()
        {
            if (m_CustomButton != null)
            {
                m_CustomButton.clear();
                // The button is cleared before the parent goes and the field is reset, so
                // updatePosition can attach a new button to the next view.
                m_CustomButton = null;
            }

            if (m_Parent != null)
            {
                // Children that updatePosition has attached are destroyed along with the parent.
                GameObject.Destroy(m_Parent);
                m_Parent = null;
            }
        }

        protected override void updatePosition()
        {
            // There is nothing to place when no weapon is set.
            if (m_Parent == null)
                return;

            // Children are placed in absolute coordinates while detached, then reattached.
            m_Back.transform.parent = null;
            m_MainIcon.transform.parent = null;
            m_Favorite.transform.parent = null;
            m_Equip.transform.parent = null;

            cLayout.SetPosition(m_Parent.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z);
            // The background gets z + 10 and the icon z + 5, while the marks keep the base z, so
            // the three layers never share a depth.
            cLayout.SetPosition(m_Back.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z + 10);
            cLayout.SetPosition(m_MainIcon.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z + 5);
            // The favorite mark sits 12 right and 4 up from the tile position; the equip mark sits
            // 120 - 72 - 10 = 38 right and 2 down.
            cLayout.SetPosition(m_Favorite.transform, m_Layout, m_Position.x + 12, m_Position.y + 4, m_Position.z);
            cLayout.SetPosition(m_Equip.transform, m_Layout, m_Position.x + 120 - 72 - 10, m_Position.y - 2, m_Position.z);

            m_Back.transform.parent = m_Parent.transform;
            m_MainIcon.transform.parent = m_Parent.transform;
            m_Favorite.transform.parent = m_Parent.transform;
            m_Equip.transform.parent = m_Parent.transform;

            // Applied after reattaching, so the pieces made by other generators take the parent's
            // layer.
            cMisc.SetLayerRecursively(m_Parent, m_Parent.layer);

            // Created only once per view; destroyView clears it, so a rebuilt view gets a new
            // button.
            if (m_TapCallBack != null && m_CustomButton == null)
            {
                m_CustomButton = new cCustomButton();
                m_CustomButton.setCallBack(tap);
                m_CustomButton.setObject(m_Parent, m_MainIcon);
            }
        }
    }
}
