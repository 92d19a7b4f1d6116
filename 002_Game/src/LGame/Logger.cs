/*
 * Writes every message to the Unity console and, once Init has stored them, to one of two
 * callbacks: Log and LogDebug go to the normal callback, LogWarning and LogError to the error
 * callback. All paths meet in Write, which also appends the line to a file while a writer is open.
 * Init can be called again to swap callbacks but opens at most one file. Stop clears both
 * callbacks and closes the file, so later messages reach only the console.
 */
using System;
using System.IO;
using UnityEngine;

namespace LGame
{
    /// <summary>
    /// 日志：输出到控制台，Init 之后同时交给回调，可选写入日志文件
    /// </summary>
    public static class Logger
    {
        private static Action<string> _onLog;
        private static Action<string> _onError;
        private static StreamWriter _writer;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="onLog">普通日志回调</param>
        /// <param name="onError">警告和错误日志回调</param>
        /// <param name="isWriteLog">是否写日志文件</param>
        public static void Init(Action<string> onLog, Action<string> onError, bool isWriteLog)
        {
            _onLog = onLog;
            _onError = onError;
            // The null check stops a second Init from opening another file; with isWriteLog false,
            // an already open writer stays in use.
            if (isWriteLog && _writer == null)
            {
                string dir = Path.Combine(Application.persistentDataPath, "Log");
                Directory.CreateDirectory(dir);
                // The file is named by the start time in yyyyMMdd_HHmmss form. Because the second
                // argument opens in append mode, two sessions started in the same second share one
                // file.
                _writer = new StreamWriter(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt"), true);
                // Each line goes to disk as it is logged, so the file holds every message written
                // before a crash.
                _writer.AutoFlush = true;
            }
        }

        /// <summary>
        /// 停止：去掉回调，关闭日志文件
        /// </summary>
        public static void Stop()
        {
            _onLog = null;
            _onError = null;
            if (_writer != null)
            {
                _writer.Dispose();
                // Clearing the field lets a later Init open a new file.
                _writer = null;
            }
        }

        /// <summary>
        /// 打印调试信息
        /// </summary>
        public static void LogDebug(string msg)
        {
            Debug.Log(msg);
            Write(msg, _onLog);
        }

        /// <summary>
        /// 打印正常信息
        /// </summary>
        public static void Log(string msg)
        {
            Debug.Log(msg);
            Write(msg, _onLog);
        }

        /// <summary>
        /// 打印警告信息
        /// </summary>
        public static void LogWarning(string msg)
        {
            Debug.LogWarning(msg);
            Write(msg, _onError);
        }

        /// <summary>
        /// 打印错误信息
        /// </summary>
        public static void LogError(string msg)
        {
            Debug.LogError(msg);
            Write(msg, _onError);
        }

        /// <summary>
        /// 打印带颜色的信息
        /// </summary>
        public static void LogDebugColor(string msg, string color)
        {
            // The color is inserted unchecked into Unity rich-text tags: color red and msg hi give
            // <color=red>hi</color>. The file and the callback receive the tags too.
            LogDebug(string.Format("<color={0}>{1}</color>", color, msg));
        }

        private static void Write(string msg, Action<string> callback)
        {
            // Before Init, or after Stop, both steps are skipped silently and the message reaches
            // only the console.
            if (_writer != null)
            {
                _writer.WriteLine(msg);
            }
            if (callback != null)
            {
                callback(msg);
            }
        }
    }
}
