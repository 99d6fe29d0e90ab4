/*
 * Sorts rows of other users in a GridBase list by level or last login, resolving each Transform to
 * an OtherUser through IOtherUser; filtering leaves every row unflagged.
 */
using UnityEngine;
using static gv;
using GameEnum;

/// <summary>
///   <para> カスタムグリッド ユーザーリスト用</para>
/// </summary>
public class gvOtherUserGrid : GridBase 
{
  public interface IOtherUser
  {
    OtherUser OtherUserData { get; }
  }

  /// <summary>
  /// 並び順カスタム処理を行うメソッド
  /// </summary>
  protected override int customSort( Transform lhs, Transform rhs )
  {
    gvOtherUserGrid.IOtherUser other_l = lhs.GetComponent( typeof( IOtherUser ) ) as IOtherUser;
    gvOtherUserGrid.IOtherUser other_r = rhs.GetComponent( typeof( IOtherUser ) ) as IOtherUser;

    return customSort( other_l.OtherUserData, other_r.OtherUserData );
  }

  /// <summary>
  /// グリッドに表示するアイテムのフィルターを行う
  /// </summary>
  protected override bool customFilter( Transform obj )
  {
    // No user row is filtered; the row is returned false without being touched.
    return false;
  }

  public bool FavoritePrior { get; set; }
  /// <summary>
  /// ソートの比較を行う
  /// </summary>
  public int customSort( OtherUser lhs, OtherUser rhs )
  {
    int result = 0;
    result = compare( SortInfoData.Type1, lhs, rhs, SortInfoData.OrderType1 );
    if ( result == 0 )
    {
      result = compare( SortInfoData.Type2, lhs, rhs, SortInfoData.OrderType2 );
    }
    return result;
  }

  /// <summary>
  /// Only Level and Login are handled; every other SortType returns 0, which leaves rows tied on
  /// that key.
  /// </summary>
  private int compare( GridBase.SortType type, OtherUser l, OtherUser r, GridBase.OrderType order )
  {
    switch ( type )
    {

      case SortType.Level:
        if ( order == GridBase.OrderType.Ascending )
          return l.Level - r.Level;
        else
          return r.Level - l.Level;

      case SortType.Login:
        // Last login is compared as a time difference truncated to whole seconds; for example,
        // logins 1.5 s apart give 1, and ascending puts the earlier login first.
        if ( order == GridBase.OrderType.Ascending )
          return ( int )( l.LastLogin - r.LastLogin ).TotalSeconds;
        else
          return ( int )( r.LastLogin - l.LastLogin ).TotalSeconds;

      default:
        return 0;
    }
  }

  /// <summary>
  /// Always passes false to enableFilter when a list item is present.
  /// </summary>
  public void setEnableFilter( gv.OtherUser data, ListItemBase listitem )
  {
    bool enable = false;

    if (listitem != null)
    {
      listitem.enableFilter( enable );
    }
  }
}
