using System;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>角色成长（任务 30–38）：各界面从主界面的入口（InterfaceJumpManager 的跳转、打开它的界面）打开，列出表里的行与服务器的数据，操作发出请求，回包改变界面。</summary>
    public class GrowthTests
    {
        /// <summary>进游戏：主角 1 级、职业 1（如 HERO_DATA_INFO 之后），模块如 GameInit 所启。</summary>
        private static void Enter()
        {
            GameHarness.EnterGame();
            GameHarness.Hero(1, (PropCode.Attr_Level, 1), (PropCode.Attr_Job, 1), (PropCode.Attr_Sex, (int)EnumSex.Boy));
            Singleton<FunOpenManager>.Instance.UpdateAllFunOpenInfo();
        }

        /// <summary>跑帧直到界面显示，返回它。</summary>
        private static T Shown<T>(UIPanelType type) where T : UIPanelBase
        {
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(type), 100));
            PlayerLoopRunner.RunFrames(2);
            return (T)UIMgr.Instance.GetPanel(type.name);
        }

        private static void Close(params UIPanelType[] types)
        {
            foreach (UIPanelType type in types)
            {
                UIMgr.Instance.HidePanel(type);
            }
            PlayerLoopRunner.RunFrame();
        }

        private static void Click(GObject obj)
        {
            Assert.True(Stage.inst.SimulateClick(obj));
        }

        /// <summary>背包里放 count 个 itemId（PACKAGEITEM）。</summary>
        private static void Bag(uint objId, int itemId, int count)
        {
            Singleton<ItemModule>.Instance.StartUp();
            var item = new ObjProperty { ObjID = objId };
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_ItemIdx, IntValue = itemId });
            item.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_Dura, IntValue = count });
            var bag = new PakageItem { CurPage = 1, TotalPage = 1 };
            bag.PakageItem_.Add(item);
            GameHarness.Push(ServerCmdDef.PACKAGEITEM, bag);
        }

        /// <summary>任务 35：称号界面（跳转 2036）列出 TitleDB 的称号，选中已有的一个点佩戴发出请求，回包后它显示为已佩戴。</summary>
        [Fact]
        public void TitleViewListsAndWears()
        {
            Enter();
            Singleton<TitleModule>.Instance.Startup();
            var list = new NewTitleList();
            list.Per.Add(new NewTitlePer { Titleid = 30002 });
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, list);
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, new NewTitleWear { Titleid = 30002, Res = 0 });

            Assert.True(Singleton<InterfaceJumpManager>.Instance.JumpInterface(2036));
            var view = Shown<TitleView>(UIDefine.TitleView);
            var mid = new MidTitleView(view.view);
            GList titles = mid.comTitleList.GetChild("listTitle").asList;
            Assert.Equal(2, titles.numItems);
            GComponent second = titles.GetChildAt(1).asCom;
            Assert.Equal(2, second.GetController("state").selectedIndex); // 已激活
            Click(second);
            GameHarness.Drain();
            Click(mid.opBtn);
            Assert.Equal(30002, GameHarness.Expect(ClientCmdDef.C_NEWTITLE_WEAR_REQ, NewTitleWear.Parser).Titleid);
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_WEAR_ACK, new NewTitleWear { Titleid = 30002, Res = 0 });
            PlayerLoopRunner.RunFrame();
            Assert.Equal(1, titles.GetChildAt(1).asCom.GetController("wear").selectedIndex);
            Close(UIDefine.TitleView);
        }

        /// <summary>任务 33：坐骑界面（跳转 2028）列出服务器给的坐骑，设常用发出请求；培养界面由它打开，材料够时升级发出请求，回包后等级变了。</summary>
        [Fact]
        public void RidingMainAndTraining()
        {
            Enter();
            Singleton<RidingModule>.Instance.Startup();
            var all = new RidingData { BookLevel = 1 };
            all.RidingMap.Add(1, new OneRiding { Level = 1 });
            all.RidingMap.Add(2, new OneRiding { Level = 1 });
            GameHarness.Push(ServerCmdDef.S_RIDING_ALL_DATA, all);
            Bag(801, 21001, 5);

            Assert.True(Singleton<InterfaceJumpManager>.Instance.JumpInterface(2028));
            var view = Shown<RidingMainView>(UIDefine.RidingMainView);
            var dev = new MidRidingDevelopmentSubView(view.view.GetChild("ridingDevelopmentSubView").asCom);
            Assert.Equal(2, dev.listItems.numItems);
            GameHarness.Drain();
            Click(dev.btnSetDefault);
            var opt = GameHarness.Expect(ClientCmdDef.C_RIDING_SET_FREQUENTLY, RidingOpt.Parser);
            Assert.Equal(1, opt.Opt);

            Click(dev.btnTraining);
            var training = Shown<RidingTrainingView>(UIDefine.RidingTrainingView);
            var mid = new MidRidingTrainingView(training.view);
            GameHarness.Drain();
            Click(mid.btnUpLevel);
            Assert.Equal(opt.Id, GameHarness.Expect(ClientCmdDef.C_RIDING_UPGRADE, RidingUpgrade.Parser).Id);
            GameHarness.Push(ServerCmdDef.S_RIDING_UPGRADE_ACK, new RidingUpgrade { Ret = 0, Id = opt.Id, Level = 2 });
            Assert.Equal(2, Singleton<RidingModel>.Instance.GetCOneRiding(opt.Id).OnRiding.Level);
            Close(UIDefine.RidingTrainingView, UIDefine.RidingMainView);
        }
    }
}
