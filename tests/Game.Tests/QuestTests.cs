using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Google.Protobuf;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// 进入世界，如选角之后：GameManager.GameInit 启动全部模块，网关（测试）推送服务器替身进世界时发的消息（服务器时间、赛季、主角数据、
    /// 地图、主角出现），场景载入后主界面显示。任务、悬赏、日常、功能开放、引导的测试从这里开始。
    /// </summary>
    internal static class World
    {
        public const uint HeroId = 7001;
        private static Dictionary<string, bool> _before;

        public static MainView Enter(int level = 1) => Enter(level, null, new (PropCode, object)[0]);

        public static MainView Enter(int level, params (PropCode code, object value)[] props) => Enter(level, null, props);

        /// <summary>进世界，服务器的主角数据里还带这些属性（数字或字符串）；beforeHero：网关在主角数据之前发来的数据（活动的配置与进度），功能开放在主角数据到来时按它们算出。</summary>
        public static MainView Enter(int level, Action beforeHero, params (PropCode code, object value)[] props)
        {
            GameHarness.EnterGame();
            Stage.inst.SimulateRelease(); // 前一个测试半途失败时还按着的手指抬起，这次的点按不被它挡住
            _before = GameHarness.Panels();
            GlobalVar.serverInfo ??= new ServerInfo { serverId = 1, showName = "本地1服" }; // 登录界面选的服
            bool inited = false;
            GameManager.Instance.GameInit(() => inited = true);
            Assert.True(GameHarness.RunFramesUntil(() => inited, 50));
            GameHarness.Push(ServerCmdDef.BILLBOARD, new Billboard()); // 选角后网关的开始游戏：客户端回登录确认、请求邮件列表（GameModule.OnStartGame）
            GameHarness.LoginServerTime();
            long open = new DateTimeOffset(2026, 12, 1, 0, 0, 0, TimeSpan.FromHours(8)).ToUnixTimeSeconds();
            GameHarness.Push(ServerCmdDef.S_SEASON_INFO, new SeasonInfo { SeasonId = 1, SeasonStageId = 1, BeginTime = (uint)open });
            Assert.True(GameHarness.RunUntil(() => !HallConnector.Instance.isPause)); // 赛季的表载入时协议暂停
            beforeHero?.Invoke();
            var hero = new ObjProperty { ObjID = HeroId };
            var extra = Props(props);
            hero.Objprops.Add(Props(level).Where(p => !extra.Any(e => e.ProperCode == p.ProperCode))); // 带的属性换下同名的
            hero.Objprops.Add(extra);
            // 登录成功时网关给的角色列表里有这个角色（LoginModel.RefreshData；收到主角数据时按它上报登录）
            var role = new SRoleList();
            role._astRoleList.Add(new SRoleBasicInfo { _szRoleName = "me", _byJob = 1, _bySex = 1, _wLevel = (short)level, _szPlayerID = hero.Objprops.Last(p => p.ProperCode == (int)PropCode.Attr_PlayerID).StrValue.ToStringUtf8(), _szCreateTime = "2026-12-01 10:00:00" });
            Singleton<LoginModel>.Instance.RefreshData(role);
            GameHarness.Push(ServerCmdDef.HERO_DATA_INFO, hero);
            GameHarness.Push(ServerCmdDef.S_AUTORECYCLING_SETTINGS, new AutoRecyclingSettings()); // 背包的自动回收设置：未开
            Singleton<ClientDataManager>.Instance.SetInt("NEW_SEASON_REMIND", 1); // 这个角色已看过第 1 赛季的开启公告
            // 地图与主角出现：场景（重新）载入，主角实体用这份主角数据建立，主界面显示
            SwitchMap(new AppearMapProperty { MapCode = "1001", MapName = "主城" }, () =>
            {
                var appear = new ObjAppear { ObjID = HeroId, ObjType = 0 };
                appear.Objprops.Add(hero.Objprops); // 主角出现时带着同一份属性（如服务器替身）
                GameHarness.Push(ServerCmdDef.OBJ_APPEAR, appear);
            }, () => CharManager.Instance.GetHeroAgent() != null && CharManager.Instance.GetHeroAgent().GetComponent<ComProperty>().propertyData == Singleton<HeroModel>.Instance.heroData);
            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
            for (int i = 0; i < 10 && UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView); i++)
            {
                UIMgr.Instance.HidePanel(UIDefine.CommonCheckView); // 启动时留下的提示框（如公告获取失败）
                GameHarness.RunFramesUntil(() => false, 2);
            }
            return (MainView)UIMgr.Instance.GetPanel(UIDefine.MainView.name);
        }

        /// <summary>服务器推送主角属性的变化（HERO_PROPERTY_CHANGE）。</summary>
        public static void Change(params (PropCode code, object value)[] props)
        {
            var change = new ObjProperty { ObjID = HeroId };
            change.Objprops.Add(Props(props));
            GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, change);
        }

        /// <summary>主角属性（数字或字符串）。</summary>
        private static Google.Protobuf.Collections.RepeatedField<PerProperty> Props((PropCode code, object value)[] props)
        {
            var list = new Google.Protobuf.Collections.RepeatedField<PerProperty>();
            foreach (var p in props)
            {
                list.Add(p.value is string text
                    ? new PerProperty { ProperCode = (int)p.code, ValType = 8, StrValue = ByteString.CopyFromUtf8(text) }
                    : new PerProperty { ProperCode = (int)p.code, IntValue = Convert.ToInt64(p.value) });
            }
            return list;
        }

        /// <summary>服务器换图：地图属性（载入场景、加载条），appear 里主角出现，跑到切场景的回调重新打开主界面（并关上别的界面）、
        /// 再一帧走完流程（新手指引的检查），且 done 成立。换图前的主界面先关上：它还显示着时，回调没跑也像已换完，那时打开的界面会被回调关掉。</summary>
        internal static void SwitchMap(AppearMapProperty map, Action appear, Func<bool> done = null)
        {
            UIMgr.Instance.HidePanel(UIDefine.MainView);
            GameHarness.Push(ServerCmdDef.APPEAR_MAP_PROPERTY, map);
            appear();
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MainView) && !LoadSceneManager.Instance.isLoading && (done == null || done())));
            GameHarness.RunFramesUntil(() => false, 2);
        }

        /// <summary>离开世界，如退出游戏（GameModule.QuitGame）那样：任务清空，回到登录场景 52，进世界后建的界面销毁，显示登录界面，给别的测试。</summary>
        public static void Leave()
        {
            if (_before == null) return;
            Singleton<TaskModule>.Instance.Clear();
            Singleton<BountyTaskModule>.Instance.Clear();
            Singleton<DailyActivitiesModule>.Instance.Clear();
            UIMgr.Instance.HideAll(); // 如 QuitGame：主界面也关上
            LoadSceneManager.Instance.SwitchScene("52");
            Assert.True(GameHarness.RunFramesUntil(() => !LoadSceneManager.Instance.isLoading && LoadSceneManager.Instance.sceneId == "52", 300, 1));
            GameHarness.RunFramesUntil(() => false, 10);
            GameHarness.DestroyPanelsSince(_before);
            _before = null;
            UIMgr.Instance.HideAll(true);
            UIMgr.Instance.ShowPanel(UIDefine.LoginView);
            GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.LoginView), 50, 2);
        }

        internal static Google.Protobuf.Collections.RepeatedField<PerProperty> Props(int level)
        {
            var props = new Google.Protobuf.Collections.RepeatedField<PerProperty>();
            foreach (var (code, value) in new[] { (PropCode.Attr_ObjType, 0L), (PropCode.Attr_Level, level), (PropCode.Attr_Job, 1L), (PropCode.Attr_Sex, 1L), (PropCode.Attr_CurHp, 1000L), (PropCode.Attr_MaxHp, 1000L), (PropCode.Attr_SpeedRate, 100L) })
            {
                props.Add(new PerProperty { ProperCode = (int)code, IntValue = value });
            }
            props.Add(new PerProperty { ProperCode = (int)PropCode.Attr_PlayerID, ValType = 8, StrValue = ByteString.CopyFromUtf8(HeroId.ToString()) });
            props.Add(new PerProperty { ProperCode = (int)PropCode.Attr_DisplayName, ValType = 8, StrValue = ByteString.CopyFromUtf8("me") });
            return props;
        }

        public static PerTask Task(int id, int type, int cur, int total, int startTime = 0)
        {
            var task = new PerTask { TaskID = id, TaskType = type };
            if (total > 0)
            {
                task.TaskTarget.Add(new PerTaskTarget { TaskSubID = 1, CurStatus = cur, TotalTaskState = total, StartTime = startTime });
            }
            return task;
        }
    }

    /// <summary>任务（任务 16）：服务器的任务列表进主界面的任务追踪和任务界面；点追踪的任务主角寻路到目标；完成的任务点了就交；限时已过的任务放弃。</summary>
    public class QuestTests : IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void ServerQuestsAreTrackedPathedTurnedInAndAbandoned()
        {
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                var all = new AllTask();
                all.Tasks.Add(World.Task(10001, 1, 0, 3));
                all.CanAcceptTasks.Add(World.Task(10002, 2, 0, 0));
                all.Tasks.Add(World.Task(30001, 12, 0, 5)); // 今天的赛季事件（SeasonTaskDB：赛季第 14 天 5:00-22:00）
                GameHarness.Push(ServerCmdDef.ALL_TASK, all);

                var objTask = main.view.GetChild("objTask").asCom;
                GList tracker = objTask.GetChild("objTaskInfo").asCom.GetChild("listTask").asList;
                Assert.Equal(4, tracker.numItems); // 三个任务 + 悬赏条目（功能开放时加入，任务列表到来后仍在）
                // 赛季事件：标题带【赛季】，倒计时到它的结束（22:00）
                GButton seasonEvent = Enumerable.Range(0, tracker.numChildren).Select(i => tracker.GetChildAt(i).asCom.GetChild("btnTask").asButton).First(b => b.GetChild("txtTitle").text.Contains("【赛季】骷髅来袭"));
                Assert.True(GameHarness.RunUntil(() => seasonEvent.GetChild("labTime").text?.StartsWith("剩余时间：") == true, 3));
                GButton first = tracker.GetChildAt(0).asCom.GetChild("btnTask").asButton;
                Assert.Contains("初入大陆", first.GetChild("txtTitle").text);
                Assert.Contains("击败骷髅兵(0/3)", first.GetChild("txtDes").text);

                // 任务界面（追踪栏的任务页签打开）列出同样的任务
                Assert.True(Stage.inst.SimulateClick(objTask.GetChild("tabTask")));
                Assert.True(Stage.inst.SimulateClick(objTask.GetChild("objTaskInfo").asCom.GetChild("btnTask")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TaskView)));
                var taskView = new MidTaskView(UIMgr.Instance.GetPanel(UIDefine.TaskView.name).view);
                Assert.Equal("初入大陆", taskView.taskName.text);
                Assert.Equal(5, taskView.taskList.numChildren); // 主线标题 + 三个任务 + 悬赏条目
                UIMgr.Instance.HidePanel(UIDefine.TaskView);

                // 进度推到完成：点追踪的任务就交任务
                var opt = new NetCmd.TaskOpt { Opt = 3, CurTask = World.Task(10001, 1, 3, 3) };
                GameHarness.Push(ServerCmdDef.TASK_OPT, opt);
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(tracker.GetChildAt(0).asCom.GetChild("btnTask")));
                Assert.Equal(10001, GameHarness.Expect(ClientCmdDef.C_FULFIL_TASK, FulfilTask.Parser).TaskID);
                GameHarness.Push(ServerCmdDef.TASK_OPT, new NetCmd.TaskOpt { Opt = 2, CurTask = World.Task(10001, 1, 3, 3) });
                Assert.Equal(3, tracker.numItems);

                // 限时任务（600 秒）开始于一小时前：追踪栏显示时放弃
                int start = (int)(GameHarness.ServerNowMs / 1000 - 3600);
                GameHarness.Push(ServerCmdDef.TASK_OPT, new NetCmd.TaskOpt { Opt = 1, CurTask = World.Task(10003, 2, 0, 5, start) });
                Assert.Equal(10003, GameHarness.Expect(ClientCmdDef.C_TASK_ABANDON, FulfilTask.Parser).TaskID);
                GameHarness.Push(ServerCmdDef.S_TASK_ABANDON, new FulfilTask { TaskID = 10003, Result = 0 });
                GameHarness.Push(ServerCmdDef.TASK_OPT, new NetCmd.TaskOpt { Opt = 2, CurTask = World.Task(10003, 2, 0, 5, start) });

                // 点追踪的任务：主角寻路去任务目标（主城 30, 40）
                GameHarness.Push(ServerCmdDef.TASK_OPT, new NetCmd.TaskOpt { Opt = 1, CurTask = World.Task(10001, 1, 0, 3) });
                Assert.True(Stage.inst.SimulateClick(tracker.GetChildAt(0).asCom.GetChild("btnTask")));
                Assert.Equal(AIData.EnumFindPathState.FindIng, Singleton<AIFindPathModel>.Instance.GetIsFinding());
                Singleton<AIFindPathModel>.Instance.StopFindPath();
            });
        }
    }
}
