// Stands in for the engine's input and device classes: only the host's key presses and taps (EngineHost.Key, Tap; a tap at a point is a touch too, and any tap the Fire1 button) arrive, every other query answers its default; the screen is a fixed 1136x640 landscape.

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
    }

    public sealed class Input
    {
        static readonly Gyroscope s_gyro = new Gyroscope();

        /// <summary>
        /// Held keys are never reported, not even on the frame a host press puts one down, unlike
        /// Unity, which answers true on every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKey(string name) { return false; }
        internal static KeyCode s_key; internal static int s_keyFrame = -1; // the key a host's press (EngineHost.Key) puts down and lifts during one frame
        public static bool GetKeyDown(KeyCode key) { return key == s_key && Time.frameCount == s_keyFrame; }
        /// <summary>
        /// A key given by name never reads as pressed here, even during the host's key press; Unity
        /// maps the name to its key and throws for a name it does not know.
        /// </summary>
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return key == s_key && Time.frameCount == s_keyFrame; }
        public static bool GetKeyUp(string name) { return false; }
        /// <summary>
        /// Any button name but Fire1 answers false here, where Unity throws for a button not set up
        /// in its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) { return name == "Fire1" && GetMouseButtonDown(0); } // a tap is the device's Fire1 press for its frame
        public static float GetAxis(string name) { return 0f; }
        internal static int s_downFrame = -1; internal static Vector3 s_mouse; // a host's tap at a point (EngineHost.Tap(x, y)) puts the button down there for a frame
        /// <summary>
        /// The button reads as held only on the frame a tap at a point puts it down, while Unity
        /// answers true for every frame it stays held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Time.frameCount == s_downFrame; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && (Time.frameCount == s_downFrame || Time.frameCount == s_tapFrame && s_downFrame != s_tapFrame - 1); } // a tap with no point presses and lifts on one frame
        internal static int s_tapFrame = -1; // the frame a host's tap (EngineHost.Tap) lifts the button on
        public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == s_tapFrame; }
        // a host's tap at a point is also the device's one touch there: it begins on the frame the button goes down and ends on the frame it comes up
        public static Touch GetTouch(int index) { Touch t = new Touch(); if (touchCount > index) { t.position = s_mouse; t.phase = Time.frameCount == s_downFrame ? TouchPhase.Began : TouchPhase.Ended; } return t; }

        public static Vector3 mousePosition { get { return s_mouse; } }
        public static bool anyKeyDown { get { return Time.frameCount == s_keyFrame; } } // a host's key press (EngineHost.Key)
        public static int touchCount { get { return Time.frameCount == s_downFrame || Time.frameCount == s_tapFrame && s_downFrame == s_tapFrame - 1 ? 1 : 0; } }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
        public static Gyroscope gyro { get { return s_gyro; } }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() { return width + " x " + height; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        static int s_width = 1136, s_height = 640;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Resolution currentResolution { get { Resolution r = new Resolution(); r.width = s_width; r.height = s_height; return r; } }
        /// <summary>
        /// Lists only the current size, where Unity lists every mode the display supports.
        /// </summary>
        public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
        /// <summary>
        /// The new size shows at once and fullscreen is ignored; Unity applies the switch only once
        /// the current frame is finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown = 40, Hungarian = 18
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum NPOTSupport { None = 0, Restricted = 1, Full = 2 }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return System.Environment.MachineName; } }
        // one device per data folder
        public static string deviceUniqueIdentifier { get { return System.Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(EngineHost.Data())))).Substring(0, 16); } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return System.Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "x86_64"; } }
        public static int processorCount { get { return System.Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 256; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsRenderToCubemap { get { return false; } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supports3DTextures { get { return false; } }
        public static bool supportsStencil { get { return false; } }
        public static bool supportsInstancing { get { return false; } }
        public static bool supportsComputeShaders { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static int supportedRenderTargetCount { get { return 1; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }

    public class Handheld
    {
        public static bool use32BitDisplayBuffer { get; set; }
    }

    public enum Space { World = 0, Self = 1 }
}
