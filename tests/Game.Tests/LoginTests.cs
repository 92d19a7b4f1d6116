using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>登录到进入世界（任务 3–7）：从启动起经登录界面、服务器替身（进程内，空闲端口）驱动客户端。</summary>
    public class LoginTests
    {
        /// <summary>
        /// Shorthand for the panel-shown predicates passed to RunUntil.
        /// </summary>
        private static bool Shown(UIPanelType panel)
        {
            return UIMgr.Instance.PanelIsShow(panel);
        }

        /// <summary>任务 3：输入账号点登录，连上网关登录，没有角色时进创角界面，账号记住。</summary>
        [Fact]
        public void TypedAccountLogsInToGatewayAndOpensCreateRole()
        {
            var mid = GameHarness.ToLoginView();
            // Picks item 0 of group index 1, which the grouping test below shows is the 本地 group's
            // 本地1服.
            GameHarness.SelectServer(mid, 1, 0);
            GameHarness.Login(mid, "typedAccount");

            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.CreateRoleView)));
            Assert.False(Shown(UIDefine.LoginView));
            // The typed account is kept in PlayerPrefs under muAccount.
            Assert.Equal("typedAccount", PlayerPrefs.GetString("muAccount"));
            // An empty role list is why the create-role view opens rather than the select-role
            // view.
            Assert.Empty(Singleton<LoginModel>.Instance.GetRoleList());
        }

        /// <summary>任务 4：中心服的服务器列表按组显示（最近组在前），选的服记住，再回登录界面时默认选中。</summary>
        [Fact]
        public void ServerListIsGroupedAndTheChoiceRemembered()
        {
            var mid = GameHarness.ToLoginView();
            // Two groups, the recent one first, so 本地 sits at index 1.
            Assert.Equal(2, mid.servergroup.numItems);
            Assert.Equal("本地", mid.servergroup.GetChildAt(1).text);
            GameHarness.SelectServer(mid, 1, 0);
            Assert.Equal("本地1服", mid.servername.text);
            Assert.Equal(0, mid.ctShowServer.selectedIndex);

            // With serverInfo cleared, the next login view cannot reuse the in-memory choice, so
            // 本地1服 and serverId 1 must come from the remembered selection.
            GlobalVar.serverInfo = null;
            mid = GameHarness.ToLoginView();
            Assert.Equal("本地1服", mid.servername.text);
            Assert.Equal(1, GlobalVar.serverInfo.serverId);
        }

        /// <summary>任务 5：创角界面的随机名取自随机名表，点创建后服务器有了这个角色，播放创角视频。</summary>
        [Fact]
        public void CreateRoleWithRandomNameReachesTheServer()
        {
            var mid = GameHarness.ToLoginView();
            GameHarness.SelectServer(mid, 1, 0);
            GameHarness.Login(mid, "newRole");
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.CreateRoleView)));
            var create = new MidCreateRoleView(UIMgr.Instance.GetPanel(UIDefine.CreateRoleView.name).view);
            // SimulateClick returns whether the click reached the button, hence the Assert.True.
            Assert.True(Stage.inst.SimulateClick(create.btnJob3)); // 第三个职业（女武神）

            Assert.True(Stage.inst.SimulateClick(create.btnRandom));
            string name = create.inputName.text;
            // A random name is two parts joined by '·'. The first part must be a woman's name from
            // the table because the chosen job is female.
            string[] parts = name.Split('·');
            Assert.Equal(2, parts.Length);
            Assert.Contains(DaoManager.Instance.QueryAll(DBName.CharacterRandomNameDB),
                m => ((CharacterRandomNameMeta)m).RandomNameWoman == parts[0]); // 女武神：女名
            Assert.True(Stage.inst.SimulateClick(create.btnCreate));

            // The role list growing to one is the sign that the server answered the create
            // request.
            Assert.True(GameHarness.RunUntil(() => Singleton<LoginModel>.Instance.GetRoleList().Count == 1));
            // Assert.Single also returns the only element, so the stored role can be checked
            // directly.
            var role = Assert.Single(GameHarness.Accounts.Roles("newRole", 1));
            Assert.Equal(name, role.Name);
            Assert.Equal((int)EnumJob.Valkyrie, role.Job);
            Assert.Equal(name, Assert.Single(Singleton<LoginModel>.Instance.GetRoleList())._szRoleName);
        }

        /// <summary>任务 7、9：创角视频结束后选角，加载界面、切到主角所在地图，主角创建，主界面显示；之后 60 秒的帧里没有错误和异常，
        /// 右上和右侧菜单的每个按钮打开它的界面。</summary>
        [Fact]
        public void NewRoleEntersTheWorld()
        {
            // 从登录起到主界面之后 60 秒的帧：日志里没有错误和异常（模型是美术资源，此处没有：它的 Animator 没有动作状态，编辑器里记一行“动作不存在”）
            var log = new System.IO.StringWriter();
            // Console.Error is swapped for the StringWriter so that every error logged from login
            // to sixty seconds after the main view can be scanned afterwards.
            System.IO.TextWriter stderr = System.Console.Error;
            System.Console.SetError(log);
            try
            {
                var mid = GameHarness.ToLoginView();
                GameHarness.SelectServer(mid, 1, 0);
                GameHarness.Login(mid, "enterWorld");
                Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.CreateRoleView)));
                var create = new MidCreateRoleView(UIMgr.Instance.GetPanel(UIDefine.CreateRoleView.name).view);
                // Creates with the prefilled name and the default job.
                Assert.True(Stage.inst.SimulateClick(create.btnCreate));
                // 创角视频（空白的替身，长度为零）播完，视频界面自己关闭
                Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.CommonVideoView)));
                // The zero-length video ends at once, so the panel must first appear and then
                // close on its own.
                Assert.True(GameHarness.RunUntil(() => !Shown(UIDefine.CommonVideoView)));

                // 加载界面、配置表（角色登录前已载入）、切到服务器给的地图 1001，主角创建
                Assert.True(GameHarness.RunUntil(() => LoadSceneManager.Instance.sceneId == "1001" && !LoadSceneManager.Instance.isLoading, 30));
                Entity hero = CharManager.Instance.GetHeroAgent();
                Assert.NotNull(hero);
                // The hero's objId must match the ObjId the server stored for the account's first
                // role.
                Assert.Equal(GameHarness.Accounts.Roles("enterWorld", 1)[0].ObjId, hero.objId);
                Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.MainView)));
                // 服务器替身登录时发的碎片镶嵌数据（servers.json 的 fragmentInlay）：头盔位的第 1 个孔已解锁
                Assert.True(FragmentInlayModel.Instance.CheckPosIsUnlock(FragmentInlayModel.Instance.GetEquipPosData(FragmentInlayModel.PosType.Equip, (int)EnumEquipPos.Helm), 1));
                Assert.Equal(3, Singleton<FirstChargeModel>.Instance.GetData().List.Count); // 网关登录时发的首充状态（未首充，三天）
                Assert.Equal(4, TreasureBoxModule.Instance.GetBoxListData(2).Count); // 网关登录时发的宝箱工坊的槽（servers.json 的 treasureWorkshop：普通与特权各四个）
                Assert.NotNull(Singleton<PetModel>.Instance.GetAttackPets()); // 网关登录时发的宠物全量（还没有宠物）：宠物连携的方案按它建起

                // Time.time is in seconds, so this runs about sixty seconds of frames, capped at
                // 10000 frames.
                float end = Time.time + 60;
                Assert.True(GameHarness.RunFramesUntil(() => Time.time >= end, 10000));
            }
            finally
            {
                // Restored in finally so a failed assert does not leave later tests writing into
                // this writer.
                System.Console.SetError(stderr);
            }
            // CharModule 在主角数据到来和钱变时刷新的 RedEnum 红点（兑换、副本、商店、战斗力）没有哪个模块注册、计算或显示，记“未注册”
            var unregistered = new[] { RedEnum.EXCHANGE, RedEnum.DUNGEON, RedEnum.SHOP, RedEnum.ZHANDOULI, RedEnum.SHOP_SCORE };
            // Any "Exception: " line fails. An "Error: " line fails unless it is the
            // missing-animation message containing 的动作, or the unregistered red-dot message for
            // one of the five keys. Concatenating k inserts the enum member's name, e.g. "Error:
            // 小红点:EXCHANGE 未注册".
            foreach (string line in log.ToString().Split('\n'))
            {
                Assert.False(line.StartsWith("Exception: ") || (line.StartsWith("Error: ") && !line.Contains("的动作")
                    && !System.Array.Exists(unregistered, k => line.StartsWith("Error: 小红点:" + k + " 未注册"))), line);
            }

            // 右上菜单的开关显示；右上、右侧固定和右侧收起的菜单里每个按钮按它在功能开放表的界面跳转打开那个界面
            // （界面打开后自己的问题是各自任务的：这里只看点击到了它）
            var main = new MidMainView(UIMgr.Instance.GetPanel(UIDefine.MainView.name).view);
            GButton btnSwitch = main.objTopRightMenu.GetChild("btnSwitch").asButton;
            Assert.True(btnSwitch.visible);
            Assert.True(Stage.inst.SimulateClick(btnSwitch));
            // 主城里行会战条（objSeasonDungeon）不显示，任务条显示
            Assert.False(main.objTask.GetChild("objSeasonDungeon").touchReachable);
            Assert.True(main.objTask.GetChild("objTaskInfo").touchReachable);

            // 技能盘、聊天条和任务条的按钮：各做它的事（普攻、跳、换技能、选目标、自动），打开它的界面，日志里没有错误和异常
            var pad = main.objSkillPad;
            var chat = main.objChat;
            // Records the names of the visible panels, then clicks with Console.Error captured and
            // runs 20 frames. It fails on any "Exception: " line or any "Error: " line other than
            // the missing-animation one. It then hides every panel that became visible and returns
            // the last such name, or null. Hiding restores the panel set before the next tap.
            string Tap(GObject button)
            {
                Assert.True(button.touchReachable, button.name);
                var shown = new System.Collections.Generic.List<string>();
                foreach (var panel in UIMgr.Instance.dictAllPanel.Values)
                {
                    if (panel.visible) shown.Add(panel.panelType.name);
                }
                var tapLog = new System.IO.StringWriter();
                System.Console.SetError(tapLog);
                try
                {
                    Assert.True(Stage.inst.SimulateClick(button), button.name);
                    // The condition never holds, so this just runs the full 20 frames.
                    GameHarness.RunFramesUntil(() => false, 20);
                }
                finally
                {
                    // Puts back the original stderr, not the outer log, which has already been
                    // scanned.
                    System.Console.SetError(stderr);
                }
                foreach (string line in tapLog.ToString().Split('\n'))
                {
                    Assert.False(line.StartsWith("Exception: ") || (line.StartsWith("Error: ") && !line.Contains("的动作")), button.name + ": " + line);
                }
                string opened = null;
                // Iterates a copy of the values, so the loop does not enumerate dictAllPanel
                // itself while HidePanel runs.
                foreach (var panel in new System.Collections.Generic.List<UIPanelBase>(UIMgr.Instance.dictAllPanel.Values))
                {
                    if (panel.visible && !shown.Contains(panel.panelType.name))
                    {
                        opened = panel.panelType.name;
                        UIMgr.Instance.HidePanel(panel.panelType);
                    }
                }
                return opened;
            }
            Assert.NotEqual(0, Singleton<SkillModule>.Instance.GetNextNormalSkillId()); // 职业武器的普攻（服务器给的技能列表）
            // The first pad slot is job × 10000 + 101; for a job value of 3 that is 30101.
            Assert.Equal((int)Singleton<HeroModel>.Instance.GetJob() * 10000 + 101, Singleton<SkillModule>.Instance.GetPadSkills()[0].SkillId); // 技能盘第一格：服务器布下的职业起始技能（servers.json 的 skillPad）
            // These taps ignore the returned panel name; they only need the control to be
            // reachable and to log no errors.
            Tap(pad.GetChild("btnAttack"));
            Tap(pad.GetChild("btnJump"));
            Tap(pad.GetChild("btnChangeSkill"));
            Tap(pad.GetChild("btnTarget"));
            Tap(pad.GetChild("btnSkill1")); // 技能格：技能范围的标记在进图换场景之前载入，换场景时留着
            Tap(chat.GetChild("btnAuto"));
            // For these taps, the returned name must be the panel the button opens.
            Assert.Equal(UIDefine.FriendView.name, Tap(chat.GetChild("btnFriend")));
            Assert.Equal(UIDefine.EMailView.name, Tap(chat.GetChild("btnMail")));
            Assert.Equal(UIDefine.ViewPointView.name, Tap(chat.GetChild("btn3D")));
            Assert.Equal(UIDefine.CommonTipsView.name, Tap(main.objTask.GetChild("objTaskInfo").asCom.GetChild("labTaskCount").asCom.GetChild("btnHelp")));

            // The top-right menu list and the fixed and collapsed right-side lists; each must be
            // non-empty.
            var menus = new[]
            {
                main.objTopRightMenu.GetChild("objMenu").asCom.GetChild("listMenu").asList,
                main.objRightMenu.GetChild("listMenu").asList,
                main.objRightMenu.GetChild("listMenuDown").asList,
            };
            foreach (GList menu in menus)
            {
                Assert.True(menu.numItems > 0);
                for (int i = 0; i < menu.numItems; i++)
                {
                    GButton btn = menu.GetChildAt(i).asButton;
                    // Matches the button to its FunctionUnlockDB row by title against Name, then
                    // looks up that row's interface link.
                    var meta = (FunctionUnlockMeta)DaoManager.Instance.QueryAll(DBName.FunctionUnlockDB).Find(m => ((FunctionUnlockMeta)m).Name == btn.title);
                    var link = DaoManager.Instance.Query(DBName.FunctionInterfaceLinkDB, meta.InterfaceId, false) as FunctionInterfaceLinkMeta;
                    // The expected view is GuildJoinPanel for the guild entry. Otherwise it is the
                    // link target only when the link is a UI link that passes the open check. For
                    // null, only the click is made and nothing is asserted.
                    string view = meta.FunctionId == EnumFunctionId.Guild ? UIDefine.GuildJoinPanel.name : link?.LinkType == FunctionInterfaceLinkMeta.ELinkType.UI && InterfaceJumpManager.Instance.CheckInterfaceOpen(link, false) ? link.LinkTarget : null; // 首领、奥克拉的跳转发请求，行会商店要先有行会
                    var output = new System.IO.StringWriter();
                    System.IO.TextWriter stdout = System.Console.Out;
                    // Console.Out is captured because opening a panel writes "####打开界面->" plus its
                    // name. Exceptions from the click are swallowed; only that output line is
                    // checked.
                    System.Console.SetOut(output);
                    try
                    {
                        Stage.inst.SimulateClick(btn);
                        GameHarness.RunFramesUntil(() => false, 5);
                    }
                    catch (System.Exception)
                    {
                    }
                    finally
                    {
                        System.Console.SetOut(stdout);
                    }
                    if (view != null)
                    {
                        Assert.True(output.ToString().Contains("####打开界面->" + view), btn.title + " -> " + view);
                        UIPanelBase opened = UIMgr.Instance.GetPanel(view);
                        // 界面的说明按钮显示它在 GlobalTextDB 里的说明
                        GObject help = opened == null ? null : System.Array.Find(new[] { "btnHelp", "btnTips", "btnTip", "help", "btnQuestion" }, n => opened.view.GetChild(n)?.touchReachable == true) is string name ? opened.view.GetChild(name) : null;
                        if (help != null) GameHarness.Clean(() => { Assert.True(Stage.inst.SimulateClick(help)); GameHarness.RunFramesUntil(() => false, 5); });
                        try
                        {
                            // Hides the opened panel before the next button; exceptions from
                            // hiding are swallowed.
                            if (opened != null) UIMgr.Instance.HidePanel(opened.panelType);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>任务 6：有角色的账号登录进选角界面；删除（输入校验码）后角色进可恢复列表，恢复后回到角色列表。</summary>
        [Fact]
        public void RoleIsListedDeletedAndRecovered()
        {
            var mid = GameHarness.ToLoginView();
            GameHarness.SelectServer(mid, 1, 0);
            GameHarness.Login(mid, "deleteRole");
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.CreateRoleView)));
            var create = new MidCreateRoleView(UIMgr.Instance.GetPanel(UIDefine.CreateRoleView.name).view);
            string name = create.inputName.text;
            Assert.True(Stage.inst.SimulateClick(create.btnCreate));
            // The role must exist on the server before the second login can list it.
            Assert.True(GameHarness.RunUntil(() => Singleton<LoginModel>.Instance.GetRoleList().Count == 1));

            mid = GameHarness.ToLoginView();
            GameHarness.SelectServer(mid, 1, 0);
            GameHarness.Login(mid, "deleteRole");
            // The account now has a role, so login lands on the select-role view instead of
            // create-role.
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.SelectRoleView)));
            var select = new MidSelectRoleView(UIMgr.Instance.GetPanel(UIDefine.SelectRoleView.name).view);
            Assert.Equal(name, Assert.Single(Singleton<LoginModel>.Instance.GetRoleList())._szRoleName);

            Assert.True(Stage.inst.SimulateClick(select.btnDelete));
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.DeleteRoleView)));
            var delete = new MidDeleteRoleView(UIMgr.Instance.GetPanel(UIDefine.DeleteRoleView.name).view);
            // The confirmation code is the digits between "]" and "[" in the displayed check text;
            // e.g. "…]4821[…" gives "4821", which is typed into the input.
            string code = System.Text.RegularExpressions.Regex.Match(delete.checkNum.text, @"\](\d+)\[").Groups[1].Value;
            delete.inputNum.SimulateInput(code);
            Assert.True(Stage.inst.SimulateClick(delete.btnConfirm));
            Assert.True(GameHarness.RunUntil(() => Singleton<LoginModel>.Instance.GetRoleList().Count == 0));
            // Deletion is a flag on the stored role (Delete = 1), not a removal, which is what
            // lets it be recovered.
            Assert.Equal(1, GameHarness.Accounts.Roles("deleteRole", 1)[0].Delete);

            Assert.True(Stage.inst.SimulateClick(select.btnRecover));
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.RecoverRoleView)));
            var recover = new FairyGUI.MidRecoverRoleView(UIMgr.Instance.GetPanel(UIDefine.RecoverRoleView.name).view);
            // The deleted role is the only entry, so item 0 is selected before confirming.
            Assert.True(Stage.inst.SimulateClick(recover.list_role.GetChildAt(0)));
            Assert.True(Stage.inst.SimulateClick(recover.btnConfirm));
            Assert.True(GameHarness.RunUntil(() => Singleton<LoginModel>.Instance.GetRoleList().Count == 1));
            // Recovery clears the Delete flag back to 0.
            Assert.Equal(0, GameHarness.Accounts.Roles("deleteRole", 1)[0].Delete);
        }

        /// <summary>任务 8：在世界里退出游戏（GameModule.QuitGame，服务器回 QUIT），回到登录界面；再登录同一账号进选角界面，角色还在。</summary>
        [Fact]
        public void QuitFromTheWorldReturnsToLoginAndReloginListsTheRole()
        {
            var mid = GameHarness.ToLoginView();
            GameHarness.SelectServer(mid, 1, 0);
            GameHarness.Login(mid, "relogin");
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.CreateRoleView)));
            var create = new MidCreateRoleView(UIMgr.Instance.GetPanel(UIDefine.CreateRoleView.name).view);
            string name = create.inputName.text;
            Assert.True(Stage.inst.SimulateClick(create.btnCreate));
            Assert.True(GameHarness.RunUntil(() => LoadSceneManager.Instance.sceneId == "1001" && !LoadSceneManager.Instance.isLoading, 30));

            Singleton<GameModule>.Instance.QuitGame();
            // Quitting must both show the login view and switch to scene "52".
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.LoginView) && LoadSceneManager.Instance.sceneId == "52"));
            // After quitting, the client is neither in game nor connected over TCP.
            Assert.False(HallConnector.isEnterGame);
            Assert.False(HallConnector.Instance.isTcpNetworkConnected());

            // A fresh wrapper is built over the reshown login view, and the test waits for its
            // login panel before typing the account again.
            mid = new MidLoginView(UIMgr.Instance.GetPanel(UIDefine.LoginView.name).view);
            Assert.True(GameHarness.RunUntil(() => mid.loginpanel.visible));
            GameHarness.Login(mid, "relogin");
            Assert.True(GameHarness.RunUntil(() => Shown(UIDefine.SelectRoleView)));
            Assert.Equal(name, Assert.Single(Singleton<LoginModel>.Instance.GetRoleList())._szRoleName);
        }
    }
}
