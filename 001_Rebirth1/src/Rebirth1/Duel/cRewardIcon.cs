/*
 * Builds and lays out one reward icon for a scroll list: a rarity background, the item or currency
 * icon, an optional rarity star, a count or level badge, a composition marker and an anti-enemy
 * overlay with a blinking flash, all under one parent object. setData works out the badge value,
 * then createView rebuilds the whole hierarchy and updatePosition places it. setNumber rebuilds
 * only the badge. Positions and depths depend on three modes: ordinary, ResultMode and charge
 * roulette. Charge roulette mode takes effect only on the next badge rebuild or reposition.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1.Custom;

namespace Rebirth1.Duel
{
	public class cRewardIcon : cScrollListItem<cRewardItem>
	{
		public const float THUMBNAIL_WIDTH  = 100;
		public const float THUMBNAIL_HEIGHT =	100;

        private GameObject m_NumberText = null;
        private GameObject m_NumberBack = null;
		private GameObject m_Back = null;
		private GameObject m_RareStar = null;
		private GameObject m_MainIcon = null;
		private GameObject m_Selected = null;
		private GameObject m_AntiEmeny = null;
		private GameObject m_AntiEnemyFlash = null; 
		/// <summary>
		/// Badge value, or -1 without data. It holds a stack count or, when m_LevelMode is set, a
		/// level.
		/// </summary>
		private int m_NumberNumber = -1;
		private bool m_LevelMode = false;
		private bool m_enableChargeRouletteMode = false;
		private bool m_ChargeRouletteLastMode = false;

		private mbRewardItem_Composition m_CompositionIcon = null;

		public bool ResultMode{ get; set; }

		public cRewardIcon() : base()
		{
			ResultMode = false;
			m_Layer = eLayer.GUI3D;
		}

		private cCustomButton m_CustomButton = null;
		
		public override void setData(cRewardItem data)
		{
			// Only a different reference triggers a rebuild, so reassigning the same item after
			// changing its fields does nothing.
			if( data != m_Data ) {
				m_Data	= data;
				m_LevelMode = false;

				if (m_Data == null) {
					m_NumberNumber = -1;
				} else if (m_Data.Type == eRewardType.Bike ||
				    m_Data.Type == eRewardType.Weapon ||
				    m_Data.Type == eRewardType.Materia) {
					// For bikes, weapons and materia, a count shows only for stacks at level 1 or
					// below. Number 3 at Level 1 gives "×3". Number 1 at Level 1 falls to level
					// mode and shows "#1".
					if (m_Data.Number > 1 && m_Data.Level <= 1) {
						m_NumberNumber = m_Data.Number;
					} else {
						m_LevelMode = true;
						m_NumberNumber = m_Data.Level;
					}
				} else {
					// Other reward types always show their count, and updateNumber hides counts
					// below 2.
					m_NumberNumber = m_Data.Number;
				}
				
				createView();
				updatePosition();
			}
		}

		public override void createView()
		{
			// Destroys the previous hierarchy first, so repeated calls do not stack duplicate
			// objects.
			this.destroyView();

			if (m_Data == null) {
				return;
			}
			
			m_Parent	= new GameObject("cRewardIcon_" + m_Data.Type.ToString() + ":" + m_Data.ID.ToString());
			m_Parent.layer = m_Layer;

			eIcon	icon_type	= eIcon.WEAPON;
			int		icon_id = m_Data.ID;
			int rarity_id = (int)m_Data.ItemRarity;
			string rarity_cell = MenuHelper.getIconBgSpriteName( m_Data.ItemType, m_Data.ItemRarity, m_Data.IconBackground);
			string star_cell = null;
			if (rarity_id > 0) {
				// The star sprite name comes from the two-digit rarity, so rarity 3 gives
				// "ic_star03". A rarity of 0 or below gets no star.
				star_cell = "ic_star" + rarity_id.ToString("d2");
			}

			switch (m_Data.Type) {
			case eRewardType.Bike:
				icon_type = eIcon.BIKE;
				break;
			case eRewardType.Weapon:
				icon_type = eIcon.WEAPON;
				break;
			case eRewardType.Ingredient:
				icon_type = eIcon.INGREDIENT;
				break;
			case eRewardType.Materia:
				icon_type = eIcon.MATERIA;
				break;
			case eRewardType.Gil:
				icon_type = eIcon.GIL;
				// Currency rewards use fixed icon id 1 and never show a rarity star.
				icon_id = 1;
				star_cell = null;
				break;
			case eRewardType.Gem:
				icon_type = eIcon.GEM;
				icon_id = 1;
				star_cell = null;
				break;
			default:
				// Unlisted reward types get id 0, which selects the empty placeholder objects
				// below.
				icon_id = 0;
				break;
			}

			if (icon_id == 0) {
				// Empty placeholders keep m_MainIcon and m_Back non-null, so updatePosition treats
				// every reward type the same way.
				m_MainIcon = new GameObject("dummy_icon");
				m_Back = new GameObject("dummy_back");
			} else {
				// These are not parented here; updatePosition positions them detached and then
				// parents them.
				m_MainIcon	= cIconManager.GenerateObj( icon_type, icon_id, eOriginIs.LEFT_TOP );
				m_Back = cChaseDuelAtlas.instance.GenerateObj(rarity_cell, eOriginIs.LEFT_TOP);
			}

			if (string.IsNullOrEmpty(star_cell)) {
				m_RareStar = new GameObject("dummy_star");
			} else {
				m_RareStar = cChaseDuelAtlas.instance.GenerateObj(star_cell, eOriginIs.RIGHT_BOTTOM);
				m_RareStar.transform.parent = m_Parent.transform;
				m_RareStar.transform.localScale = Vector3.one;
				m_RareStar.transform.localPosition = Vector3.zero;
			}

			
			this.updateNumber();
			
    		// destroyView clears this reference, so each rebuild creates a fresh marker whenever
    		// the reward has a composition count.
    		if( m_CompositionIcon == null && m_Data.CompositionCount > 0 ) {
				m_CompositionIcon	= mbRewardItem_Composition.createObject( m_Parent, 0, m_Data.CompositionCount );
				m_CompositionIcon.transform.localScale	= new Vector3( 1.25f, 1.25f, 1 );
			}
			
			if( m_Data.IsAntiEnemy ) {
				m_AntiEmeny = cChaseDuelAtlas.instance.GenerateObj( "ic_special_effect", eOriginIs.CENTER );
				m_AntiEnemyFlash = cChaseDuelAtlas.instance.GenerateObj( "ic_special_effect_w", eOriginIs.CENTER );
				m_AntiEmeny.transform.parent = m_Parent.transform;
				m_AntiEmeny.transform.localScale = new Vector3( 1.25f, 1.25f, 1 );
				m_AntiEmeny.transform.localPosition = new Vector3(0, 0, 0);

				// The flash sits 10 units nearer than the overlay and blinks through
				// mbRewardItem_Blink; setComposition later toggles it.
				m_AntiEnemyFlash.transform.parent = m_AntiEmeny.transform;
				m_AntiEnemyFlash.transform.localScale = new Vector3( 1.0f, 1.0f, 1 );
				m_AntiEnemyFlash.transform.localPosition = new Vector3(0, 0, -10);
				mbRewardItem_Blink flash = m_AntiEnemyFlash.AddComponent<mbRewardItem_Blink>();
				flash.setup(0.45f, 1.6f);
			}
		}

		public override void destroyView()
		{
			if( m_CustomButton != null ) {
				m_CustomButton.clear();
				m_CustomButton	= null;
			}
			
			if( m_Parent != null ) {
				// Destroying the parent also removes every part parented to it, including the
				// selection marker.
				UnityEngine.Object.Destroy( m_Parent );
				m_Parent	= null;
			}
			m_CompositionIcon	= null;
		}

		public override void select(int number)
		{
			if (m_Selected != null) {
				MonoBehaviour.Destroy(m_Selected);
				m_Selected = null;
			}

			// Values outside 1 to 5 only clear the current selection marker.
			if (number <= 0 || number > 5) {
				return;
			}

			// Numbers 1 to 5 map to consecutive sprite cells, so 3 gives
			// CustomDetail_SelectNumber1 + 2.
			eTexScrap cell = (eTexScrap)((int)eTexScrap.CustomDetail_SelectNumber1 + number - 1);
			m_Selected = c2dResourceManager.createTexObj(cell);
			// The marker sits 44 units right and up of the icon and one unit nearer. This needs
			// m_Parent to exist.
			cLayout.SetPosition(m_Selected.transform, m_Layout, m_Position.x + 44f, m_Position.y + 44f, m_Position.z-1.0f);
			m_Selected.transform.parent = m_Parent.transform;
		}
		
		protected override void updatePosition()
		{
			if( m_Parent == null ) {
				return;
			}
			// The background and main icon are detached so cLayout.SetPosition places them in
			// layout coordinates, then they are reattached further down.
			if (m_Back != null) {
				m_Back.transform.parent = null;
			}
			if (m_MainIcon != null) {
				m_MainIcon.transform.parent = null;
			}
			if (m_NumberText != null) {
				m_NumberText.transform.parent = m_Parent.transform;
				// The badge shifts right by 5 for three-digit values and by 12 otherwise. Level
				// badges under 100 shift by 24 to leave room for the "#" prefix.
				float x_offset = (m_NumberNumber > 99) ? 5 : 12;
				if (m_LevelMode && m_NumberNumber < 100) {
					x_offset = 24;
				}
				if (m_enableChargeRouletteMode) {
					m_NumberText.transform.localPosition = new Vector3(57f + x_offset, 4f, -88*2.5f);
				} else {
					m_NumberText.transform.localPosition = new Vector3(57f + x_offset, 4f, -8f);
				}
			}
			if (m_NumberBack != null) {
				m_NumberBack.transform.parent = m_Parent.transform;
				if (m_enableChargeRouletteMode) {
					m_NumberBack.transform.localPosition = new Vector3(57f, 4f, -24f*2.5f);
				} else {
					m_NumberBack.transform.localPosition = new Vector3(57f, -4f, 128f);
				}
				m_NumberBack.transform.localScale = Vector3.one;
			}
			if (m_CompositionIcon != null) {
				if (ResultMode) {
					m_CompositionIcon.transform.localPosition	= new Vector3( 57f, 4f, -10 );
					m_CompositionIcon.transform.localScale = new Vector3( 1.75f, 1.75f, 1 );
				} else if (m_enableChargeRouletteMode) {
					m_CompositionIcon.transform.localPosition	= new Vector3( 57f, 4f, -320 );
				} else {
					m_CompositionIcon.transform.localPosition	= new Vector3( 57f, 9f, -100 );
				}
			}

			cLayout.SetPosition( m_Parent.transform, m_Layout, m_Position.x,	  m_Position.y,		m_Position.z );
			if (m_Back != null) {
				// The background sits 10 units and the icon 5 units behind the parent's depth,
				// keeping the icon in front of its frame.
				cLayout.SetPosition( m_Back.transform, m_Layout, m_Position.x,		m_Position.y,		m_Position.z+10 );
			}
			if (m_MainIcon != null) {
				cLayout.SetPosition( m_MainIcon.transform, m_Layout, m_Position.x,	  m_Position.y,	    m_Position.z+5 );
			}
			if (m_RareStar != null) {
				if (m_enableChargeRouletteMode) {
					m_RareStar.transform.localPosition = new Vector3(109f, -110f, -40f);
				} else if (ResultMode) {
					m_RareStar.transform.localPosition = new Vector3(112f, -112f, -5f);
				} else {
					m_RareStar.transform.localPosition = new Vector3(110f, -99f, -180f);
				}
			}
			if (m_Back != null) {
				m_Back.transform.parent = m_Parent.transform;
			}
			if (m_MainIcon != null) {
				m_MainIcon.transform.parent = m_Parent.transform;
			}
			if (m_Selected != null) {
				m_Selected.transform.parent = null;
				cLayout.SetPosition(m_Selected.transform, m_Layout, m_Position.x + 44f, m_Position.y + 44f, m_Position.z-1.0f);
				m_Selected.transform.parent = m_Parent.transform;
			}
			
			// Applies the parent's layer to all children, including parts created after
			// construction.
			cMisc.SetLayerRecursively( m_Parent, m_Parent.layer );

			if (m_AntiEmeny != null) {
				m_AntiEmeny.transform.localPosition = new Vector3(7f, -38*2.5f, -40*10);
			}
		}

		private void updateNumber()
		{
			Utility.destroy(ref m_NumberText);
			Utility.destroy(ref m_NumberBack);

			// Level badges appear from 1, count badges only from 2, so a single item shows no
			// number.
			if (m_LevelMode) {
				if (m_NumberNumber < 1) {
					return;
				}
			} else {
				if (m_NumberNumber < 2) {
					return;
				}
			}

			m_NumberText = cAssist.createTextSprites(m_NumberNumber.ToString(), eOriginIs.CENTER);
			// The text width positions the "#" or "×" prefix just left of the digits.
			float x_offset = cAssist.getTextLength(m_NumberNumber.ToString());
			GameObject addNum;
			float icon_xpos, icon_ypos, width;
			if (m_LevelMode) {
				addNum = cAssist.createTextSprites("#", eOriginIs.CENTER);
				addNum.transform.parent = m_NumberText.transform;
				addNum.transform.localScale = new Vector3(1.0f, 1.0f, 1);
				icon_xpos = -30.0f;
				icon_ypos = 0;
				width = 64;
			} else {
				addNum = cAssist.createTextSprites("×", eOriginIs.CENTER);
				addNum.transform.parent = m_NumberText.transform;
				addNum.transform.localScale = new Vector3(0.75f, 0.75f, 1);
				icon_xpos = -24.0f;
				icon_ypos = -8;
				width = 48;
			}
			if (m_enableChargeRouletteMode) {
				addNum.transform.localPosition = new Vector3(-x_offset / 2 + icon_xpos, icon_ypos, -25);
			} else {
				addNum.transform.localPosition = new Vector3(-x_offset / 2 + icon_xpos, icon_ypos, 0);
			}

			// Both branches below overwrite this starting width of 64. For values up to 99 the
			// background is 64 plus 0.625 of the text width; three-digit values use the narrower
			// 0.275 scale plus 48.
			int back_width = (int)(width + 32 / 2);
			if (m_NumberNumber > 99) {
				Utility.set2D(m_NumberText, m_Layout, new Vector3(m_Position.x, m_Position.y, m_Position.z), new Vector3(0.275f, 0.5f, 1), m_Parent);
				back_width = (int)(x_offset * 0.275f + 48);
			} else {
				Utility.set2D(m_NumberText, m_Layout, new Vector3(m_Position.x, m_Position.y, m_Position.z), new Vector3(0.625f, 0.625f, 1), m_Parent);
				back_width = (int)(x_offset * 0.625f + 128 / 2);
			}

			m_NumberBack = cCommonWindow3.GenerateObj(back_width, 64, eOriginIs.CENTER);
			// Zero scale keeps the background invisible until updatePosition resets its scale to
			// one.
			m_NumberBack.transform.localScale = Vector3.zero;
		}

		public void setNumber( int number )
		{
			// The current m_LevelMode is kept, so the new value is shown with the same "#" or "×"
			// prefix.
			if (m_NumberNumber == number) {
				return;
			}
			m_NumberNumber = number;
			updateNumber();
			updatePosition();
		}

		public void setNumberEnable(bool flag)
		{
			// Hides or shows the badge without destroying it; a later updateNumber rebuilds it
			// active.
			if (m_NumberBack != null) {
				m_NumberBack.SetActive(flag);
			}
			if (m_NumberText != null) {
				m_NumberText.SetActive(flag);
			}
		}

		public void setComposition(bool flag)
		{
			if (m_CompositionIcon != null) {
				// Passing false sets DisappearFlag on both the composition marker and the
				// anti-enemy flash.
				m_CompositionIcon.DisappearFlag = !flag;
			}

			if (m_AntiEmeny != null) {
				mbRewardItem_Blink blink = m_AntiEnemyFlash.GetComponent<mbRewardItem_Blink>();
				blink.DisappearFlag = !flag;
			}
		}

		public void SetChargeRouletteMode()
		{
			// Only sets the flag; offsets change when updateNumber or updatePosition next runs.
			m_enableChargeRouletteMode = true;
		}
		
		public void switchChargeRouletteLastMode()
		{
			m_ChargeRouletteLastMode = true;
			if (m_NumberText != null) {
				// Uses the same x-offset rule as updatePosition but pushes the badge and marker
				// much nearer in depth. A later updatePosition call overwrites these positions.
				float x_offset = (m_NumberNumber > 99) ? 5 : 12;
				if (m_LevelMode && m_NumberNumber < 100) {
					x_offset = 24;
				}
				m_NumberText.transform.localPosition = new Vector3(57f + x_offset, 4f, -500f);
			}
			if (m_CompositionIcon != null) {
				m_CompositionIcon.transform.localPosition	= new Vector3( 57f, 4f, -680f );
			}
			
		}
	}
}
