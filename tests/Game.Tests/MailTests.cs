using Google.Protobuf;
using FairyGUI;
using NetCmd;
using Proto;
using TALNEZOGame;
using Xunit;

namespace Game.Tests
{
    /// <summary>邮件（任务 41）：邮件列表与新邮件进 EMailModule（重复的不再加），打开带附件的邮件读出附件，领取后红点消失，删除移出列表。</summary>
    public class MailTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        private static SingleEmail Mail(uint row, int type, string title = null) => new SingleEmail { RowID = row, Title = title ?? "t" + row, EmailType = type };

        [Fact]
        public void MailListSkipsRepeatsAndClaimClearsTheRedDot()
        {
            World.Enter();
            var mail = Singleton<EMailModule>.Instance;
            var list = new GetEmailList();
            list.EmailList.Add(Mail(1, 3));
            list.EmailList.Add(Mail(2, 1));
            GameHarness.Push(ServerCmdDef.S_EMAIL_LIST, list);
            GameHarness.Push(ServerCmdDef.S_EMAIL_LIST, list);
            GameHarness.Push(ServerCmdDef.S_NEW_MEAIL, Mail(3, 1));
            GameHarness.Push(ServerCmdDef.S_NEW_MEAIL, Mail(3, 1));
            Assert.Equal(new uint[] { 3, 1, 2 }, mail.GetMailList().ConvertAll(m => m.GetRowID()));
            Assert.True(mail.HasRed());

            var claimed = new MeailStatus { Res = 1 };
            claimed.MailId.Add(new MailId { EmailId = 1 });
            GameHarness.Push(ServerCmdDef.S_MEAIL_UPDATE, claimed);
            Assert.False(mail.HasRed());
        }

        /// <summary>主界面的邮件按钮打开邮件界面：列出邮件，先选中第一封并请求内容，模板邮件显示 MailDB 的标题与内容；读到附件，领取，领完删除。</summary>
        [Fact]
        public void EMailViewReadsTakesAndDeletes()
        {
            MainView main = World.Enter();
            GameHarness.Clean(() =>
            {
                // 开始游戏时客户端要邮件列表（GameModule.OnStartGame），服务器答复（服务器替身不存邮件，替它答复）
                Assert.Equal(50, GameHarness.Expect(ClientCmdDef.C_GET_MEAIL_LIST, GetEmailListReq.Parser).Finish);
                var list = new GetEmailList();
                list.EmailList.Add(Mail(21, 3, "@2|11|2")); // 模板邮件（MailDB 2），参数：领土号 2
                list.EmailList.Add(Mail(22, 2, "@1"));
                GameHarness.Push(ServerCmdDef.S_EMAIL_LIST, list);
                GameHarness.Drain();

                Assert.True(Stage.inst.SimulateClick(new MidMainView(main.view).objChat.GetChild("btnMail"))); // 聊天条上的邮件按钮
                Assert.True(GameHarness.RunFramesUntil(() => UIMgr.Instance.PanelIsShow(UIDefine.EMailView)));
                var mid = new MidEMailView(UIMgr.Instance.GetPanel(UIDefine.EMailView.name).view);
                Assert.Equal(2, mid.MailList.numItems);
                Assert.Equal("领地战奖励", mid.MailList.GetChildAt(0).asCom.GetChild("txtTitle").asCom.GetChild("title").text);
                Assert.Equal("系统邮件", mid.MailList.GetChildAt(1).asCom.GetChild("txtTitle").asCom.GetChild("title").text);
                MeailInfoRequest read = GameHarness.Expect(ClientCmdDef.C_GET_MEAIL_INFO, MeailInfoRequest.Parser);
                uint first = read.RowID;
                Assert.Equal(3, read.EmailType);

                var items = new EmaliItemList1();
                items.EItemList.Add(new EmaliItem { ItemIdx = 10001, Num = 4 });
                GameHarness.Push(ServerCmdDef.S_EMAIL_INFO, new MeailInfo { RowID = first, EmailType = 3, Event = "奖励", AttachmentType = 0, EmaliAttachInfo = items.ToByteString() });
                Assert.Equal(21u, first);
                Assert.Equal("领地战奖励", mid.contentTitle.text); // MailDB 2 的标题与填了领土名的内容（服务器的正文换成模板）
                Assert.Equal("你的公会在赤炎峡谷的领地战中获胜，请领取奖励。", mid.contentTextList.GetChild("title").text);
                Assert.Equal(1, mid.awardList.numItems);
                Assert.True(mid.getBtn.visible);

                Assert.True(Stage.inst.SimulateClick(mid.getBtn));
                Assert.Equal(first, GameHarness.Expect(ClientCmdDef.C_RECEIVE_EMAIL_ITEM, MeailStatus.Parser).MailId[0].EmailId);
                var drawn = new MeailStatus { Res = 1 };
                drawn.MailId.Add(new MailId { EmailId = first });
                GameHarness.Push(ServerCmdDef.S_MEAIL_UPDATE, drawn);
                Assert.True(mid.deleteBtn.visible);

                Assert.True(Stage.inst.SimulateClick(mid.deleteBtn));
                Assert.Equal(first, GameHarness.Expect(ClientCmdDef.C_DELETE_EMAIL, DeleteMailRes.Parser).MailId[0].EmailId);
                var deleted = new DeleteMailRes { Res = 1 };
                deleted.MailId.Add(new MailId { EmailId = 21 });
                deleted.MailId.Add(new MailId { EmailId = 22 });
                GameHarness.Push(ServerCmdDef.S_MEAIL_DELETE, deleted);
                Assert.Equal(0, mid.MailList.numItems);
                Assert.Equal(1, mid.showC.selectedIndex);
            });
        }
    }
}
