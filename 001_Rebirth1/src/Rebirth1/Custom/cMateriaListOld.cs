/*
 * Shows the player's materia stones as a scrollable grid of simple windows, two to a row, with a
 * sort button and a tappable label that cycles which parameter each window displays. changeMode
 * sets the filter for the chosen mode and rebuilds the view. A rebuild runs createExpansion, which
 * builds the sort button and the label before listup fills the grid, and destroyExpansion removes
 * them again. Tapping the sort button opens a sort window and pushes a button layer. update then
 * holds the list still until the window closes, copies the window's sort type and element filter,
 * re-sorts using checkMoreFront and pops the layer.
 */
namespace Rebirth1.Custom
{
    using Rebirth1.Duel;
    using Rebirth1.GM;
    using Rebirth1.Sys;
    using System;
    using UnityEngine;

    public class cMateriaListOld : cScrollList<cMateria, cMateriaSimpleWindow>
    {
        public const float VIEW_PARAM_X = 16f;
        public const float VIEW_PARAM_Y = 32f;
        /// <summary>
        /// There are three slots, but setupParamButton fills only slot 0; the teardown loop walks
        /// all three and skips the null ones.
        /// </summary>
        private cCustomButton[] m_Buttons = new cCustomButton[3];
        /// <summary>
        /// Holds the element filter bits taken from the sort window; checkMoreFront uses them to
        /// pull matching stones ahead of the rest.
        /// </summary>
        private int m_ElementFlag;
        private cMateriaListParameter m_ExpandedParam;
        private UnityEngine.GameObject[] m_ButtonIcons = new UnityEngine.GameObject[3];
        private UnityEngine.GameObject[] m_SelectingIcons = new UnityEngine.GameObject[3];
        private eMateriaListMode m_Mode;
        private bool m_SortingMode;
        private cMateriaSortWindow.eSortType m_SortType;
        private cMateriaSortWindow m_SortWindow;
        private UnityEngine.GameObject m_ViewParamCurrentText;
        private cCustomButton m_ViewParamTouch;
        private UnityEngine.GameObject m_ViewParamTextParent;
        private UnityEngine.GameObject[] m_ViewParamTexts = new UnityEngine.GameObject[3];

        public cMateriaListOld()
        {
            this.m_SortType = cMateriaSortWindow.eSortType.Atk;
            this.m_ElementFlag = 0;
            this.m_ExpandedParam = new cMateriaListParameter();
            base.m_Param = this.m_ExpandedParam;
            base.m_Param.RowNum = 3;
            base.m_Param.ColumnNum = 2;
            // With an item size of 380 by 160, slot 3 lands at row 1, column 1, which is (16 +
            // 380, 64 + 160) = (396, 224) inside the area.
            base.m_Param.ItemWidth = 380f;
            base.m_Param.ItemHeight = 160f;
            this.m_ExpandedParam.Area = new Rect(16f, 64f, 789f, 490f);
        }

        private bool _TapSort(cButtonInfo info)
        {
            // Pushed here and popped in update once the sort window reports that it has closed.
            cButtonReceiver.PushLayer();
            // The window opens on the current sort type and element filter, so the user edits the
            // active settings.
            this.m_SortWindow = new cMateriaSortWindow(this.m_SortType, this.m_ElementFlag);
            this.m_SortWindow.setPosition(eLayout.CENTER, new Vector3(197.5f, 174f, -300f));
            this.m_SortingMode = true;
            cSe.PlayOneShot(eSeId.DECIDE);
            return false;
        }

        private bool _TapThumbnail(cMateria data, cButtonInfo info)
        {
            Vector3 mousePosition;
            if (!base.Activation)
            {
                return false;
            }
            mousePosition = cLayout.instance.GetMousePosition(this.m_ExpandedParam.Layout, info.m_mousePosition);
            // Taps outside the visible area are refused, so a window scrolled out of view cannot
            // be chosen.
            if (((mousePosition.y < this.m_ExpandedParam.Area.yMin) || (mousePosition.y > this.m_ExpandedParam.Area.yMax)) || ((mousePosition.x < this.m_ExpandedParam.Area.xMin) || (mousePosition.x > this.m_ExpandedParam.Area.xMax)))
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }
            for (int i = 0; i < this.m_Containers.Length; i++)
            {
                // The reference match picks the window holding this exact stone as the selected
                // container.
                if (this.m_Containers[i].getMateria() == data)
                {
                    base.SelectedContainer = this.m_Containers[i];
                    break;
                }
            }
            base.SelectedData = data;
            Logger.info(base.SelectedData.getName());
            return true;
        }

        private bool _TapViewCost(cButtonInfo info)
        {
            // Sets one fixed parameter directly instead of cycling, and plays the decide sound
            // through a sound slot.
            cSe.PlaySlot(eSeId.DECIDE, false, 1f);
            this.changeViewParam(eMateriaParam.Cost);
            return false;
        }

        private bool _TapViewLevel(cButtonInfo info)
        {
            cSe.PlaySlot(eSeId.DECIDE, false, 1f);
            this.changeViewParam(eMateriaParam.Level);
            return false;
        }

        private bool _TapViewParam(cButtonInfo info)
        {
            // Advances to the next enum value, and reaching Max wraps back to Level.
            this.m_ExpandedParam.ViewParam++;
            if (this.m_ExpandedParam.ViewParam >= eMateriaParam.Max)
            {
                this.m_ExpandedParam.ViewParam = eMateriaParam.Level;
            }
            cSe.PlayOneShot(eSeId.DECIDE);
            this.changeViewParam(this.m_ExpandedParam.ViewParam);
            if (this.m_ViewParamCurrentText != null)
            {
                // The old label is destroyed before the new one is made, so only one label sits
                // under the parent.
                UnityEngine.Object.Destroy(this.m_ViewParamCurrentText);
            }
            // The label text is the enum name, after the same prefix used for the first label in
            // setupParamButton.
            this.m_ViewParamCurrentText = cTextObj.Generate("[e黒]" + this.m_ExpandedParam.ViewParam, eOriginIs.LEFT_TOP);
            cLayout.SetScale(this.m_ViewParamCurrentText.transform);
            cLayout.SetPosition(this.m_ViewParamCurrentText.transform, eLayout.CENTER, 112f, 36f, -100f);
            // Parenting the label under m_ViewParamTextParent lets destroyExpansion remove it
            // along with its parent.
            this.m_ViewParamCurrentText.transform.parent = this.m_ViewParamTextParent.transform;
            return false;
        }

        private bool _TapViewRarity(cButtonInfo info)
        {
            cSe.PlaySlot(eSeId.DECIDE, false, 1f);
            this.changeViewParam(eMateriaParam.Rarity);
            return false;
        }

        public void changeMode(eMateriaListMode mode)
        {
            // Passing the current mode does nothing; any other mode tears down and rebuilds the
            // whole view so that listup applies the new filter.
            if (this.m_Mode != mode)
            {
                this.m_Mode = mode;
                this.destroyView();
                switch (mode)
                {
                    case eMateriaListMode.SingleSelect:
                        // Single-select hides stones flagged as ingredient-only. createExpansion
                        // rebuilds the param button.
                        this.m_ExpandedParam.Filter = eMateriaFilter.AsSynthesisBase;
                        break;

                    // Synthesis select lists only stones without the Equip flag, and listup also
                    // forces these windows to show rarity.
                    case eMateriaListMode.SynthesisSelect:
                        this.m_ExpandedParam.Filter = eMateriaFilter.NotEquip;
                        break;
                }
                this.createView();
            }
        }

        public void changeViewParam(eMateriaParam param)
        {
            this.m_ExpandedParam.ViewParam = param;
            // Only the first m_ContainerNumber slots are touched, because listup packs the filled
            // windows at the front.
            for (int i = 0; i < base.m_ContainerNumber; i++)
            {
                this.m_Containers[i].changeParam(this.m_ExpandedParam.ViewParam);
            }
        }

        private static bool checkFilter(cMateria materia, eMateriaFilter filter)
        {
            // A null stone never passes, and a filter value not handled below also fails.
            if (materia == null)
            {
                return false;
            }
            switch (filter)
            {
                case eMateriaFilter.All:
                    return true;

                case eMateriaFilter.AsSynthesisBase:
                    return !materia.checkFlag(eMateriaFlag.JustAsSynthesisIngredient);

                case eMateriaFilter.Equip:
                    return materia.checkFlag(eMateriaFlag.Equip);

                case eMateriaFilter.NotEquip:
                    return !materia.checkFlag(eMateriaFlag.Equip);
            }
            return false;
        }

        protected override bool checkMoreFront(cMateriaSimpleWindow thum1, cMateriaSimpleWindow thum2)
        {
            cMateria materia = thum1.getMateria();
            cMateria materia2 = thum2.getMateria();
            // The element filter is checked first: the method returns true when only the second
            // stone passes it and false when only the first does. When both pass or neither does,
            // the chosen sort key decides.
            if (cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia2.getElement()) && !cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia.getElement()))
            {
                return true;
            }
            if (cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia.getElement()) && !cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia2.getElement()))
            {
                return false;
            }
            long key1 = 0L;
            long key2 = 0L;
            switch (this.m_SortType)
            {
                case cMateriaSortWindow.eSortType.Atk:
                    key1 = materia.getAttack();
                    key2 = materia2.getAttack();
                    break;

                case cMateriaSortWindow.eSortType.Cost:
                    key1 = materia.getCost();
                    key2 = materia2.getCost();
                    break;

                case cMateriaSortWindow.eSortType.Element:
                    // The keys are assigned the other way round here, which reverses the element
                    // comparison relative to the other sort types.
                    key2 = (int)materia.getElement();
                    key1 = (int)materia2.getElement();
                    break;

                case cMateriaSortWindow.eSortType.Favorite:
                    // A favorite maps to 1 and any other stone to 0, so a non-favorite first
                    // compared with a favorite second gives true.
                    key1 = materia.checkFlag(eMateriaFlag.Favorite) ? 1 : 0;
                    key2 = materia2.checkFlag(eMateriaFlag.Favorite) ? 1 : 0;
                    break;

                case cMateriaSortWindow.eSortType.Hp:
                    key1 = materia.getHp();
                    key2 = materia2.getHp();
                    break;

                case cMateriaSortWindow.eSortType.Level:
                    key1 = materia.getLevel();
                    key2 = materia2.getLevel();
                    break;

                case cMateriaSortWindow.eSortType.Rarity:
                    key1 = (int)materia.getRarity();
                    key2 = (int)materia2.getRarity();
                    break;
            }
            // The comparison is strict: equal keys give false, and so does any sort type not
            // handled above, because both keys stay 0. For example, an attack of 120 against 150
            // gives true.
            return (key1 < key2);
        }

        protected override void createExpansion()
        {
            this.setupParamButton();
            this.listup();
        }

        protected override void destroyExpansion()
        {
            for (int i = 0; i < 3; i++)
            {
                if (this.m_Buttons[i] != null)
                {
                    // The button's holder object is read before clear, so it can still be
                    // destroyed afterwards.
                    GameObject parent = this.m_Buttons[i].getParent();
                    this.m_Buttons[i].clear();
                    this.m_Buttons[i] = null;
                    if (parent != null)
                    {
                        // The icons were children of this holder; the steps below also destroy
                        // them and clear their references.
                        UnityEngine.Object.Destroy(parent);
                    }
                }
                if (this.m_ButtonIcons[i] != null)
                {
                    UnityEngine.Object.Destroy(this.m_ButtonIcons[i]);
                    this.m_ButtonIcons[i] = null;
                }
                if (this.m_SelectingIcons[i] != null)
                {
                    UnityEngine.Object.Destroy(this.m_SelectingIcons[i]);
                    this.m_SelectingIcons[i] = null;
                }
            }
            if (this.m_Containers != null)
            {
                for (int j = 0; j < this.m_Containers.Length; j++)
                {
                    if (this.m_Containers[j] != null)
                    {
                        this.m_Containers[j].destroyView();
                        this.m_Containers[j] = null;
                    }
                }
                this.m_Containers = null;
                base.m_ContainerNumber = 0;
            }
            if (this.m_ViewParamTextParent != null)
            {
                UnityEngine.Object.Destroy(this.m_ViewParamTextParent);
                this.m_ViewParamTextParent = null;
                // The current label is a child of the parent just destroyed, so only its reference
                // is cleared here.
                this.m_ViewParamCurrentText = null;
                this.m_ViewParamTouch.clear();
            }
        }

        public void listup()
        {
            cMateria materia;
            cPlayerWealth instance = cPlayerWealth.Instance;
            cMateriaBox materiaBox = instance.MateriaBox;
            // The array is sized to every stone in the box, so stones that fail the filter leave
            // trailing null slots.
            this.m_Containers = new cMateriaSimpleWindow[materiaBox.getNumber()];
            base.m_ContainerNumber = 0;
            float x = this.m_ExpandedParam.Area.x;
            float y = this.m_ExpandedParam.Area.y;
            for (int i = 0; i < this.m_Containers.Length; i++)
            {
                materia = materiaBox.getMateria(i);
                if (checkFilter(materia, this.m_ExpandedParam.Filter))
                {
                    // Filled slots are packed in order, and row and column come from the slot
                    // number with ColumnNum 2; slot 5 is row 2, column 1.
                    int slot = base.m_ContainerNumber++;
                    int row = slot / this.m_ExpandedParam.ColumnNum;
                    int column = slot % this.m_ExpandedParam.ColumnNum;
                    this.m_Containers[slot] = new cMateriaSimpleWindow(eLayer.GUI_Divide);
                    this.m_Containers[slot].setPosition(this.m_ExpandedParam.Layout, new Vector3(x + (column * base.m_Param.ItemWidth), y + (row * base.m_Param.ItemHeight), -100f));
                    this.m_Containers[slot].setMateria(materia);
                    // Synthesis select forces rarity display on each window without changing
                    // m_ExpandedParam.ViewParam.
                    if (this.m_Mode == eMateriaListMode.SynthesisSelect)
                    {
                        this.m_Containers[slot].changeParam(eMateriaParam.Rarity);
                    }
                    else
                    {
                        this.m_Containers[slot].changeParam(this.m_ExpandedParam.ViewParam);
                    }
                    // Each window reports its taps to _TapThumbnail, which does the area check and
                    // the selection.
                    this.m_Containers[slot].setTapCallBack(new cScrollListItem<cMateria>.dCallBack(this._TapThumbnail));
                }
            }
        }

        private void setupParamButton()
        {
            // These are one-entry tables for the sort button, and the loop below runs once, for
            // index 0.
            eTexScrap[] scrap = new eTexScrap[] { eTexScrap.SortButton };
            eTexScrap[] selectedScrap = new eTexScrap[] { eTexScrap.SortButton_Selected };
            dButtonReceiverCB[] cBArray = new dButtonReceiverCB[] { new dButtonReceiverCB(this._TapSort) };
            float x = 733f;
            float y = 150f;
            Vector3[] vectorArray = new Vector3[] { new Vector3(x, y, -100f)};
            for (int i = 0; i < 1; i++)
            {
                this.m_ButtonIcons[i] = c2dResourceManager.createTexObj(scrap[i]);
                this.m_SelectingIcons[i] = c2dResourceManager.createTexObj(selectedScrap[i]);
                // The normal and selected textures share the same right-anchored spot at (733,
                // 150).
                cLayout.SetPosition(this.m_ButtonIcons[i].transform, eLayout.RIGHT, vectorArray[i].x, vectorArray[i].y, vectorArray[i].z);
                cLayout.SetPosition(this.m_SelectingIcons[i].transform, eLayout.RIGHT, vectorArray[i].x, vectorArray[i].y, vectorArray[i].z);
                // A holder object parents both textures so that the custom button treats them as
                // one.
                UnityEngine.GameObject target = new UnityEngine.GameObject();
                target.name = "2dButton_" + ((eMateriaParam)i);
                this.m_ButtonIcons[i].transform.parent = target.transform;
                this.m_SelectingIcons[i].transform.parent = target.transform;
                this.m_Buttons[i] = new cCustomButton();
                this.m_Buttons[i].setObject(target, this.m_ButtonIcons[i], this.m_SelectingIcons[i], null);
                this.m_Buttons[i].setCallBack(cBArray[i]);
            }
            // The label background is placed in the centre layout at VIEW_PARAM_X, VIEW_PARAM_Y,
            // and the text label sits under it at (112, 36).
            this.m_ViewParamTextParent = c2dResourceManager.createTexObj(eTexScrap.MateriaBox_Text_Sorting);
            this.m_ViewParamTextParent.name = "ViewParamText";
            cLayout.SetPosition(this.m_ViewParamTextParent.transform, eLayout.CENTER, VIEW_PARAM_X, VIEW_PARAM_Y, -100f);
            this.m_ViewParamCurrentText = cTextObj.Generate("[e黒]Level", eOriginIs.LEFT_TOP);
            cLayout.SetScale(this.m_ViewParamCurrentText.transform);
            cLayout.SetPosition(this.m_ViewParamCurrentText.transform, eLayout.CENTER, 112f, 36f, -100f);
            this.m_ViewParamCurrentText.transform.parent = this.m_ViewParamTextParent.transform;
            // This empty child serves as the custom button's touch object over the label.
            UnityEngine.GameObject dummyButton = new UnityEngine.GameObject("button_dummy");
            dummyButton.transform.parent = this.m_ViewParamTextParent.transform;
            this.m_ViewParamTouch = new cCustomButton();
            this.m_ViewParamTouch.setObject(this.m_ViewParamTextParent, dummyButton, null, null);
            this.m_ViewParamTouch.setCallBack(new dButtonReceiverCB(this._TapViewParam));
        }

        public override void update()
        {
            if (this.m_SortingMode)
            {
                if (this.m_SortWindow.isCanceld())
                {
                    this.m_SortType = this.m_SortWindow.getSortType();
                    // Both settings are copied before sort runs, so checkMoreFront compares using
                    // the new values.
                    this.m_ElementFlag = this.m_SortWindow.getFilterFlag();
                    this.sort();
                    this.m_SortWindow.destoryView();
                    this.m_SortWindow = null;
                    this.m_SortingMode = false;
                    cButtonReceiver.PopLayer();
                }
                else
                {
                    // While the sort window is open the base update is skipped, so the list
                    // neither scrolls nor takes taps.
                    return;
                }
            }
            base.update();
        }
    }
}
