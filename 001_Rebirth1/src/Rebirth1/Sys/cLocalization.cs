/*
 * Loads the localization CSV either directly or from a downloaded asset bundle. IsDone reports
 * false while a download is pending and true once the text has been handed to Localization.
 */
using UnityEngine;
using Rebirth1_Debug;

namespace Rebirth1.Sys {
	public class cLocalization {
		public const string ASSETBUNDLE_NAME = "Localization";
		private const string RES_PATH = "Assets/ABResources/Text/Localization.txt";
		private static bool s_isDone;

		static public void Setup () {
			s_isDone = true;

			// The bundle path is asynchronous: s_isDone becomes true only in onSuccess.
			if (cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION) {
				s_isDone = false;
				cWWW www = new cWWW(ASSETBUNDLE_NAME, true);
				www.onSuccess = onSuccess ;
			}else{
				_setup();
			}
		}
		static public bool IsDone () {
			return s_isDone;
		}
		/// <summary>
		/// The bundle is registered only long enough for _setup to load the text. It is unloaded
		/// with true after LoadCSV has parsed the text.
		/// </summary>
		static void onSuccess(cWWW www){
			AssetBundle ab = www.assetBundle;
			cResources.RegistAssetBundle(ab, ASSETBUNDLE_NAME);
			_setup();
			cResources.RemoveAssetBundle(ASSETBUNDLE_NAME);
			ab.Unload(true);
			s_isDone = true;
		}
		static void _setup () {
			TextAsset txt = cResources.Load (RES_PATH) as TextAsset;
			cDebug.Assert(txt != null,"no TextAsset;" + RES_PATH);
			Localization.LoadCSV(txt);
		}
	}
}
