// Stands in for UnityEngine.Application: platform and language from the environment, URLs and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, OSXEditor, Android, IPhonePlayer }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity's read-only platform; the default comes from UNITY_PLATFORM.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = DefaultPlatform();
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static string installerName => platform == RuntimePlatform.Android ? "com.android.vending" : "";
        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        public static SystemLanguage systemLanguage
        {
            get
            {
                if (Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), true, out SystemLanguage set)) return set;
                var lang = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (!lang.StartsWith("zh")) return SystemLanguage.English;
                if (lang.StartsWith("zh_CN") || lang.StartsWith("zh_SG")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                return SystemLanguage.Chinese;
            }
        }

        /// <summary>
        /// Unlike Unity, which opens the URL, this stub only records it in Engine.openedUrls and
        /// prints it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.openedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() => Engine.quitRequested = true;

        internal static void ResetPlatform() => platform = DefaultPlatform();

        static RuntimePlatform DefaultPlatform() =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out RuntimePlatform p) ? p : RuntimePlatform.WindowsPlayer;
    }
}
