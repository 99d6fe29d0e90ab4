/*
 * Opens native Android alert dialogs through a Java plugin object, which is obtained once from the
 * plugin class's static instance method and cached in s_plugin. Both Open overloads pass
 * showAlertWithCB a title, a message, two button titles, and a GameObject name and method name for
 * the button callback. The single-button form sends an empty string as the second title.
 */
using UnityEngine;

/// <summary>
/// cAlertView
/// </summary>
public class cAlertView{
	//-----------------------------------------------------------------------	
	/// <summary>
	/// 内　容：　インスタンス取得
	/// パラメタ：　なし
	/// リターン：　なし
	/// </summary>
	//-----------------------------------------------------------------------	
	private static AndroidJavaObject s_plugin;
	private static AndroidJavaObject plugin{
		get{
			// The object is looked up only on first use, and every later dialog reuses the same
			// Java object.
			if(s_plugin == null){
				AndroidJavaClass ajc = new AndroidJavaClass("com.obnetra.AndroidDialog");
				s_plugin = ajc.CallStatic<AndroidJavaObject>("instance");
			}
			return s_plugin;
		}
	}

	//-----------------------------------------------------------------------
	/// <summary>
	/// 内　容：　アラートビューオープン
	/// パラメタ：　タイトル、メッセージ、ボタン名、コールバック先
	/// リターン：　なし
	/// </summary>
	//-----------------------------------------------------------------------
	public static void Open(string title,string message,string buttonTitle,
                            string objectForButtonCB,string methodForButtonCB){
        plugin.Call("showAlertWithCB", title , message , buttonTitle , string.Empty , objectForButtonCB , methodForButtonCB);
    }
	public static void Open(string title,string message,string button0Title,
                         string button1Title,			                        
                         string objectForButtonCB,string methodForButtonCB){
        plugin.Call("showAlertWithCB", title , message , button0Title , button1Title , objectForButtonCB , methodForButtonCB);
		
    }
}
