// Stands in for the engine's Android bridges: as on a player without Android, calls reach nothing and return defaults (a Java object result: an inert bridge object).
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        internal string className { get; private set; }
        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Nothing<ReturnType>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Nothing<ReturnType>(); }
        public FieldType Get<FieldType>(string fieldName) { return Nothing<FieldType>(); }
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return Nothing<FieldType>(); }
        /// <summary>
        /// Unity runs the Java member through JNI; this stub calls nothing and gives default, or a
        /// new bridge object with a null class name when one of the two bridge types is asked for.
        /// </summary>
        static T Nothing<T>() { return typeof(T) == typeof(AndroidJavaClass) ? (T)(object)new AndroidJavaClass(null) : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int PushLocalFrame(int capacity) { return 0; }
        public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
    }

}
