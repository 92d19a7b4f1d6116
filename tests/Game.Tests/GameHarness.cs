using System;
using System.Collections.Generic;
using Google.Protobuf;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 测试共用：一个进程里一局游戏（如播放器），首次需要时启动到登录界面，再需要时像登录返回后那样加载配置表。
    /// </summary>
    internal static class GameHarness
    {
        private static bool _booted;

        /// <summary>播放器启动（Program.Boot），按真实时间逐帧运行到登录界面显示（game.json 在后台读取）。</summary>
        public static void Boot()
        {
            if (_booted) return;
            _booted = true;
            bool realTime = PlayerLoopRunner.RealTime;
            PlayerLoopRunner.RealTime = true;
            Assert.True(Program.Boot(GlobalVar.Package_Version));
            for (int i = 0; i < 300 && !UIMgr.Instance.PanelIsShow(UIDefine.LoginView); i++)
            {
                PlayerLoopRunner.RunFrame();
            }
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.LoginView));
            PlayerLoopRunner.RealTime = realTime;
        }

        /// <summary>配置表加载，如登录返回后 GameManager.GameInit 的第一步（DaoManager.InitDao），逐帧运行到全部加载完。</summary>
        public static void LoadTables()
        {
            Boot();
            DaoManager.InitDao();
            Assert.True(RunUntil(() => DaoManager.isLoadedAll, 2000));
        }

        /// <summary>如 GameInit：配置表加载完，GameManager 和 GameModule 启动；选角之后（isEnterGame）收游戏服消息。</summary>
        public static void EnterGame()
        {
            LoadTables();
            GameManager.Instance.Startup();
            Singleton<GameModule>.Instance.StartUp();
            HallConnector.isEnterGame = true;
        }

        /// <summary>游戏服消息经录像回放（与网络收包同一条拼包、分发路径）送到 HallConnector，跑到它处理完。</summary>
        public static void Receive(ServerCmdDef id, IMessage msg)
        {
            HallConnector.Instance.RecodeDoReceive(GameFrame((int)id, msg));
            RunUntil(() => false, 2);
        }

        /// <summary>网关的 GS_GG_CLI_MSG 包：外层消息号 36、长度、2 个保留字节，内层类型字节、ServerCmdDef、包体长度、protobuf 包体（大端）。</summary>
        public static byte[] GameFrame(int innerId, IMessage msg, int innerLenError = 0)
        {
            byte[] body = msg.ToByteArray();
            var f = new List<byte>();
            void Short(int v) { f.Add((byte)(v >> 8)); f.Add((byte)v); }
            Short(36);
            Short(body.Length + 5);
            f.Add(0); f.Add(0); f.Add(0);
            Short(innerId);
            Short(body.Length + innerLenError);
            f.AddRange(body);
            return f.ToArray();
        }

        /// <summary>逐帧运行直到 done 成立（至多 maxFrames 帧，每帧让后台线程走 sleepMs 毫秒）。</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 300, int sleepMs = 0)
        {
            PlayerLoopRunner.RealTime = false;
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
