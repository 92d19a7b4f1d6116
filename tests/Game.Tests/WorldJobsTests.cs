using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>主城里的任务（9–15、77、78）：从 World.Enter 进入的主城出发，玩家从 MainView 和它打开的界面操作，请求发往网关，网关的回答推回来。</summary>
    public class WorldJobsTests
    {
        /// <summary>任务 14 与 10：点小地图打开 MapView，本地图列出 NpcListDB 里本图的 NPC 和传送阵；点 NPC 一行，主角寻路走过去，发出移动。</summary>
        [Fact]
        public void MiniMapOpensTheLocalMapWhoseNpcRowWalksThere()
        {
            var main = new MidMainView(World.Enter().view);
            Assert.True(Stage.inst.SimulateClick(main.objMiniMap.GetChild("mapItemCom")));
            Assert.True(GameHarness.RunUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));

            var map = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view);
            var tree = (GTree)map.bigMap.GetChild("msgListView").asCom.GetChild("msgList");
            MapMsgItemCom npcRow = null;
            for (int i = 0; i < tree.numChildren; i++)
            {
                if (tree.GetChildAt(i) is MapMsgItemCom row && row.GetChild("name").text == "杂货商人")
                {
                    npcRow = row;
                }
            }
            Assert.NotNull(npcRow);
            Assert.Equal(2, tree.rootNode.GetChildAt(1).numChildren); // 主城的两个 NPC
            Assert.Equal(1, tree.rootNode.GetChildAt(0).numChildren); // 去野外的传送阵

            Assert.True(Stage.inst.SimulateClick(npcRow));
            Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
            var move = GameHarness.Expect(ClientCmdDef.MOVE, ObjMove.Parser);
            Assert.Equal((int)EnumMoveType.START, move.MoveType);

            UIMgr.Instance.HidePanel(UIDefine.MapView);
            Singleton<AIFindPathModel>.Instance.StopFindPath();
        }
    }
}
