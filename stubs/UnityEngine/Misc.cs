// Engine stand-in: AudioClip, WWW.EscapeURL and the Android bridge classes (no Android here).
using System.Net;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class AndroidJavaObject
    {
        readonly string className_;

        public AndroidJavaObject(string className, params object[] args) { className_ = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className_ + "." + fieldName);
            return default(T);
        }

        /// <summary>
        /// This stub only writes a log line, and Call&lt;T&gt; returns default, whereas Unity
        /// invokes the Java method through JNI on Android.
        /// </summary>
        public void Call(string methodName, params object[] args) { Debug.Log("Android call " + className_ + "." + methodName); }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
