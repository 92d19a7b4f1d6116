// Stand-in for UnityEngine's settings classes (QualitySettings, RenderSettings, ScalableBufferManager,
// Screen, SleepTimeout, SystemInfo): values are kept; the machine's facts come from the machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class QualitySettings : Object
    {
        private static int _level;

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            _level = index;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }
    }

    public sealed class RenderSettings : Object
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static float fogStartDistance { get; set; } = 0f;

        public static float fogEndDistance { get; set; } = 300f;
    }

    public static class ScalableBufferManager
    {
        private static float _widthScale = 1f;
        private static float _heightScale = 1f;

        public static void ResizeBuffers(float widthScale, float heightScale)
        {
            _widthScale = widthScale;
            _heightScale = heightScale;
        }
    }

    /// <summary>The game view's size (1920x1080 until the code sets another).</summary>
    public sealed class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class SystemInfo
    {
        /// <summary>A fixed id of this machine (a hash of its machine id, or of its name where there is none).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(id));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        /// <summary>The machine's memory in megabytes.</summary>
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
