/*
 * Holds the ingredient master table as one static array, loaded by deserialize from a bytes
 * resource and indexed by the ingredient id's int value. Each field can be read in two ways:
 * through an instance that wraps a single id, or through a static overload that takes the id.
 * deserialize must run before any getter, or s_Data is still null and every read throws. Display
 * names do not come from the table; they are localization lookups keyed by a code built from the
 * id.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.GM
{
	/// <summary>
	/// 素材マスター.
	/// </summary>
	public class cIngredientDB
	{
		/// <summary>
		/// One row per ingredient id; Type and Weapon are stored as int and cast to eIngredientType
		/// and eWeapon by the getters.
		/// </summary>
		[System.Serializable]
		public class cIngredientData
		{
			public int Price;
			public int Type;
			public short Attack;
			public float Speed;
			public float MateriaPower;
			public int Weapon;
		}
		
		public const string SERIALIZE_PATH = "Assets/Resources/GameMaster/Ingredient.bytes";
		/// <summary>
		/// Resources.Load takes a path relative to a Resources folder with no file extension, so
		/// this names the same asset as SERIALIZE_PATH.
		/// </summary>
		public const string DESERIALIZE_PATH = "GameMaster/Ingredient";
		/// <summary>
		/// Shared by all instances and null until deserialize has run.
		/// </summary>
		static cIngredientData[]	s_Data;
		public eIngredient m_ID;
		
		
		public cIngredientDB( eIngredient id )
		{
			m_ID = id;
		}

		public int getPrice()
		{
			return s_Data[ (int)m_ID ].Price;
		}
		
		public eIngredientType getType()
		{
			return (eIngredientType)s_Data[ (int)m_ID ].Type;
		}

		public short getAttack()
		{
			return s_Data[ (int)m_ID ].Attack;
		}
		
		public float getSpeed()
		{
			return s_Data[ (int)m_ID ].Speed;
		}
		
		public float getMateriaPower()
		{
			return s_Data[ (int)m_ID ].MateriaPower;
		}
		
		public eWeapon getWeapon()
		{
			return (eWeapon)s_Data[ (int)m_ID ].Weapon;
		}
		
		public static int getPrice( eIngredient id )
		{
			return s_Data[ (int)id ].Price;
		}
		
		public static eIngredientType getType( eIngredient id )
		{
			return (eIngredientType)s_Data[ (int)id ].Type;
		}

		public static short getAttack( eIngredient id )
		{
			return s_Data[ (int)id ].Attack;
		}
		
		public static float getSpeed( eIngredient id )
		{
			return s_Data[ (int)id ].Speed;
		}
		
		public static float getMateriaPower( eIngredient id )
		{
			return s_Data[ (int)id ].MateriaPower;
		}
		
		public static eWeapon getWeapon( eIngredient id )
		{
			return (eWeapon)s_Data[ (int)id ].Weapon;
		}

		public string getName()
		{
			return getName( m_ID );
		}
		
		public static string getName( eIngredient id )
		{
			// None short-circuits to an empty string without a localization lookup.
			if( id == eIngredient.None ){
				return string.Empty;
			}
			// The key is 3, then the id padded to four digits, then 01, so id 12 gives "3001201";
			// ids above 9999 widen the key.
			string	code = string.Format( "3{0:0000}01", (int)id );
			return Localization.Get( code );
		}
		
		public eIngredient getID()
		{
			return m_ID;
		}
		
		public static void deserialize()
		{
			// Resources.Load returns null for a missing asset and the as-cast yields null for a
			// non-TextAsset, so t.bytes then throws; a result that is not a cIngredientData array
			// leaves s_Data null.
			TextAsset t = Resources.Load( DESERIALIZE_PATH ) as TextAsset;
			s_Data = cSerializeUtil.Load( t.bytes, false ) as cIngredientData[];
		}
	}
}
