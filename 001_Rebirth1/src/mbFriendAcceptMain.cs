/*
 * Runs the friend-accept screen. Start sets the caption and message, opens the common screen
 * without the character model and the common menu, opens the common back control for FriendTop,
 * fades in, then calls setup. Update and OnGUI do nothing until the fade has ended and the common
 * screen is ready. onTap maps list indexes to friend scenes, and index 4 does nothing.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



public class mbFriendAcceptMain : MonoBehaviour
{
  //---------------------------------------------------//
  void Start()
  {
    cCommonScreen.caption = eCaption.FRIEND;
    cCommonScreen.message = "フレンド承認";

    // Activity: 無し
    var flag = eCommonScreenFlag.NO_CHARA_MODEL | eCommonScreenFlag.NO_COMMON_MENU;
    // The flags are OR-ed together, so both the model and the menu are left out of this screen.
    cCommonScreen.Open( flag );
    cCommonBack.Open( "FriendTop", true );

    cScreen.FadeIn();

    setup();
  }
  //---------------------------------------------------//
  void Update()
  {
    if (cScreen.IsFade()) return;
    if ( !cCommonScreen.IsReady() ) return;
  }
  //---------------------------------------------------//
  private void setup()
  {
  }
  //---------------------------------------------------//
  private void onTap(int idx)
  {
    switch( idx )
    {
     // フレンドリスト
    case 0:
      cSceneManager.ChangeScene( "FriendList", true, false );
      break;
      // フレンド検索
    case 1:
      cSceneManager.ChangeScene( "FriendSearch", true, false );
      break;
      // フレンド承認
    case 2:
      cSceneManager.ChangeScene( "FriendAccept", true, false );
      break;
      // フレンド申請中リスト
    case 3:
      cSceneManager.ChangeScene( "FriendRequest", true, false );
      break;
      // 掲示板
    case 4:
      break;
      // 招待・特典コード入力
    case 5:
      cSceneManager.ChangeScene( "FriendInvite", true, false );
      break;
    }
  }
  //---------------------------------------------------//
  private void OnGUI()
  {
    if (cScreen.IsFade()) return;
    if ( !cCommonScreen.IsReady() ) return;
  }
}
