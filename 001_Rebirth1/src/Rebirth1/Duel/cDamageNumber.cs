using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
	/// <summary>
	/// Shows the demo's damage split into hits: each cDamageDivisionData entry shows its share of
	/// the damage when its time is reached; the last entry shows the remainder so the hits add
	/// up to the whole damage.
	/// </summary>
	public class cDamageNumber
	{
		private cDamageDivisionData[]	m_Data;
		private int						m_Damage;
		private cChaseAttackInfo.eEffectType	m_EffectType;
		private float					m_Time;
		private int						m_Index;
		private int						m_Shown;
		private List<GameObject>		m_Objs = new List<GameObject>();

		public void setup(cDamageDivisionData[] data, int damage, cChaseAttackInfo.eEffectType type)
		{
			clear();
			m_Data = data;
			m_Damage = damage;
			m_EffectType = type;
		}

		public void update()
		{
			if (m_Data == null) {
				return;
			}
			m_Time += Time.deltaTime;
			while (m_Index < m_Data.Length && m_Data[m_Index].Time <= m_Time) {
				show();
			}
		}

		// Shows every hit not yet shown at once.
		public void Skip()
		{
			if (m_Data == null) {
				return;
			}
			while (m_Index < m_Data.Length) {
				show();
			}
		}

		public void clear()
		{
			foreach (GameObject obj in m_Objs) {
				if (obj != null) {
					GameObject.Destroy(obj);
				}
			}
			m_Objs.Clear();
			m_Data = null;
			m_Time = 0f;
			m_Index = 0;
			m_Shown = 0;
		}

		private void show()
		{
			int value = (m_Index == m_Data.Length - 1) ? m_Damage - m_Shown : (int)(m_Damage * m_Data[m_Index].Rate);
			m_Shown += value;

			GameObject obj = cCommonString.GenerateObj(eFont.HTECHNO1, value.ToString(), eOriginIs.CENTER);
			cLayout.SetPosition(obj.transform, eLayout.CENTER, 426.5f + 24f * m_Index, 360f - 32f * m_Index, -50f - m_Index);
			cLayout.SetScale(obj.transform);
			switch (m_EffectType) {
			case cChaseAttackInfo.eEffectType.WEAK:
			case cChaseAttackInfo.eEffectType.WEAK2:
				cAssist.changeColor(obj, Color.yellow);
				break;
			case cChaseAttackInfo.eEffectType.RESIST:
				cAssist.changeColor(obj, Color.gray);
				break;
			case cChaseAttackInfo.eEffectType.ABSORB:
				cAssist.changeColor(obj, Color.green);
				break;
			}
			m_Objs.Add(obj);
			m_Index++;
		}
	}
}
