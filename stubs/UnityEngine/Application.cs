// Stand-in for UnityEngine.Application: a run in the editor's play mode from the Unity project folder
// (the working folder): isEditor true, dataPath = its Assets folder; Quit ends the player loop.
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public delegate void LowMemoryCallback();

        public static event LowMemoryCallback lowMemory;

        private static bool _isEditor = true;

        public static bool isEditor { get { return _isEditor; } }

        /// <summary>For a test's own use only: run as a device build (false) or in the editor (true, the default).</summary>
        public static void SetEditorForTest(bool isEditor)
        {
            _isEditor = isEditor;
        }

        public static bool isPlaying { get { return !PlayerLoopRunner.QuitRequested; } }

        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        /// <summary>Where the editor keeps a project's saved data: ~/.config/unity3d/&lt;project folder name&gt;.</summary>
        public static string persistentDataPath
        {
            get
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string product = Path.GetFileName(Directory.GetCurrentDirectory().TrimEnd('/', '\\'));
                string path = Path.Combine(home, "unity3d", product).Replace('\\', '/');
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsEditor;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXEditor;
                return RuntimePlatform.LinuxEditor;
            }
        }

        public static bool runInBackground { get; set; }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = System.Globalization.CultureInfo.CurrentUICulture.EnglishName;
                foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
                {
                    if (lang.StartsWith(l.ToString(), StringComparison.Ordinal)) return l;
                }
                return SystemLanguage.English;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            PlayerLoopRunner.RequestQuit();
        }
    }
}
