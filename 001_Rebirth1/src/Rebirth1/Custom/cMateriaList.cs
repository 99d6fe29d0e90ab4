/*
 * Shows the player's materia box as a scrollable grid of thumbnails, lets the player tap one to
 * select it, and reorders the grid by a chosen key and element filter. The constructor fixes a
 * 2-row, 3-column layout inside a fixed area. createExpansion builds one thumbnail per box entry
 * through listup, and destroyExpansion tears down the buttons, thumbnails and view-parameter text.
 * Tapping sort opens a sort window on a pushed button layer. update then holds back the base list
 * until that window reports cancel, copies its sort type and filter back, re-sorts and pops the
 * layer.
 */
namespace Rebirth1.Custom
{
    using Rebirth1.Duel;
    using Rebirth1.GM;
    using Rebirth1.Sys;
    using System;
    using UnityEngine;

    public class cMateriaList : cScrollList<cMateria, cMateriaThumbnail>
    {
        public const float VIEW_PARAM_X = 16f;
        public const float VIEW_PARAM_Y = 32f;
        /// <summary>
        /// Three slots, matching the fixed count of 3 that destroyExpansion loops over for this
        /// array and the two icon arrays.
        /// </summary>
        private cCustomButton[] m_Buttons = new cCustomButton[3];
        /// <summary>
        /// Element filter handed to the sort window and to checkElementFilter; it starts at 0 and
        /// is replaced from the window when the window closes.
        /// </summary>
        private int m_ElementFlag;
        /// <summary>
        /// The same object as base.m_Param, so RowNum and ColumnNum set through the base are also
        /// read here alongside Area and ViewParam.
        /// </summary>
        private cMateriaListParameter m_ExpandedParam;
        private UnityEngine.GameObject[] m_ButtonIcons = new UnityEngine.GameObject[3];
        private UnityEngine.GameObject[] m_SelectingIcons = new UnityEngine.GameObject[3];
        private eMateriaListMode m_Mode;
        /// <summary>
        /// True from _TapSort until update sees the sort window cancelled; while it is set, update
        /// skips base.update.
        /// </summary>
        private bool m_SortingMode;
        private cMateriaSortWindow.eSortType m_SortType;
        private cMateriaSortWindow m_SortWindow;
        private UnityEngine.GameObject m_ViewParamCurrentText;
        private cCustomButton m_ViewParamTouch;
        private GameObject m_ViewParamTextParent;
        private UnityEngine.GameObject[] m_ViewParamTexts = new UnityEngine.GameObject[3];

        public cMateriaList()
        {
            this.m_SortType = cMateriaSortWindow.eSortType.Atk;
            this.m_ElementFlag = 0;
            this.m_ExpandedParam = new cMateriaListParameter();
            // Aliasing base.m_Param lets the base scroll list and this class read and write one
            // parameter object.
            base.m_Param = this.m_ExpandedParam;
            base.m_Param.RowNum = 2;
            base.m_Param.ColumnNum = 3;
            // In layout coordinates the area spans x 300 to 700 and y 64 to 401; listup starts the
            // grid at its corner and _TapThumbnail ignores taps outside it.
            this.m_ExpandedParam.Area = new Rect(300f, 64f, 400f, 337f);
        }

        private bool _TapSort(cButtonInfo info)
        {
            // Pushed here and popped in update once the sort window is cancelled, so each push
            // must stay paired with that pop.
            cButtonReceiver.PushLayer();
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
            // Converts the raw mouse position into this list's layout space so it can be compared
            // with Area; a tap at y 420 is past yMax 401 and is ignored.
            mousePosition = cLayout.instance.GetMousePosition(this.m_ExpandedParam.Layout, info.m_mousePosition);
            if (((mousePosition.y < this.m_ExpandedParam.Area.yMin) || (mousePosition.y > this.m_ExpandedParam.Area.yMax)) || ((mousePosition.x < this.m_ExpandedParam.Area.xMin) || (mousePosition.x > this.m_ExpandedParam.Area.xMax)))
            {
                return false;
            }
            if (data == null)
            {
                return false;
            }
            // Linear search by reference; if no thumbnail holds data, SelectedContainer keeps its
            // previous value while SelectedData is still updated.
            for (int i = 0; i < this.m_Containers.Length; i++)
            {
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

        private bool _TapViewParam(cButtonInfo info)
        {
            this.m_ExpandedParam.ViewParam++;
            // Cycles the shown parameter and wraps from Max back to Level, so the last value
            // before Max steps to Level.
            if (this.m_ExpandedParam.ViewParam >= eMateriaParam.Max)
            {
                this.m_ExpandedParam.ViewParam = eMateriaParam.Level;
            }
            cSe.PlayOneShot(eSeId.DECIDE);
            if (this.m_ViewParamCurrentText != null)
            {
                // The old label is destroyed first so that only one current label exists under the
                // parent.
                UnityEngine.Object.Destroy(this.m_ViewParamCurrentText);
            }
            this.m_ViewParamCurrentText = cTextObj.Generate("[e黒]" + this.m_ExpandedParam.ViewParam, eOriginIs.LEFT_TOP);
            cLayout.SetScale(this.m_ViewParamCurrentText.transform);
            cLayout.SetPosition(this.m_ViewParamCurrentText.transform, eLayout.CENTER, 112f, 36f, -100f);
            // Parenting under the text parent lets destroyExpansion remove the label together with
            // that parent.
            this.m_ViewParamCurrentText.transform.parent = this.m_ViewParamTextParent.transform;
            return false;
        }

        public void changeMode(eMateriaListMode mode)
        {
            if (this.m_Mode != mode)
            {
                this.m_Mode = mode;
            }
        }

        protected override bool checkMoreFront(cMateriaThumbnail thum1,cMateriaThumbnail thum2)
        {
            cMateria materia = thum1.getMateria();
            cMateria materia2 = thum2.getMateria();
            // Materia that pass the element filter rank ahead of those that fail: only materia2
            // passing gives true, and only materia passing gives false.
            if (cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia2.getElement()) && !cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia.getElement()))
            {
                return true;
            }
            if (cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia.getElement()) && !cMateriaSortWindow.checkElementFilter(this.m_ElementFlag, materia2.getElement()))
            {
                return false;
            }
            // A sort type with no case leaves both keys at 0, so the result is false.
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
                    // The keys are swapped here, so element order runs opposite to the other keys:
                    // elements 3 and 1 give key1 1 and key2 3, which returns true.
                    key2 = (int)materia.getElement();
                    key1 = (int)materia2.getElement();
                    break;

                case cMateriaSortWindow.eSortType.Favorite:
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
            // Equal keys return false, as do ties on the filter check.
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
                    // The parent object is read before the button is cleared and nulled, and is
                    // destroyed afterwards.
                    GameObject parent = this.m_Buttons[i].getParent();
                    this.m_Buttons[i].clear();
                    this.m_Buttons[i] = null;
                    if (parent != null)
                    {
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
                for (int k = 0; k < this.m_Containers.Length; k++)
                {
                    if (this.m_Containers[k] != null)
                    {
                        this.m_Containers[k].destroyView();
                        this.m_Containers[k] = null;
                    }
                }
                this.m_Containers = null;
                // Resetting the count lets a later listup rebuild the grid from index zero.
                base.m_ContainerNumber = 0;
            }

            if (this.m_ViewParamTextParent != null)
            {
                UnityEngine.Object.Destroy(this.m_ViewParamTextParent);
                this.m_ViewParamTextParent = null;
                this.m_ViewParamCurrentText = null;
                // The touch button is cleared only when the text parent existed.
                this.m_ViewParamTouch.clear();
            }
        }

        public void listup()
        {
            cMateria materia;
            cPlayerWealth instance = cPlayerWealth.Instance;
            cMateriaBox materiaBox = instance.MateriaBox;
            // Sized to the box count, and every slot is filled below, so the container count ends
            // equal to the box count.
            this.m_Containers = new cMateriaThumbnail[materiaBox.getNumber()];
            base.m_ContainerNumber = 0;
            float x = this.m_ExpandedParam.Area.x;
            float y = this.m_ExpandedParam.Area.y;
            for (int i = 0; i < this.m_Containers.Length; i++)
            {
                materia = materiaBox.getMateria(i);
                int index = base.m_ContainerNumber++;
                // Row-major placement: with 3 columns, index 4 gives row 1 and column 1, placed
                // one ItemWidth right and one ItemHeight down from the area's corner.
                int row = index / this.m_ExpandedParam.ColumnNum;
                int column = index % this.m_ExpandedParam.ColumnNum;
                this.m_Containers[index] = new cMateriaThumbnail(eLayer.GUI_Divide);
                this.m_Containers[index].setPosition(this.m_ExpandedParam.Layout, new Vector3(x + (column * base.m_Param.ItemWidth), y + (row * base.m_Param.ItemHeight), -100f));
                this.m_Containers[index].setData(materia);
                this.m_Containers[index].setNameVisible(true);
                // Taps on any thumbnail are routed to _TapThumbnail with that thumbnail's materia.
                this.m_Containers[index].setTapCallBack(new cScrollListItem<cMateria>.dCallBack(this._TapThumbnail));
            }
        }

        private void setupParamButton()
        {
        }

        public void updateEquip(cMateriaMountWindow mmw)
        {
            cMateriaThumbnail[] containers = this.m_Containers;
            for (int i = 0; i < containers.Length; i++)
            {
                cMateriaThumbnail thumbnail = containers[i];
                if (thumbnail != null)
                {
                    // Each thumbnail is marked with the mount window's index for its materia plus
                    // one, so index 0 becomes mark 1.
                    thumbnail.select(mmw.getMateriaIndex(thumbnail.getData())+1);
                }
            }
        }

        public override void update()
        {
            if (this.m_SortingMode)
            {
                // Cancel is the only way the window closes here, and the window's sort type and
                // filter are applied on that path.
                if (this.m_SortWindow.isCanceld())
                {
                    this.m_SortType = this.m_SortWindow.getSortType();
                    this.m_ElementFlag = this.m_SortWindow.getFilterFlag();
                    this.sort();
                    this.m_SortWindow.destoryView();
                    this.m_SortWindow = null;
                    this.m_SortingMode = false;
                    cButtonReceiver.PopLayer();
                }
                else
                {
                    // While the window is open the base list gets no update, so the grid neither
                    // scrolls nor takes taps.
                    return;
                }
            }
            base.update();
        }
    }
}
