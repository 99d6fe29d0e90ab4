/*
 * Static helpers that turn strings and enum values from data tables into checked game ids and
 * asset paths. isLegal tests an id against a fixed exclusive upper bound and rejects 0. intParse
 * reads a number and keeps it only when isLegal passes. enumParse matches by member name and falls
 * back to the given default on empty input or any parse exception. For characters, enumParse and
 * getAssetBundleName rewrite the fifth character between '2' and '0' in opposite directions, and
 * hasFlag and ConvElementFlag build and test element bit masks.
 */
using UnityEngine;
using System;
using GameEnum;
using Rebirth1.Map;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.GM
{
	public class cGM
	{
		/// <summary>
		/// Static field initializers run once when cGM is first used, so the values copied from
		/// cAssetBundler and cDuelResourceModule are the ones current at that moment.
		/// </summary>
		static string DuelAssetBundlePrefix = cAssetBundler.DuelAssetBundlePrefix;
		static string ChaseAssetBundlePrefix = "Chase_";
		static string ModelPrefabPath = cDuelResourceModule.ModelPrefabPath;

		/// <summary> 有効値かを調べる </summary>
		public static bool isLegal( eDuelBoss id )
		{
			// The valid range is 1 to 92: 0 and negatives fail, and the upper bound is exclusive,
			// so 92 passes and 93 fails. Every overload below follows this pattern with its own
			// bound, and intParse relies on it.
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 93 ) return false;

			return true;
		}

		public static bool isLegal( eChaseEnemy id )
		{
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 92 ) return false;

			return true;
		}

		public static bool isLegal( eBike id )
		{
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 256 ) return false;

			return true;
		}

		public static bool isLegal( eWeapon id )
		{
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 256 ) return false;

			return true;
		}

		public static bool isLegal( eMateria id )
		{
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 125 ) return false;

			return true;
		}

		public static bool isLegal( eIngredient id )
		{
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 256 ) return false;

			return true;
		}

		public static bool isLegal( eCharaId id)
		{
			int i = (int)id;
			if ( i <= 0 ) return false;
			if ( i >= 7) return false;

			return true;
		}

		public static bool isLegal( eSupportSkill id )
		{
			int i = (int)id;
			if ( i <= 0 )  return false;
			if ( i >= 11 ) return false;

			return true;
		}

		public static bool isLegal( eMap id )
		{
			int i = (int)id;
			if ( i <= 0 )  return false;
			if ( i >= 25 ) return false;

			return true;
		}

		public static bool isLegal( eBgmId id )
		{
			int i = (int)id;
			if ( i <= 0 )  return false;
			if ( i >= 29 ) return false;

			return true;
		}

		public static bool isLegal( eBikeSkill id )
		{
			int i = (int)id;
			if( i <= 0 ) return false;
			if( i >= 6 ) return false;

			return true;
		}

		public static bool isLegal( eWeaponSkill id )
		{
			int i = (int)id;
			if( i <= 0 ) return false;
			if( i >= 22 ) return false;

			return	true;
		}

		public static bool isLegal( eSupporter id )
		{
			int i = (int)id;
			if( i <= 0 ) return false;
			if( i >= 7 ) return false;

			return	true;
		}

		public static bool isLegal( Element element )
		{
			// The bound is the count of declared names, read by reflection on each call. Unlike
			// the other overloads, 0 passes, and any value at or above that count fails.
			var length = Enum.GetNames( typeof( Element ) ).Length;

			int idx = (int)element;
			if( idx < 0 ) return false;
			if( idx >= length ) return false;

			return true;
		}

		public static eDuelBoss	enumParse( string str, eDuelBoss def )
		{
			// Enum.Parse is case-sensitive here and also accepts a numeric string such as "500"
			// without checking that the value is defined, so this path does no range check, unlike
			// intParse. Any exception, including a name that does not match, falls through to
			// return def.
			if( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return	(eDuelBoss)Enum.Parse( typeof(eDuelBoss), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eChaseEnemy	enumParse( string str, eChaseEnemy def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return	(eChaseEnemy)Enum.Parse( typeof(eChaseEnemy), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eBike	enumParse( string str, eBike def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return	(eBike)Enum.Parse( typeof(eBike), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eWeapon	enumParse( string str, eWeapon def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return	(eWeapon)Enum.Parse( typeof(eWeapon), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eMateria	enumParse( string str, eMateria def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return	(eMateria)Enum.Parse( typeof(eMateria), str);
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eIngredient	enumParse( string str, eIngredient def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return	(eIngredient)Enum.Parse( typeof(eIngredient), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eCharaId	enumParse( string str, eCharaId def)
		{
			if ( string.IsNullOrEmpty( str ) ) return def;

			// fenri is already on Duel, so Duel should use eCharaId.fenri0
			if ( str.Length > 4 && str[4] == '2' )
			{
				// Runs only when the string has a fifth character and that character is '2'; for
				// example, "abcd2x" is parsed as "abcd0x". getAssetBundleName applies the opposite
				// change.
				char[] strArray = str.ToCharArray();
				strArray[4] = '0';
				str = new string(strArray);
			}

			try
			{
				return (eCharaId)Enum.Parse( typeof(eCharaId), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eSupportSkill	enumParse( string str, eSupportSkill def )
		{
			if ( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return (eSupportSkill)Enum.Parse( typeof(eSupportSkill), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eMap	enumParse( string str, eMap def )
		{
			if ( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return (eMap)Enum.Parse( typeof(eMap), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		public static eBgmId enumParse( string str, eBgmId def )
		{
			if ( string.IsNullOrEmpty( str ) ) return def;

			try
			{
				return (eBgmId)Enum.Parse( typeof(eBgmId), str );
			}
			catch( System.Exception e )
			{
				e.StackTrace.GetType();
			}

			return def;

		}

		public static cChaseStageParam.eStageParamKind enumParse( string str, cChaseStageParam.eStageParamKind def )
		{
			if ( string.IsNullOrEmpty(str) ) return def;

			try
			{
				return (cChaseStageParam.eStageParamKind)Enum.Parse( typeof(cChaseStageParam.eStageParamKind), str);
			}
			catch( System.Exception e)
			{
				e.StackTrace.GetType();
			}

			return def;
		}

		/// <summary> 文字列をパースして、有効値かを調べ、有効なら返す </summary>
		public static eDuelBoss intParse( string str, eDuelBoss def )
		{
			// The 0 passed to cMisc.intParse as its default is itself rejected by isLegal, so that
			// fallback ends as def. For example, "5" returns 5, while "93" or "0" returns def.
			if( string.IsNullOrEmpty( str ) ) return def;

			eDuelBoss m = (eDuelBoss)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eChaseEnemy intParse( string str, eChaseEnemy def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eChaseEnemy m = (eChaseEnemy)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eBike intParse( string str, eBike def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eBike m = (eBike)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eWeapon intParse( string str, eWeapon def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eWeapon m = (eWeapon)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eMateria intParse( string str, eMateria def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eMateria m = (eMateria)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eIngredient intParse( string str, eIngredient def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eIngredient m = (eIngredient)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eCharaId intParse( string str, eCharaId def)
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			// No fifth-character rewrite is done here, unlike enumParse; only the numbers 1 to 6
			// pass.
			eCharaId m = (eCharaId)cMisc.intParse( str, 0 );

			if ( isLegal(m) ) return m;

			return def;
		}

		public static eSupportSkill intParse( string str, eSupportSkill def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eSupportSkill m = (eSupportSkill)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eMap intParse( string str, eMap def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eMap m = (eMap)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eBgmId intParse( string str, eBgmId def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eBgmId m = (eBgmId)cMisc.intParse( str, 0 );

			if( isLegal( m ) ) return m;

			return def;
		}

		public static eBikeSkill intParse( string str, eBikeSkill def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eBikeSkill skill = (eBikeSkill)cMisc.intParse( str, 0 );

			if( isLegal( skill ) ) return skill;

			return def;
		}

		public static eWeaponSkill intParse( string str, eWeaponSkill def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eWeaponSkill skill = (eWeaponSkill)cMisc.intParse( str, 0 );

			if( isLegal( skill ) ) return skill;

			return def;
		}

		public static eSupporter intParse( string str, eSupporter def )
		{
			if( string.IsNullOrEmpty( str ) ) return def;

			eSupporter skill = (eSupporter)cMisc.intParse( str, 0 );

			if( isLegal( skill ) ) return skill;

			return def;
		}

		public static string getAssetBundleName( eCharaId id, bool isFenrirType = false )
		{
			// The '0' to '2' swap happens only when isFenrirType is true, because &&
			// short-circuits; in that case the enum name needs at least five characters, or str[4]
			// throws.
			string str = id.ToString();

			//フェンリルの時だけ今の仕様が変なのでいじります
			if ( isFenrirType && str[4] == '0' )
			{
				char[] strArray = str.ToCharArray();
				strArray[4] = '2';
				str = new string(strArray);
			}

			return	ChaseAssetBundlePrefix + str;
		}

		public static string getAssetBundleName( eWeapon id )
		{
			// Weapons and bikes use the duel prefix, while characters above use the chase prefix.
			return	DuelAssetBundlePrefix + id.ToString();
		}

		public static string getAssetBundleName( eBike id )
		{
			return	DuelAssetBundlePrefix + id.ToString();
		}

		public static string getModelPrefabPath( eCharaId id )
		{
			// The parts are joined as they are, so any path separator has to be part of
			// ModelPrefabPath.
			return ModelPrefabPath + id.ToString() + ".prefab";
		}

		public static string getModelPrefabPath( eWeapon id )
		{
			return ModelPrefabPath + id.ToString() + ".prefab";
		}

		public static string getModelPrefabPath( eBike id )
		{
			return ModelPrefabPath + id.ToString() + ".prefab";
		}

		/** flags が f を含んでいるかを確認 */
		public	static	bool	hasFlag( eBikeSkillFlag flags, eBikeSkillFlag f )
		{
			// True only when every bit of f is set in flags; an f of 0 is true for any flags. For
			// example, flags 0b0110 with f 0b0010 gives true, and with f 0b0011 gives false.
			return	(flags & f) == f ;
		}

		public	static	bool	hasFlag( GameEnum.ElementFlag flags, GameEnum.ElementFlag f )
		{
			return (flags & f) == f;
		}

		public	static	bool	hasFlag( eMissionDemoFlag flags, eMissionDemoFlag f )
		{
			return (flags & f) == f;
		}

		/** 属性配列をflagにする */
		public	static	ElementFlag	ConvElementFlag( Element[] elements )
		{
			int		flag	= 0;
			foreach( Element e in elements )
			{
				//Noneは無いのと同じとする
				if( e == Element.None ) continue;

				// Each non-None element sets the bit at its own value, and repeated elements
				// collapse into one bit. For example, values 1 and 3 give 0b1010, which is 10. The
				// array must not be null, or the foreach throws.
				flag	|= 1 << ( (int)e & 31 );
			}

			return	(ElementFlag)flag;
		}

		/** 特殊な　eSkill.cs(eSkillの中のeSkillと同じ方法で作る)のElementAttributeを配列からExpEffectBitの様なフラグにする */
		public	static	ElementFlag	ConvElementFlag( ElementAttribute[] elements , ElementAttribute attribute)
		{
			int flag = 0;
			for( int i = 0; i < elements.Length; i++ )
			{
				if( elements[i] == attribute )
				{
					// The bit is chosen by array position, not by value. For example, [a,
					// attribute, b, attribute] sets bits 1 and 3, giving 10. Position 33 would
					// wrap onto bit 1 because of &31.
					flag |= 1 << (i&31);
				}
			}

			return (ElementFlag)flag;
		}
	}
}
