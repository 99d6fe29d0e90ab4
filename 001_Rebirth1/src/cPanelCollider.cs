/*
 * Sits on a child of a mission panel and reacts to 2D collisions. On contact it brightens the
 * panel's corner colours by 0.2 per channel, switches the plane's UV on, and sets Enter. On exit
 * it restores the saved colours, switches the UV off, and sets Exit when the other object is more
 * than 100 px past the right screen edge. Enter and Exit are read through properties and reset by
 * ClearFlag.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cPanelCollider : MonoBehaviour
{
	public bool Enter
	{
		get
		{
			return this.m_Enter;
		}
	}

	public bool Exit
	{
		get
		{
			return this.m_Exit;
		}
	}

	public int id
	{
		get
		{
			return this.m_ID;
		}
		set
		{
			this.m_ID = value;
		}
	}

	public int id2
	{
		get
		{
			return this.m_ID2;
		}
		set
		{
			this.m_ID2 = value;
		}
	}

	/// <summary>
	/// Also clears m_Enter1st, so the next contact goes through the right-edge check again.
	/// </summary>
	public void ClearFlag()
	{
		this.m_Enter1st = false;
		this.m_Enter = false;
		this.m_Exit = false;
	}

	private void Start()
	{
		this.m_Enter1st = false;
		this.m_Enter = false;
		this.m_Exit = false;
		// The colour arrays are created here, so collisions are expected only after Start.
		this.m_ColInner = new Color[4];
		this.m_ColOuter = new Color[4];
	}

	private void Update()
	{
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Until one contact has been accepted, an object with a cMissionHistory counts only if its
		// lead position is past the edge. An object without one skips the check and does not set
		// m_Enter1st.
		if (!this.m_Enter1st)
		{
			GameObject other = collision.gameObject;
			if (other != null)
			{
				cMissionHistory history = other.GetComponent<cMissionHistory>();
				if (history != null)
				{
					// Picks the larger x of the last two positions: if the x values are 5 and 9,
					// index 1 is used.
					int leadIndex = (history.m_LastPos[0].x <= history.m_LastPos[1].x) ? 1 : 0;
					Vector2 leadPos = cCoordinate.ObjectToScreen(history.m_LastPos[leadIndex]);
					// Rejected while the lead point is left of Screen.width + 100 px; on a
					// 1280-wide screen that threshold is 1380.
					if (leadPos.x < (float)Screen.width + 100f)
					{
						this.m_Enter = false;
						this.m_Exit = false;
						return;
					}
					this.m_Enter1st = true;
				}
			}
		}
		Transform parent = base.gameObject.transform.parent;
		GameObject panelObject = parent.gameObject;
		cMissionPanel panel = panelObject.GetComponent<cMissionPanel>();
		if (panel != null)
		{
			Color[] colors = panel.colors;
			// Saves the current colours so OnCollisionExit2D can restore them. The panel's colour
			// array must have at least 20 entries.
			this.m_ColInner[0] = colors[16];
			this.m_ColInner[1] = colors[17];
			this.m_ColInner[2] = colors[18];
			this.m_ColInner[3] = colors[19];
			this.m_ColOuter[0] = colors[0];
			this.m_ColOuter[1] = colors[2];
			this.m_ColOuter[2] = colors[8];
			this.m_ColOuter[3] = colors[10];
			Color[] brightInner = new Color[4];
			Color[] brightOuter = new Color[4];
			for (int i = 0; i < 4; i++)
			{
				// Each channel is clamped after adding 0.2, so 0.9 becomes 1.0. Alpha is kept as
				// it was.
				brightInner[i] = new Color(Mathf.Clamp01(this.m_ColInner[i].r + this.m_AddColor.r), Mathf.Clamp01(this.m_ColInner[i].g + this.m_AddColor.g), Mathf.Clamp01(this.m_ColInner[i].b + this.m_AddColor.b), this.m_ColInner[i].a);
				brightOuter[i] = new Color(Mathf.Clamp01(this.m_ColOuter[i].r + this.m_AddColor.r), Mathf.Clamp01(this.m_ColOuter[i].g + this.m_AddColor.g), Mathf.Clamp01(this.m_ColOuter[i].b + this.m_AddColor.b), this.m_ColOuter[i].a);
			}
			panel.SetInnerColor(brightInner[0], brightInner[1], brightInner[2], brightInner[3]);
			panel.SetOuterColor(brightOuter[0], brightOuter[1], brightOuter[2], brightOuter[3]);
		}
		cMissionPlane plane = panelObject.GetComponent<cMissionPlane>();
		if (plane != null)
		{
			plane.SetUvOn();
		}
		this.m_Enter = true;
	}

	private void OnCollisionExit2D(Collision2D collision)
	{
		// The exit is ignored unless an entry was accepted.
		if (this.m_Enter)
		{
			bool pastRight = false;
			GameObject other = collision.gameObject;
			if (other != null)
			{
				Vector2 screenPos = cCoordinate.ObjectToScreen(other.transform.position);
				if (screenPos.x > (float)Screen.width + 100f)
				{
					pastRight = true;
				}
				this.m_Exit = pastRight;
			}
			Transform parent = base.gameObject.transform.parent;
			GameObject panelObject = parent.gameObject;
			cMissionPanel panel = panelObject.GetComponent<cMissionPanel>();
			if (panel != null)
			{
				panel.SetInnerColor(this.m_ColInner[0], this.m_ColInner[1], this.m_ColInner[2], this.m_ColInner[3]);
				panel.SetOuterColor(this.m_ColOuter[0], this.m_ColOuter[1], this.m_ColOuter[2], this.m_ColOuter[3]);
			}
			cMissionPlane plane = panelObject.GetComponent<cMissionPlane>();
			if (plane != null)
			{
				plane.SetUvOff();
			}
			if (other != null)
			{
				Vector2 screenPos = cCoordinate.ObjectToScreen(other.transform.position);
				// When the object leaves short of the threshold, both flags reset. At exactly
				// width + 100, Exit stays false and Enter stays true.
				if (screenPos.x < (float)Screen.width + 100f)
				{
					this.m_Enter = false;
					this.m_Exit = false;
				}
			}
		}
	}

	private bool m_Enter1st;
	private bool m_Enter;
	private bool m_Exit;
	private Color[] m_ColInner;
	private Color[] m_ColOuter;
	/// <summary>
	/// Alpha is 0, so the brightening never changes transparency.
	/// </summary>
	private Color m_AddColor = new Color(0.2f, 0.2f, 0.2f, 0f);
	/// <summary>
	/// Both ids stay -1 until something assigns them.
	/// </summary>
	public int m_ID = -1;
	public int m_ID2 = -1;
}
