/*
 * Runs the pending friend request screen. Start sets the caption and message, opens the common
 * screen without the character model or the common menu, opens the common back control for
 * FriendTop and fades in. Update and OnGUI return early while fading or not ready.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



public class mbFriendRequestMain : MonoBehaviour
{
  //---------------------------------------------------//
  void Start()
  {
    cCommonScreen.caption = eCaption.FRIEND;
    cCommonScreen.message = "フレンド申請中リスト";

    // Activity: 無し
    var flag = eCommonScreenFlag.NO_CHARA_MODEL | eCommonScreenFlag.NO_COMMON_MENU;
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
  private void OnGUI()
  {
    if (cScreen.IsFade()) return;
    if ( !cCommonScreen.IsReady() ) return;
  }
}
