/*
 * Shows or hides roulette tutorial pointer objects and scales them to match the scene's NGUI root.
 * initialize sets the scale, activates every listed object except index 5 and hides the
 * stop-button pointer; switchFinger and switchButton then toggle single objects, ignoring null or
 * out-of-range targets.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
	/// <summary>ルーレットのチュートリアル紹介用.</summary>
	public class mbRouletteTutorialFingers : MonoBehaviour
	{
		public GameObject[]	m_Objects;		// ON/OFFするオブジェクト.
		public GameObject	m_ButtonFinger;	// ストップボタンをON/OFFするオブジェクト.

		public mbRouletteTutorialFingers() {
		}

		/// <summary>切り替え.</summary>
		/// <param name="index">対象の番号.</param>
		/// <param name="flag">ON/OFF</param>
		public void switchFinger(int index, bool flag)
		{
			if (this.m_Objects == null) { return; }
			if (index >= this.m_Objects.Length) { return; }
			if (index < 0) { return; }
			if (this.m_Objects[index] == null) { return; }
			this.m_Objects[index].SetActive(flag);
		}

		/// <summary>ストップボタン表示切り替え.</summary>
		public void switchButton(bool flag)
		{
			if (this.m_ButtonFinger == null) { return; }
			this.m_ButtonFinger.SetActive(flag);
		}

		/// <summary>初期化.</summary>
		public void initialize(Vector3[] pos_list)
		{
			float scale = 1.0f;
			// UI_Rootの大きさによって本文と説明文を一定比率にする.
			GameObject ui_work = GameObject.Find("UI Root");
            if (ui_work != null)
            {
                NGUIUtilScalableUIRoot scalable_ui_root = ui_work.GetComponent<NGUIUtilScalableUIRoot>();
                UIRoot ui_root = ui_work.GetComponent<UIRoot>();
                scale = this.calcNGUIScale(scalable_ui_root, ui_root);
                this.transform.localScale = new Vector3(scale, scale, 1.0f);
            }

			// 独自パーツの表示切り替え.
			if(this.m_Objects != null) {
				for (int i = 0, i_max = this.m_Objects.Length; i < i_max; i++) {
					GameObject obj = this.m_Objects[i];
					if (obj == null) {
						continue;
					}
					obj.SetActive(i != 5);	// テスト.
				}
			}

			// 押させるストップボタンは非アクティブ.
			switchButton(false);
		}

		//	CCモードのUIサイズとノーマルモードの
		//	UIサイズが微妙に違うので
		//	UI相互のスケールの違いを修正する
		private float	calcNGUIScale(
			NGUIUtilScalableUIRoot	scalable_root,
			UIRoot					ui_root
		) {
			if( scalable_root == null ) return 1.0f;
			if( ui_root == null )       return 1.0f;
			// Returns 2 / 720 divided by the root's y scale, so a root scaled 2/720 gives 1.0 and
			// one scaled 1/720 gives 2.0; if either component is missing the scale is 1.0.
			Vector3	scale = ui_root.transform.localScale;
			float	stdy =  720.0f; // デフォルト
			float	w    = 2.0f / stdy;
			float	div  = scale.y;
			float	rst  = w / div;
			return rst;

		}

	}
}
