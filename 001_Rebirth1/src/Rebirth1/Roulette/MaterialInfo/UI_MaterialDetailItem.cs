/*
 * Builds one equipment detail row from a prefab and fills it from a cEquipmentParameter: name,
 * level, attack or defence value, over-limit and mako counters, flags, and up to one slot per
 * material icon. Create instantiates the prefab and hands the data to setEquipmentParameter, which
 * fans out into per-slot and per-icon helpers. Every helper walks the children of the object it is
 * given and acts only on the child whose name matches, so the prefab's child names (icon,
 * needCount, remainNeedCount, sprite_*, label_*) are the contract between this code and the
 * prefab.
 */
using UnityEngine;

namespace Rebirth1.Roulette.MaterialInfo
{
    internal class UI_MaterialDetailItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_equipIconObj;
        [SerializeField]
        private UILabel m_equipNameLabel;
        [SerializeField]
        private UILabel m_levelLabel;
        [SerializeField]
        private UILabel m_equipParameterLabel;
        [SerializeField]
        private UILabel m_equipParameterValueLabel;
        [SerializeField]
        private UILabel m_overLimitLabel;
        [SerializeField]
        private UILabel m_makoLabel;
        [SerializeField]
        private GameObject m_antiEnemyObj;
        [SerializeField]
        private GameObject m_equipObj;
        [SerializeField]
        private GameObject[] m_materialInfoObjs;

        /// <summary>
        /// Returns the instantiated GameObject, or null when the prefab or its
        /// UI_MaterialDetailItem component is missing. In the second case the half-built instance
        /// is destroyed first, so the parent keeps no orphan. A null equipParam keeps the prefab's
        /// default contents.
        /// </summary>
        public static GameObject Create(GameObject parentObj, cEquipmentParameter equipParam = null)
        {
            GameObject go = PrefabFactory.create(
                "Prefabs/UI/UI_materialDetailItem", "equip", parentObj, true);

            if (go == null)
            {
                Logger.error("prefab is null");
                return null;
            }
            var item = go.GetComponent<UI_MaterialDetailItem>();

            if (item == null)
            {
                Logger.error("script is null");
                Destroy(go);
                return null;
            }

            item.setEquipmentParameter(equipParam);

            return go;
        }

        /// <summary>
        /// Null input returns at once, leaving every label and slot as the prefab defines them.
        /// </summary>
        private void setEquipmentParameter(cEquipmentParameter equipParam)
        {
            if (equipParam == null)
            {
                return;
            }

            m_equipNameLabel.text = Localization.Get(equipParam.EquipmentName);
            m_levelLabel.text = string.Format(
                Localization.Get("Label_Menu_Custom_Weapon_Strengthen_LevelValue"),
                equipParam.CurrentLevel, equipParam.MaxLevel);

            // BIKE equipment shows its EquipParameter under a defence caption; every other type is
            // captioned as attack power.
            var equipStatus = equipParam.EquipType == cEquipmentParameter.eEquipmentType.BIKE ?
                "Label_Menu_Common_Bike_Defence" :
                "Label_Menu_Common_Weapon_AttackPower";
            m_equipParameterLabel.text = Localization.Get(equipStatus);

            m_equipParameterValueLabel.text = equipParam.EquipParameter.ToString();

            #region OverLimit

            // The counter's parent container is hidden when OverLimitCount is 0, but the text is
            // still formatted, so the label holds a value even while hidden.
            m_overLimitLabel.transform.parent.gameObject.
                SetActive(equipParam.OverLimitCount > 0);

            m_overLimitLabel.text = string.Format(
                    Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"),
                    equipParam.OverLimitCount);

            #endregion OverLimit

            #region Make

            // Same pattern as the over-limit counter: the container is shown only for a positive
            // MakoCount.
            m_makoLabel.transform.parent.gameObject.
                SetActive(equipParam.MakoCount > 0);

            m_makoLabel.text = string.Format(
                    Localization.Get(
                        "Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"),
                    equipParam.MakoCount);

            #endregion Make

            #region Icon

            this.setIcon(m_equipIconObj, equipParam.EquipIcon, equipParam.SelectedMaterialId);
            // These two markers are toggled both ways, so a reused row cannot keep a stale
            // "equipped" or anti-enemy mark.
            m_equipObj.SetActive(equipParam.IsCurrentEquip);
            m_antiEnemyObj.SetActive(equipParam.IsAntiEnemy);

            // Slots are paired by index with MaterialIconParam, so m_materialInfoObjs needs at
            // least that many entries. Slots past the array's length are left untouched.
            for (int i = 0; i < equipParam.MaterialIconParam.Length; i++)
            {
                // NeedCount of -1 marks an unused slot, which is hidden instead of filled.
                if (equipParam.MaterialIconParam[i].NeedCount == -1)
                {
                    m_materialInfoObjs[i].SetActive(false);
                    continue;
                }
                this.setEquipMaterialParameter(
                    m_materialInfoObjs[i], equipParam.MaterialIconParam[i],
                    equipParam.SelectedMaterialId);
            }
            #endregion Icon
        }

        /// <summary>
        /// Fills one material slot. The child named icon gets the sprites, needCount gets the
        /// required amount, and remainNeedCount gets the amount still missing.
        /// </summary>
        private void setEquipMaterialParameter(GameObject materialObj, cEquipMaterialIconParam material, string selectedMaterialId)
        {
            // A ProsessionCount of -1 also drives the secret sprite in setIcon. Here any negative
            // count is treated as 0, so the remaining amount cannot exceed NeedCount.
            var prosessionCount = material.ProsessionCount < 0 ? 0 : material.ProsessionCount;

            foreach (Transform item in materialObj.transform)
            {
                if (item.name == "icon")
                {
                    this.setIcon(item.gameObject, material, selectedMaterialId);
                }
                if (item.name == "needCount")
                {
                    this.setMaterialNeedParameter(item.gameObject, material.NeedCount);
                }
                if (item.name == "remainNeedCount")
                {
                    // Remaining is need minus held, floored at 0. Need 5 and held 3 gives 2. Held
                    // 7 gives 0. Held -1 is counted as 0 and gives 5.
                    var needCount = material.NeedCount - prosessionCount;
                    this.setMaterialProsessionParameter(item.gameObject,
                        needCount > 0 ? needCount : 0);
                }
            }
        }

        /// <summary>
        /// The text is formatted once, then written to every child named label_needText. Children
        /// with other names are ignored.
        /// </summary>
        private void setMaterialNeedParameter(GameObject prosessionObj, int prosessionCount)
        {
            var text = string.Format(
                Localization.Get(
                    "Message_Menu_Custom_Weapon_DecompositionWeapon_ItemCount"),
                prosessionCount);
            foreach (Transform item in prosessionObj.transform)
            {
                this.setLabel(item.gameObject, "label_needText",
                text);
            }
        }

        /// <summary>
        /// When nothing remains (needCount 0) the label is tinted gray. A missing UILabel on that
        /// child ends the whole loop early.
        /// </summary>
        private void setMaterialProsessionParameter(GameObject needObj, int needCount)
        {
            var text = string.Format(
                Localization.Get(
                    "Label_UI_ChangeEquipWeaponItem_LimitedEffectTime"),
                needCount);
            foreach (Transform item in needObj.transform)
            {
                if (item.name == "label_remainNeedText")
                {
                    this.setLabel(item.gameObject, "label_remainNeedText", text);
                    if (needCount == 0)
                    {
                        var label = item.gameObject.GetComponent<UILabel>();
                        if (label == null)
                        {
                            return;
                        }
                        label.color = Color.gray;
                    }
                }
            }
        }

        /// <summary>
        /// Each child of iconObj is offered to every helper, and each helper changes it only if its
        /// name matches. One pass therefore sets background, rarity, icon image, selection effect
        /// and secret mark.
        /// </summary>
        private void setIcon(GameObject iconObj, cEquipMaterialIconParam param, string selectedMaterialId)
        {
            foreach (Transform item in iconObj.transform)
            {
                this.setSprite(item.gameObject, "sprite_iconBg",
                    MenuHelper.getIconBgSpriteName(param.Background));

                this.setSprite(item.gameObject, "sprite_rarity",
                    MenuHelper.getRaritySpriteName(param.Rarity));

                this.setIcon(item.gameObject, "sprite_itemIcon", param.IconAssetName);
                // The highlight effect is visible only on the icon whose MaterialId equals
                // selectedMaterialId. It is hidden on all others.
                this.setSprite(item.gameObject, "sprite_iconEffect",
                    MenuHelper.getIconBgEffectSpriteName(param.Background), param.MaterialId == selectedMaterialId);
                // The secret overlay appears only when the held count is exactly -1.
                this.setEnable(item.gameObject, "sprite_secret",
                    param.ProsessionCount == -1);
            }
        }

        private void setIcon(GameObject iconObj, string objName, string iconAssetName)
        {
            if (iconObj.name != objName)
            {
                return;
            }
            // A Model.Item is used only as a carrier for AssetName, in the IAssetBundleIcon shape
            // that loadIcon expects.
            Model.IAssetBundleIcon ast = new Model.Item();
            ast.AssetName = iconAssetName;
            AssetBundleHelper.Instance.loadIcon(iconObj, ast);
        }

        /// <summary>
        /// When the name matches, this sets the sprite and also its active state. The default true
        /// re-shows a sprite that an earlier call may have hidden.
        /// </summary>
        private void setSprite(GameObject spriteObj, string objName,
            string spriteName, bool enable = true)
        {
            if (spriteObj.name != objName)
            {
                return;
            }
            var sprite = spriteObj.GetComponent<UISprite>();
            if (sprite == null)
            {
                return;
            }
            sprite.spriteName = spriteName;
            spriteObj.SetActive(enable);
        }

        /// <summary>
        /// Name-guarded like the other helpers, so it can be called on every sibling without
        /// checking names first.
        /// </summary>
        private void setLabel(GameObject labelObj, string objName, string labelText)
        {
            if (labelObj.name != objName)
            {
                return;
            }
            var label = labelObj.GetComponent<UILabel>();
            if (label == null)
            {
                return;
            }
            label.text = labelText;
        }

        private void setEnable(GameObject obj, string objName, bool enable)
        {
            if (obj.name != objName)
            {
                return;
            }
            obj.SetActive(enable);
        }
    }
}
