/*
 * Holds process-wide settings: the runtime platform, which is set once through SetPlatform and
 * mapped to a folder name, and two public flags.
 */
using UnityEngine;

namespace LGame
{
    /// <summary>
    /// 游戏运行配置：平台、是否跳过更新、是否测试模式
    /// </summary>
    public static class GameConfig
    {
        /// <summary>
        /// This keeps the enum's default value until SetPlatform is called.
        /// </summary>
        private static RuntimePlatform _platform;

        /// <summary>
        /// 运行平台，由启动器通过 Entry.SetPlatform 设置
        /// </summary>
        public static RuntimePlatform platform
        {
            get => _platform;
        }

        /// <summary>
        /// 是否跳过资源更新
        /// </summary>
        public static bool isSkipUpdate = false;

        /// <summary>
        /// 是否测试模式（开发者模式）
        /// </summary>
        public static bool isTest = false;

        /// <summary>
        /// 设置运行平台
        /// </summary>
        public static void SetPlatform(RuntimePlatform runtimePlatform)
        {
            _platform = runtimePlatform;
        }

        /// <summary>
        /// 平台目录名，CDN 上按平台分目录存放资源
        /// </summary>
        public static string platformName
        {
            get
            {
                // Only Android and IPhonePlayer get their own names; every other platform, editors
                // included, maps to "Windows".
                switch (_platform)
                {
                    case RuntimePlatform.Android:
                        return "Android";
                    case RuntimePlatform.IPhonePlayer:
                        return "iOS";
                    default:
                        return "Windows";
                }
            }
        }
    }
}
