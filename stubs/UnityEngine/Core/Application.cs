// Stands in for UnityEngine.Application: scene loading (at the next frame), paths under the host's folders, player facts.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public class AsyncOperation : YieldInstruction, IEngineWait
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Jumps from 0 straight to 1 on the frame the load runs, while Unity reports partial
        /// progress as a load goes on.
        /// </summary>
        public float progress { get { return m_done ? 1f : allowSceneActivation ? 0f : 0.9f; } } // a load held from activation stops at 0.9
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        bool IEngineWait.Done { get { return m_done; } }
    }

    public sealed class Application
    {
        internal static string s_levelName = "", s_pending;
        internal static int s_level;
        static AsyncOperation s_pendingOp;

        public static string loadedLevelName { get { return s_levelName; } }
        public static int loadedLevel { get { return s_level; } }
        public static int levelCount { get { return EngineHost.s_scenes.Count; } }
        public static bool isLoadingLevel { get { return s_pending != null; } }
        public static void LoadLevel(string name) { s_pending = name; }
        public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < EngineHost.s_scenes.Count ? EngineHost.s_scenes[index].Key : "#" + index); }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return s_pendingOp = new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return s_pendingOp = new AsyncOperation(); }
        internal static void RunPendingLoad()
        {
            if (s_pending == null || (s_pendingOp != null && !s_pendingOp.allowSceneActivation)) return; // held until the game allows activation
            string name = s_pending; AsyncOperation op = s_pendingOp;
            s_pending = null; s_pendingOp = null;
            EngineHost.LoadScene(name);
            Engine.Broadcast("OnLevelWasLoaded", s_level); // a level the game loaded, not the first one the player starts
            if (op != null) op.m_done = true;
        }
        internal static void ResetAll() { s_levelName = ""; s_pending = null; s_pendingOp = null; s_level = 0; targetFrameRate = -1; }

        public static string persistentDataPath { get { return EngineHost.Data(); } }
        public static string temporaryCachePath { get { string p = Path.Combine(EngineHost.Data(), "Cache"); Directory.CreateDirectory(p); return p; } }
        public static string dataPath { get { return Path.Combine(EngineHost.Root(), "Assets"); } }
        public static string streamingAssetsPath { get { string p = Path.Combine(dataPath, "StreamingAssets"); Directory.CreateDirectory(p); return p; } } // a player always has it (empty when the build put nothing there)
        public static string srcValue { get { return ""; } }
        public static string absoluteURL { get { return ""; } }
        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static bool webSecurityEnabled { get { return false; } }
        public static int streamedBytes { get { return 0; } }
        /// <summary>
        /// Always true here; Unity reports the license the player was built with.
        /// </summary>
        public static bool HasProLicense() { return true; }
        public static string unityVersion { get { return "4.6.0f1"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        /// <summary>
        /// A fixed value here; Unity reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static SystemLanguage systemLanguage
        {
            // Gives only Japanese or English, from the UI culture, while Unity can report many
            // other languages.
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }
        /// <summary>
        /// Only logs the URL here; Unity opens it, in a browser for a web address.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            EngineHost.QuitRequested = true;
        }
    }
}
