/*
 * Exercises the guild screens through clicks and pushed server messages. Without a guild, the menu
 * opens the join panel. With one, it opens the members panel, whose info, build, alliance, manage
 * and member tabs are each checked against the requests they send and the rows they list. Guild
 * state comes from the my-guild push built by Guild, whose JSON Property text the tests edit with
 * string Replace to add buffs, radiance or dungeon state. Member duty comes from member-list
 * pushes, so MeAsLeader must run before actions that need leader rights. Most tests end with a
 * guild-deleted notice, so the hero leaves the guild before the next test.
 */
using System.Linq;
using FairyGUI;
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>行会（任务 43–47）：主界面的联盟菜单开行会界面，列表、申请、创建，入会后成员管理界面；建筑、活动、行会副本、行会战。</summary>
    public class GuildTests
    {
        private static NewGuildData Guild(uint id, string name, int level)
        {
            // Builds a guild the way it arrives from the server: the id sits in BaseData and
            // everything else is a JSON string in Property. Every building is at level 1 except
            // building 4, which is at level 2. Tests rewrite this text with Replace on the exact
            // substrings "fund":1000 and "buff":[], so both must keep this spelling.
            var data = new NewGuildData { BaseData = new NewGuildBaseData { GuildId = id } };
            data.BaseData.Property = "{\"id\":" + id + ",\"name\":\"" + name + "\",\"lvl\":" + level + ",\"degree\":10,\"num\":3,\"active\":1,\"flag\":1,\"flagc\":1,\"sysflag\":0,\"msname\":\"boss\",\"notice\":\"hi\",\"combatreq\":0,\"fund\":1000,\"buff\":[],\"auth\":[0,255,0,0,0,0],"
                + "\"build\":[{\"buildid\":0,\"buildlv\":1},{\"buildid\":1,\"buildlv\":1},{\"buildid\":2,\"buildlv\":1},{\"buildid\":3,\"buildlv\":1},{\"buildid\":4,\"buildlv\":2}]}"; // 英灵殿 2 级
            return data;
        }

        /// <summary>任务 43：没有行会时联盟菜单开加入界面，请求并列出行会，申请第一个；创建页选旗显示旗名（GuildBadgeDB），填名字创建，建成后换成成员管理界面。</summary>
        [Fact]
        public void JoinPanelListsAppliesAndCreates()
        {
            // This test starts with no guild, so the guild menu button opens the join panel rather
            // than the members panel.
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(main.GetButtonByFunctionId(EnumFunctionId.Guild)));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildJoinPanel)));
                // Opening the join panel sends the guild list request at once. Drain ran first, so
                // this Expect reads it.
                GameHarness.Expect(ClientCmdDef.C_NEWGUILD_GETLIST, NewGuildGetList.Parser);
                var panel = new MidGuildJoinPanel(UIMgr.Instance.GetPanel(UIDefine.GuildJoinPanel.name).view);
                var join = new MidGuildJoinView(panel.viewJoin);

                var list = new NewGuildGetList { StartIdx = 0, IsEnd = 1 };
                list.GuildList.Add(Guild(501, "龙城", 2));
                list.GuildList.Add(Guild(502, "虎门", 3));
                // Two guilds are pushed. Both rows must list, and the first row shows the guild
                // pushed second.
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_GETLIST_NTF, list);
                Assert.Equal(2, join.listInfo.numItems);
                Assert.Equal("虎门", join.listInfo.GetChildAt(0).asCom.GetChild("labGuildName").text);
                Assert.True(Stage.inst.SimulateClick(join.viewInfo.GetChild("btnApply")));
                // Apply sends the id of the guild shown in the info view, here 502.
                Assert.Equal(502u, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_APPLYJOIN, NewGuildApplyJoin.Parser).Guildid);
                // 私聊会长：按会长名要离线资料（行会查询），服务器原样带回查询类型；会长在线，开好友界面
                Assert.True(Stage.inst.SimulateClick(join.viewInfo.GetChild("btnChat")));
                GetOfflineRelationInfo ask = GameHarness.Expect(ClientCmdDef.C_GET_OFFLINE_DATA, GetOfflineRelationInfo.Parser);
                Assert.Equal(("boss", (int)FindPlayerType.Guild), (ask.RoleName, ask.GetType));
                // The reply echoes the query type and marks the leader as online, which leads the
                // client to open the friend view.
                GameHarness.Push(ServerCmdDef.S_GET_OFFLINE_DATA, new GetOfflineRelationInfo { RoleName = "boss", GetType = ask.GetType, Data = new RelationData { PlayerID = 8001, PlayerName = "boss", Level = 30, Job = 1, Sex = 1, OnLine = 1 } });
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.FriendView)));
                UIMgr.Instance.HidePanel(UIDefine.FriendView);

                // 创建页签（页签按钮在包里连着 cUi）
                Assert.True(Stage.inst.SimulateClick(panel.btnTab2));
                var create = new MidGuildCreateView(panel.viewCreate);
                Assert.True(Stage.inst.SimulateClick(create.listFalg.GetChildAt(1))); // 第二面旗：GuildBadgeDB 2 的名字
                Assert.Equal("苍鹰", create.labFalgName.text);
                create.inputName.SimulateInput("凤阁");
                Assert.True(Stage.inst.SimulateClick(create.listColor.GetChildAt(2))); // 选第三种颜色
                Assert.True(Stage.inst.SimulateClick(create.btnCreate));
                NewCreateGuild created = GameHarness.Expect(ClientCmdDef.C_NEWGUILD_CREATE, NewCreateGuild.Parser);
                // The third colour, clicked at index 2, goes out as FlagColorIdx 3, together with
                // the typed name.
                Assert.Equal(("凤阁", 3u), (created.Name, created.FlagColorIdx));
                // The my-guild push comes before the create ack. After both, the members panel
                // shows and the join panel is gone.
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_CREATE_ACK, new NewCreateGuild { Result = 0 });
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildMembersManagedPanel)));
                Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.GuildJoinPanel));
            });
        }

        /// <summary>任务 43–46：有行会时联盟菜单开成员管理界面，结盟页列出盟友，会长的改名界面显示行会的旗名（GuildBadgeDB），事件页列出服务器的事件（GuildEventDB）；行会信息页的祈祷、捐献按钮开各自界面并发请求（祈祷次数按 GuildActivityDB），商店按钮切到建筑页的藏宝阁，副本按钮开行会副本详情；最后行会解散。</summary>
        [Fact]
        public void MembersPanelActivitiesStoreAndDungeon()
        {
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                // The guild is pushed before the menu click, so the click opens the members panel
                // instead of the join panel.
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(main.GetButtonByFunctionId(EnumFunctionId.Guild)));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildMembersManagedPanel)));
                var panel = new MidGuildMembersManagedPanel(UIMgr.Instance.GetPanel(UIDefine.GuildMembersManagedPanel.name).view);
                var info = new MidGuildInfoPage(panel.GuildInfoPage);

                Assert.True(Stage.inst.SimulateClick(info.listBtn.GetChild("btnPrayer")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildActivityPrayerView)));
                GComponent prayer = UIMgr.Instance.GetPanel(UIDefine.GuildActivityPrayerView.name).view;
                // The prayer label shows three of three prayers left, from the activity config.
                Assert.Contains("3[/color]/3", prayer.GetChild("labCount").text);
                Assert.True(Stage.inst.SimulateClick(prayer.GetChild("viewItem1").asCom.GetChild("btnPrayer1")));
                // A prayer sends request type 1 and a donation sends type 3, both on the same
                // pray-or-donate command.
                Assert.Equal(1, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_PRAYORDONATE, NewGuildPrayOrDonate.Parser).Type);
                UIMgr.Instance.HidePanel(UIDefine.GuildActivityPrayerView);

                Assert.True(Stage.inst.SimulateClick(info.listBtn.GetChild("btnDonation")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildActivityDonationView)));
                Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.GuildActivityDonationView.name).view.GetChild("btnDonation")));
                Assert.Equal(3, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_PRAYORDONATE, NewGuildPrayOrDonate.Parser).Type);
                UIMgr.Instance.HidePanel(UIDefine.GuildActivityDonationView);

                Assert.True(Stage.inst.SimulateClick(info.listBtn.GetChild("btnShop")));
                // The shop button does not open a new panel. It moves the panel's cUi controller
                // to page 3, the build page, with the treasure hall shown.
                Assert.True(GameHarness.RunFramesUntil(() => panel.cUi.selectedIndex == 3));
                // 建筑页的藏宝阁（商店）：GuildShopDB 1 级的两件货，购买开通用购买界面
                GComponent museum = panel.GuildBuildPage.GetChild("viewMuseum").asCom;
                Assert.Equal(2, museum.GetChild("ShowItemsList").asList.numItems);
                Assert.True(Stage.inst.SimulateClick(museum.GetChild("BtnBuy")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonItemBuyView)));
                UIMgr.Instance.HidePanel(UIDefine.CommonItemBuyView);

                // 任务 43：结盟页列出盟友（服务器的盟友列表），空位补到三格
                var allies = new GuildFriendInfoList();
                allies.InfoList.Add(new GuildFriendInfo { GuildId = 777, GuildName = "狼堡" });
                GameHarness.Push(ServerCmdDef.S_GUILD_FRIEND_LIST, allies);
                Assert.True(Stage.inst.SimulateClick(panel.TabAlliance));
                GList allyList = panel.GuildAllianceView.GetChild("listMyGuildFriend").asList;
                // One ally plus two empty slots makes three rows. The second row's ctAlliance at 1
                // is the empty-slot state.
                Assert.Equal(3, allyList.numItems);
                Assert.Equal("狼堡", allyList.GetChildAt(0).asLabel.title);
                Assert.Equal(1, allyList.GetChildAt(1).asCom.GetController("ctAlliance").selectedIndex);
                // 会长的结盟按钮开查找行会：输入行会号查找，服务器回同一种操作带上找到的行会，界面显示它
                MeAsLeader();
                Assert.True(Stage.inst.SimulateClick(panel.GuildAllianceView.GetChild("btnInvite")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildSearchAllianceView)));
                var search = new MidGuildSearchAllianceView(UIMgr.Instance.GetPanel(UIDefine.GuildSearchAllianceView.name).view);
                search.inputFindId.SimulateInput("888");
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(search.btnFind));
                GuildFriend find = GameHarness.Expect(ClientCmdDef.C_GUILD_FRIEND_OPT_REQ, GuildFriend.Parser);
                // The typed text 888 is sent as the id to find.
                Assert.Equal(888u, find.FriendId);
                // The reply reuses the request's Opt and carries the guild found. The result
                // controller at 2 shows that guild.
                GameHarness.Push(ServerCmdDef.S_GUILD_FRIEND_ACK, new GuildFriend { Opt = find.Opt, FriendId = 888, GuildName = "鹰巢" });
                Assert.Equal(2, search.ctResult.selectedIndex);
                UIMgr.Instance.HidePanel(UIDefine.GuildSearchAllianceView);

                // 会长（职位 0）在信息页点改名：改名界面选中行会的旗（flag 1），显示 GuildBadgeDB 1 的名字
                var president = new NewGuildMemeberList { StartIdx = 0, IsEnd = 1 };
                // Here the hero is duty 0, the president. The rename view then selects the guild's
                // flag 1 and shows its name.
                president.Members.Add(Member(World.HeroId.ToString(), 0, "me"));
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, president);
                Assert.True(Stage.inst.SimulateClick(panel.TabInfo));
                Assert.True(Stage.inst.SimulateClick(info.btnRename));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildRenameView)));
                Assert.Equal("雄狮", new MidGuildRenameView(UIMgr.Instance.GetPanel(UIDefine.GuildRenameView.name).view).labFalgName.text);
                UIMgr.Instance.HidePanel(UIDefine.GuildRenameView);

                // 成员页签请求成员并列出服务器的成员，退出行会的冷却按等级取 GlobalDB LeaveGuildCdTime（分钟）；它的事件页签请求行会事件并列出服务器的事件
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(panel.TabMemberInfo));
                // Clicking the member tab requests the member list. The pushed list puts the hero
                // at duty 1 and adds a second member at duty 5.
                GameHarness.Expect(ClientCmdDef.C_NEWGUILD_GETMEMBER, NewGuildGetMemeber.Parser);
                var members = new NewGuildMemeberList { StartIdx = 0, IsEnd = 1 };
                members.Members.Add(Member(World.HeroId.ToString(), 1, "me"));
                members.Members.Add(Member("8001", 5, "他"));
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, members);
                GComponent membersPage = panel.MembersManagedPage.GetChild("MembersPage").asCom;
                Assert.Equal(2, membersPage.GetChild("PlayerList").asList.numItems);
                // The quit tip reads 12 hours, the cooldown for the hero's level.
                Assert.Equal("退出公会后12小时内无法加入其他公会", membersPage.GetChild("txtQuitTip").text);
                Assert.True(Stage.inst.SimulateClick(panel.MembersManagedPage.GetChild("btnTag2")));
                GameHarness.Expect(ClientCmdDef.C_NEWGUILD_GETEVENT, NewGuildGetEvent.Parser);
                // 服务器的事件（新的在后）：事件页倒序列出，按 GuildEventDB 的文字填参数（事件 6 的建筑号换成建筑名）
                long now = (long)(GameHarness.ServerNowMs / 1000);
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_EVENT_NTF, new NewGuildEventList
                {
                    Events = "[{\"id\":1,\"t\":" + (now - 60) + ",\"param\":[\"他\"]},{\"id\":6,\"t\":" + now + ",\"param\":[\"me\",\"2\",\"3\"]}]",
                });
                GList events = panel.MembersManagedPage.GetChild("EventPage").asCom.GetChild("EventList").asList;
                Assert.Equal(2, events.numItems);
                Assert.Equal("me将英灵殿升到了3级", events.GetChildAt(0).asCom.GetChild("EventDesText").text);
                Assert.Equal("他加入了公会", events.GetChildAt(1).asCom.GetChild("EventDesText").text);

                // 任务 46：信息页的副本按钮开行会副本详情：本阶段的行会副本（SeasonStageDB → GuildDuplicateDB 1 → DuplicateDB 3001）；不是会长不能开启
                Assert.True(Stage.inst.SimulateClick(panel.TabInfo));
                Assert.True(Stage.inst.SimulateClick(info.listBtn.GetChild("btnDungeon")));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildDungeonDetailView)));
                var detail = new MidGuildDungeonDetailView(UIMgr.Instance.GetPanel(UIDefine.GuildDungeonDetailView.name).view);
                // The dungeon detail shows one tab, the single guild dungeon of this stage.
                Assert.Equal(1, detail.tablist.numItems);
                GameHarness.Drain();
                Assert.True(Stage.inst.SimulateClick(detail.btnEnter));
                // The last member list made the hero duty 1, not president, so pressing enter
                // sends nothing and Next yields null.
                Assert.Null(GameHarness.Next());
                UIMgr.Instance.HidePanel(UIDefine.GuildDungeonDetailView);

                // Deleting the guild clears it in the model, so later tests start without a guild.
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
                Assert.False(Singleton<GuildModel>.Instance.HasGuild());
                UIMgr.Instance.HidePanel(UIDefine.GuildMembersManagedPanel);
            });
        }

        /// <summary>服务器的成员列表：我（职位 1；行会属性 auth 给职位 1 的权限 255）。</summary>
        private static void MeAsLeader()
        {
            // Each member-list push replaces the hero's duty. Calling this after another list
            // resets the hero to duty 1, which the guild's auth gives full rights.
            var members = new NewGuildMemeberList { StartIdx = 0, IsEnd = 1 };
            members.Members.Add(Member(World.HeroId.ToString(), 1, "me"));
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MEMBERLIST_NTF, members);
        }

        /// <summary>服务器的一个成员：成员行读的名字、号、等级、职业、性别与职位。</summary>
        private static NewGuildMember Member(string id, int duty, string name)
        {
            // Property is JSON with the duty, name and id spliced in. Level 30, job 1 and sex 1
            // are fixed for every member.
            return new NewGuildMember { PlayerId = id, Property = "{\"duty\":" + duty + ",\"name\":\"" + name + "\",\"id\":\"" + id + "\",\"lvl\":30,\"job\":1,\"sex\":1}" };
        }

        /// <summary>
        /// Clicks the guild menu button and waits for the members panel. It only works once the
        /// hero is in a guild, because without one the join panel opens instead.
        /// </summary>
        private static MidGuildMembersManagedPanel OpenMyGuild(MainView main)
        {
            Assert.True(Stage.inst.SimulateClick(main.GetButtonByFunctionId(EnumFunctionId.Guild)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildMembersManagedPanel)));
            return new MidGuildMembersManagedPanel(UIMgr.Instance.GetPanel(UIDefine.GuildMembersManagedPanel.name).view);
        }

        /// <summary>任务 43：管理页的入会审批列出服务器的申请人，选中一行同意、一行拒绝各发审批。任务 44：建筑页：议事厅列出 GuildAssemblyHallDB 的增益（补到六格），点一个开增益提示，购买发请求，服务器的行会数据里的在用增益列出；英灵殿列出行会技能（GuildValhallaDB → SkillDB），学习发请求，回包与新的技能属性后等级变；升级按钮发建筑升级。</summary>
        [Fact]
        public void BuildPageChamberBuysBuffsAndValhallaLearnsSkills()
        {
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
                // The hero is made leader before the panel opens, so the manage tab's red dot for
                // pending applicants can show.
                MeAsLeader();
                // 服务器的申请列表：玩家号 → [职业, 等级, 战力, 过期时间, 名字, 性别, 发型]（客是女法师：头像查 CharacterCreationDB 22）
                long expire = (long)(GameHarness.ServerNowMs / 1000) + 3600;
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_APPLYINFO_NTF, new NewGuildApplyInfo
                {
                    ApplyInfo = "{\"8001\":[1,30,5000," + expire + ",\"他\",1,1],\"8002\":[2,28,4000," + expire + ",\"客\",2,1]}",
                });
                GameHarness.Drain();
                var panel = OpenMyGuild(main);
                Assert.True(panel.TabManage.GetChild("redPoint").visible); // 有人申请入会、我是会长：管理页签的红点（GuildModel 登记）
                Assert.True(panel.TabBuild.GetChild("redPoint").visible); // 有可买的增益或可学的行会技能：建设页签的红点

                // 任务 43：管理页的入会审批页列出申请人；选中一行点同意发审批（同意），一行的拒绝按钮发审批（拒绝）
                Assert.True(Stage.inst.SimulateClick(panel.TabManage));
                Assert.True(Stage.inst.SimulateClick(panel.GuildManagedPage.GetChild("btnTag1")));
                GComponent conform = panel.GuildManagedPage.GetChild("EnterConformPage").asCom;
                GList applicants = conform.GetChild("PlayerList").asList;
                Assert.Equal(2, applicants.numItems);
                Assert.Equal("客", applicants.GetChildAt(1).asCom.GetChild("NameText").text);
                Assert.Equal("28", applicants.GetChildAt(1).asCom.GetChild("LevelText").text);
                // The second row is the mage applicant. Selecting it and pressing approve sends
                // only that player with IsAgree 1.
                Assert.True(Stage.inst.SimulateClick(applicants.GetChildAt(1)));
                Assert.True(Stage.inst.SimulateClick(conform.GetChild("btnConform")));
                NewGuildApproveConfirm approve = GameHarness.Expect(ClientCmdDef.C_NEWGUILD_MASTERAPPROVE, NewGuildApproveConfirm.Parser);
                Assert.Equal(new[] { "8002" }, approve.PlayerId);
                Assert.Equal(1u, approve.IsAgree);
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_APPLYINFO_NTF, new NewGuildApplyInfo { ApplyInfo = "{\"8001\":[1,30,5000," + expire + ",\"他\",1,1]}" }); // 客已批：列表重排，没有选中的人
                Assert.Equal(1, applicants.numItems);
                Assert.True(Stage.inst.SimulateClick(conform.GetChild("btnConform"))); // 不再把批过的客发去审批（下面第一条审批是拒绝）
                Assert.True(Stage.inst.SimulateClick(applicants.GetChildAt(0).asCom.GetChild("btnRefuse")));
                // The refuse button on the remaining row sends that player with IsAgree 0.
                NewGuildApproveConfirm refuse = GameHarness.Expect(ClientCmdDef.C_NEWGUILD_MASTERAPPROVE, NewGuildApproveConfirm.Parser);
                Assert.Equal(new[] { "8001" }, refuse.PlayerId);
                Assert.Equal(0u, refuse.IsAgree);

                Assert.True(Stage.inst.SimulateClick(panel.TabBuild));
                Assert.True(Stage.inst.SimulateClick(panel.GuildBuildPage.GetChild("tabChamber"))); // 议事厅
                GComponent chamber = panel.GuildBuildPage.GetChild("viewChamber").asCom;
                GList buffs = chamber.GetChild("listSkill").asList;
                // The council hall's buffs are padded out to six slots.
                Assert.Equal(6, buffs.numItems);
                Assert.True(Stage.inst.SimulateClick(buffs.GetChildAt(1)));
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildSkillTipView)));
                // Clicking the second buff opens its tip with the buff's description.
                Assert.Equal("行会增益，攻击提升20%", new MidGuildSkillTipView(UIMgr.Instance.GetPanel(UIDefine.GuildSkillTipView.name).view).labDec.text);
                UIMgr.Instance.HidePanel(UIDefine.GuildSkillTipView);
                Assert.Contains("800", chamber.GetChild("labCost").text);
                Assert.True(Stage.inst.SimulateClick(chamber.GetChild("btnBuy")));
                // Buying sends buff id 102, the buff selected by the click on the second slot, at
                // the cost of 800 shown above.
                Assert.Equal(102u, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_BUY_BUFF, NewGuildBuyBuff.Parser).Id);
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_BUY_BUFF_ACK, new NewGuildBuyBuff { Result = 0 });
                var bought = Guild(503, "凤阁", 1);
                // The guild push with buff 102 added to the buff list makes the bought buff appear
                // in the active list.
                bought.BaseData.Property = bought.BaseData.Property.Replace("\"buff\":[]", "\"buff\":[[102,1800]]");
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, bought);
                Assert.Equal("行会增益二", chamber.GetChild("listSkill2").asList.GetChildAt(0).asCom.GetChild("title").text);

                Assert.True(Stage.inst.SimulateClick(panel.GuildBuildPage.GetChild("tabValhalla"))); // 英灵殿
                GComponent valhalla = panel.GuildBuildPage.GetChild("viewValhalla").asCom;
                GList skills = valhalla.GetChild("listSkill").asList;
                Assert.Equal(2, skills.numItems);
                // Before learning, the skill is at level 0 and the next level costs 100.
                Assert.Equal("Lv：0", valhalla.GetChild("labLevel").text);
                Assert.Equal("100", valhalla.GetChild("labCost").text);
                Assert.True(Stage.inst.SimulateClick(valhalla.GetChild("btnBuy")));
                Assert.Equal(90001, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_LEARN_SKILL, NewGuildLearnSkill.Parser).Skillid);
                var learnt = new ObjProperty { ObjID = World.HeroId };
                // The learnt guild skills arrive as a hero property whose text is "skill:level".
                // The property is pushed before the ack, so the refreshed page reads level 1.
                learnt.Objprops.Add(new PerProperty { ProperCode = (int)PropCode.Attr_GuildSkills, ValType = 8, StrValue = Google.Protobuf.ByteString.CopyFromUtf8("90001:1") });
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, learnt);
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_LEARN_SKILL_ACK, new NewGuildLearnSkill { Result = 0 });
                Assert.Equal("Lv：1", valhalla.GetChild("labLevel").text);
                // At level 1 the next level costs 200.
                Assert.Equal("200", valhalla.GetChild("labCost").text);
                // The same message is reused with the level raised to 2, which puts the next cost
                // at 300.
                learnt.Objprops[0].StrValue = Google.Protobuf.ByteString.CopyFromUtf8("90001:2");
                GameHarness.Push(ServerCmdDef.HERO_PROPERTY_CHANGE, learnt);
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_LEARN_SKILL_ACK, new NewGuildLearnSkill { Result = 0 });
                Assert.Equal("300", valhalla.GetChild("labCost").text); // 英灵殿 2 级（GuildValhallaDB 第 2 行）：这个技能可学到 3 级

                Assert.True(Stage.inst.SimulateClick(panel.GuildBuildPage.GetChild("BtnUpGrade")));
                // The upgrade button sends the building type of the hall in view.
                Assert.Equal((int)GuildBuildMsgType.Hero, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_BUILDUPLV, NewGuildBuildUpLv.Parser).Id);
                UIMgr.Instance.HidePanel(UIDefine.GuildMembersManagedPanel);
                // The panel is hidden before the guild is deleted.
                GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
            });
        }

        /// <summary>任务 45：信息页的召唤按钮开召唤首领界面，列出本赛季本图的 GuildSummonMonsterDB 首领；在这张图里召唤要确认花费，确认发请求，成功回包关界面。货币栏奥克拉分数的加号开兑换界面：没有光辉不发，有了按兑换比例发。</summary>
        [Fact]
        public void CallsTheBossAndConvertsRadiance()
        {
            MainView main = World.Enter();
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
            // The hero must be leader to summon a boss and to convert radiance.
            MeAsLeader();
            GameHarness.Drain();
            var panel = OpenMyGuild(main);
            var info = new MidGuildInfoPage(panel.GuildInfoPage);
            Assert.True(Stage.inst.SimulateClick(info.listBtn.GetChild("btnCallACBoss")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildCallACBossView)));
            var call = new MidGuildCallACBossView(UIMgr.Instance.GetPanel(UIDefine.GuildCallACBossView.name).view);
            Assert.Equal(1, call.listMap.numItems);
            // The summon view lists one map and two bosses. The second boss is the one summoned.
            Assert.Equal(2, call.listBoss.numItems);
            GComponent boss = call.listBoss.GetChildAt(1).asCom;
            Assert.Equal("骷髅队长", boss.GetChild("txtBossName").text);
            Assert.True(Stage.inst.SimulateClick(boss.GetChild("btnCall")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            // Confirming the cost sends the boss's monster id 1204. The matching ack closes the
            // summon view.
            Assert.Equal(1204u, GameHarness.Expect(ClientCmdDef.C_GUILD_SUMMON_MONSTER_REQ, GuildSummonMonster.Parser).MonsterId);
            GameHarness.Push(ServerCmdDef.S_GUILD_SUMMON_MONSTER_ACK, new GuildSummonMonster { MonsterId = 1204 });
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.GuildCallACBossView));

            // 货币栏第一格是奥克拉分数（GuildMembersManagedPanel.InitMoneyBar）
            GObject add = panel.moneyBar.GetChild("listMoney").asList.GetChildAt(0).asCom.GetChild("btnAdd");
            Assert.True(Stage.inst.SimulateClick(add));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildConvertResView)));
            GComponent convert = UIMgr.Instance.GetPanel(UIDefine.GuildConvertResView.name).view;
            Assert.True(Stage.inst.SimulateClick(convert.GetChild("btnConfirm")));
            // With no radiance in the guild, confirming sends nothing: Next yields null.
            Assert.Null(GameHarness.Next());
            UIMgr.Instance.HidePanel(UIDefine.GuildConvertResView);
            var rich = Guild(503, "凤阁", 1);
            // Adding kinggold 5 after the fund gives the guild radiance to convert.
            rich.BaseData.Property = rich.BaseData.Property.Replace("\"fund\":1000", "\"fund\":1000,\"kinggold\":5");
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, rich);
            Assert.True(Stage.inst.SimulateClick(add));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildConvertResView)));
            Assert.True(Stage.inst.SimulateClick(convert.GetChild("btnConfirm")));
            // The conversion then sends a count of 1, and the dialog closes after sending.
            Assert.Equal(1u, GameHarness.Expect(ClientCmdDef.C_GUILD_BUY_OKLA_SCORE, BuyGuildOklaScore.Parser).Count);
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.GuildConvertResView));
            UIMgr.Instance.HidePanel(UIDefine.GuildMembersManagedPanel);
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
        }

        /// <summary>行会副本在准备中（行会属性没有 sdstate，即 0）：信息页的副本按钮亮着；点它开过详情后，按钮与行会副本的红点都熄了。</summary>
        [Fact]
        public void DungeonBadgeGoesOffOnceOpened()
        {
            MainView main = World.Enter(30);
            Singleton<GuildDungeonModel>.Instance.Clear(); // 这个角色还没点过副本按钮
            // The guild is level 30, the level the guild dungeon opens at, and there is no
            // sdstate, so the dungeon counts as in preparation.
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 30)); // GlobalDB 的 GuildDupOpenLv：行会 30 级开副本
            MeAsLeader();
            var panel = OpenMyGuild(main);
            GButton dungeon = new MidGuildInfoPage(panel.GuildInfoPage).listBtn.GetChild("btnDungeon").asButton;
            Assert.Equal(2, dungeon.GetController("ctRemind").selectedIndex); // 还有准备次数（GuildDuplicateDB 1 的 PreparationNum）
            Assert.True(Stage.inst.SimulateClick(dungeon));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildDungeonDetailView)));
            UIMgr.Instance.HidePanel(UIDefine.GuildDungeonDetailView);
            // Opening the detail view once clears the guild dungeon red state, and the button's
            // reminder controller returns to 0.
            Assert.False(Singleton<RedManager>.Instance.GetRedState(RedTypes.GUILD_DUNGEON_REMAIN));
            Assert.Equal(0, dungeon.GetController("ctRemind").selectedIndex);
            UIMgr.Instance.HidePanel(UIDefine.GuildMembersManagedPanel);
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
        }

        /// <summary>任务 46：会长从行会副本详情开启（确认后发开启请求）；服务器说行会在挑战中，确认前往发传送；进了副本地图（地图号_3001），
        /// 战斗中主界面的行会副本条按服务器的副本信息显示能量怪进度，前往让主角寻路；副本菜单列出快捷指令（DuplicateAssistDB），点一条发出；
        /// 指挥在地图上点位置输入指令发出，服务器的指令列表进菜单。</summary>
        [Fact]
        public void GuildDungeonOpensEntersAndShowsTheFight()
        {
            MainView main = World.Enter(30);
            // Every building is at level 1 and the hero is leader, so the enter button can open a
            // dungeon once the time allows it.
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
            MeAsLeader();
            var panel = OpenMyGuild(main);
            Assert.True(Stage.inst.SimulateClick(new MidGuildInfoPage(panel.GuildInfoPage).listBtn.GetChild("btnDungeon")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildDungeonDetailView)));
            var detail = new MidGuildDungeonDetailView(UIMgr.Instance.GetPanel(UIDefine.GuildDungeonDetailView.name).view);
            // 服务器时间（进游戏服的通知重新对时）：23:56 在 GlobalDB 的 GuildDungeonTime（不能开启的时段）里，不开确认框；14:00 可以
            void ServerTime(int hour, int minute)
            {
                // Builds the time at UTC+8 and pushes it as an enter-server notice, which resets
                // the client clock to that hour and minute.
                long at = new System.DateTimeOffset(2026, 12, 16, hour, minute, 0, System.TimeSpan.FromHours(8)).ToUnixTimeSeconds();
                GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)at * 1000, ServerOpenTime = "2026-12-01 00:00:00", TimeZoneOffset = 8 * 3600 });
            }
            ServerTime(23, 56);
            Assert.True(Stage.inst.SimulateClick(detail.btnEnter));
            // At 23:56 no confirm dialog opens within 20 frames, so RunFramesUntil returns false.
            Assert.False(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 20, 2));
            ServerTime(14, 0);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(detail.btnEnter));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            GuildSeasonDupOpt open = GameHarness.Expect(ClientCmdDef.C_GUILD_SEASON_DUP_OPT, GuildSeasonDupOpt.Parser);
            // Opening sends OptType 1 for guild dungeon 1.
            Assert.Equal(1, open.OptType);
            Assert.Equal(1u, open.GuildDupId);

            // 服务器：行会副本 1 在挑战中（行会属性 sdid、sdstate），开启成功
            var challenging = Guild(503, "凤阁", 1);
            // sdid 1 with sdstate 2 marks dungeon 1 as being challenged.
            challenging.BaseData.Property = challenging.BaseData.Property.Replace("\"fund\":1000", "\"fund\":1000,\"sdid\":1,\"sdstate\":2");
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, challenging);
            // The open ack closes the detail view. Because the guild is now in the challenge, the
            // client asks to go there, and confirming sends OptType 3.
            GameHarness.Push(ServerCmdDef.S_GUILD_SEASON_DUP_OPT, new GuildSeasonDupOpt { OptType = 1, GuildDupId = 1 });
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.GuildDungeonDetailView));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.CommonCheckView), 100, 2));
            Assert.True(Stage.inst.SimulateClick(UIMgr.Instance.GetPanel(UIDefine.CommonCheckView.name).view.GetChild("btnOk")));
            Assert.Equal(3, GameHarness.Expect(ClientCmdDef.C_GUILD_SEASON_DUP_OPT, GuildSeasonDupOpt.Parser).OptType);

            // 服务器：传进副本地图，副本信息（第 1 阶段：能量怪 3/5）
            World.SwitchMap(new AppearMapProperty { MapCode = "2001_3001" }, DungeonTests.HeroAppears,
                () => LoadSceneManager.Instance.sceneId == "2001" && CharManager.Instance.GetHeroAgent()?.GetComponent<ComHero>().isInitFinish == true);
            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
            GComponent task = new MidMainView(main.view).objTask.asCom; // 场景换完，任务栏换到行会战页（MainTaskView 的 ctType 3）
            Assert.True(GameHarness.RunFramesUntil(() => task.GetController("ctType").selectedIndex == 3));
            // sdstate 3 is the fighting state, which the fight bar needs before it reads the
            // dungeon plan.
            challenging.BaseData.Property = challenging.BaseData.Property.Replace("\"sdstate\":2", "\"sdstate\":3"); // 战斗中
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, challenging);
            // The plan gives dungeon 3001 with 3 of 5 energy monsters killed.
            var info = new DuplicationInfo { DmID = 3001, State = 1, RemainTime = 600000 };
            info.MonList.Add(new NewDuplicationKill { MonsterId = 1203, CurKillNum = 3, MaxKillNum = 5 });
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_PLAN_INFO, info);
            var mid = new MidMainView(main.view);
            GComponent fight = task.GetChild("objSeasonDungeon").asCom;
            // The fight bar's ctState 3 is the normal-fight page, and ctStage 0 is its first
            // stage.
            Assert.Equal(3, fight.GetController("ctState").selectedIndex);
            GComponent normal = fight.GetChild("comFightNormal").asCom;
            Assert.Equal(0, normal.GetController("ctStage").selectedIndex);
            Assert.Equal("击杀能量怪获得能量", normal.GetChild("txtDes").text);
            // The go button starts pathfinding. It is stopped straight away so the hero does not
            // move during later steps.
            Assert.True(Stage.inst.SimulateClick(normal.GetChild("btnGo")));
            Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(fight.GetChild("btnCallMember"))); // 召集成员：同备战界面的召集（操作 8）
            Assert.Equal(8, GameHarness.Expect(ClientCmdDef.C_GUILD_SEASON_DUP_OPT, GuildSeasonDupOpt.Parser).OptType);

            // 副本菜单：快捷指令
            GameHarness.Drain();
            GComponent menu = mid.objGuildDupMenu.asCom;
            Assert.True(Stage.inst.SimulateClick(menu.GetChild("btnCall"))); // 快捷指令页
            GList calls = menu.GetChild("listCall").asList;
            // The quick-command page lists three commands. Clicking the second one sends OptType
            // 103 with its content text.
            Assert.Equal(3, calls.numItems);
            Assert.True(Stage.inst.SimulateClick(calls.GetChildAt(1)));
            DuplicationOpt call = GameHarness.Expect(ClientCmdDef.C_DUPLICATE_OPTREQ, DuplicationOpt.Parser);
            Assert.Equal(103, call.OptType);
            Assert.Equal("进攻", call.DirectInfo.DirectContent);

            // 指挥：菜单的指挥开地图（指挥模式），点地图上的位置开指令输入，确认发带坐标的指令；服务器的指令列表进菜单的指令页
            Assert.True(Stage.inst.SimulateClick(menu.GetChild("btnCommand")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.MapView)));
            GComponent bigMap = new MidMapView(UIMgr.Instance.GetPanel(UIDefine.MapView.name).view).bigMap;
            // Clicking a spot on the big map, in command mode, opens the instruction input.
            Assert.True(Stage.inst.SimulateClick(bigMap.GetChild("mapArea").asCom.GetChild("mapItem")));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildDungeonInputView)));
            var input = new MidGuildDungeonInputView(UIMgr.Instance.GetPanel(UIDefine.GuildDungeonInputView.name).view);
            input.input.text = "这里集合";
            Assert.True(Stage.inst.SimulateClick(input.btnConfirm));
            DuplicationOpt direct = GameHarness.Expect(ClientCmdDef.C_DUPLICATE_OPTREQ, DuplicationOpt.Parser);
            Assert.Equal(103, direct.OptType);
            // The typed instruction goes out as OptType 103, with DirectType 2 and the text that
            // was typed.
            Assert.Equal(2, direct.DirectInfo.DirectType);
            Assert.Equal("这里集合", direct.DirectInfo.DirectContent);
            UIMgr.Instance.HidePanel(UIDefine.MapView);
            var directs = new DupDirectList { IsEnd = 1 };
            // The pushed list echoes the same command with the coordinates the client sent.
            directs.DirectList.Add(new DupDirectInfo { DirectIndex = 1, DirectType = 2, DirectContent = "这里集合", DirectX = direct.DirectInfo.DirectX, DirectY = direct.DirectInfo.DirectY });
            GameHarness.Push(ServerCmdDef.S_DUP_DIRECT_LIST, directs);
            Assert.True(Stage.inst.SimulateClick(menu.GetChild("btnIndicate"))); // 指令页
            GComponent indicate = menu.GetChild("comIndicate").asCom;
            // ctEmpty at 0 means the instruction list has entries.
            Assert.Equal(0, indicate.GetController("ctEmpty").selectedIndex);
            Assert.Contains("这里集合", indicate.GetChild("listIndicate").asList.GetChildAt(0).asButton.title);
            // 菜单每次打开都再要列表：回来的列表里有已有的这条，换掉它，不多一条
            GameHarness.Push(ServerCmdDef.S_DUP_DIRECT_LIST, directs);
            // Pushing the same list again replaces the existing entry, so exactly one instruction
            // remains.
            Assert.Single(Singleton<GuildDungeonModel>.Instance.GetDirectList());
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
        }

        /// <summary>任务 46：锁血的行会副本（DuplicateDB 3002，Ext 2）战斗中：主界面的行会副本条换成锁血页，首领名、两个分身增益（DuplicateAssistDB 的 BuffText），点增益开提示；
        /// 能量怪没杀够时前往去能量怪处；失败的结算开结算界面（伤害排名、我的名次），离开发离开请求。</summary>
        [Fact]
        public void LockBloodDungeonShowsBossBuffsAndEnergy()
        {
            MainView main = World.Enter(30);
            var battle = Guild(503, "凤阁", 1);
            // sdid 2 with sdstate 3 puts the guild in the fight of the second dungeon, the
            // lock-blood one.
            battle.BaseData.Property = battle.BaseData.Property.Replace("\"fund\":1000", "\"fund\":1000,\"sdid\":2,\"sdstate\":3");
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, battle);
            World.SwitchMap(new AppearMapProperty { MapCode = "2001_3002" }, DungeonTests.HeroAppears,
                () => LoadSceneManager.Instance.sceneId == "2001" && CharManager.Instance.GetHeroAgent()?.GetComponent<ComHero>().isInitFinish == true);
            UIMgr.Instance.HidePanel(UIDefine.LoadingView);
            GComponent task = new MidMainView(main.view).objTask.asCom; // 场景换完，任务栏换到行会战页（MainTaskView 的 ctType 3）
            Assert.True(GameHarness.RunFramesUntil(() => task.GetController("ctType").selectedIndex == 3));
            var info = new DuplicationInfo { DmID = 3002, State = 1, RemainTime = 600000 };
            info.MonList.Add(new NewDuplicationKill { MonsterId = 1203, CurKillNum = 2, MaxKillNum = 5 });
            // The plan shows only 2 of 5 energy monsters killed, so the go button heads for the
            // energy monsters.
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_PLAN_INFO, info);
            GComponent fight = task.GetChild("objSeasonDungeon").asCom;
            // ctState 1 is the lock-blood page, which shows the boss's name and its two buffs.
            Assert.Equal(1, fight.GetController("ctState").selectedIndex);
            GComponent lockBlood = fight.GetChild("comFightLockBlood").asCom;
            Assert.Equal("骷髅兵", lockBlood.GetChild("titleMonsterName").text);
            Assert.Equal("击杀能量怪获得能量", lockBlood.GetChild("txtDes").text);
            GList buffs = lockBlood.GetChild("listBuff").asList;
            Assert.Equal(2, buffs.numItems);
            Assert.True(Stage.inst.SimulateClick(buffs.GetChildAt(1)));
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildSkillTipView)));
            var tip = new MidGuildSkillTipView(UIMgr.Instance.GetPanel(UIDefine.GuildSkillTipView.name).view);
            // The tip for the second buff has the title checked here.
            Assert.Equal("削弱", tip.labTitle1.text);
            UIMgr.Instance.HidePanel(UIDefine.GuildSkillTipView);
            Assert.True(Stage.inst.SimulateClick(lockBlood.GetChild("btnGo")));
            Assert.True(Singleton<AIFindPathModel>.Instance.IsFindingPath());
            Singleton<AIFindPathModel>.Instance.StopFindPath();

            // 服务器的结算（失败）：结算界面按伤害排名，我的名次与伤害；离开发离开副本
            var over = new DuplicationSettlement { OptType = (int)DuplicationSettlementType.Fail, DmID = 3002 };
            over.HurtList.Add(new DuplicationHurt { PlayerName = "me", Hurt = 5, Rank = 2, ISZip = 1 }); // ISZip：伤害除以 100 发来，5 即 500
            over.HurtList.Add(new DuplicationHurt { PlayerName = "bob", Hurt = 900, Rank = 1 });
            GameHarness.Push(ServerCmdDef.S_DUPLICATE_SETTLEMENT, over);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.GuildDungeonResultView)));
            var result = new MidGuildDungeonResultView(UIMgr.Instance.GetPanel(UIDefine.GuildDungeonResultView.name).view);
            // Rows follow the hurt rank, so rank 1 is listed first.
            Assert.Equal(2, result.listRank.numItems);
            Assert.Equal("bob", result.listRank.GetChildAt(0).asCom.GetChild("txtName").text);
            Assert.Equal("2", result.txtMytRank.text);
            // The hero's damage arrives zipped as 5. Multiplied by 100 it shows as 500, with the
            // hero's rank 2 beside it.
            Assert.Equal("500", result.txtMyDamage.text);
            GameHarness.Drain();
            Assert.True(Stage.inst.SimulateClick(result.btnLeave));
            // The leave button sends a request for dungeon 3002.
            Assert.Equal(3002, GameHarness.Expect(ClientCmdDef.C_DUPLICATE_OPTREQ, DuplicationOpt.Parser).DmID);
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
        }

        /// <summary>任务 47：行会战：服务器推来的据点（GuildModule → GuildModel）按守方名数出本会占的；宣战发据点与资金；进战图成功的回包关掉行会界面。</summary>
        [Fact]
        public void GuildWarPointsDeclareAndEnterTheWarMap()
        {
            MainView main = World.Enter();
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
            MeAsLeader();
            OpenMyGuild(main);
            var points = new NewGuildDeclareWarInfoList();
            points.List.Add(new NewGuildDeclareWarInfo { Idx = 1, Defname = "凤阁" });
            points.List.Add(new NewGuildDeclareWarInfo { Idx = 2, Defname = "狼堡", Ackname = "凤阁", Fund = 300 });
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_GUILD_WARPOINT_NTF, points);
            var guild = Singleton<GuildModel>.Instance;
            // Only point 1 has this guild as defender, so the first item of HavePointCount is 1.
            // Point 2's fund of 300 is kept as pushed.
            Assert.Equal(1, guild.HavePointCount().Item1);
            Assert.Equal(300, guild.GetGVGInfo()[2].Fund);

            GameHarness.Drain();
            // SetGVGMoney sends the declare request straight away with point 2 and fund 500.
            guild.SetGVGMoney(2, 500);
            NewGuildDeclareWar declare = GameHarness.Expect(ClientCmdDef.C_NEWGUILD_DECLARE_WAR_REQ, NewGuildDeclareWar.Parser);
            Assert.Equal(2u, declare.Idx);
            Assert.Equal(500u, declare.Fund);
            // EnterGVGMap sends the enter request for point 2. A success reply (Res 0) closes the
            // guild panel within the frame limit.
            guild.EnterGVGMap(2);
            Assert.Equal(2u, GameHarness.Expect(ClientCmdDef.C_NEWGUILD_ENTER_GUILD_WAR_MAP, NewGuildGuildWarMapEnter.Parser).Idx);
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_ENTER_GUILD_WAR_MAP_ACK, new NewGuildGuildWarMapEnter { Idx = 2, Res = 0 });
            Assert.True(GameHarness.RunFramesUntil(() => !UIMgr.Instance.PanelIsShow(UIDefine.GuildMembersManagedPanel), 100, 2));
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
        }

        /// <summary>任务 47：奥克拉净化（行会战）：主界面菜单的入口发进图请求（功能已开）；服务器的结算推送开结果界面，行会按积分排名。</summary>
        [Fact]
        public void AoKeLaEntryAndSettlement()
        {
            MainView main = World.Enter();
            GameHarness.Drain();
            BagTests.OpenFromMenu(main, EnumFunctionId.AoKeLa); // 右侧菜单的奥克拉（跳转 3182，类型 109）
            // The menu entry sends the enter-map option without opening a panel first.
            Assert.Equal((int)AoKeLaOptType.EnterMap, GameHarness.Expect(ClientCmdDef.C_PURIFY_OKLA_OPT_REQ, PurifyOklaOpt.Parser).OptType);

            var result = new PurifyOklaOpt { OptType = (int)AoKeLaOptType.Seltment };
            result.Settlement.Add(new PurifyOklaSettlement { GuildId = 501, GuildName = "龙城", MemberNum = 5, Scores = 100 });
            // Two guilds' settlements are pushed, the higher score second.
            result.Settlement.Add(new PurifyOklaSettlement { GuildId = 502, GuildName = "虎门", MemberNum = 8, Scores = 300 });
            GameHarness.Push(ServerCmdDef.S_PURIFY_OKLA_OPT_RESP, result);
            Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.AoKeLaResultView)));
            var view = new MidAoKeLaResultView(UIMgr.Instance.GetPanel(UIDefine.AoKeLaResultView.name).view);
            // ctHasData at 1 shows the ranking. The 300-point guild is listed first, and its ctNo
            // at 0 marks first place.
            Assert.Equal(1, view.ctHasData.selectedIndex);
            Assert.Equal(2, view.rankList.numItems);
            Assert.Equal("虎门", view.rankList.GetChildAt(0).asCom.GetChild("txtGuildName").text);
            Assert.Equal(0, view.rankList.GetChildAt(0).asCom.GetController("ctNo").selectedIndex);
            UIMgr.Instance.HidePanel(UIDefine.AoKeLaResultView);
        }

        /// <summary>行会商店：主界面上方菜单的行会商店（FunctionUnlockDB 2022，跳转 2022）在有行会时打开它，按藏馆等级（GuildShopDB 1 级）列出第 1 类的货物，只显示有货的类别页签。</summary>
        [Fact]
        public void GuildStoreFromTheMenuListsTheMuseumLevelGoods()
        {
            MainView main = World.Enter();
            // Without a guild the store does not open; the menu only prompts the player to join
            // first.
            BagTests.OpenFromMenu(main, (EnumFunctionId)2022); // 没有行会：只提示先加入（跳转的条件）
            Assert.False(UIMgr.Instance.PanelIsShow(UIDefine.GuildStorePageView));
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_MYGUILD_NTF, Guild(503, "凤阁", 1));
            BagTests.OpenFromMenu(main, (EnumFunctionId)2022);
            Assert.True(UIMgr.Instance.PanelIsShow(UIDefine.GuildStorePageView));
            var mid = new MidGuildStorePageView(UIMgr.Instance.GetPanel(UIDefine.GuildStorePageView.name).view);
            // At hall level 1 the first category lists one item. Tabs 1 and 2 show, and tab 3
            // stays hidden because it has no goods.
            Assert.Equal(1, mid.GoodsItemList.numItems);
            Assert.True(mid.btnTag_1.visible && mid.btnTag_2.visible);
            Assert.False(mid.btnTag_3.visible);
            BagTests.CloseView(UIDefine.GuildStorePageView);
            // Deleting the guild returns the hero to the no-guild state for later tests.
            GameHarness.Push(ServerCmdDef.S_NEWGUILD_DELGUILD_NTF, new NewGuildDelGuild());
        }
    }
}
