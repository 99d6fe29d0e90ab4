/*
 * Builds the crystal shop's scrollable grid of six fixed purchase offers and turns taps on them
 * into a selection. The constructor sets the grid parameters, createExpansion fills the containers
 * through listup, and each container reports taps to tapThumbnail. tapThumbnail sets
 * SelectedContainer and SelectedData for the base list. checkMoreFront orders entries by crystal
 * count.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.Duel;
using Rebirth1.Custom;

namespace Rebirth1.Shop
{
	public class cCrystalShopList : cScrollList<cShopItem, cCrystalShopWindow>
	{
		// コンテナウィンドウの開始座標と表示間隔
		public const float VIEW_PARAM_X = 16f;
		public const float VIEW_PARAM_Y = 32f;

		// スクロールリスト設定
        private cScrollListParameter m_ExpandedParam;

		// 一覧モード
		eMateriaListMode m_Mode;

		// ソートモード
		bool m_SortingMode = false;
		
		// コンストラクタ
		public cCrystalShopList()
		{
			// スクロールリストのパラメータ設定
            m_ExpandedParam = new cScrollListParameter();
            // m_Param and m_ExpandedParam refer to the same object, so the values set below are
            // the ones listup and tapThumbnail read through m_ExpandedParam.
            m_Param = m_ExpandedParam;
			m_Param.RowNum = 2;
			m_Param.ColumnNum = 3;
			m_Param.ItemWidth = 274;
			m_Param.ItemHeight = 176;
			m_Param.Area = new UnityEngine.Rect(8, 128, 821, 448);
		}
		
		// ウィンドウを作成して初期化する
		protected override void createExpansion()
		{
			listup();
		}
		
		// リストアップ
		public void listup()
		{
			// Each entry is icon, crystal count, price, bonus caption and bonus frame; the first
			// entry has no caption and no frame.
			cShopItem[] data_array = new cShopItem[6];
			data_array[0] = new cShopItem(eTexScrap.Icon_Crystal, 1, 100, null, eTexScrap.None);
			data_array[1] = new cShopItem(eTexScrap.Icon_Crystal, 6, 500, "1個分ボーナス", eTexScrap.CrystalShop_BonusBronze);
			data_array[2] = new cShopItem(eTexScrap.Icon_Crystal, 12, 900, "3個分ボーナス", eTexScrap.CrystalShop_BonusSilver);
			data_array[3] = new cShopItem(eTexScrap.Icon_Crystal, 30, 2000, "10個分ボーナス", eTexScrap.CrystalShop_BonusGold);
			data_array[4] = new cShopItem(eTexScrap.Icon_Crystal, 60, 3800, "22個分ボーナス", eTexScrap.CrystalShop_BonusGold);
			data_array[5] = new cShopItem(eTexScrap.Icon_Crystal, 85, 5000, "[<c緑]35[>]個分ボーナス", eTexScrap.CrystalShop_BonusGold);

			m_Containers = new cCrystalShopWindow[data_array.Length];

			// コンテナの設定
			m_ContainerNumber = 0;
			float start_x = m_ExpandedParam.Area.x;
			float pos_y = m_ExpandedParam.Area.y;
			for (int i = 0; i < m_Containers.Length; i++)
			{
				cShopItem item = data_array[i];
				
				// コンテナを生成
				int counter = m_ContainerNumber++;
				// Fills row by row, three across. The fifth item (counter 4) lands at row 1,
				// column 1, so x = 8 + 274 = 282 and y = 128 + 176 = 304.
				int row = counter / m_ExpandedParam.ColumnNum;
				int column = counter % m_ExpandedParam.ColumnNum;
                m_Containers[counter] = new cCrystalShopWindow(eLayer.GUI_Divide);
				m_Containers[counter].setPosition(m_ExpandedParam.Layout, new Vector3(start_x + column * m_Param.ItemWidth, pos_y + row * m_Param.ItemHeight, -100f));
				m_Containers[counter].setData(item);
				m_Containers[counter].setTapCallBack(tapThumbnail);
			}
		}
		
		// 定期更新
		public override void update()
		{
			base.update();
		}
		
		// 終了
		protected override void destroyExpansion()
		{
		}

		// タップイベント
		bool tapThumbnail(cShopItem data, cButtonInfo info)
		{
			// 非アクティブなら終了
			if (Activation == false)
			{
				return false;
			}
			
			// 座標計算
			Vector3 pos = cLayout.instance.GetMousePosition(m_ExpandedParam.Layout, info.m_mousePosition);
			
			// 選択エリアに入っていなければ処理終了
			if (pos.y < m_ExpandedParam.Area.yMin || pos.y > m_ExpandedParam.Area.yMax) return false;
			// The tap must lie within Area on both axes, edges included. A tap outside is ignored
			// even if a container reported it.
			if (pos.x < m_ExpandedParam.Area.xMin || pos.x > m_ExpandedParam.Area.xMax) return false;
			if (data == null) return false;

			// サムネイル特定
            for (int i = 0; i < m_Containers.Length; i++)
            {
                if (m_Containers[i].getData() == data)
                {
                    SelectedContainer = m_Containers[i];
                    break;
                }
            }

            // SelectedData is set even when no container holds this data; in that case
            // SelectedContainer keeps its old value.
            SelectedData = data;
            return true;
        }
		
		// 並び順チェック
		protected override bool checkMoreFront(cCrystalShopWindow thum1, cCrystalShopWindow thum2)
		{
            cShopItem mat1 = thum1.getData();
            cShopItem mat2 = thum2.getData();
			
			int value1 = mat1.Number;
			int value2 = mat2.Number;
			// Sorts ascending by crystal count: 6 against 12 returns true, and equal counts return
			// false.
			return (value1 < value2);
		}
	}
}
