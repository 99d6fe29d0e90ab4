/*
 * Orders and flags unlock-weapon rows in a GridBase list. The Transform overloads get each row's
 * UnlockWeapon through its IUnlockWeapon component and pass it to the model-level overloads, which
 * read WeaponFilter and SortInfoData inherited from GridBase. Under the EnableStrengthen filter,
 * created weapons sort ahead of uncreated ones. Otherwise rows are ordered by the two configured
 * sort keys. customFilter returns false for every row; its effect is the enableFilter call that
 * setEnableFilter makes on the row's ListItemBase.
 */
using System;

using UnityEngine;
using GameEnum;

/// <summary>
///   <para> カスタムグリッド　アンロック武器用</para>
/// </summary>
public class UnlockWeaponGrid : GridBase
{
  /// <summary>
  /// Row components implement this so the grid can reach the model behind each Transform.
  /// </summary>
  public interface IUnlockWeapon
  {
    Rebirth1.Model.UnlockWeapon UnlockWeaponData { get; }
  }

  /// <summary>
  /// 並び順カスタム処理を行うメソッド
  /// </summary>
  protected override int customSort( Transform lhs, Transform rhs )
  {
    Logger.info( "+++++++++++customSort++++++++++" );
    // Both rows must carry a component implementing IUnlockWeapon; without one the cast gives null
    // and reading UnlockWeaponData throws.
    IUnlockWeapon wepon_l = lhs.GetComponent( typeof( IUnlockWeapon ) ) as IUnlockWeapon;
    IUnlockWeapon wepon_r = rhs.GetComponent( typeof( IUnlockWeapon ) ) as IUnlockWeapon;

    return customSort( wepon_l.UnlockWeaponData, wepon_r.UnlockWeaponData );
  }


  /// <summary>
  /// ソートの比較を行うメソッド
  /// </summary>
  public int customSort( Rebirth1.Model.UnlockWeapon lhs, Rebirth1.Model.UnlockWeapon rhs )
  {
    // Under the EnableStrengthen filter, weapons with IsCreate true come before those with
    // IsCreate false, whatever SortInfoData says; equal IsCreate values fall through to the normal
    // keys.
    if ( WeaponFilter == WeaponFilterType.EnableStrengthen)
    {
      if (lhs.IsCreate != rhs.IsCreate)
      {
        if ( lhs.IsCreate)
        {
          return -1;
        }
        else
        {
          return 1;
        }
      }
    }

    int result = 0;
    // Two-level ordering in which Type2 is consulted only when Type1 compares equal. Example:
    // Type1 Rarity descending and Type2 Level ascending; rarities 5 and 5 give 0, then levels 10
    // and 30 give 10 - 30 = -20, so the level-10 weapon comes first.
    result = compare( SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1 );
    if ( result == 0 )
    {
      result = compare( SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2 );
    }
    return result;
  }

  /// <summary>
  /// Returns a signed difference or a String.Compare result, where negative means l sorts first;
  /// Descending swaps the operands rather than negating the result.
  /// </summary>
  private int compare( GridBase.SortType type, Rebirth1.Model.UnlockWeapon l, Rebirth1.Model.UnlockWeapon r, GridBase.OrderType order )
  {
    switch ( type )
    {
      // Sort strings go through String.Compare, which is culture-sensitive and orders null before
      // any string.
      case SortType.Sort:
        if ( order == GridBase.OrderType.Ascending )
          return String.Compare( l.Sort, r.Sort );
        else
          return String.Compare( r.Sort, l.Sort );

      case SortType.Rarity:
        if ( order == GridBase.OrderType.Ascending )
          return l.Rarity - r.Rarity;
        else
          return r.Rarity - l.Rarity;

      case SortType.Level:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.Level - r.Level );
        else
          return ( int )( r.Level - l.Level );

      // MaxLevel sorts on the model's LimitLevel.
      case SortType.MaxLevel:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.LimitLevel - r.LimitLevel );
        else
          return ( int )( r.LimitLevel - l.LimitLevel );

      case SortType.Name:
        if ( order == GridBase.OrderType.Ascending )
          return String.Compare( l.Name, r.Name );
        else
          return String.Compare( r.Name, l.Name );

      case SortType.AttackPower:
      // The physical element key uses AttackPower, not an AttackElement entry.
      case SortType.AttackElementPhysical:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackPower - r.AttackPower );
        else
          return ( int )( r.AttackPower - l.AttackPower );

      case SortType.AttackingSpeed:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackingSpeed - r.AttackingSpeed );
        else
          return ( int )( r.AttackingSpeed - l.AttackingSpeed );

      case SortType.NowMateriaSlot:
        if ( order == GridBase.OrderType.Ascending )
          return l.getNowMateriaSlot() - r.getNowMateriaSlot();
        else
          return r.getNowMateriaSlot() - l.getNowMateriaSlot();

      case SortType.MaxMateriaSlot:
        if ( order == GridBase.OrderType.Ascending )
          return l.getMaxMateriaSlot() - r.getMaxMateriaSlot();
        else
          return r.getMaxMateriaSlot() - l.getMaxMateriaSlot();

      case SortType.AttackingCount:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackingCount - r.AttackingCount );
        else
          return ( int )( r.AttackingCount - l.AttackingCount );

      case SortType.TotalAttackPower:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.getTotalAttackPower() - r.getTotalAttackPower() );
        else
          return ( int )( r.getTotalAttackPower() - l.getTotalAttackPower() );

      // Element keys index AttackElement by the Element enum's integer value, so the array needs
      // an entry for every Element compared here.
      case SortType.AttackElementFire:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Fire ] - r.AttackElement[ ( int )Element.Fire ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Fire ] - l.AttackElement[ ( int )Element.Fire ] );

      case SortType.AttackElementThunder:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Thunder ] - r.AttackElement[ ( int )Element.Thunder ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Thunder ] - l.AttackElement[ ( int )Element.Thunder ] );

      case SortType.AttackElementFreeze:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Freeze ] - r.AttackElement[ ( int )Element.Freeze ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Freeze ] - l.AttackElement[ ( int )Element.Freeze ] );

      case SortType.AttackElementWater:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Water ] - r.AttackElement[ ( int )Element.Water ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Water ] - l.AttackElement[ ( int )Element.Water ] );

      case SortType.AttackElementAir:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Air ] - r.AttackElement[ ( int )Element.Air ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Air ] - l.AttackElement[ ( int )Element.Air ] );

      case SortType.AttackElementEarth:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Earth ] - r.AttackElement[ ( int )Element.Earth ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Earth ] - l.AttackElement[ ( int )Element.Earth ] );

      case SortType.AttackElementGravity:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Gravity ] - r.AttackElement[ ( int )Element.Gravity ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Gravity ] - l.AttackElement[ ( int )Element.Gravity ] );

      case SortType.AttackElementPoison:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Poison ] - r.AttackElement[ ( int )Element.Poison ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Poison ] - l.AttackElement[ ( int )Element.Poison ] );

      case SortType.AttackElementHoly:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.Holy ] - r.AttackElement[ ( int )Element.Holy ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.Holy ] - l.AttackElement[ ( int )Element.Holy ] );

      case SortType.AttackElementNone:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.AttackElement[ ( int )Element.None ] - r.AttackElement[ ( int )Element.None ] );
        else
          return ( int )( r.AttackElement[ ( int )Element.None ] - l.AttackElement[ ( int )Element.None ] );

      // Any SortType without its own case, such as Login, falls back to the numeric Id; each Id
      // must parse as a long or long.Parse throws.
      default:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( long.Parse( l.Id ) - long.Parse( r.Id ) );
        else
          return ( int )( long.Parse( r.Id ) - long.Parse( l.Id ) );
    }
  }

  /// <summary>
  /// グリッドに表示するアイテムのフィルターを行う
  /// </summary>
  protected override bool customFilter( Transform obj )
  {
    // Runs once per row; the row's ListItemBase, if it has one, receives the flag that
    // setEnableFilter computes.
    IUnlockWeapon wepon = obj.GetComponent( typeof( IUnlockWeapon ) ) as IUnlockWeapon;
    ListItemBase listitem = obj.GetComponent<ListItemBase>();
    setEnableFilter( wepon.UnlockWeaponData, listitem );
    return false;
  }

  public void setEnableFilter( Rebirth1.Model.UnlockWeapon data, ListItemBase listItem )
  {
    // The flag is true only when the EnableStrengthen filter is active and the weapon has IsCreate
    // false; in every other case enableFilter receives false.
    bool enable = false;

    if ( WeaponFilter == WeaponFilterType.EnableStrengthen )
    {
      
      if (!data.IsCreate)
      {
        enable = true;
      }
      
    }
    // A row without a ListItemBase gets no flag.
    if (listItem != null)
    {
      listItem.enableFilter( enable );
    }
  }
}
