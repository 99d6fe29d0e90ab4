/*
 * Shows a short-lived banner with a skill name and up to four element icons, then fades it out.
 * The static create builds the text, a background bar sized to fit, and the icons, and attaches
 * this component. It returns null while the race screen is closing, and it hides the renderers of
 * any previous banner. Each frame, Update waits 0.125 s and then animates the vertical scale: it
 * grows over FADE_TIME, holds, and shrinks over the last FADE_TIME of the 3 s display. A pause
 * collapses the scale to zero. Once the display ends or the screen starts closing, Update destroys
 * the icons and then the panel.
 */
using UnityEngine;

using Rebirth1.Common;
using Rebirth1.Duel;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
	public class mbActionPanel : MonoBehaviour
	{
		const int	MAX_ICON		=	4;
		const float	ICON_WIDTH		=	84;
		const float	ICON_SCALE		=	0.4f;
		const float	DESTROY_TIME	=	0.1f;
		const float	DELAY_TIME		=	0.125f;
		const float	DISP_TIME		=	3.0f;
		const float	FADE_TIME		=	0.0825f;

		private cElementIconPanel[] m_ElementIcon;

		float m_Time;
		float m_Delay;
		
		void Start()
		{
			// The y scale starts at zero, so the banner stays invisible during the initial delay.
			transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
			m_Delay = m_Time = 0.0f;
		}

		void Update()
		{
			if (cPauseManager.isPause)
			{
				// While paused, the early return also stops m_Time, so the display timer resumes
				// where it left off.
				transform.localScale = Vector3.zero;
				return;
			}

			if (m_Delay < DELAY_TIME)
			{
				m_Delay += Time.deltaTime;
				return;
			}

			bool leaveFlag = false;
			GameObject mapRoot = cMakeMap.MapRoot;
			if (mapRoot != null)
			{
				cMakeMap mapScript = mapRoot.GetComponent<cMakeMap>();
				if (mapScript != null && mapScript.IsRaceStatClosing())
				{
					leaveFlag = true;
				}
			}

			m_Time += Time.deltaTime;
			float scale = 1.0f;
			if (m_Time < FADE_TIME)
			{
				// Example: at m_Time 0.04 the scale is 0.04 / 0.0825, about 0.48. At 2.95 it is (3
				// - 2.95) / 0.0825, about 0.61. After 3 s the value turns negative and is clamped
				// to 0.
				scale = m_Time / FADE_TIME;
			}
			if (m_Time >= DISP_TIME - FADE_TIME)
			{
				scale = (DISP_TIME - m_Time) / FADE_TIME;
			}

			if (leaveFlag)
			{
				scale = 0.0f;
			}

			scale = Mathf.Clamp01(scale);
			transform.localScale = new Vector3(1, scale, 1);
			cLayout.SetScale(transform);

			if (m_ElementIcon == null)
			{
				return;
			}

			// The 3.0175 s threshold ensures the banner has finished shrinking before it is
			// removed. A closing race screen removes it at once.
			if ((m_Time > 3.0175f && scale == 0.0f) || leaveFlag)
			{
				for (int i = 0; i < m_ElementIcon.Length; i++)
				{
					Object.Destroy(m_ElementIcon[i].m_Object);
					m_ElementIcon[i] = null;
				}
				m_ElementIcon = null;
				Object.Destroy(gameObject);
			}
		}

		private static GameObject m_PanelObject = null;
		
		public static GameObject create(string text, int[] table)
		{
			// 画面遷移中に表示した場合
			GameObject mapRoot = cMakeMap.MapRoot;
			if (mapRoot != null)
			{
				cMakeMap mapScript = mapRoot.GetComponent<cMakeMap>();
				if (mapScript != null && mapScript.IsRaceStatClosing())
				{
					return null;
				}
			}

			// The previous banner is only hidden, not destroyed. It keeps running its own Update
			// and later removes itself.
			if (m_PanelObject != null)
			{
				Renderer[] renderers = m_PanelObject.GetComponentsInChildren<Renderer>();
				foreach (Renderer r in renderers)
				{
					r.enabled = false;
				}
				m_PanelObject = null;
			}

			cTextObj text_draw = new cTextObj(new cTextObjParam(){ fontSize = 32 });
			GameObject textObj = text_draw.GenerateObj(text, eOriginIs.CENTER);

			float w = text_draw.textWid;
			float elem_wid = 0.0f;
			int icon_max = 0;
			if (table != null)
			{
				icon_max = table.Length;
				if (table.Length > MAX_ICON)
				{
					icon_max = MAX_ICON;
				}
				// Each icon takes 84 × 0.4 = 33.6 units, and the bar is widened by one slot per
				// shown icon, up to MAX_ICON. The 64 added later is extra margin around the bar.
				elem_wid = (ICON_WIDTH * 0.4f) * (icon_max - 1);
				w += (ICON_WIDTH * 0.4f) * icon_max;
			}

			GameObject back_obj = cHorizontalBar.createHorizontalBar(cChaseDuelAtlas.instance, "demo_skilln1", "demo_skilln2", "demo_skilln3", w + 64.0f, 0.0f, eOriginIs.CENTER, 1);
			back_obj.transform.position = new Vector3 (0f,0f,1);
			// The text is shifted right by half the width of the icon slots, which leaves room on
			// its left for the icons.
			textObj.transform.position = new Vector3 ((ICON_WIDTH/2) * 0.4f * icon_max, 0, 0.0f);

			GameObject panel = new GameObject("ActionPanel");
			back_obj.transform.parent = panel.transform;
			textObj.transform.parent = panel.transform;
			back_obj.transform.localScale = new Vector3(1.0f, 1.25f, 1.0f);
			cGUIRoot.Add(panel);

			mbActionPanel script = panel.AddComponent<mbActionPanel>();

			if (table != null && table.Length > 0)
			{
				script.m_ElementIcon = new cElementIconPanel[table.Length];
				float add_x = ICON_WIDTH * 0.4f;
				// With 2 icons, the first sits at -0.5 × (w + 33.6) and the next one 33.6 further
				// right. With 6 icons, the span of four slots (100.8) is shared across five gaps,
				// so each step becomes 20.16.
				float f_x = -0.5f * (w + add_x * table.Length - add_x);
				if (table.Length > MAX_ICON)
				{
					f_x = -0.5f * (w + add_x * MAX_ICON - add_x);
					add_x = elem_wid / (table.Length - 1);
				}
				for (int i = 0; i < table.Length; i++)
				{
					script.m_ElementIcon[i] = new cElementIconPanel();
					script.m_ElementIcon[i].launchObj(table[i], ICON_SCALE);
					script.m_ElementIcon[i].m_Object.transform.parent = textObj.transform;
					// The icons are children of the text object, so their x is relative to the
					// text. Each icon gets its own z, from -20 for the first and rising by one for
					// each icon after it.
					script.m_ElementIcon[i].m_Object.transform.localPosition = new Vector3(f_x, 0, -(20 - i));
					f_x += add_x;
				}
			}

			Rebirth1.Sys.cLayout.SetPosition(panel.transform, Rebirth1.Sys.eLayout.CENTER, 426f, 116, -220);

			m_PanelObject = panel;

			return panel;
		}

		void OnDestroy()
		{
			if (m_ElementIcon != null)
			{
				for(int i = 0; i < m_ElementIcon.Length; i++)
				{
					if(m_ElementIcon[i] != null)
					{
						Object.Destroy(m_ElementIcon[i].m_Object);
						m_ElementIcon[i] = null;
					}
				}
				m_ElementIcon = null;
			}
		}
	}
}
