using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>测试共用：全新的播放器循环（无对象、时间归零），在 Unity 工程目录 002_Game 里运行，按帧推进直到条件成立。</summary>
    internal static class GameHarness
    {
        /// <summary>全新开始：清掉上一个测试留下的对象和时间，帧不按真实时间等待。</summary>
        public static void FreshStart()
        {
            PlayerLoopRunner.RealTime = false;
            PlayerLoopRunner.Reset();
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                if (File.Exists(Path.Combine(d.FullName, "002_Game", "Game.csproj")))
                {
                    Directory.SetCurrentDirectory(Path.Combine(d.FullName, "002_Game"));
                    break;
                }
            }
        }

        /// <summary>逐帧运行直到 done 成立（至多 maxFrames 帧，每帧让后台线程走 sleepMs 毫秒）。</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 300, int sleepMs = 0)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                PlayerLoopRunner.RunFrame();
                if (sleepMs > 0) Thread.Sleep(sleepMs);
            }
            return done();
        }
    }
}
