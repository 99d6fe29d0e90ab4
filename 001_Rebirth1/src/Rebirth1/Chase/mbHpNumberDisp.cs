/*
 * Shows a hit-point readout built from number sprites placed under this component's GameObject.
 * createObj makes the host object, sets its scale, attaches the component and stores the display
 * type before the first updateNumber call, because updateNumber reads the type. updateNumber
 * clamps the input and skips all work when the values have not changed. Otherwise it picks a
 * colour from the current-to-max ratio and rebuilds the digit objects. Both player types show
 * "current / max" with a slash sprite, and the enemy type shows only the current value.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	public class mbHpNumberDisp : MonoBehaviour
	{
		public enum eDispType
		{
			PlayerChase,
			PlayerDuel,
			EnemyDuel,
		}

		/// <summary>
		/// Defaults to PlayerChase unless createObj sets it; the switch in updateNumber chooses the
		/// layout from it.
		/// </summary>
		eDispType m_Type;
		/// <summary>
		/// Starting at -1 makes the first updateNumber call always redraw, since clamped values are
		/// never negative.
		/// </summary>
		long m_Current = -1;
		long m_Max = -1;

		GameObject m_CurrentObject = null;
		GameObject m_Slash = null;
		GameObject m_MaxObject = null;

		public void updateNumber(long current, long max)
		{
			// Clamping keeps current within 0..max and max at least 1, so the ratio below never
			// divides by zero; for example (150, 100) becomes 100/100 and (5, 0) becomes 1/1.
			if (current < 0)
			{
				current = 0;
			}
			if (max < 1)
			{
				max = 1;
			}
			if (current > max)
			{
				current = max;
			}

			// Repeated calls with the same values keep the existing digit objects rather than
			// rebuilding them every time.
			if (m_Current == current && m_Max == max)
			{
				return;
			}
			m_Current = current;
			m_Max = max;

			Color col = Color.white;
			// With max 100: current 15 is red, 25 is orange, 35 is yellow, and 40 or more stays
			// white.
			float rate = (float)current / (float)max;
			if (rate < 0.2f)
			{
				col = new Color(1, 0, 0);
			}
			else if (rate < 0.3f)
			{
				col = new Color(1, 0.5f, 0);
			}
			else if (rate < 0.4f)
			{
				col = new Color(1, 1, 0);
			}

			switch (m_Type)
			{
				case eDispType.PlayerChase:
				case eDispType.PlayerDuel:
					// The old digits are destroyed before new ones are made, so each update leaves
					// one pair; the slash never changes and is created only once.
					cMisc.DestroyObj(ref m_CurrentObject);
					cMisc.DestroyObj(ref m_MaxObject);

					if (m_Slash == null)
					{
						m_Slash = cChaseDuelAtlas.instance.GenerateObj("dmgf_slash", eOriginIs.CENTER, 0, 0, false);
						m_Slash.transform.parent = transform;
						m_Slash.transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
						m_Slash.transform.localPosition = new Vector3(26, -2f, 0);
					}

					// Current is right-aligned at x 16 so it grows leftward, the slash sits at 26
					// and max is left-aligned at 36 so it grows rightward; only current gets the
					// colour.
					m_CurrentObject = cEnemyDamagePanel.createNumber((int)m_Current, eOriginIs.RIGHT_MIDDLE, false, true);
					m_CurrentObject.transform.parent = transform;
					m_CurrentObject.transform.localScale = new Vector3(0.3f, 0.4f, 1.0f);
					m_CurrentObject.transform.localPosition = new Vector3(16, -2f, 0);
					cAssist.changeColor(m_CurrentObject, col);

					m_MaxObject = cEnemyDamagePanel.createNumber((int)m_Max, eOriginIs.LEFT_MIDDLE, false, true);
					m_MaxObject.transform.parent = transform;
					m_MaxObject.transform.localScale = new Vector3(0.25f, 0.33f, 1.0f);
					m_MaxObject.transform.localPosition = new Vector3(36, -4f, 0);
					break;

				// Only the current value is drawn, at x 144, and the slash and max objects are
				// left untouched.
				case eDispType.EnemyDuel:
					cMisc.DestroyObj(ref m_CurrentObject);

					m_CurrentObject = cEnemyDamagePanel.createNumber((int)m_Current, eOriginIs.RIGHT_MIDDLE, false, true);
					m_CurrentObject.transform.parent = transform;
					m_CurrentObject.transform.localScale = new Vector3(0.3f, 0.4f, 1.0f);
					m_CurrentObject.transform.localPosition = new Vector3(144, -2f, 0);
					cAssist.changeColor(m_CurrentObject, col);
					break;
			}
		}

		public static mbHpNumberDisp createObj(eDispType type, Transform parent, Vector3 position_offset, long current, long max)
		{
			GameObject obj = new GameObject("mbHpNumberDisp");
			obj.transform.parent = parent;
			obj.transform.localPosition = position_offset;

			if (type == eDispType.PlayerChase)
			{
				// cChase 中は小さい
				obj.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
			}
			else
			{
				obj.transform.localScale = Vector3.one;
			}

			mbHpNumberDisp panel = obj.AddComponent<mbHpNumberDisp>();

			panel.m_Type = type;
			panel.updateNumber(current, max);

			return panel;
		}
	}
}
