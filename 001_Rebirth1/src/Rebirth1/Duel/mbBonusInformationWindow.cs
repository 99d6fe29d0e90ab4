/*
 * Builds and animates a horizontal strip that explains a roulette bonus: a window frame, two
 * reward thumbnails shrunk to THUMBNAIL_SCALE, a left and a right text, and a detail button.
 * createObj creates the GameObject, runs setup, then zeroes its scale. Update then unfolds the
 * strip vertically over m_OpenCloseEndTime seconds and gives the ingredient thumbnail an accent
 * when it finishes. Update also ticks both thumbnails every frame. isTapped hands out a button tap
 * once, and destroy releases the objects the strip created.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1.Custom;

namespace Rebirth1.Duel {
	public class mbBonusInformationWindow : MonoBehaviour {
		public const int WINDOW_WIDTH = 550;
		public const int WINDOW_HEIGHT = 106;
		public const float THUMBNAIL_SCALE = 0.50877196f;
		public const int WINDOW_X = 0;
		public const int WINDOW_Y = 533;
		/// <summary>
		/// Evaluates to 586. Children are placed on this line, and the window frame sits 45 units
		/// above it at 541.
		/// </summary>
		public const float CENTER_Y = 541 + 45;
		
		private GameObject			m_Window;
		private cRewardThumbnail	m_IngredientThumbnail;
		private cRewardThumbnail	m_ProductThumbnail;
		private GameObject			m_Text_Left;
		private GameObject			m_Text_Right;
		private GameObject			m_ButtonBack;
		/// <summary>
		/// Counts down from m_OpenCloseEndTime to 0. A positive value means the opening animation
		/// is still running.
		/// </summary>
		private float				m_OpenCloseTime;
		private float				m_OpenCloseEndTime = 0.25f;
		
		/// <summary>
		/// Set by the button callback and cleared by isTapped.
		/// </summary>
		private bool				m_Tapped;
		
		/// <summary>
		/// Builds the child objects under this GameObject. Bit 0 of flag picks the create (0) or
		/// strengthen (1) wording, and bit 1 changes the text as noted below. necessary chooses
		/// between the count layout and the plain layout.
		/// </summary>
		private void setup( cRewardItem item, cRewardItem product, int necessary, int flag) {
			// Starting at the full duration makes Update run the opening animation from zero
			// height.
			m_OpenCloseTime = m_OpenCloseEndTime;

			m_Window = cCommonWindow3.GenerateObj(1200, 90, eOriginIs.CENTER_TOP);
			Utility.set2D(m_Window, eLayout.CENTER, new Vector3(cLayout.LAYOUT_CENTER.x, CENTER_Y - 45, -450), Vector3.one, gameObject);
			
			m_ButtonBack = mbDuelButton.createButton(eHorizontalBar.GreenButton, Localization.Get("roulette_button_detail"), delegate(GameObject button) {
				m_Tapped = true;
			}, 100, 64, 1);
			Utility.set2D(m_ButtonBack, eLayout.LEFT, new Vector3(488, CENTER_Y, -700), Vector3.one, gameObject);
			m_ButtonBack.SetActive(false);
			
			m_IngredientThumbnail = new cRewardThumbnail();
			m_IngredientThumbnail.setData(item);
			m_IngredientThumbnail.justOpen();
			m_IngredientThumbnail.switchBackLight(false);
			// Only the ingredient thumbnail gets the rare treatment, which popupRareArrow and
			// closeRareArrow later drive.
			m_IngredientThumbnail.intoRarest();
			m_IngredientThumbnail.setScale(THUMBNAIL_SCALE);
			
			m_ProductThumbnail = new cRewardThumbnail();
			m_ProductThumbnail.setData(product);
			m_ProductThumbnail.justOpen();
			m_ProductThumbnail.switchBackLight(false);
			
			m_ProductThumbnail.setScale(THUMBNAIL_SCALE);
			
			
			cTextObjParam param = new cTextObjParam();
			cTextObj obj = new cTextObj(param);
			// With a positive count, the strip shows the product, the explanation, the ingredient
			// and then the count. Otherwise it shows the ingredient, the explanation, the product
			// and a "creatable" or "strengthenable" text.
			if (necessary > 0){
				string str_left;
				if ((flag & 1) == 0) {
					str_left = Localization.Get("roulette_bonus_explain_for_create");
				} else {
					str_left = Localization.Get("roulette_bonus_explain_for_strengthen");
				}
				// "d2" pads to at least two digits, so 5 becomes "05" and 123 stays "123".
				string str_num = necessary.ToString("d2");
				// The unit suffix is the gil wording when the ingredient is gil, and the generic
				// counter word otherwise.
				if (item.Type == eRewardType.Gil) {
					str_num += Localization.Get("roulette_bonus_explain_gil");
				} else {
					str_num += Localization.Get("roulette_bonus_explain_numeral_classifier");
				}
				// Bit 1 appends the plus-alpha wording after the count.
				if ((flag & 2) != 0) {
					str_num += Localization.Get("roulette_bonus_explain_plus_alpha");
				}
				m_Text_Left = obj.GenerateObj(str_left, eOriginIs.LEFT_MIDDLE);
				// keta is the rendered width of the left text, read from the same cTextObj right
				// after generating it. The second thumbnail and the right text are offset by it;
				// for example, keta 200 puts the thumbnail at x 317 and the right text at 352.
				float keta = obj.textWid;
				m_Text_Right = cTextObj.Generate(str_num, eOriginIs.LEFT_MIDDLE);
				
				GameObject thumb_left = m_IngredientThumbnail.getGameObject();
				GameObject thumb_right = m_ProductThumbnail.getGameObject();
				
				// In the count layout the product thumbnail goes first at 45 and the ingredient
				// thumbnail after the explanation.
				Utility.set2D(thumb_right, eLayout.LEFT, new Vector3(45, CENTER_Y, -700), new Vector3(THUMBNAIL_SCALE, THUMBNAIL_SCALE, 1.0f), gameObject);
				Utility.set2D(thumb_left, eLayout.LEFT, new Vector3(80 + keta + 8 + 29, CENTER_Y, -700), new Vector3(THUMBNAIL_SCALE, THUMBNAIL_SCALE, 1.0f), gameObject);
				Utility.set2D(m_Text_Left, eLayout.LEFT, new Vector3(80, CENTER_Y, -700), Vector3.one, gameObject);
				Utility.set2D(m_Text_Right, eLayout.LEFT, new Vector3(80 + keta + 8 + 64, CENTER_Y, -700), Vector3.one, gameObject);
				
			} else {
				string str_left;
				// Without a count, bit 1 picks the "if exist" wording over the "by use" one.
				if ((flag & 2) != 0) {
					str_left = Localization.Get("roulette_bonus_explain_if_exist");
				} else {
					str_left = Localization.Get("roulette_bonus_explain_by_use");
				}
				string str_num;
				if ((flag & 1) == 0) {
					str_num = Localization.Get("roulette_bonus_explain_creatable");
				} else {
					str_num = Localization.Get("roulette_bonus_explain_strengthenable");
				}
				m_Text_Left = obj.GenerateObj(str_left, eOriginIs.LEFT_MIDDLE);
				float keta = obj.textWid;
				m_Text_Right = cTextObj.Generate(str_num, eOriginIs.LEFT_MIDDLE);
				
				GameObject thumb_left = m_IngredientThumbnail.getGameObject();
				GameObject thumb_right = m_ProductThumbnail.getGameObject();
				
				// The plain layout swaps the thumbnails: ingredient first, product after the
				// explanation.
				Utility.set2D(thumb_left, eLayout.LEFT, new Vector3(45, CENTER_Y, -700), new Vector3(THUMBNAIL_SCALE, THUMBNAIL_SCALE, 1.0f), gameObject);
				Utility.set2D(thumb_right, eLayout.LEFT, new Vector3(80 + keta + 8 + 29, CENTER_Y, -700), new Vector3(THUMBNAIL_SCALE, THUMBNAIL_SCALE, 1.0f), gameObject);
				Utility.set2D(m_Text_Left, eLayout.LEFT, new Vector3(80, CENTER_Y, -700), Vector3.one, gameObject);
				Utility.set2D(m_Text_Right, eLayout.LEFT, new Vector3(80 + keta + 8 + 64, CENTER_Y, -700), Vector3.one, gameObject);
			}
			// With no product the strip is still fully built but hidden, so the other methods
			// still find their objects.
			if(product == null){
				m_Window.SetActive(false);
				m_Text_Left.SetActive(false);
				m_Text_Right.SetActive(false);
				m_ButtonBack.SetActive(false);
				m_ProductThumbnail.getGameObject().SetActive(false);
				m_IngredientThumbnail.getGameObject().SetActive(false);				
			}
		}
		
		/// <summary>
		/// Destroys the owned objects. The thumbnails are nulled so Update stops ticking them.
		/// </summary>
		public void destroy(){
			Utility.destroy(ref m_Window);
			Utility.destroy(ref m_Text_Left);
			Utility.destroy(ref m_Text_Right);
			Utility.destroy(ref m_ButtonBack);
			
			if(m_ProductThumbnail != null){
				m_ProductThumbnail.destroyView();
				m_ProductThumbnail = null;
			}
			if(m_IngredientThumbnail != null){
				m_IngredientThumbnail.destroyView();
				m_IngredientThumbnail = null;
			}
		}
		
		/// <summary>
		/// Read-and-clear: a tap is reported only to the first call after it happens.
		/// </summary>
		public bool isTapped(){
			bool result = m_Tapped;
			m_Tapped = false;
			return result;
		}
		
		/// <summary>
		/// Both forward to the ingredient thumbnail, the one given intoRarest in setup.
		/// </summary>
		public void popupRareArrow(){
			m_IngredientThumbnail.popupRareArrow();
		}
		
		public void closeRareArrow(){
			m_IngredientThumbnail.EndRare = true;
		}
		
		private void Update() {
			// The opening animation runs only while time remains.
			if(m_OpenCloseTime > 0){
				m_OpenCloseTime -= Time.deltaTime;
				// Clamping to 0 ends the countdown, so the accent fires once, on the frame the
				// opening completes.
				if(m_OpenCloseTime < 0){
					m_OpenCloseTime = 0;
					if(m_IngredientThumbnail != null){
						m_IngredientThumbnail.accent();
					}
				}
				// amount grows from 0 to 1. With 0.2 of 0.25 seconds left, amount is 0.2. This
				// also restores the x scale to 1.
				float amount = 1.0f - m_OpenCloseTime / m_OpenCloseEndTime;
				transform.localScale = new Vector3(1.0f, amount, 1.0f);
			}
			
			if(m_IngredientThumbnail != null){
				m_IngredientThumbnail.update();
			}
			
			if(m_ProductThumbnail != null){
				m_ProductThumbnail.update();
			}
		}

		public static mbBonusInformationWindow createObj(GameObject parent, cRewardItem item, cRewardItem product, int necessary, int flag){
			GameObject obj = new GameObject("mbBonusInformationWindow");
			cLayout.SetPosition(obj.transform, eLayout.CENTER, cLayout.LAYOUT_CENTER.x, CENTER_Y, 0);
			if(parent != null){
				obj.transform.parent = parent.transform;
				obj.transform.localScale = Vector3.one;
			}
			mbBonusInformationWindow ret = obj.AddComponent<mbBonusInformationWindow>();
			ret.setup(item, product, necessary, flag);
			// Zeroing the scale after setup keeps the strip invisible until Update starts growing
			// it.
			obj.transform.localScale = Vector3.zero;
			return ret;
		}
	}
}
