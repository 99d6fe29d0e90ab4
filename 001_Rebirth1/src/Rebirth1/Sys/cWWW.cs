/*
 * Wraps a Unity WWW download, and each constructor builds the request and starts its coroutine on
 * mbGameManager.instance at once. GetUrl turns a name into either a local streaming-assets path or
 * the server base plus the encoded name and a version query. For server URLs, genWWW uses the
 * versioned cache from cVersion. When the download ends, downloadSeq calls onSuccess or onError,
 * or hands the object to mbGameManager's error dialog if no error callback is set; Setup must pick
 * the server before any URL is built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Rebirth1_Debug;

namespace Rebirth1.Sys
{
    public class cWWW
    {
        public delegate void dCallback(cWWW www);

        /// <summary>
        /// Replaced by Setup for the chosen server kind, and DefaultUrl appends the subfolder to
        /// it.
        /// </summary>
        static public string SERVER_URL = "http://stg.static.dev-cdn.example/";

        public static string DefaultUrl { get { return SERVER_URL + SUBDIR; } }
        const string SUBDIR = "Android/";

        static bool              s_isProductServer;    // 本番サーバーか否か

        string              m_name;
        string              m_url;
        bool                m_useCache;
        bool                m_isDone;
        WWW                 m_www;
        dCallback           m_onError;
        dCallback           m_onSuccess;

        static Dictionary<string, int> multiMD5s;

        /// <summary>
        /// Uses the default server path, and useCache chooses between the versioned cache and a
        /// plain download. Callbacks may be assigned right after construction, because downloadSeq
        /// reads them only after yielding on the download.
        /// </summary>
        public cWWW(string name, bool useCache)
        {
            m_onSuccess = null;
            m_onError = null;
            m_name = name;
            m_url = DefaultUrl;
            m_useCache = useCache;
            m_isDone = false;
            m_www = genWWW();
            mbGameManager.instance.StartCoroutine(downloadSeq());
        }

        /// <summary>
        /// The name is corrected before the URL is built, and server URLs always go through the
        /// cache.
        /// </summary>
        public cWWW(string url, string name, dCallback onSuccess, dCallback onError)
        {
            CorrectIcon(ref name);
            m_onSuccess = onSuccess;
            m_onError = onError;
            m_name = name;
            m_url = url;
            m_useCache = true;
            m_isDone = false;
            m_www = genWWW();
            mbGameManager.instance.StartCoroutine(downloadSeq());
        }

        public static void Init()
        {
        }

        public void retry()
        {
            // Disposes the old request first, then a new WWW and coroutine replace it.
            Dispose();
            m_www = genWWW();
            mbGameManager.instance.StartCoroutine(downloadSeq());
        }

        WWW genWWW()
        {
            int version = -1;
            WWW www;
            string url = GetUrl(m_name, m_url);

            // Only http URLs can use the cache, so local file paths always get a plain WWW and log
            // version -1.
            if (url.IndexOf("http://") == 0)
            {
                if (m_useCache)
                {
                    version = cVersion.GetVersion(m_name);
                    // Unity reuses a cached copy while the version is unchanged and downloads
                    // again when it differs.
                    www = WWW.LoadFromCacheOrDownload(url, version);
                }
                else
                {
                    www = new WWW(url);
                }
            }
            else
            {
                www = new WWW(url);
            }

            Logger.info("[cWWW-url]" + url + "(" + AddAppVer(m_name) + "," + version + ")");
            return www;
        }

        IEnumerator downloadSeq()
        {
            yield return m_www;

            // Without an error callback, isDone stays false on this path and the error dialog
            // receives this object.
            if (!string.IsNullOrEmpty(m_www.error))
            {
                if (m_onError != null)
                {
                    Logger.error("[cWWW-err]" + m_www.error + "(" + AddAppVer(m_name) + ")");
                    m_onError(this);
                    m_isDone = true;
                }
                else
                {
                    Logger.error("[cWWW-err]" + m_www.error + "(" + AddAppVer(m_name) + ")");
                    mbGameManager.OpenWWWError(this);
                }
            }
            else
            {
                if (m_onSuccess != null)
                {
                    m_onSuccess(this);
                }

                // This is set after onSuccess returns, so the callback still sees isDone as false.
                m_isDone = true;
            }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        /// <summary>
        /// These accessors read the current WWW and fail after Dispose has set it to null.
        /// </summary>
        public string url
        {
            get { return m_www.url; }
        }

        public float progress
        {
            get { return m_www.progress; }
        }

        public AssetBundle assetBundle
        {
            get { return m_www.assetBundle; }
        }

        public Texture texture
        {
            get { return m_www.texture; }
        }

        public string name
        {
            get { return m_name; }
        }

        public string error
        {
            get { return m_www.error; }
        }

        public dCallback onError
        {
            get { return m_onError; }
            set { m_onError = value; }
        }

        public dCallback onSuccess
        {
            get { return m_onSuccess; }
            set { m_onSuccess = value; }
        }

        public void Dispose()
        {
            if (m_www != null)
            {
                m_www.Dispose();
                m_www = null;
            }
        }

        /// <summary>
        /// Example: "Common" becomes "Common_" followed by GameConfig.Version(), and every other
        /// name returns unchanged.
        /// </summary>
        public static string AddAppVer(string fname)
        {
            switch (fname)
            {
                case "Resident":
                case "Common":
                    fname = string.Format("{0}_{1}", fname, GameConfig.Version());
                    break;
                default:
                    break;
            }
            return fname;
        }

        /// <summary>
        /// Example: "dir/Resident.unity3d" drops its folder and becomes "Resident_" plus the app
        /// version plus ".unity3d", and that string is hashed by cMd5.get. Folder parts never reach
        /// the hash.
        /// </summary>
        public static string Encode(string fileName)
        {
            string ext = Path.GetExtension(fileName);

            string name = Path.GetFileNameWithoutExtension(fileName);
            name = cWWW.AddAppVer(name);
            fileName = name + ext;

            return cMd5.get(fileName);
        }

        public static string GetUrl(string name, string url)
        {
            string file;
            // Any dot counts as an extension, so "icon.png" is kept and "Chase_01" becomes
            // "Chase_01.unity3d".
            if (name.Contains("."))
            {
                file = name;
            }
            else
            {
                file = Path.ChangeExtension(name, ".unity3d");
            }

            // When IsDownload is false, the file is read from streaming assets, and platforms not
            // listed keep the url argument unchanged.
            if (!cDebugSetting.IsDownload(name))
            {
                string path = Application.streamingAssetsPath + "/" + Encode(file);
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer: // iOSデバイスで実行
                    case RuntimePlatform.OSXEditor: // macOSXエディタで実行

                        url = "file://localhost" + path;
                        break;

                    case RuntimePlatform.Android: // AndroidデバイスでAPK実行
                        url = path;
                        break;

                    case RuntimePlatform.WindowsEditor: // Windowsエディタで実行

                        url = "file://" + path;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                uint version = (uint)cVersion.GetVersion(name);
                // The version is zero-padded to ten digits, so version 5 adds "?0000000005", and a
                // new version gives a new URL.
                url = url + Encode(file) + string.Format("?{0:0000000000}", version);
            }

            return url;
        }

        public static void Setup(eServerIs serverIs)
        {
            // The flag is cleared first so that only PRODUCT sets it; server kinds not listed
            // leave SERVER_URL unchanged.
            s_isProductServer = false;
            switch (serverIs)
            {
                case eServerIs.LOCAL:		SERVER_URL = "http://172.16.0.241/rebirth1/www/";				break;
                case eServerIs.DEV:			SERVER_URL = "http://dev.static.dev-cdn.example/";		break;
                case eServerIs.SDEV2:		SERVER_URL = "http://sdev2.static.game-cdn.example/";	break;
                case eServerIs.SDEV3:		SERVER_URL = "http://sdev3.static.game-cdn.example/";	break;
                case eServerIs.CDEV2:		SERVER_URL = "http://cdev2.static.game-cdn.example/";	break;
                case eServerIs.CDEV3:		SERVER_URL = "http://cdev3.static.game-cdn.example/";	break;
                case eServerIs.TEST:		SERVER_URL = "http://test.static.dev-cdn.example/";		break;
                case eServerIs.TEST2:		SERVER_URL = "http://test2.static.dev-cdn.example/";	break;
                case eServerIs.TEST3:		SERVER_URL = "http://test3.static.dev-cdn.example/";	break;
                case eServerIs.STG:			SERVER_URL = "http://stg.static.dev-cdn.example/";		break;
                case eServerIs.STG2:		SERVER_URL = "http://stg2.static.dev-cdn.example/";		break;
                case eServerIs.CHECK:		SERVER_URL = "http://chk.static.dev-cdn.example/";		break;
                case eServerIs.EXAMIN:		SERVER_URL = "http://jdg.static.dev-cdn.example/";		break;
                case eServerIs.PRE:			SERVER_URL = "http://pre.static.game-cdn.example/";      break;
                case eServerIs.PRODUCT:
                    s_isProductServer = true;
                    SERVER_URL = "http://app.cache.game-cdn.example/";
                    break;
            }
        }

        void CorrectIcon(ref string name)
        {
            // Names already in the bundle list are kept, and others go to cIconManager.Correct,
            // which may replace them through the ref parameter.
            if (cVersion.isExistAssetBundle(name)) return;

            cIconManager.Correct(ref name);
        }
    }
}
