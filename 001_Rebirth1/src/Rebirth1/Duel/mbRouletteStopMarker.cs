/*
 * Shows a marker sprite that fades in or out over a quarter second and otherwise bobs along its
 * local y axis. A factory method builds the object, adds this component and calls initialize with
 * an atlas sprite name; open and close start a fade, and Update bobs the sprite only while no fade
 * is running.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	/// <summary>停止カーソル.</summary>
	public class mbRouletteStopMarker : MonoBehaviour
	{
		private GameObject m_Cursor;
		public float m_Cycle = 0.5f;
		public float m_Range = 20.0f;
		private bool m_Reverse = false;
		private float m_SwayTime = 0.0f;
		private float m_OpenCloseTime = 0.0f;
		private float m_OpenCloseEnd = 0.0f;
		private bool m_IsOpen = false;

		private void initialize(string atlas_name)
		{
			this.m_Cursor = Rebirth1.Common.cChaseDuelAtlas.instance.GenerateObj(atlas_name, eOriginIs.CENTER, 0.0f, 0.0f, false);
			this.m_Cursor.transform.parent = this.transform;
			this.m_Cursor.transform.localPosition = Vector3.zero;
			this.m_Cursor.transform.localScale = Vector3.one;
			// The sprite starts fully transparent.
			cAssist.changeColor(this.m_Cursor, Color.clear);
		}

		private void Update()
		{
			// マーカー開閉処理
			if (this.m_OpenCloseTime > 0.0f) {
				this.m_OpenCloseTime -= Time.deltaTime;
				if (this.m_OpenCloseTime < 0.0f) {
					this.m_OpenCloseTime = 0.0f;
				}
				// Fade progress: with a 0.25 s fade and 0.125 s left it is 0.5. Opening uses it as
				// the alpha, closing uses one minus it, so the alpha runs 0 to 1 or 1 to 0.
				float color_time = (this.m_OpenCloseEnd - this.m_OpenCloseTime) / this.m_OpenCloseEnd;
				if (this.m_IsOpen == false) {
					color_time = 1.0f - color_time;
				}
				cAssist.changeColor(this.gameObject, new Color(1.0f, 1.0f, 1.0f, color_time));
				return;
			}

			// Y軸を中心に振る処理.
			if (this.m_Cursor != null) {
				this.m_SwayTime += Time.deltaTime;
				// The absolute cosine repeats every m_Cycle seconds, so m_Range minus it rises
				// from 0 to m_Range and back: with cycle 0.5 and range 20, t = 0 gives 0 and t =
				// 0.25 gives 20. Reverse mirrors this to run from 0 down to -20.
				float val = Mathf.Cos(this.m_SwayTime * Mathf.PI / this.m_Cycle);
				if (val < 0.0f) {
					val = -val;
				}
				val *= this.m_Range;
				if (this.m_Reverse) {
					val = -(this.m_Range - val);
				} else {
					val = this.m_Range - val;
				}
				this.m_Cursor.transform.localPosition = new Vector3(0.0f, val, 0.0f);
			}
		}

		public void open()
		{
			this.m_OpenCloseEnd = this.m_OpenCloseTime = 0.25f;
			this.m_IsOpen = true;
			cAssist.changeColor(this.gameObject, Color.clear);
		}

		public void close()
		{
			this.m_OpenCloseEnd = this.m_OpenCloseTime = 0.25f;
			this.m_IsOpen = false;
			cAssist.changeColor(this.gameObject, Color.white);
		}

		/// <summary>生成.</summary>
		public static mbRouletteStopMarker createObj()
		{
			GameObject work_object = new GameObject("mbRouletteStopMarker");
			mbRouletteStopMarker comp = work_object.AddComponent<mbRouletteStopMarker>();
			comp.initialize("stoppoint");
			return comp;
		}

		/// <summary>レアアイテム直前の誘導線.</summary>
		public static mbRouletteStopMarker createRareArrow()
		{
			GameObject work_object = new GameObject("mbRouletteStopMarker");
			mbRouletteStopMarker comp = work_object.AddComponent<mbRouletteStopMarker>();
			comp.initialize("cursor_osusume");
			comp.m_Reverse = true;
			return comp;
		}
	}
}
