/*
 * Keeps the player's ingredients as a list with one entry per unit, and keeps two per-id flag
 * tables: ingredients ever obtained and weapon recipes already created. Counting and removal scan
 * the list and match entries by id. Every add marks the ingredient as obtained, stores it, then
 * re-checks the recipes. If any weapon-create recipe that has not been created can now be paid
 * for, NewSign is raised. Nothing here ever clears NewSign, and the constructor pre-marks one
 * ingredient and one recipe so the starting weapon is available.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Custom;

namespace Rebirth1.GM
{
	/// <summary>
	/// 素材ボックス.
	/// </summary>
	public class cIngredientBox : cSelectionList< cIngredient >
	{
		/// <summary>
		/// Ingredient ids index m_Gottens directly, so every eIngredient value cast to int must be
		/// below 400 or an IndexOutOfRangeException is thrown.
		/// </summary>
		const int INGREDIENT_MAX = 400;
		bool[] m_Gottens = new bool[INGREDIENT_MAX];
		public bool NewSign;
		
		
		public cIngredientBox()
		{
			// チュートリアル終了時点で武器を獲得させるために、初期値を設定しておく.
			m_Gottens[(int)eIngredient.TentacleOfBloodTaste] = true;
			
			// W0001 初期武器を作成済みとする.
			m_WeaponCreateds[(int)eWeaponRecipe.w001001] = true;
			
			// 容量を多めに確保する.
			m_List.Capacity = 1024;
		}
		
		/// <summary>
		/// 素材所持数を取得する.
		/// </summary>
		public int getNumber( eIngredient id )
		{
			// Each list entry is one unit, so the count is the number of entries with this id;
			// null slots are skipped, so three matches plus one null gives 3.
			int	retval = 0;
			foreach( cIngredient ing in m_List ){
				if( ing == null ){
					continue;
				}
				if( ing.getID() == id ){
					retval += 1;
				}
			}
			
			return retval;
		}
		
		/// <summary>
		/// 指定の素材を削除する.
		/// </summary>
		public void remove( eIngredient id, int num )
		{
			// Walks backwards so that removing an entry does not shift the indices still to be
			// visited. With num of zero or less the break is never reached and every matching
			// entry is removed.
			for( int idx = m_List.Count-1; idx >= 0; idx-- ){
				cIngredient ing = m_List[ idx ];
				if( ing == null ){
					continue;
				}
				if( ing.getID() == id ){
					remove( ing );
					num -= 1;
					if( num == 0 ){
						break;
					}
				}
			}
			// Reached when fewer matches existed than requested; the entries already removed stay
			// removed.
			if( num != 0 ){
				Logger.error( "remove error" );
			}
		}
		
		/// <summary>
		/// 素材を登録する.
		/// </summary>
		/// <param name='data'>
		/// 素材
		/// </param>
		public override void add( cIngredient data )
		{
			if( data == null ){
				return;
			}
			
			eIngredient id = data.getID();
			m_Gottens[ (int)id ] = true;	// これは未だ獲得したことがない素材か素材かを判定するためのものなので何回でも応答してok.
	
			base.add( data );
			
			// Runs after every add and can only set NewSign to true.
			thinkNewSign();
		}
		
		/// <summary>
		/// この素材を獲得したことがあるかを調べる.
		/// </summary>
		public bool isGotten( eIngredient id )
		{
			return m_Gottens[ (int)id ];
		}
		
		/// <summary>
		/// Scans recipe indices 0 to 28, skipping those not of WeaponCreate type and those already
		/// created. A recipe passes when all five ingredient slots are covered by getNumber, for
		/// example 2 needed and 2 held. Each slot rescans the whole list. The first recipe that
		/// passes raises NewSign and ends the search.
		/// </summary>
		private void thinkNewSign()
		{
			for( int i = 0; i < WEAPON_CREATED_MAX; i++ ){
				eWeaponRecipe recipe = (eWeaponRecipe)i;
				if( cWeaponRecipeDB.getType( recipe ) != eRecipeType.WeaponCreate ){
					continue;
				}
				if( m_WeaponCreateds[ i ] ){
					continue;
				}
				bool ok = true;
				for( int n = 0; n < 5; n++ ){
					eIngredient id = cWeaponRecipeDB.getIngredient( recipe, n );
					int num = cWeaponRecipeDB.getNumber( recipe, n );
					if( getNumber( id ) < num ){
						ok = false;
					}
				}
				if( ok == true ){
					NewSign = true;
					break;
				}
			}	
		}
		
		/// <summary>
		/// Recipe values index m_WeaponCreateds directly, so they must be below 29.
		/// </summary>
		const int WEAPON_CREATED_MAX = 29;
		bool[] m_WeaponCreateds = new bool[ WEAPON_CREATED_MAX ];
		
		public bool isCreated( eWeaponRecipe recipe )
		{
			return m_WeaponCreateds[ (int)recipe ];
		}
		
		public void notifyCreated( eWeaponRecipe recipe )
		{
			m_WeaponCreateds[ (int)recipe ] = true;
		}
	}
}
