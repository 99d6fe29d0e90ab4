/*
 * Loads a table that maps a materia action and variation to a prefab path, and finds rows by
 * casting an eMateriaPrefabPath value to an array index. deserialize must run before any getter or
 * getPrefabIndex, because all of them read the shared static s_Data array. Instance getters use
 * the stored m_ID, and static overloads take the ID as an argument.
 */
using UnityEngine;
using System.IO;
using Rebirth1.Sys;

namespace Rebirth1.GM
{
	public class cMateriaPrefabPathDB
	{
		public const string SERIALIZE_PATH = "Assets/Resources/GameMaster/MateriaPrefabPath.bytes";
		public const string DESERIALIZE_PATH = "GameMaster/MateriaPrefabPath";
		public eMateriaPrefabPath m_ID;
		/// <summary>
		/// One row of the table; Action and Variation are stored as ints and cast to their enums on
		/// read.
		/// </summary>
		[System.Serializable]
		public class cMateriaPrefabPathData
		{
			public int Action;
			public int Variation;
			public string Path;
		}

		private static cMateriaPrefabPathDB.cMateriaPrefabPathData[] s_Data;
		
		public cMateriaPrefabPathDB(eMateriaPrefabPath id)
		{
			m_ID = id;
		}
		
		public eMateriaAction getAction()
		{
			return (eMateriaAction)s_Data[(int)m_ID].Action;
		}
		
		public eMateriaVariation getVariation()
		{
			return (eMateriaVariation)s_Data[(int)m_ID].Variation;
		}
		
		public string getPath()
		{
			return s_Data[(int)m_ID].Path;
		}
		
		public static eMateriaAction getAction(eMateriaPrefabPath id)
		{
			return (eMateriaAction)s_Data[(int)id].Action;
		}
		
		public static eMateriaVariation getVariation(eMateriaPrefabPath id)
		{
			return (eMateriaVariation)s_Data[(int)id].Variation;
		}
		
		public static string getPath(eMateriaPrefabPath id)
		{
			return s_Data[(int)id].Path;
		}

		public eMateriaPrefabPath getID()
		{
			return m_ID;
		}

		public static void deserialize()
		{
			TextAsset _asset = Resources.Load(DESERIALIZE_PATH) as TextAsset;
			s_Data = cSerializeUtil.Load(_asset.bytes, false) as cMateriaPrefabPathDB.cMateriaPrefabPathData[];
		}

		public static eMateriaPrefabPath getPrefabIndex(eMateriaAction action, eMateriaVariation variation)
		{
			// Linear search over the first 20 rows that returns the first row whose action and
			// variation both match and whose path is non-empty; a row with an empty path is
			// skipped as if absent.
			for (int i = 0; i < 20; i++)
			{
				eMateriaPrefabPath prefabPath = (eMateriaPrefabPath)i;

				eMateriaAction prefabPathAction = getAction(prefabPath);
				if (prefabPathAction != action)
				{
					continue;
				}

				eMateriaVariation prefabPathVariation = getVariation(prefabPath);
				if (variation != prefabPathVariation)
				{
					continue;
				}

				string path = getPath(prefabPath);
				if (string.IsNullOrEmpty(path))
				{
					continue;
				}

				return prefabPath;
			}

			// Max is returned when no usable row matched.
			return eMateriaPrefabPath.Max;
		}
	}

}
