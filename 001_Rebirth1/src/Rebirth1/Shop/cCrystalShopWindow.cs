/*
 * Draws one crystal shop offer as a group of sprite and text objects and wires it up for taps.
 * setData rebuilds the view only when the item reference changes. createView destroys any old
 * view, creates each part separately and then parents them all under a fresh root through
 * conectParent. updatePosition moves that root to the assigned position and, once a tap callback
 * exists, creates the button. destroyView removes both the button and the root.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.Common;
using Rebirth1.Custom;

namespace Rebirth1.Shop
{
    public class cCrystalShopWindow : cScrollListItem<cShopItem>
    {
        public const float ICON_X = 25f;
        public const float ICON_Y = 38f;
        public const float NAME_X = 128f;
        public const float NAME_Y = 64f;
        public const float NUMBER_X = 204f;
        public const float NUMBER_Y = 94f;
        public const float UNIT_X = 218f;
        public const float UNIT_Y = 100f;
        public const float VALUE_CAPTION_X = 32f;
        public const float VALUE_CAPTION_Y = 138f;
        public const float VALUE_X = 240f;
        public const float VALUE_Y = 138f;
        public const float WINDOW_WIDTH = 280f;
        public const float WINDOW_HEIGHT = 160f;
        public const float WINDOW_X = 0f;
        public const float WINDOW_Y = 20f;
        public const float BONUS_WINDOW_X = 56f;
        public const float BONUS_WINDOW_Y = 0f;
        public const float BONUS_TEXT_X = 76f;
        public const float BONUS_TEXT_Y = 12f;

        /// <summary>
        /// Window sprite; it is also the second object the tap button is bound to.
        /// </summary>
        GameObject m_Window;
        GameObject m_Name;
        GameObject m_Number;
        GameObject m_Unit;
        GameObject m_ValueCaption;
        GameObject m_Value;
        GameObject m_BonusWindow;
        GameObject m_BonusText;
        GameObject m_Icon;

        /// <summary>
        /// Large white text with a black edge, used only for the crystal count.
        /// </summary>
        cCommonString m_ParamStringProperty;

        cCustomButton m_CustomButton;
        
        // コンストラクタ
        public cCrystalShopWindow(int layer)
        {
            m_Layer = layer;


            m_ParamStringProperty = new cCommonString(eFont.HTECHNO1);
            m_ParamStringProperty.mojiColor = Color.white;
            m_ParamStringProperty.edgeColor = Color.black;
            m_ParamStringProperty.fontSize = 38;

        }

        // データを入れる
        public override void setData(cShopItem data)
        {
            // The same reference means there is nothing to rebuild. A different item, or null,
            // tears down the old view first.
            if (m_Data == data)
            {
                return;
            }
            m_Data = data;
            createView();
        }

        // view生成
        public override void createView()
        {
            // リリース
            destroyView();

            // With no data nothing is built and m_Parent stays null, so updatePosition then does
            // nothing.
            if (m_Data == null)
            {
                return;
            }

            // ウィンドウ部分
            m_Window = c2dResourceManager.createTexObj(eTexScrap.CrystalShop_ItemWindow);
            cLayout.SetPosition(m_Window.transform, eLayout.LEFT, WINDOW_X, WINDOW_Y, 0f);

            // テキスト設定
            {
                cTextObjParam param = new cTextObjParam();
                param.fontSize = 22;

                // 商品名オブジェクト生成 
                m_Name = cTextObj.Generate("[c黒]ジェム:", eOriginIs.LEFT_TOP);
                cLayout.SetPosition(m_Name.transform, eLayout.LEFT, NAME_X, NAME_Y, -10f);
                cLayout.SetScale(m_Name.transform);

                // 商品アイコンオブジェクト生成
                m_Icon = c2dResourceManager.createTexObj(m_Data.Icon);
                m_Icon.transform.localScale = 0.8f * Vector3.one;
                cLayout.SetScale(m_Icon.transform);
                cLayout.SetPosition(m_Icon.transform, eLayout.LEFT, ICON_X, ICON_Y, -10f);

                // ジェム数オブジェクト生成
                m_Unit = c2dResourceManager.createTexObj(eTexScrap.CrystalShop_Text_Number);
                cLayout.SetPosition(m_Unit.transform, eLayout.LEFT, UNIT_X, UNIT_Y, -10f);

                // ジェム数オブジェクト生成
                m_Number = m_ParamStringProperty.generateObj(m_Data.Number.ToString(), eOriginIs.RIGHT_TOP);
                cLayout.SetScale(m_Number.transform);
                // The count is right-anchored at x 204, so however many digits it has, it ends
                // just left of the unit sprite at x 218.
                cLayout.SetPosition(m_Number.transform, eLayout.LEFT, NUMBER_X, NUMBER_Y, -10f);

                // 値段（キャプション）オブジェクト生成 
                m_ValueCaption = cTextObj.Generate("価格:", eOriginIs.LEFT_TOP);
                cLayout.SetScale(m_ValueCaption.transform);
                cLayout.SetPosition(m_ValueCaption.transform, eLayout.LEFT, VALUE_CAPTION_X, VALUE_CAPTION_Y, -10f);

                // 値段オブジェクト生成 
                m_Value = cTextObj.Generate("￥" + m_Data.Value.ToString(), eOriginIs.RIGHT_TOP);
                cLayout.SetScale(m_Value.transform);
                // The price is right-anchored at x 240, so longer prices grow leftward from the
                // same edge.
                cLayout.SetPosition(m_Value.transform, eLayout.LEFT, VALUE_X, VALUE_Y, -10f);
            }

            // ボーナス情報
            if (m_Data.BonusFrame == eTexScrap.None)
            {
                // ダミー
                m_BonusWindow = new GameObject("bonus_window_dummy");
                // Empty placeholders stand in when there is no bonus frame, so conectParent and
                // releaseParent can reparent all nine fields without null checks.
                m_BonusText = new GameObject("bonus_text_dummy");
            }
            else
            {
                m_BonusText = cTextObj.Generate(m_Data.BonusText, eOriginIs.LEFT_TOP);
                cLayout.SetScale(m_BonusText.transform);
                // The bonus text sits at z -30 and its frame at -20, apart from the -10 used for
                // the other parts.
                cLayout.SetPosition(m_BonusText.transform, eLayout.LEFT, BONUS_TEXT_X, BONUS_TEXT_Y, -30f);

                m_BonusWindow = c2dResourceManager.createTexObj(m_Data.BonusFrame);
                cLayout.SetPosition(m_BonusWindow.transform, eLayout.LEFT, BONUS_WINDOW_X, BONUS_WINDOW_Y, -20f);
            }


            // The root is created last and placed at z -100. Setting transform.parent keeps each
            // child's world position, so the offsets set above carry over.
            m_Parent = new GameObject("cCrystalShopWindow");
            cLayout.SetPosition(m_Parent.transform, eLayout.LEFT, 0f, 0f, -100f);
            conectParent();
        }

        // view破棄
        public override void destroyView()
        {
            // ボタンを消す
            if (m_CustomButton != null)
            {
                // The button is cleared before the root goes. It is also nulled so that
                // updatePosition builds a new one for the next view.
                m_CustomButton.clear();
                m_CustomButton = null;
            }

            // 自身を消す
            if (m_Parent != null)
            {
                // Destroying the root also destroys every child attached by conectParent.
                Object.Destroy(m_Parent);
                m_Parent = null;
            }
        }

        // 個別の子オブジェクトの親から離す
        private void releaseParent()
        {
            m_Window.transform.parent = null;
            m_Name.transform.parent = null;
            m_Icon.transform.parent = null;
            m_Unit.transform.parent = null;
            m_Number.transform.parent = null;
            m_BonusText.transform.parent = null;
            m_BonusWindow.transform.parent = null;
            m_Value.transform.parent = null;
            m_ValueCaption.transform.parent = null;
        }

        // 個別の子オブジェクトと親を接続
        private void conectParent()
        {
            // Every field must be non-null here. createView ensures this by building all nine,
            // placeholders included, before calling this method.
            m_Window.transform.parent = m_Parent.transform;
            m_Name.transform.parent = m_Parent.transform;
            m_Icon.transform.parent = m_Parent.transform;
            m_Unit.transform.parent = m_Parent.transform;
            m_Number.transform.parent = m_Parent.transform;
            m_BonusText.transform.parent = m_Parent.transform;
            m_BonusWindow.transform.parent = m_Parent.transform;
            m_Value.transform.parent = m_Parent.transform;
            m_ValueCaption.transform.parent = m_Parent.transform;

            // 親子で階層設定
            cMisc.SetLayerRecursively(m_Parent, m_Layer);

        }

        // 座標を更新する
        protected override void updatePosition()
        {
            // There is nothing to move until createView has built a root.
            if (m_Parent == null)
            {
                return;
            }
            cLayout.SetPosition(m_Parent.transform, m_Layout, m_Position.x, m_Position.y, m_Position.z);

            // 未設定ならボタン作る
            if (m_TapCallBack != null && m_CustomButton == null)
            {
                // The button is made lazily, once both a root and a tap callback exist. It is
                // bound to the root with the window sprite as its second object and calls the
                // inherited tap handler.
                m_CustomButton = new cCustomButton();
                m_CustomButton.setCallBack(tap);
                m_CustomButton.setObject(m_Parent, m_Window, null, null);
            }
        }
    }
}
