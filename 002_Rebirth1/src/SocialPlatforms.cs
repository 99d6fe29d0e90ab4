  /*
   * Forwards achievement and sign-in calls to a Java plugin instance held in a static field shared
   * by all instances. initialize obtains that instance from the plugin class's static getInstance,
   * then calls setup and isSignedIn; the forwarding methods use the field, so none may be called
   * before initialize has run.
   */
  using UnityEngine;
  using UnityLibs;
  using Rebirth1.Network;
  using Rebirth1.Model;

  public class SocialPlatforms : UniqueComponent<SocialPlatforms>
  {
      /// AndroidのJavaプラグインの参照
      private static AndroidJavaObject plugin;         // プラグインのインスタンス

      protected override void initialize()
      {
          using (AndroidJavaClass jni = new AndroidJavaClass("com.velranex.gpgs.GpgsPlugin"))
          {
              plugin = jni.CallStatic<AndroidJavaObject>("getInstance");
          }

          Logger.info("======plugin========" + plugin);

          setup();

          // The bool result is discarded.
          isSignedIn();
      }

      private static void processAuthentication(bool isSuccess)
      {
      }

      /// 実績の解除（通知）
      public void unlockAchievement(string achievementId)
      {
          // Passes the achievement id string unchanged to the plugin's unlockAchievement.
          plugin.Call("unlockAchievement", achievementId);
      }

      public void showLockAchievement(string achievementId)
      {
      }

      /// 一時停止時の処理
      void OnApplicationPause(bool pauseStatus)
      {
      }

      /// 実績一覧を表示
      public void showAchievement()
      {
          plugin.Call("showAchievement");
      }

      public void setup()
      {
          plugin.Call("setup");
      }

      public void onStart()
      {
          Logger.info("======onStart========");
          plugin.Call("onStart");
      }

      public void onStop()
      {
          Logger.info("======onStop========");
          plugin.Call("onStop");
      }

      public bool isSignedIn()
      {
          Logger.info("======isSignedIn========");
          // Call<bool> returns the Java method's boolean result directly.
          return plugin.Call<bool>("isSignedIn");
      }

      public bool isError()
      {
          Logger.info("======isError========");
          return plugin.Call<bool>("isError");
      }

      public void clearError()
      {
          Logger.info("======clearError========");
          plugin.Call("clearError");
      }

      public bool isGooglePlayServicesAvailable()
      {
          Logger.info("======isGooglePlayServicesAvailable========");
          return plugin.Call<bool>("isGooglePlayServicesAvailable");
      }

      public void signin()
      {
          Logger.info("======signin========");
          // Maps to the plugin method startGpgsActivity, not to a method named signin, so a rename
          // on either side must be matched on the other.
          plugin.Call("startGpgsActivity");
      }

      public void signout()
      {
          Logger.info("======signout========");
          plugin.Call("signout");
      }
  }
