/*
 * Keeps a version number for each asset bundle, keyed by the encoded file name, so that downloads
 * can use the versioned cache and bundles can be tested for existence. Setup clears both done
 * flags and sends the launch request. onLaunch stores the server's list, sets the launch flag,
 * then loads the version table, either through cWWW or from a bundled TextAsset, and sets s_isDone
 * once the table is parsed. Callers poll IsDoneLaunch and IsDone, and every lookup must encode
 * names the same way loadVersion does.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Rebirth1.Network;
namespace Rebirth1.Sys
{
    public class cVersion : LaunchListener.IEventListener
    {
        public const string VERSION_ASSET_PATH = "Assets/Editor/tmp/version.bytes";
        const string VERSION = "version";
        const int DEFAULT_VERSION = 1;
        static string[]         s_chaseAssetBundle; // リストはマスターの情報を流用する
        static string[]         s_duelAssetBundle; // リストはマスターの情報を流用する
        /// <summary>
        /// Keys are cWWW.Encode of the bundle file name plus ".unity3d", and values are versions.
        /// It stays null until the launch response or the version table fills it.
        /// </summary>
        static Dictionary<string, int>    s_assetBundleList = null;
        static bool s_isDone;
        static bool s_isDoneLaunch; // ランチ処理の完了判定

        /// <summary>
        /// Each request gets a fresh listener instance, and all the state it touches is static.
        /// </summary>
        static void launchRequest()
        {
            cVersion listener = new cVersion();
            RequestHelper.getAssetBundles(listener);
        }

        public void onLaunch(LaunchResponse res)
        {
            Logger.info("=== onLaunch ===");
            // The list is stored before loadVersion runs, so the version download goes through the
            // cache and the table parsed afterwards does not replace this list.
            s_assetBundleList = res.AssetBundleList;
            if (res.AppleJudging)
            {
                Rebirth1_Debug.cDebugSetting.serverIs = Rebirth1_Debug.eServerIs.EXAMIN;
            }
            s_isDoneLaunch = true;
            loadVersion();
        }

        public void onLaunchFailed(int errorCode)
        {
            Logger.info("=== onLaunchFailed === err=" + errorCode);
            // When the common error handling runs this callback, it ignores the error type and
            // sends the launch request again.
            MenuHelper.processCommonError(
                errorCode,
                ((CommonErrorHelper.Type type) =>
            {
                // 通信をリトライする
                cVersion.launchRequest();
            }
            )
            );
        }

        static void loadVersion()
        {
            if (Rebirth1_Debug.cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION)
            {
                // Without a server list, GetVersion would fall back to 1, so the table is then
                // fetched without the cache.
                bool isList = (s_assetBundleList != null);
                cWWW www = new cWWW(VERSION, isList);
                www.onSuccess = onSuccess;
            }
            else
            {
                // The inclusion path is synchronous, so s_isDone is set within this call.
                TextAsset text = cResources.Load(VERSION_ASSET_PATH) as TextAsset;
                loadVersion(text);
                s_isDone = true;
            }
        }

        static void onSuccess(cWWW www)
        {
            TextAsset text = www.assetBundle.mainAsset as TextAsset;
            loadVersion(text);
            // Unload(true) also destroys the TextAsset, which is why the table is parsed first.
            www.assetBundle.Unload(true);
            www.Dispose();
            s_isDone = true;
        }

        static void loadVersion(TextAsset ta)
        {
            Dictionary<string, int> data = cSerializeUtil.Load(ta.bytes, false) as Dictionary<string, int>;
            Dictionary<string, int> resultList = new Dictionary<string, int>();
            List<string> chaseList = new List<string>();
            List<string> duelList = new List<string>();
            foreach (KeyValuePair<string, int> item in data)
            {
                string f = item.Key;

                // IndexOf(...) == 0 is a prefix test: "Chase_01" lands in the chase list, and
                // every entry, prefixed or not, also goes into resultList.
                if (f.IndexOf("Chase_") == 0)
                {
                    chaseList.Add(f);
                }
                else if (f.IndexOf("Duel_") == 0)
                {
                    duelList.Add(f);
                }

                // Android用に事前にキーを作っておく
                f = encode(f + ".unity3d");
                // Dictionary.Add throws if two names encode to the same key.
                resultList.Add(f, item.Value);
            }

            // A list from the launch response takes precedence, and the table then only supplies
            // the chase and duel lists.
            if (s_assetBundleList == null)
            {
                s_assetBundleList = resultList;
            }

            s_chaseAssetBundle = chaseList.ToArray();
            s_duelAssetBundle = duelList.ToArray();
        }

        public static void Setup()
        {
            s_isDone = false;
            s_isDoneLaunch = false;
            launchRequest();
        }

        public static bool IsDone()
        {
            return s_isDone;
        }

        public static bool IsDoneLaunch()
        {
            return s_isDoneLaunch;
        }

        /// <summary>
        /// Example: "Chase_01.prefab" becomes "Chase_01.unity3d", is encoded and looked up. A
        /// missing entry or a missing list logs a warning and returns 1.
        /// </summary>
        public static int GetVersion(string abName)
        {
            if (s_assetBundleList != null)
            {
                abName = Path.ChangeExtension(abName, ".unity3d");
                string f = encode(abName);
                int version;
                if (s_assetBundleList.TryGetValue(f, out version))
                {
                    return version;
                }
            }

            Logger.warning("GetVersion(" + abName + ") missing");
            return DEFAULT_VERSION;
        }

        static string encode(string filename)
        {
            return cWWW.Encode(filename);
        }

        public static Dictionary<string, int> assetBundleList
        {
            get { return s_assetBundleList; }
        }

        /// <summary>
        /// Unlike GetVersion, the name is taken without an extension, and ".unity3d" is appended
        /// rather than substituted.
        /// </summary>
        public static bool isExistAssetBundle(string name)
        {
            if (s_assetBundleList == null)
            {
                return false;
            }

            string filename = encode(name + ".unity3d");
            return s_assetBundleList.ContainsKey(filename);
        }

        public static string[] GetChaseUnloadList(string[] loadList)
        {
            return GetUnloadList(s_chaseAssetBundle, loadList);
        }

        public static string[] GetDuelUnloadList(string[] loadList)
        {
            return GetUnloadList(s_duelAssetBundle, loadList);
        }

        /// <summary>
        /// Returns the names in allList that loadList lacks: all {Chase_A, Chase_B} with load
        /// {Chase_B} gives {Chase_A}.
        /// </summary>
        static string[] GetUnloadList(string[] allList, string[] loadList)
        {
            List<string> list = new List<string>();
            foreach (string f in allList)
            {
                if (System.Array.IndexOf(loadList, f) < 0)
                {
                    list.Add(f);
                }
            }

            return list.ToArray();
        }
    }
}
