/*
 * Holds materia in a fixed array whose first m_Number slots are filled in insertion order, and
 * records which materia IDs have ever been obtained so that first-time arrivals get the New flag
 * and raise NewSign.
 */
using UnityEngine;

namespace Rebirth1.GM
{
	public class cMateriaBox
	{
		public const int BOX_MAX_SIZE = 1024;

		/// <summary>
		/// Soft capacity reported to callers; the array itself has BOX_MAX_SIZE slots.
		/// </summary>
		private int s_BoxSize = 100;
		private int m_Number;

		private bool[] m_Gottens = new bool[125];	// 現在の総マテリア数

		private cMateria[] m_Box = new cMateria[BOX_MAX_SIZE];

		public bool NewSign;

		public cMateriaBox()
		{
			
		}

		public int getBoxSize()
		{
			return s_BoxSize;
		}

		public cMateria getMateria(int index)
		{
			if (index < 0 || index >= m_Number)
			{
				return null;
			}
			return m_Box[index];
		}

		public int getNumber()
		{
			return m_Number;
		}

		public bool addMateria(cMateria materia)
		{
			if (materia == null)
			{
				return true;
			}

			// 新マテリアがあったら全て解放した場合を考慮して常にセットにしておく
			if (!m_Gottens[(int)materia.getID()])
			{
				materia.setFlag(eMateriaFlag.New, true);
				m_Gottens[(int)materia.getID()] = true;
				NewSign = true;
			}

			m_Box[m_Number++] = materia;
			// The materia is stored even when this takes the count past s_BoxSize; false then
			// tells the caller the box is over its size.
			return m_Number <= s_BoxSize;
		}

		public bool removeMateria(cMateria materia)
		{
			if (materia == null)
			{
				return false;
			}
			int pos = -1;
			for (int i = 0; i < m_Number; i++)
			{
				if (m_Box[i] == materia)
				{
					pos = i;
					break;
				}
			}
			if (pos < 0)
			{
				// マテリアボックスに見つからなかった
				return false;
			}
			// Shifts later entries down one so the filled slots stay contiguous and ordered; e.g.
			// removing B from [A, B, C] leaves [A, C] with the freed last slot cleared.
			for (int i = pos + 1; i < m_Number; i++)
			{
				m_Box[i - 1] = m_Box[i];
			}
			m_Box[--m_Number] = null;

			return true;
		}

		public bool deleteMateria(cMateria materia)
		{
			if (materia == null)
			{
				return false;
			}
			// cItemDeal.deleteMateria is reached only when the materia was actually found and
			// removed here.
			if (removeMateria(materia))
			{
				cItemDeal.deleteMateria(ref materia);
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
