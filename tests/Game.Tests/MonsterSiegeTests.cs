/*
 * Checks the monster siege screen. OpenSiege moves the hero into map 3001, clicks the task bar's
 * monster entry and waits for the panel. The test then expects a monster request for that map,
 * pushes a server snapshot, and reads it back from MonsterSiegeModel and the boss panel. A second,
 * empty snapshot must drop the count to zero, so each snapshot replaces the previous one rather
 * than adding to it. Last, the schedule button opens ScheduleView, which must list two rows and
 * some content text.
 */
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>怪物入侵（任务 53）：界面按本赛季阶段的活动（PvpActivityDB）请求地图上的怪物，服务器的怪物快照进模型；
    /// 日程按刷新时间（MonsterInvadeTimeDB）分组列出。</summary>
    public class MonsterSiegeTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>服务器把主角送进本赛季怪物入侵的地图（PvpActivityDB 的 3001），主界面任务栏换到怪物入侵页，点它（MainTaskView.OnClickMonsterSiege）。</summary>
        internal static void OpenSiege(MainView main)
        {
            // SwitchMap returns only after the loaded scene id is 3001, so the task bar has
            // switched before it is clicked.
            World.SwitchMap(new AppearMapProperty { MapCode = "3001", MapName = "怪物入侵" }, DungeonTests.HeroAppears, () => LoadSceneManager.Instance.sceneId == "3001");
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(new MidMainView(main.view).objTask.GetChild("objMonster")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MonsterSiegeView), 100, 1));
        }

        [Fact]
        public void SiegeViewAsksForMonstersAndScheduleListsRefreshTimes()
        {
            MainView main = World.Enter(30);
            GlobalVar.serverInfo = new ServerInfo { serverId = 1, showName = "s1" }; // 登录时选的服（本服不跨服：kfConfigDB 无它的行）
            OpenSiege(main);
            PvpMonsterInfoReq req = GameHarness.Expect(ClientCmdDef.C_MVPISLAND_MONSTER_REQ, PvpMonsterInfoReq.Parser);
            Assert.Equal("3001", req.Mapcode);

            var ack = new PvpMonsterInfoReq { Mapcode = "3001" };
            ack.List.Add(new MiniMonsterRefresh { Monsteridx = 30011, Num = 3 });
            ack.List.Add(new MiniMonsterRefresh { Monsteridx = 30013, Num = 1 });
            // MonsterNumMap key 1 with value 3 is what GetMonsterCount(1) reads; the List entries
            // feed GetNpcListByType, where only one of the two matches type 3.
            ack.MonsterNumMap.Add(1, 3);
            GameHarness.Push(ServerCmdDef.S_MVPISLAND_MONSTER_ACK, ack);
            var siege = Singleton<MonsterSiegeModel>.Instance;
            Assert.Equal(3, siege.GetMonsterCount(1));
            Assert.Single(siege.GetNpcListByType(3));

            var view = UIMgr.Instance.GetPanel(UIDefine.MonsterSiegeView.name).view;
            var bossMsg = (GComponent)view.GetChild("bossMsg");
            // The count label of the monster1 row on the boss panel shows the number stored under
            // key 1.
            GObject count = bossMsg.GetChild("monsterInfo").asCom.GetChild("monster1").asCom.GetChild("count");
            Assert.Equal("3", count.text);
            // 怪都被打完：服务器的快照为空，这一行不再显示 3 只
            GameHarness.Push(ServerCmdDef.S_MVPISLAND_MONSTER_ACK, new PvpMonsterInfoReq { Mapcode = "3001" });
            Assert.Equal(0, siege.GetMonsterCount(1));
            Assert.NotEqual("3", count.text);
            Assert.True(Stage.inst.SimulateClick(bossMsg.GetChild("btnSchedule")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.ScheduleView), 100, 1));
            var schedule = new FairyGUI.MidScheduleView(UIMgr.Instance.GetPanel(UIDefine.ScheduleView.name).view);
            // Two rows, one per refresh time group taken from MonsterInvadeTimeDB.
            Assert.Equal(2, schedule.listSchedule.numItems);
            Assert.NotEqual("", schedule.txtContent.text);
        }
    }
}
