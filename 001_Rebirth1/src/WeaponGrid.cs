/*
 * Orders and marks player weapon rows in a GridBase list. Sorting resolves each Transform to its
 * Weapon through IWeapon and then applies up to three tiers. First, protected weapons lead when
 * FavoritePrior is set. Next, under the EnableStrengthen filter, weapons that can be strengthened
 * lead. Last come SortInfoData's two keys. setEnableFilter uses the same first two tiers to flag
 * rows that lose the preference, and customFilter applies it to each row and returns false.
 */
using System;

using UnityEngine;
using GameEnum;

/// <summary>
///   <para> カスタムグリッド 武器用</para>
/// </summary>
public class WeaponGrid : GridBase 
{
  /// <summary>
  /// Row components expose their Weapon through this, so the grid can sort and flag them.
  /// </summary>
  public interface IWeapon
  {
    Rebirth1.Model.Weapon WeaponData { get; }
  }

  /// <summary>
  /// Public Unity field, settable in the inspector or from code; when true, Protected weapons sort
  /// first and setEnableFilter flags unprotected rows.
  /// </summary>
  public bool FavoritePrior = false;

  /// <summary>
  /// 並び順カスタム処理を行うメソッド
  /// </summary>
  protected override int customSort( Transform lhs, Transform rhs )
  {
    // Each row must carry a component implementing IWeapon; otherwise the cast gives null and
    // reading WeaponData throws.
    WeaponGrid.IWeapon wepon_l = lhs.GetComponent( typeof( IWeapon ) ) as IWeapon;
    WeaponGrid.IWeapon wepon_r = rhs.GetComponent( typeof( IWeapon ) ) as IWeapon;

    return customSort( wepon_l.WeaponData, wepon_r.WeaponData );
  }

  /// <summary>
  /// ソートの比較を行うメソッド
  /// </summary>
  public int customSort( Rebirth1.Model.Weapon lhs, Rebirth1.Model.Weapon rhs )
  {
    // Protected weapons come before unprotected ones ahead of every other key, so this tier
    // outranks the EnableStrengthen tier.
    if ( FavoritePrior )
    {
      if (lhs.Protected != rhs.Protected)
      {
        if ( lhs.Protected)
        {
          return -1;
        }
        else
        {
          return 1;
        }
      }
    }
    // Reached only when FavoritePrior is off or both weapons have the same Protected value;
    // weapons that can be strengthened then come first.
    if ( WeaponFilter == WeaponFilterType.EnableStrengthen )
    {
      if (lhs.EnableStrengthen != rhs.EnableStrengthen)
      {
        if ( lhs.EnableStrengthen)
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
    // Type2 only breaks ties left by Type1. Example: Type1 AttackPower descending computes r - l,
    // so powers 120 and 90 give 90 - 120 = -30 and the 120 weapon comes first; equal powers go on
    // to Type2.
    result = compare( SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1 );
    if ( result == 0 )
    {
      result = compare( SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2 );
    }
    return result;
  }

  /// <summary>
  /// Descending swaps the operands instead of negating, returning what ascending would give for (r,
  /// l).
  /// </summary>
  private int compare( GridBase.SortType type, Rebirth1.Model.Weapon l, Rebirth1.Model.Weapon r, GridBase.OrderType order )
  {
    switch ( type )
    {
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

      // MaxLevel uses CurrentLimitLevel.
      case SortType.MaxLevel:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.CurrentLimitLevel - r.CurrentLimitLevel );
        else
          return ( int )( r.CurrentLimitLevel - l.CurrentLimitLevel );

      case SortType.Name:
        if ( order == GridBase.OrderType.Ascending )
          return String.Compare( l.Name, r.Name );
        else
          return String.Compare( r.Name, l.Name );

      case SortType.AttackPower:
      // The physical element key shares the AttackPower comparison instead of reading
      // AttackElement.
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

      // Slot counts come from the model's getNowMateriaSlot and getMaxMateriaSlot methods, which
      // are called on every comparison.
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

      // Total attack power is recomputed by the model for each comparison, not cached by the grid.
      case SortType.TotalAttackPower:
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.getTotalAttackPower() - r.getTotalAttackPower() );
        else
          return ( int )( r.getTotalAttackPower() - l.getTotalAttackPower() );

      // Element keys index AttackElement by the Element enum's integer value, so the array needs
      // an entry for every Element used below.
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

      // Types without their own case fall back to the numeric Id, and each Id must parse as a
      // long.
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
    // Applied to each row; the row's ListItemBase, if present, gets the flag from setEnableFilter.
    WeaponGrid.IWeapon wepon = obj.GetComponent( typeof( IWeapon ) ) as IWeapon;
    ListItemBase listitem = obj.GetComponent<ListItemBase>();
    setEnableFilter( wepon.WeaponData, listitem );
    return false;
  }

  public void setEnableFilter( Rebirth1.Model.Weapon data, ListItemBase listItem )
  {
    // Either active tier can set the flag: with FavoritePrior on and the EnableStrengthen filter
    // active, a protected weapon that cannot be strengthened still gets true.
    bool enable = false;

    if ( FavoritePrior )
    {
      if (!data.Protected)
      {
        enable = true;
      }
    }
    if ( WeaponFilter == WeaponFilterType.EnableStrengthen )
    {
      
      if (!data.EnableStrengthen)
      {
        enable = true;
      }
      
    }
    // Rows without a ListItemBase are skipped.
    if (listItem != null)
    {
      listItem.enableFilter( enable );
    }
  }
}
