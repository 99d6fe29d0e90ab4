/*
 * Asks the Android package manager, through Unity's JNI bridge, whether an app with a given
 * package name is installed. checkInstalled walks the installed-application list and reads each
 * entry's name through getPackageName. Both methods attach the thread and push a JNI local frame,
 * and their finally blocks pop it.
 */
using UnityEngine;

public class CheckPackage
{
    public CheckPackage()
    {
    }

    /// <summary>
    /// Returns false when name is empty or null, when nothing matches, and on any Java or JNI
    /// failure, which is only logged.
    /// </summary>
    public static bool checkInstalled(string name)
    {
        var isInstalled = false;
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);
        try
        {
            using (var jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (var currentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            using (var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
            using (var applicationInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", 0))
            {
                var countOfPackage = applicationInfoList.Call<int>("size");
                // Each entry is read inside getPackageName's own nested local frame, so its
                // references are released before the next index.
                for (int i = 0; i < countOfPackage; i++)
                {
                    string packageName = getPackageName(applicationInfoList, i);
                    // An entry whose name could not be read comes back empty and is skipped.
                    if (!string.IsNullOrEmpty(packageName) && packageName.Equals(name))
                    {
                        isInstalled = true;
                        break;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Logger.info(e.Message);
        }
        finally
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }
        return isInstalled;
    }

    // パッケージ名の取得
    private static string getPackageName(AndroidJavaObject applicationInfoList, int index)
    {
        string name = string.Empty;
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);
        try
        {
            using (var applicationInfo = applicationInfoList.Call<AndroidJavaObject>("get", index))
            {
                name = applicationInfo.Get<string>("packageName");
            }
            return name;
        }
        catch (System.Exception)
        {
            return string.Empty;
        }
        finally
        {
            AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
        }
    }
}
