/*
 * Shows the player's weapon box as a scrollable three-column grid of thumbnails, with a held-count
 * line underneath and a sort tab above. listup fills the grid from the box and the base sort
 * orders it through checkMoreFront, using the key that the tab selects. A tap on a thumbnail
 * inside the visible area sets SelectedData, which the owning sequence polls. The sort tab is a
 * shared cCommonTab: hide destroys it and show builds it again.
 */
using UnityEngine;
using Rebirth1.Custom;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1.Duel;

namespace Rebirth1.Custom
{
	public class cWeaponList : cScrollList<cWeapon,cWeaponThumbnail>
	{
		/// <summary>
		/// Values 0 to 3 match the order of the tab captions in setupTab, so a tab index can be
		/// cast straight to this type; Level and Favorite have no tab.
		/// </summary>
		public enum eSortType
		{
			Rarity = 0,
			Atk,
			Name,
			Date,
			Level,
			Favorite,
		};

		public const float VIEW_PARAM_X = 16;			// ビュー情報の表示位置X
		public const float VIEW_PARAM_Y = 32;			// ビュー情報の表示位置Y

		GameObject				m_ViewParamTextParent;	// ビュー情報表示テキスト領域
		GameObject				m_ViewParamCurrentText;	// ビュー情報表示テキスト項目・現在の番号
		cCustomButton			m_ViewParamTouch;		// ビュー情報表示タッチ

		cWeaponBox		m_Box;					// リストアップ中武器格納ボックス

		cWeaponListParameter	m_ExpandedParam;
		eWeaponListMode			m_Mode;
		bool					m_SortingMode;
		/// <summary>
		/// Date is index 3, so the fourth tab starts selected.
		/// </summary>
		eSortType				m_SortType = eSortType.Date;
		int						m_ElementFlag = 0;

		GameObject				m_HavingCaption = null;
		GameObject				m_HavingCurrent = null;
		GameObject				m_HavingSlash = null;
		GameObject				m_HavingMax = null;

		public cWeaponList()
		{
			m_ExpandedParam = new cWeaponListParameter();
			m_ExpandedParam.ColumnNum = 3;
			// The grid's visible region in layout units is x 300 to 700 and y 128 to 576;
			// tapThumbnail rejects taps outside it.
			m_ExpandedParam.Area = new Rect(300, 32 * 4, 400, 32 * 14);
			m_Param = m_ExpandedParam;

			// Builds the sort tab as soon as the list exists, before createView.
			setupTab();

			m_Box = cPlayerWealth.Instance.WeaponBox;
		}

		protected override void createExpansion()
		{
			listup();
			sort();

			// 一覧表示
			m_HavingCaption = cTextObj.Generate("所持数:",eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_HavingCaption.transform);
			cLayout.SetPosition(m_HavingCaption.transform,eLayout.CENTER,400,592,-100);
			// The current and max labels are both built from m_Containers.Length, which listup
			// sized to the box's weapon count.
			m_HavingCurrent = cTextObj.Generate(""+this.m_Containers.Length,eOriginIs.RIGHT_TOP);
			cLayout.SetScale(m_HavingCurrent.transform);
			cLayout.SetPosition(m_HavingCurrent.transform,eLayout.CENTER,560,592,-100);
			m_HavingSlash = cTextObj.Generate("/",eOriginIs.CENTER_TOP);
			cLayout.SetScale(m_HavingSlash.transform);
			cLayout.SetPosition(m_HavingSlash.transform,eLayout.CENTER,570,592,-100);
			m_HavingMax = cTextObj.Generate(""+this.m_Containers.Length,eOriginIs.LEFT_TOP);
			cLayout.SetScale(m_HavingMax.transform);
			cLayout.SetPosition(m_HavingMax.transform,eLayout.CENTER,580,592,-100);
		}

		public void listup()
		{
			//--------------------------------
			// 武器リストアップ
			//--------------------------------
			// 今回の配置数を確認
			m_Containers = new cWeaponThumbnail[m_Box.getNumber()];
			m_ContainerNumber = 0;

			float beginx = m_ExpandedParam.Area.x;
			float beginy = m_ExpandedParam.Area.y;
			for(int i=0;i<m_Containers.Length;i++)
			{
				cWeapon weapon = m_Box.getWeapon(i);

				// filterに従い表示
				if(!checkFilter(weapon,m_ExpandedParam.Filter))
				{
					continue;
				}

				//----------------
				// 配置座標
				int ind = m_ContainerNumber++;
				// Row-major placement: with 3 columns, the fifth kept weapon (ind 4) goes to row
				// 1, column 1, at (300 + ItemWidth, 128 + ItemHeight).
				int y = ind / m_ExpandedParam.ColumnNum;
				int x = ind % m_ExpandedParam.ColumnNum;
				//
				m_Containers[ind] = new cWeaponThumbnail(eLayer.GUI_Divide);
				m_Containers[ind].setPosition(
					m_ExpandedParam.Layout,
					new Vector3(beginx + x * m_Param.ItemWidth,beginy + y * m_Param.ItemHeight,-100));
				m_Containers[ind].setWeapon(weapon);
				m_Containers[ind].setTapCallBack(tapThumbnail);
			}
		}

		public void changeMode(eWeaponListMode mode)
		{
			// Reselecting the current mode keeps the existing view and does not rebuild it.
			if(m_Mode == mode)
			{
				return;
			}
			m_Mode = mode;
			// The view is torn down before the filter changes so that createView lists the box
			// again under the new filter.
			destroyView();

			switch(mode)
			{
			case eWeaponListMode.SingleSelect:
				m_ExpandedParam.Filter = eWeaponFilter.AsSynthesisBase;
				break;
			case eWeaponListMode.SynthesisSelect:
				m_ExpandedParam.Filter = eWeaponFilter.NotEquip;
				break;
			}
	
			createView();
		}

		public override void update()
		{
			base.update();
		}

		protected override void destroyExpansion()
		{
			// Slots can be null when listup skipped entries, so each one is checked before it is
			// destroyed.
			if(m_Containers != null)
			{
				for(int i=0;i<m_Containers.Length;i++)
				{
					if(m_Containers[i] == null)
					{
						continue;
					}
					m_Containers[i].destroyView();
					m_Containers[i] = null;
				}
				m_Containers = null;
				m_ContainerNumber = 0;
			}

			if(m_HavingCaption != null)
			{
				GameObject.Destroy(m_HavingCaption);
				m_HavingCaption = null;
			}
			if(m_HavingCurrent != null)
			{
				GameObject.Destroy(m_HavingCurrent);
				m_HavingCurrent = null;
			}
			if(m_HavingSlash != null)
			{
				GameObject.Destroy(m_HavingSlash);
				m_HavingSlash = null;
			}
			if(m_HavingMax != null)
			{
				GameObject.Destroy(m_HavingMax);
				m_HavingMax = null;
			}
		}

		protected override void activationExpansion(bool active)
		{
			// When inactive, the count labels are dimmed to 25% grey rather than hidden.
			Color col = (active)?(Color.white):(new Color(0.25f,0.25f,0.25f,1));
			cAssist.changeColor(m_HavingCaption,col);
			cAssist.changeColor(m_HavingCurrent,col);
			cAssist.changeColor(m_HavingSlash,col);
			cAssist.changeColor(m_HavingMax,col);
		}
		
		public override void show()
		{
			base.show();

			if(m_HavingCaption != null)
			{
				m_HavingCaption.SetActive(true);
			}
			if(m_HavingCurrent != null)
			{
				m_HavingCurrent.SetActive(true);
			}
			if(m_HavingSlash != null)
			{
				m_HavingSlash.SetActive(true);
			}
			if(m_HavingMax != null)
			{
				m_HavingMax.SetActive(true);
			}
			// hide destroys the shared tab, so it is rebuilt here, again selecting m_SortType.
			setupTab();
		}

		public override void hide()
		{
			base.hide();

			if(m_HavingCaption != null)
			{
				m_HavingCaption.SetActive(false);
			}
			if(m_HavingCurrent != null)
			{
				m_HavingCurrent.SetActive(false);
			}
			if(m_HavingSlash != null)
			{
				m_HavingSlash.SetActive(false);
			}
			if(m_HavingMax != null)
			{
				m_HavingMax.SetActive(false);
			}

			cCommonTab.Destory();
		}

		//----------------------------------------------------
		// サムネイルのタップバック
		//
		bool tapThumbnail(cWeapon data,cButtonInfo info)
		{
			// Ignores taps while the list is inactive or while isHold() reports true.
			if(!Activation || isHold())
			{
				return false;
			}

			Vector3 local = cLayout.instance.GetMousePosition(m_ExpandedParam.Layout,info.m_mousePosition);
			// y境界
			if(local.y < m_ExpandedParam.Area.yMin || local.y > m_ExpandedParam.Area.yMax)
			{
				return false;
			}
			if(local.x < m_ExpandedParam.Area.xMin || local.x > m_ExpandedParam.Area.xMax)
			{
				return false;
			}
			
			if(data == null)
			{
				// ダミー
				return false;
			}

			//========

			for(int i=0;i<m_Containers.Length;i++)
			{
				// Looks up the thumbnail by weapon reference to mark it as SelectedContainer;
				// SelectedData is set even if no thumbnail matches.
				if(m_Containers[i].getWeapon() == data)
				{
					SelectedContainer = m_Containers[i];
					break;
				}
			}
			
			SelectedData = data;
			Logger.info(SelectedData.getName());
			return true;
		}

		// 並べ替えタブセットアップ
		void setupTab()
		{
			string[] items = new string[]
			{
				"レアリティ",// 略式「レア」
				"攻撃力",// 略式「攻撃」
				"名前",
				"入手順",// 略式「入手」
			};
			
			// タブを使用して並べ替えを行います
			cCommonTab.Make(items,onTapTab);
			cCommonTab.SetPosition(eLayout.CENTER,new Vector3(298,80,-100));

			// Highlights the tab that matches the current sort, so a rebuilt tab keeps the
			// player's choice.
			cCommonTab.Select((int)m_SortType);
		}

		/// <summary>
		/// ソート用タブのコールバック
		/// </summary>
		/// <param name="index"></param>
		private void onTapTab(int index)
		{
			// Only a change of tab plays the sound and sorts again; tapping the active tab does
			// nothing.
			if(m_SortType != (eSortType)index)
			{
				cSe.PlayOneShot(eSeId.DECIDE);

				m_SortType = (eSortType)index;
				// ソート
				sort();
			}
		}

		public cWeaponBox Box
		{
			set { m_Box = value; }
			get { return m_Box; }
		}

		protected override bool checkMoreFront(cWeaponThumbnail thum1, cWeaponThumbnail thum2)
		{
			cWeapon ple1 = thum1.getWeapon();
			cWeapon ple2 = thum2.getWeapon();

			long check1 = 0;
			long check2 = 0;

			switch(m_SortType)
			{
			case eSortType.Atk:
				check1 = ple1.getAttack();
				check2 = ple2.getAttack();
				break;

			case eSortType.Name:
				{
					// The key packs the first four UTF-8 bytes, shifted by 4 bits per step, and
					// pads short names with 0. For "AB", 0x41 becomes 0x452, then 0x4520, then
					// 0x45200.
					byte[] sitei1 = System.Text.Encoding.UTF8.GetBytes(ple1.getName());
					byte[] sitei2 = System.Text.Encoding.UTF8.GetBytes(ple2.getName());
					for(int i=0;i<4;i++)
					{
						check1 = check1 << 4;
						check2 = check2 << 4;
						check1 = check1 + ((i < sitei1.Length)?((long)sitei1[i]):(0));
						check2 = check2 + ((i < sitei2.Length)?((long)sitei2[i]):(0));
					}
				}
				break;

			case eSortType.Date:
				check1 = ple1.getSerial();
				check2 = ple2.getSerial();
				break;

			case eSortType.Favorite:
				// Favorites give 1 and others give 0, so only that flag is compared.
				check1 = (ple1.checkFlag(eMateriaFlag.Favorite))?(1):(0);
				check2 = (ple2.checkFlag(eMateriaFlag.Favorite))?(1):(0);
				break;

			case eSortType.Level:
				check1 = ple1.getLevel();
				check2 = ple2.getLevel();
				break;

			case eSortType.Rarity:
				check1 = ple1.getRarity();
				check2 = ple2.getRarity();
				break;
			}
			
			// True only when the first key is strictly smaller; equal keys give false.
			return check1 < check2;
		}

		//==============================
		//
		// filterに従い表示
		private static bool checkFilter(cWeapon materia,eWeaponFilter filter)
		{
			// Null entries are dummies and are never listed.
			if(materia == null)
			{
				// ダミー
				return false;
			}

			return true;
		}
	}

	public class cWeaponListParameter : cScrollListParameter
	{
		/// <summary>
		/// Set by cWeaponList.changeMode; it defaults to the synthesis-base filter.
		/// </summary>
		public eWeaponFilter Filter = eWeaponFilter.AsSynthesisBase;
	}
}
