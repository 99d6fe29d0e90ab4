/*
 * Loads the shared resident asset bundle whenever either asset source is set to something other
 * than inclusion. On load it registers the bundle with cResources and warms up shaders. IsDone
 * reports completion, and is true at once when nothing has to be loaded.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.Custom;

namespace Rebirth1.Sys {
public class cResident {
	public const string RESIDENT = "Resident";

	static AssetBundle s_resident = null;
	public static void Setup()
	{
		// Unloads any bundle from an earlier call first, so Setup can be called again.
		Remove();
		if (Rebirth1_Debug.cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION ||
			Rebirth1_Debug.cDebugSetting.iconFrom       != Rebirth1_Debug.eAssetBundleFrom.INCLUSION) {
			cWWW www = new cWWW( RESIDENT, true );
			www.onSuccess = onSuccess;
			s_isDone      = false;
		} else {
			s_isDone      = true;
		}
	}

	public static void Remove()
	{
		if (s_resident != null) {
			cResources.RemoveAssetBundle( RESIDENT );
			s_resident.Unload(true);
			s_resident = null;
		}
	}

	static bool s_isDone = false;
	public static bool IsDone() { return s_isDone; }

	static void onSuccess( cWWW www )
	{// アセットの読み込み完了イベント
		s_resident = www.assetBundle;
		cResources.RegistAssetBundle( s_resident,RESIDENT );
		Shader.WarmupAllShaders();
		s_isDone = true;

		www.Dispose();
	}

}

}
