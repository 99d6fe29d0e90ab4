/*
 * Gives read access to a static table of materia records loaded from a binary resource, with each
 * record found by casting an eMateria value to an array index. deserialize must run before any
 * getter, because every getter reads the shared s_Data array. The table's rows must therefore sit
 * in the same order as the eMateria values. Each field can be read through an instance that stores
 * one ID, or through a static overload that takes the ID directly; both read the same record.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	public class cMateriaDB
	{
		/// <summary>
		/// Editor-side path of the table file; the runtime load uses DESERIALIZE_PATH, the same
		/// file relative to a Resources folder and without its extension, as Resources.Load
		/// expects.
		/// </summary>
		public const string SERIALIZE_PATH = "Assets/Resources/GameMaster/Materia.bytes";
		public const string DESERIALIZE_PATH = "GameMaster/Materia";
		public eMateria m_ID;
		/// <summary>
		/// One row of the table; marked Serializable so cSerializeUtil can rebuild the array from
		/// the bytes asset.
		/// </summary>
		[System.Serializable]
		public class cMateriaData
		{
			public string Name;
			public string IconName;
			public sbyte Rarity;
			public short MaxLevel;
			public int InitialAttack;
			public int GrownAttack;
			public int InitialHp;
			public int GrownHp;
			public sbyte Cost;
			/// <summary>
			/// Stored as an int and cast on read to either eElement or GameEnum.Element, depending
			/// on which getter is called.
			/// </summary>
			public int ElementCopy;
			public int Ability;
		}

		/// <summary>
		/// Shared by every instance and every static getter; stays null until deserialize has run.
		/// </summary>
		private static cMateriaDB.cMateriaData[] s_Data;
		
		public cMateriaDB(eMateria id)
		{
			m_ID = id;
		}
		
		public string getName()
		{
			return s_Data[(int)m_ID].Name;
		}
		
		public string getIconName()
		{
			return s_Data[(int)m_ID].IconName;
		}
		
		public sbyte getRarity()
		{
			return s_Data[(int)m_ID].Rarity;
		}
		
		public short getMaxLevel()
		{
			return s_Data[(int)m_ID].MaxLevel;
		}
		
		public int getInitialAttack()
		{
			return s_Data[(int)m_ID].InitialAttack;
		}
		
		public int getGrownAttack()
		{
			return s_Data[(int)m_ID].GrownAttack;
		}
		
		public int getInitialHp()
		{
			return s_Data[(int)m_ID].InitialHp;
		}
		
		public int getGrownHp()
		{
			return s_Data[(int)m_ID].GrownHp;
		}
		
		public sbyte getCost()
		{
			return s_Data[(int)m_ID].Cost;
		}
		
		public eElement getElementCopy()
		{
			return (eElement)s_Data[(int)m_ID].ElementCopy;
		}
		
		public eAbility getAbility()
		{
			return (eAbility)s_Data[(int)m_ID].Ability;
		}
		
		public static string getName(eMateria id)
		{
			return s_Data[(int)id].Name;
		}
		
		public static string getIconName(eMateria id)
		{
			return s_Data[(int)id].IconName;
		}
		
		public static sbyte getRarity(eMateria id)
		{
			return s_Data[(int)id].Rarity;
		}
		
		public static short getMaxLevel(eMateria id)
		{
			return s_Data[(int)id].MaxLevel;
		}
		
		public static int getInitialAttack(eMateria id)
		{
			return s_Data[(int)id].InitialAttack;
		}
		
		public static int getGrownAttack(eMateria id)
		{
			return s_Data[(int)id].GrownAttack;
		}
		
		public static int getInitialHp(eMateria id)
		{
			return s_Data[(int)id].InitialHp;
		}
		
		public static int getGrownHp(eMateria id)
		{
			return s_Data[(int)id].GrownHp;
		}
		
		public static sbyte getCost(eMateria id)
		{
			return s_Data[(int)id].Cost;
		}
		
		public static eElement getElementCopy(eMateria id)
		{
			return (eElement)s_Data[(int)id].ElementCopy;
		}
		
		public static eAbility getAbility(eMateria id)
		{
			return (eAbility)s_Data[(int)id].Ability;
		}

		/// <summary>
		/// Reads the same ElementCopy field as getElementCopy, but casts it to GameEnum.Element
		/// instead of eElement.
		/// </summary>
		public GameEnum.Element getElement()
		{
			return (GameEnum.Element)s_Data[(int)m_ID].ElementCopy;
		}

		public static GameEnum.Element getElement(eMateria id)
		{
			return (GameEnum.Element)s_Data[(int)id].ElementCopy;
		}

		public static void deserialize()
		{
			TextAsset _asset = Resources.Load(DESERIALIZE_PATH) as TextAsset;
			// If the loaded object is not a cMateriaData array, the as cast stores null here.
			s_Data = cSerializeUtil.Load(_asset.bytes, false) as cMateriaDB.cMateriaData[];
		}
	}

}
