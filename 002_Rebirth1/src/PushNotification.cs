using System.Collections.Generic;
using UnityEngine;

#if UNITY_IOS
#elif UNITY_ANDROID
#endif

public class PushNotification : UniqueComponent<PushNotification>
{
    public PushNotification() { }

    const string CC2Debug_Application_Key = "YOUR_APPLICATION_KEY";
    const string CC2Debug_Client_Key = "YOUR_CLIENT_KEY";
    const string CC2Debug_Sender_ID = "YOUR_SENDER_ID";

    const string CC2Production_Application_Key = "YOUR_APPLICATION_KEY";
    const string CC2Production_Client_Key = "YOUR_CLIENT_KEY";
    const string CC2Production_Sender_ID = "YOUR_SENDER_ID"; 
    
    const string HardyDebug_Application_Key = "YOUR_APPLICATION_KEY";
    const string HardyDebug_Client_Key = "YOUR_CLIENT_KEY";
    const string HardyDebug_Sender_ID = "YOUR_SENDER_ID";
    
    const string HardyProduction_Application_Key = "YOUR_APPLICATION_KEY";
    const string HardyProduction_Client_Key = "YOUR_CLIENT_KEY";
    const string HardyProduction_Sender_ID = "YOUR_SENDER_ID";

    const string CC2Debug_Bundle_ID = "com.pelretec.app0005";
    const string CC2Production_Bundle_ID = "com.pelretec.dev0005";

#if UNITY_IOS
#elif UNITY_ANDROID

    static AndroidJavaObject Plugin; // 利用するAdroidPlugin
    static bool IsSendOnce;

#endif

    protected override void initialize()
    {

#if UNITY_IOS
#elif UNITY_ANDROID

        // AndroidCore取得
        var core = new AndroidJavaObject("com.ccs.mbaas.PushNotification");

        // AndroidCoreのNativeプラグイン初期化
        Plugin = core.CallStatic<AndroidJavaObject>("instance");
        DebugUtils.Assert(Plugin != null);

#endif
    }

    public void setConfig(bool pushEnable, bool pushRescueEnable)
    {
#if UNITY_IOS
#elif UNITY_ANDROID
        Plugin.Call("setConfig", pushEnable, pushRescueEnable);
#endif
    }

    public string getBundleIdentifier()
    {
#if UNITY_IOS
        return "";
#elif UNITY_ANDROID
        return Plugin.Call<string>("getBundleIdentifier");
#else
        return "";
#endif
    }

    public string getObjectId()
    {
#if UNITY_IOS
        return "";
#elif UNITY_ANDROID
        return Plugin.Call<string>("getObjectId");
#else
        return "";
#endif
    }
    
    public void sendMessage(string title, string message, List<string> target)
    {
#if UNITY_IOS
#elif UNITY_ANDROID
        if (target == null || target.Count == 0)
        {
            Plugin.Call("sendMessage", title, message);
        }
        else
        {
            Plugin.Call("sendMessageWithTarget", title, message, target.ToArray(), target.Count);
        }
#endif
    }

}
