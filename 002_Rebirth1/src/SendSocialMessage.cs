  /*
   * Shares a text through mail, SMS, LINE or Facebook, and every method ends by calling
   * Partytrack.sendEvent with GameConfig.PartyTrack_Id_Share.
   */
  using UnityEngine;

  public class SendSocialMessage
  {
      public static void sendEMail(string subject, string body)
      {
          // Percent-encoding keeps spaces and '&' in the text from breaking the mailto query:
          // subject "A & B" becomes "A%20%26%20B".
          subject = System.Uri.EscapeDataString(subject);
          body = System.Uri.EscapeDataString(body);
          // No recipient is placed before the '?', so only subject and body are set.
          Application.OpenURL(string.Format("mailto:?subject={0}&body={1}", subject, body));

          Partytrack.sendEvent(GameConfig.PartyTrack_Id_Share);
      }

      public static void sendSms(string body)
      {
          // Gets a Java object from the static "instance" method of an Android plugin class and
          // calls its "sendMessage" with the raw body; the using blocks dispose both Java
          // references.
          using (AndroidJavaObject jniSendSms = new AndroidJavaObject("com.velranex.sendsocialmessage.SendSms"))
          {
              using (AndroidJavaObject androidJavaObject = jniSendSms.CallStatic<AndroidJavaObject>("instance"))
              {
                  androidJavaObject.Call("sendMessage", body);
              }
          }

          Partytrack.sendEvent(GameConfig.PartyTrack_Id_Share);
      }

      public static void sendLine(string body)
      {
          // EscapeDataString percent-encodes reserved characters such as '&' and '#', like the
          // mail path above.
          var message = System.Uri.EscapeDataString(body);
          UnityEngine.Application.OpenURL(string.Format("http://line.me/R/msg/text/?{0}", message));

          Partytrack.sendEvent(GameConfig.PartyTrack_Id_Share);
      }

      /// <summary>
      /// When the Facebook app package is installed, an ACTION_SEND text intent aimed at that
      /// package is started from Unity's current activity; otherwise the app's store page opens.
      /// </summary>
      public static void sendFacebook(string body)
      {
          // Facebookインストールチェック
          if (CheckPackage.checkInstalled("com.facebook.katana"))
          {
              // アクティビティ取得
              using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
              {
                  using (AndroidJavaObject joActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                  {
                      // インテントオブジェクト作成（アクション：SEND）
                      using (AndroidJavaObject joIntent = new AndroidJavaObject("android.content.Intent", "android.intent.action.SEND"))
                      {
                          // パッケージ名指定
                          // Facebook
                          joIntent.Call<AndroidJavaObject>("setPackage", "com.facebook.katana");

                          // タイプ指定
                          joIntent.Call<AndroidJavaObject>("setType", "text/plain");

                          // 本文指定
                          joIntent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", body);

                          // Facebookに投稿
                          joActivity.Call("startActivity", joIntent);

                          joIntent.Dispose();
                      }
                  }
              }
          }
          else
          {
              // Facebookインストール画面へ
              Application.OpenURL("market://details?id=com.facebook.katana");
          }

          // Reached on both branches, so the share event is sent even when only the store page was
          // opened.
          Partytrack.sendEvent(GameConfig.PartyTrack_Id_Share);
      }
  }
