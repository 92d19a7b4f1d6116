using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>世界首领（任务 51）：没有首领时右侧菜单的世界首领只提示未开；服务器刷新首领后它发出传送请求，传送失败的回包显示它的提示；首领时段里主界面的首领按钮显示并问要不要去；
    /// 在副本里主界面的伤害排行按钮请求伤害统计，服务器的统计按伤害从高到低列在 MainHurtRankView 里。</summary>
    public class WorldBossTests
    {
        [Fact]
        public void BossTransferAndHurtRank()
        {
            MainView main = World.Enter(level: 30);
            var dungeon = Singleton<DungeonModule>.Instance;
            GameHarness.Push(ServerCmdDef.S_GLOBAL_BOSS_REFRESH, new GlobalBossRefreshInfo { Bossid = 0 });
            GameHarness.Drain();
            BagTests.OpenFromMenu(main, EnumFunctionId.GlobalBoss); // 右侧菜单的世界首领（开服第 3 天起，FunctionInterfaceLinkDB 3264 的首领跳转）
            for (var req = GameHarness.Next(); req != null; req = GameHarness.Next())
            {
                Assert.NotEqual(ClientCmdDef.C_GLOBALBOSS_TRANS_MAP, req.Value.id);
            }

            GameHarness.Push(ServerCmdDef.S_GLOBAL_BOSS_REFRESH, new GlobalBossRefreshInfo { Bossid = 30013 });
            Assert.Equal(30013, dungeon.WorldBossID);
            BagTests.OpenFromMenu(main, EnumFunctionId.GlobalBoss);
            GameHarness.Expect(ClientCmdDef.C_GLOBALBOSS_TRANS_MAP, GlobalBossTransMap.Parser); // 无包体的请求
            GameHarness.Push(ServerCmdDef.S_GLOBALBOSS_TRANS_MAP_ACK, new GlobalBossTransMap { Res = 3 });
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonTipLineView), 100, 2));
            GComponent tips = UIMgr.Instance.GetPanel(UIDefine.CommonTipLineView.name).view;
            Assert.True(GameHarness.RunFramesUntil(() => tips.GetChildren().OfType<GLabel>().Any(l => l.visible && l.title == "当前状态无法前往世界首领"), 600)); // WorldBossError_3

            // 首领时段（TimeLimitNoticeDB 400：12:00–12:30）里：主界面的世界首领按钮显示剩余时间，并问要不要去，确定发出传送请求
            long noon = Singleton<TimeManager>.Instance.GetServerTodayStartStamp() + 12 * 3600 + 600;
            GameHarness.Push(ServerCmdDef.S_SERVER_TIME_ACK, new ServerTime { Time = (ulong)noon * 1000 });
            GButton btnWorldBoss = main.view.GetChild("objChat").asCom.GetChild("btnWorldBoss").asButton;
            Assert.True(GameHarness.RunFramesUntil(() => btnWorldBoss.visible && UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 300, 5));
            Assert.Matches(@"^(20:00|19:5\d)$", btnWorldBoss.text); // 到 12:30 还剩二十分钟
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            GameHarness.Expect(ClientCmdDef.C_GLOBALBOSS_TRANS_MAP, GlobalBossTransMap.Parser);
            GameHarness.LoginServerTime(); // 服务器时间放回

            // 首领所在的副本地图：伤害排行
            World.SwitchMap(new AppearMapProperty { MapCode = "2001_101" }, DungeonTests.HeroAppears, () => LoadSceneManager.Instance.sceneId == "2001");
            GButton btnHurtRank = main.view.GetChild("btnHurtRank").asButton;
            Assert.True(btnHurtRank.visible);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(btnHurtRank));
            GameHarness.Expect(ClientCmdDef.C_QRY_DUP_HURT_SETTLEMENT, DuplicationSettlement.Parser); // 无包体的请求
            var hurt = new DuplicationSettlement { OptType = (int)DungeonType.DungeonUpdateInfo, DmID = 101 };
            hurt.HurtList.Add(new DuplicationHurt { PlayerName = "amy", Hurt = 300 });
            hurt.HurtList.Add(new DuplicationHurt { PlayerName = "me", Hurt = 5, ISZip = 100 });
            hurt.HurtList.Add(new DuplicationHurt { PlayerName = "bob", Hurt = 0 });
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_SETTLEMENT, hurt);
            GList list = main.view.GetChild("teamHurtInfo").asCom.GetChild("listHurtRank").asList;
            Assert.Equal(2, list.numItems);
            Assert.Equal("me", list.GetChildAt(0).asCom.GetChild("txtName").text); // 5 × 100 = 500 排第一
            Assert.Equal("300", list.GetChildAt(1).asCom.GetChild("txtHurt").text);

            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
        }
    }
}
