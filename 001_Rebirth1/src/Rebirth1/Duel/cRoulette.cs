/*
 * Builds roulette display pieces for the duel scene as Unity components. mbRoulettePriceWindow
 * lays out a window, title, gem icon and gem count under one parent, and rebuilds the count and
 * window width on each setNumber call. mbRouletteRareDrop shows a closed box with a count,
 * stretches it in on start, then on end swaps to the open box and fades it out. The rare-drop and
 * flash classes set m_End when their last coroutine finishes, so callers poll isEnd before calling
 * destory.
 */
namespace Rebirth1.Duel
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Rebirth1.Common;
	using Sys;
	using Custom;

	//宝石交換金額表示
	public class mbRoulettePriceWindow : MonoBehaviour
	{
		const float WINDOW_WIDTH = 300f;
		const float WINDOW_HEIGHT = 70f;
		const float MAIN_Y = 39f;

		GameObject			m_Window;
		GameObject			m_Top;

		GameObject			m_Title;
		GameObject			m_GemIcon;
		GameObject			m_GemNumber;
		//------------------------------------------------------
		void initialize ()
		{
			// m_Top is the shared parent of every part, so hiding it in setNumber hides them all
			// and the band added in createObj acts on all of them.
			m_Top		= new GameObject("dummy");
			m_Top.transform.parent = transform;
			m_Top.transform.localScale = Vector3.one;
			m_Top.transform.localPosition = new Vector3(0, 0, 1);

			m_Window	= cCommonWindow.GenerateObj (WINDOW_WIDTH, WINDOW_HEIGHT, eOriginIs.LEFT_MIDDLE);
			m_Window.transform.parent = m_Top.transform;
			m_Window.transform.localPosition = Vector3.zero;
			m_Window.transform.localScale = Vector3.one;

			cTextObjParam textParam = new cTextObjParam();
			textParam.fontSize = 20;
			cTextObj obj = new cTextObj(textParam);
			m_Title		= obj.GenerateObj (Localization.Get("roulette_gems_for_next_item"), eOriginIs.LEFT_MIDDLE);
			m_Title.transform.parent = m_Top.transform;
			m_Title.transform.localScale = Vector3.one;
			// The x offsets 16, 204 and 224 run left to right from the window's left-middle
			// origin, and z -1 keeps the text and icon in front of the window.
			m_Title.transform.localPosition = new Vector3(16, 0, -1f);

			m_GemIcon	= cChaseDuelAtlas.instance.GenerateObj ("roulette_jem", eOriginIs.CENTER, 0f, 0f, false);
			m_GemIcon.transform.parent = m_Top.transform;
			m_GemIcon.transform.localScale = new Vector3(0.25f,0.25f,1);
			m_GemIcon.transform.localPosition = new Vector3(204, 0, -1f);

			m_GemNumber	= cAssist.createTextSprites ("×1", eOriginIs.LEFT_MIDDLE);
			m_GemNumber.transform.parent = m_Top.transform;
			m_GemNumber.transform.localScale = new Vector3(0.5f,0.5f,1);
			m_GemNumber.transform.localPosition = new Vector3(224, 0, -1f);
		}
		//------------------------------------------------------
		//数値の差し替え
		public void setNumber (int num)
		{
			string nn = "×" + num.ToString();
			// A negative count hides the whole display and skips the rebuild.
			if(num < 0) {
				m_Top.SetActive(false);
				return;
			}
			m_Top.SetActive(true);

			// The measured text length later sets the window width.
			float length = cAssist.getTextLength(nn);

			GameObject gem_num = cAssist.createTextSprites (nn, eOriginIs.LEFT_MIDDLE);
			if(gem_num == null) {
				// The fallback keeps m_GemNumber non-null, so the next call can still copy its
				// parent, scale and position.
				gem_num = new GameObject("dummy");
			}
			// The new count copies the old sprite's placement before the old one is destroyed.
			gem_num.transform.parent = m_GemNumber.transform.parent;
			gem_num.transform.localScale = m_GemNumber.transform.localScale;
			gem_num.transform.localPosition = m_GemNumber.transform.localPosition;
			cMisc.DestroyObj (ref m_GemNumber);
			m_GemNumber	= gem_num;

			cMisc.DestroyObj(ref m_Window);
			// The window is rebuilt, not resized: width is 300 + (length - 128) * 0.5, so length
			// 128 keeps 300 and length 160 gives 316.
			m_Window = cCommonWindow.GenerateObj (WINDOW_WIDTH + (-128f + length) * 0.5f, WINDOW_HEIGHT, eOriginIs.LEFT_MIDDLE);
			m_Window.transform.parent = m_Top.transform;
			m_Window.transform.localPosition = Vector3.zero;
			m_Window.transform.localScale = Vector3.one;
		}
		//------------------------------------------------------
		//自分の削除
		public void destroy ()
		{
			// Children go first, then m_Top, then this component's own object.
			cMisc.DestroyObj (ref m_Title);
			cMisc.DestroyObj (ref m_GemIcon);
			cMisc.DestroyObj (ref m_GemNumber);
			cMisc.DestroyObj (ref m_Window);
			cMisc.DestroyObj (ref m_Top);
			Destroy (gameObject);
		}
		//------------------------------------------------------
		//オブジェの作成
		public static mbRoulettePriceWindow createObj ()
		{
			GameObject obj 		= new GameObject ("mbRoulettePriceWindow");
			Utility.set2D(obj, eLayout.LEFT, new Vector3(8f, MAIN_Y, -100f), Vector3.one, null);
			obj.transform.localScale = Vector3.one;
			cLayout.SetScale(obj.transform);
			mbRoulettePriceWindow new_obj 	= obj.AddComponent<mbRoulettePriceWindow>();
			// initialize must run before the band is added, because m_Top is null until then.
			new_obj.initialize ();

			mb2dBand band	= new_obj.m_Top.AddComponent<mb2dBand>();
			band.open(0.5f);

			return new_obj;
		}
	}

	public class mbRouletteRareDrop : MonoBehaviour
	{
		Vector3		m_StartPoint;
		int m_Number;
		GameObject m_CloseBox;
		GameObject m_OpenBox;
		bool	m_End;

		public static mbRouletteRareDrop createObject (int number, GameObject parent)
		{
			GameObject obj = new GameObject ("mbRouletteRareDrop");
			mbRouletteRareDrop new_obj 	= obj.AddComponent<mbRouletteRareDrop>();
			new_obj.m_Number = number;
			new_obj.m_CloseBox = cChaseDuelAtlas.instance.GenerateObj ("ic_raredrop1", eOriginIs.CENTER, 0f, 0f, false);
			new_obj.m_OpenBox = cChaseDuelAtlas.instance.GenerateObj ("ic_raredrop1b", eOriginIs.CENTER, 0f, 0f, false);
			new_obj.m_CloseBox.transform.parent = obj.transform;
			new_obj.m_OpenBox.transform.parent = obj.transform;
			// The open box stays hidden until end swaps it in.
			new_obj.m_OpenBox.SetActive(false);
			new_obj.setup ();
			// Without a parent, the object stays at the scene root with its default scale.
			if (parent != null) {
				obj.transform.parent = parent.transform;
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			return new_obj;
		}

		void setup ()
		{
			cCommonString common			= new cCommonString (eFont.NRODIN1);
			// The format pads to two digits: 5 gives "x05", while 123 gives "x123".
			GameObject obj					= common.generateObj (string.Format ("x{0:00}", m_Number), eOriginIs.LEFT_MIDDLE);
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(16, -28, -5);

			m_StartPoint 	= new Vector3(-292.8f, 274.8f, -900f);
		}

		public void start()
		{
			StartCoroutine (coroutineMain ());
		}

		public void end()
		{
			StartCoroutine (coroutineSecond ());
		}

		public bool isEnd()
		{
			return m_End;
		}

		public void destory ()
		{
			Destroy (gameObject);
		}

		// メイン
		private IEnumerator coroutineMain()
		{
			// Every start resets to m_StartPoint, set in setup.
			transform.localPosition = m_StartPoint;

			// Y scale grows from 0 to 1.5 over 0.15 s, then settles to 1 over 0.1 s. The
			// assignments after each loop snap exact values, because the last frame's ratio stays
			// below 1.
			for (float time = 0, end = 0.15f; time < end; time += Time.deltaTime)
			{
				float ratio = time / end;
				transform.localScale = new Vector3 (1, ratio * 1.5f, 1);
				yield return null;
			}

			transform.localScale = new Vector3 (1, 1.5f, 1);

			for (float time = 0, end = 0.1f; time < end; time += Time.deltaTime)
			{
				float ratio = time / end;
				transform.localScale = new Vector3 (1, ratio * 1f + (1-ratio) * 1.5f, 1);
				yield return null;
			}

			transform.localScale = Vector3.one;
		}

		// メイン2
		private IEnumerator coroutineSecond()
		{
			m_CloseBox.SetActive (false);
			m_OpenBox.SetActive (true);

			// m_End turns true only after this 1.5 s wait and the 0.5 s fade, so about 2 s after
			// end is called.
			yield return new WaitForSeconds(1.5f);

			for (float time = 0, end = 0.5f; time < end; time += Time.deltaTime)
			{
				float ratio = time / end;
				Color color = Color.white;
				color.a = 1f - ratio;
				cAssist.changeColor (gameObject, color);
				yield return null;
			}
			// The fade colours the whole object through changeColor, ending fully transparent.
			cAssist.changeColor (gameObject, Color.clear);
			m_End = true;
		}

		private IEnumerator move (Vector3 start, Vector3 end, float time)
		{
			// Moves in world space linearly from start to end over the given seconds, then snaps
			// to end.
			for (float t = 0, endTime = time; t < endTime; t += Time.deltaTime)
			{
				float ratio = t / endTime;
				transform.position = start * (1 - ratio) + end * ratio;
				yield return null;
			}
			transform.position = end;
		}
	}

	//レアドロップフラッシュ
	//------------------------------------------------------------------------------------------------------------------
	public class mbRouletteRareDropFlash : MonoBehaviour
	{
		bool	m_End;
		Vector3 m_StartPoint = new Vector3(-1.25f, 1f, 1.4f);
		Vector3 m_TopPoint   = new Vector3(0, 1f, 1.2f);
		//------------------------------------------------------
		public void start()
		{
			// The object is activated first, because Unity can't start a coroutine on an inactive
			// object.
			gameObject.SetActive (true);
			StartCoroutine (coroutineMain ());
		}
		//------------------------------------------------------
		public bool isEnd()
		{
			return m_End;
		}
		//------------------------------------------------------
		public void destory ()
		{
			Destroy(gameObject);
		}
		//------------------------------------------------------
		// メイン
		private IEnumerator coroutineMain()
		{
			// Without an Animation component, m_End is set at once. Otherwise the clip plays
			// unless it is already playing, and the loop waits until it stops.
			if(animation != null) {
				if (!animation.isPlaying)
				{
					animation.Play();
				}
				while(animation.isPlaying) {
					yield return null;
				}
			}
			m_End	= true;

			yield return null;
		}
	}
}
