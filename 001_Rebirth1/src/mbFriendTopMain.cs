/*
 * Runs the friend menu screen. Start opens the common screen with its default flags and fades in,
 * and setup then builds a right-aligned scroll list of six labels whose taps reach onTap as
 * indexes. Update drives the list only after the fade has ended and the common screen is ready.
 * The order of the labels must match the cases in onTap, or a tap opens the wrong scene.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



public class mbFriendTopMain : MonoBehaviour
{
  private cScrollSelect m_select;

  //---------------------------------------------------//
  private void Start()
  {
    cCommonScreen.caption = eCaption.FRIEND;
    cCommonScreen.message = "フレンドメニュー";

    cCommonScreen.Open();

    cScreen.FadeIn();

    setup();
  }
  //---------------------------------------------------//
  private void Update()
  {
    if (cScreen.IsFade()) return;
    if ( !cCommonScreen.IsReady() ) return;

    // タッチ・リリース等
    if (m_select != null)
    {
      m_select.update();
    }
  }
  //---------------------------------------------------//
  private void setup()
  {
    // フレンド項目一覧
    string[] labels = 
    {
      "フレンドリスト",           // フレンドリスト
      "フレンド検索",             // フレンド検索
      "フレント承認待ち",         // フレンド承認
      "フレンド申請中",           // フレンド申請中リスト
      "掲示板",                   // 掲示板
      "招待・特典コード入力",     // 招待・特典コード入力
    };

    // メニュー選択
    var menuArea = new Rect( 400, 130, 400, 380 );
    // The list area is 400 by 380, starting at (400, 130), and a tap on the third label calls
    // onTap(2), which opens FriendAccept.
    m_select = new cScrollSelect( labels, onTap, eLayout.RIGHT, menuArea );
    m_select.createView();

    // アクティベイション 
    m_select.Activation = true;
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
        {
          var url = "http://board.example/communities/view/4864";
          // Index 4 opens an external page through the platform's URL handler instead of changing
          // scene.
          Application.OpenURL( url );
        }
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
