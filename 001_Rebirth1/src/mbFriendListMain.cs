/*
 * Runs the friend list screen. Start fills in the caption and message, opens the common screen
 * without the character model or the common menu, opens the common back control for FriendTop and
 * starts the fade-in. Update and OnGUI return early until the fade ends and the common screen is
 * ready.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



public class mbFriendListMain : MonoBehaviour
{
  //---------------------------------------------------//
  private void Start()
  {
    cCommonScreen.caption = eCaption.FRIEND;
    cCommonScreen.message = "フレンド一覧";

    // Activity: 無し
    var flag = eCommonScreenFlag.NO_CHARA_MODEL | eCommonScreenFlag.NO_COMMON_MENU;
    cCommonScreen.Open( flag );
    cCommonBack.Open( "FriendTop", true );

    cScreen.FadeIn();

    setup();
  }
  //---------------------------------------------------//
  private void Update()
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
