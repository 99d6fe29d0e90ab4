/*
 * Loads parameter data: Setup either requests the "Param" asset bundle through cWWW and finishes
 * in onSuccess, or runs _setup at once when bundles are included, and callers poll IsDone. _setup
 * needs the bundle registered, so onSuccess removes and unloads it only afterwards.
 */
using UnityEngine;
using Rebirth1_Debug;

namespace Rebirth1.Sys
{
  /**
   * パラメータファイルの管理
   */
  public class cParam
  {
    public const string PARAM    = "Param";
    private static bool s_isDone = false;
    public static void Setup()
    {
      if( cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION ) {
        s_isDone = false;
        cWWW www = new cWWW( PARAM, true );
        www.onSuccess = onSuccess;
      } else {
        _setup();
        s_isDone = true;
      }
    }

    public static bool IsDone() { return s_isDone; }

    private static void onSuccess( cWWW www )
    {
      AssetBundle assetBundle = www.assetBundle;
      cResources.RegistAssetBundle( assetBundle, PARAM );
      _setup();
      cResources.RemoveAssetBundle( PARAM );
      assetBundle.Unload( true );
      s_isDone = true;
    }

    private static void _setup()
    {
      cAssetBundleAccessTable.Setup();
      
      cSysInfo.checkFastBloom();
      cSysInfo.checkHalfResolution();
    }
  }
}
