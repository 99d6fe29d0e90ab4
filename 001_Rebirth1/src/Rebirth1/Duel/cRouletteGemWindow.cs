/*
 * Drives the roulette's crystal cost panel. The constructor finds CenterWindow and CautionWindow
 * under the scene's UI Root, fills their labels and shows the needed count against the owned
 * count. setNecessaryNumber redraws both counts, and setCurrentGem routes through it. consume and
 * closing are coroutines for the caller to run: consume counts the cost down into the owned total,
 * and closing squashes the panel flat.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Custom;

namespace Rebirth1.Duel
{
    public class cRouletteGemWindow
    {
		//==========================================================================
		// Private consts
		private const float POSITION_Y = 282;
		public const int WINDOW_WIDTH = 420;
		public const int WINDOW_HEIGHT = 128;

		//==========================================================================
		// Private variables.
		cTextObj    m_TextGenerator = null;
		cTextObj    m_NumberTextGen = null;	
		GameObject  m_Parent;

		GameObject m_CautionWindow = null;	// 注意文
		GameObject m_GemWindow = null;

		// 注意文
		UILabel m_LabelCaution = null;

		// ルーレットガチャ消費クリスタ説明ウィンドウ
		UILabel m_LabelCaption = null;	// 所持クリスタ
		UILabel m_LabelCross = null;	// / ダブスラ
		UILabel m_LabelLarge = null;	// 必要クリスタ
		UILabel m_LabelSmall = null;	// 所持クリスタ

		GameObject m_GemIcon;

		// 必要なジェムの数.
		int m_NecessaryNumber = 0;

		int m_CurrentGem = 0;
		
        public cRouletteGemWindow()
        {
			// This is the only object the class creates; destroy removes it, while the NGUI
			// windows taken from UI Root stay in the scene.
			m_Parent = new GameObject("cRouletteGemWindow");
			cLayout.SetScale(m_Parent.transform);

			cLayout.SetPosition( m_Parent.transform, eLayout.CENTER, 426f, POSITION_Y, 0 );

			// Requires an object named UI Root carrying mbNguiObjects; both windows come from it
			// and are shown.
			GameObject obj = GameObject.Find("UI Root");
			mbNguiObjects objects = obj.GetComponent<mbNguiObjects>();

			// ルーレットガチャ消費クリクスタ説明用.
			m_GemWindow = objects.getObject("CenterWindow");
			m_GemWindow.SetActive(true);

			// 注意文を表示.
			m_CautionWindow = objects.getObject("CautionWindow");
			m_CautionWindow.SetActive(true);

			GameObject objLabelCaution = Common.FindOffspring(m_CautionWindow, "Label_Caution");
			m_LabelCaution = objLabelCaution.GetComponent<UILabel>();
			m_LabelCaution.text = Localization.Get("roulette_explain_01");

			GameObject objCaption = Common.FindOffspring(m_GemWindow, "Label_Caption");
			m_LabelCaption = objCaption.GetComponent<UILabel>();
			m_LabelCaption.text = Localization.Get("roulette_center_window_caption");

			GameObject objCross = Common.FindOffspring(m_GemWindow, "Label_Cross");
			m_LabelCross = objCross.GetComponent<UILabel>();

			GameObject objLarge = Common.FindOffspring(m_GemWindow, "Label_Large");
			m_LabelLarge = objLarge.GetComponent<UILabel>();
			
			GameObject objSmall = Common.FindOffspring(m_GemWindow, "Label_Small");
			m_LabelSmall = objSmall.GetComponent<UILabel>();

			GameObject objTutorialHelp = Common.FindOffspring(m_GemWindow, "TutorialHelp");
			// Outside the tutorial the help label is hidden; inside it, its text is replaced with
			// the tutorial help.
			if( cResultRoulette.isTutorial() ){
				UILabel	tutLabel = objTutorialHelp.GetComponent<UILabel>();
				if( tutLabel != null ){
					tutLabel.text = Localization.Get("roulette_tutorial_nongem_info");
				}
			} else {
				objTutorialHelp.SetActive(false);
			}

			// クリスタ取得.
			m_CurrentGem = cUserData.instance.crystal;

			this.setNecessaryNumber(0);
        }

		// 必要なジェムの数.
		public void setNecessaryNumber(int num)
		{
			m_NecessaryNumber = num;

			//自分の所持クリスタ.
			int current = m_CurrentGem;

			//必要クリスタ数の表示.
			if (num > current && !cResultRoulette.isTutorial())
			{
				m_LabelLarge.color = Color.red;
			}
			else
			{
				m_LabelLarge.color = Color.white;
			}

			m_LabelLarge.text = num.ToString();

			//所持クリスタの表示.
			m_LabelSmall.text = current.ToString();

			//記号スラッシュの表示.
			m_LabelCross.gameObject.SetActive((num < 10000));
		}
		
		// 注意文を隠す.
		public void setCaptionActive(bool flag)
		{
			if (m_CautionWindow != null) {
				m_CautionWindow.SetActive( flag );
			}
		}

		// メインウィンドウを表示.
		public void setMainWindowActive(bool flag)
		{
			if (m_GemWindow != null) {
				m_GemWindow.SetActive( flag );
			}
		}

		// クリスタをセットする.
		public void setCurrentGem(int gem)
		{
			m_CurrentGem = gem;

			//get numbernecessary set to the value.
			this.setNecessaryNumber(m_NecessaryNumber);
		}

		// クリスタを消費.
		public IEnumerator consume()
		{
			// A zero cost skips the animation entirely.
			if( m_NecessaryNumber != 0) {
				float wait = 0.25f;
				float time = 0f;
				int necessary = m_NecessaryNumber;
				int current = m_CurrentGem;
				while (time<wait)
				{
					time += Time.deltaTime;
					if (time>wait)
					{
						time = wait;
					}

					float ratio = time/wait;
					// Over 0.25 s the cost falls to zero and the owned count drops by the same
					// amount. With 30 needed and 100 owned, num is 15 and owned is 85 at ratio
					// 0.5, ending at 0 and 70.
					int num = (int)(( necessary )*(1f-ratio));

					m_CurrentGem = current - (necessary - num);
					this.setNecessaryNumber(num);

					yield return null;
				}
			}
		}

		// 終了アニメーション.
		public IEnumerator closing()
		{
			float wait = 0.125f;
			float time = 0f;
			int necessary = m_NecessaryNumber;
			int current = m_CurrentGem;
			while (time<wait)
			{
				time += Time.deltaTime;
				if (time>wait)
				{
					time = wait;
				}

				
				float ratio = time/wait;
				// Over 0.125 s both the parent and the gem window are squashed vertically from 1
				// to 0, and nothing resets them afterwards.
				m_Parent.transform.localScale = new Vector3(1.0f, 1.0f - ratio, 1.0f);
				m_GemWindow.transform.localScale = new Vector3(1.0f, 1.0f - ratio, 1.0f);

				yield return null;
			}
		}
		
		// オブジェクトを破棄する.
		public void destroy()
        {
			Utility.destroy( ref m_Parent );
        }

		// モデルを取得.
		public GameObject getGameObject()
		{
			return m_Parent;
		}
    }
}
