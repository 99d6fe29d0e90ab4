/*
 * Copies a string to the Android clipboard as plain text labelled "simple text". The clip is built
 * and set inside a runnable posted to the activity's UI thread, so setText may return before the
 * clipboard changes.
 */
using UnityEngine;


/// <summary>
/// クリップボードのアクセスクラス
/// </summary>
public class Clipboard {
	/// <summary>
	/// クリップボードに文字列を書き出します
	/// </summary>
	/// <param name="text">書き出す文字列</param>
	public static void setText(string text) {
		AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new AndroidJavaRunnable( () => {
			AndroidJavaObject clipobj = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
			AndroidJavaClass clipClass = new AndroidJavaClass("android.content.ClipData");
			AndroidJavaObject clip = clipClass.CallStatic<AndroidJavaObject>("newPlainText", "simple text", text);
			clipobj.Call("setPrimaryClip", clip);
		}));
	}
}
