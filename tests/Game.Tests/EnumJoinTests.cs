using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>枚举审计（第 1 部分）：服务器字段按这些枚举的号比较的地方，回答照服务器发的样子推回来。</summary>
    public class EnumJoinTests
    {
        /// <summary>任务 23 龙印升级（EquipSubDragonView 背包页发 BagType 1，穿着的发 2）：服务器回同一个 BagType，背包里的旧龙印换成新的。</summary>
        [Fact]
        public void DragonEmblemUpgradedInTheBagIsReplacedThere()
        {
            BagTests.HeroEnters();
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(BagTests.Item(971, 20001, 1));
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
            GameHarness.Push(ServerCmdDef.S_BADGE_UPLEVEL_ACK, new BadgeUp { Res = 0, BagType = 1, ItemObj = 971, NewItemObj = 972, NewItem = BagTests.Item(972, 20001, 1) });
            Assert.Null(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(971));
            Assert.NotNull(Singleton<ItemModel>.Instance.GetItemPropertyDataInBagByObjId(972));
            World.Leave();
        }

        /// <summary>任务 50 史诗副本：服务器把主角送进史诗副本的地图（地图号_副本号；DuplicateDB 201 的 DmTab 是史诗），主界面显示召唤首领的按钮。</summary>
        [Fact]
        public void EpicDungeonMapShowsTheCallBossButton()
        {
            var main = new MidMainView(World.Enter(level: 30).view);
            Assert.False(main.btnCallBoss.visible);
            GameHarness.Push(ServerCmdDef.APPEAR_MAP_PROPERTY, new AppearMapProperty { MapCode = "2001_201" });
            DungeonTests.HeroAppears();
            Assert.True(GameHarness.RunUntil(() => !LoadSceneManager.Instance.isLoading && LoadSceneManager.Instance.sceneId == "2001" && UIMgr.Instance.PanelIsShow(UIDefine.MainView)));
            Assert.True(main.btnCallBoss.visible);
            World.Leave();
        }

        /// <summary>任务里的钓鱼步骤（TaskModule 给进度条的 collectType 是 Fishing）：主界面的进度条开始时，主角抛竿，发出抛竿的动作。</summary>
        [Fact]
        public void FishingStepBarThrowsTheRod()
        {
            World.Enter();
            GameHarness.Drain();
            Singleton<ToolManager>.Instance.ShowMainViewProgramBar(new TransmitData { time = 5, interruptType = 1, isPlayCollectAction = true, collectType = EnumCollectType.Fishing });
            UINT_32 action = GameHarness.Expect(ClientCmdDef.C_SET_ACTION, UINT_32.Parser);
            Assert.Equal((uint)EnumAttrActionType.FishThrow, action.Uint32Value);
            Singleton<ToolManager>.Instance.KillMainViewProgramBar();
            World.Leave();
        }
    }
}
