using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>领地战（任务 56）：服务器的战场信息按本赛季的 TerritoryDB 行建起这块领地的战况（左右门、水晶的怪物）；
    /// 结算推送打开 TerritoryWarResultView，显示服务器给的各项积分与击杀。</summary>
    public class TerritoryTests
    {
        [Fact]
        public void WarInfoAndSettlement()
        {
            GameHarness.EnterGame();
            GameHarness.Hero(9001, (PropCode.Attr_PlayerID, "9001"), (PropCode.Attr_DisplayName, "me"), (PropCode.Attr_Level, 30));
            Singleton<TerritoryModule>.Instance.Startup();
            GameHarness.Season();
            GameHarness.Drain();
            var panels = GameHarness.Panels();

            GameHarness.Push(ServerCmdDef.S_TERRITORY_WAR_INFO, new TerritoryWarInfo { TerritoryId = 2, DefPlayerNum = 12, AtkPlayerNum = 9, RemainTime = 600 });
            TerriWarInfo war = Singleton<TerritoryModel>.Instance.TerriWarInfo;
            Assert.Equal(6012, war.leftDoorId);
            Assert.Equal(6013, war.rightDoorId);
            Assert.Equal(6011, war.crystalId);
            Assert.Equal(6014, war.shadowCrystalId);

            GameHarness.Push(ServerCmdDef.S_TERRITORY_WAR_SETTLEMENT, new TerritoryWarSettlement
            {
                TerritoryId = 2, Result = 1, MyKillNum = 3, MyKillScore = 10, MyHelpKillScore = 5, MyCrystalScore = 15, MyCollectScore = 20,
            });
            Assert.True(war.isOver);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.TerritoryWarResultView), 100, 1));
            var mid = new MidTerritoryWarResultView(UIMgr.Instance.GetPanel(UIDefine.TerritoryWarResultView.name).view);
            Assert.Equal("3", mid.labKillNum.text);
            Assert.Equal("50", mid.labPvPScore.text);

            GameHarness.DestroyPanelsSince(panels);
        }
    }
}
