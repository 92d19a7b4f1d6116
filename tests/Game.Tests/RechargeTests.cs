/*
 * Calls ToolManager.Recharge directly with RechargeDB entry 7 under three settings and checks the
 * outgoing traffic. With developer mode on, one CHAT message sent as GM carries the order command
 * with the gear id. With developer mode off, or with it on but the server id switched to 254007,
 * nothing is sent.
 */
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>充值（任务 60）：编辑器里不调起支付；开发者模式下充值档位变成 GM 订单指令，否则什么也不发。</summary>
    public class RechargeTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        [Fact]
        public void RechargeInTheEditorSendsAGmOrderOnlyInDeveloperMode()
        {
            World.Enter(30);
            GlobalVar.serverInfo = new ServerInfo { serverId = 1, showName = "s1" };
            var meta = DaoManager.Instance.Query(DBName.RechargeDB, 7) as RechargeMeta;
            GameHarness.Drain();
            bool dev = DeveloperMode.isEnable;
            try
            {
                DeveloperMode.SetDeveloperMode(true);
                ToolManager.Instance.Recharge(meta);
                ChatInfo order = GameHarness.Expect(ClientCmdDef.CHAT, ChatInfo.Parser);
                Assert.Equal("@rechargeorder 7", order.ChatMsg);
                Assert.Equal("GM", order.SendMan);

                // 不在开发者模式、或是禁充的服务器：什么也不发
                DeveloperMode.SetDeveloperMode(false);
                ToolManager.Instance.Recharge(meta);
                DeveloperMode.SetDeveloperMode(true);
                // Developer mode is back on here, so only the server id differs from the first
                // call. The single Next check below covers both silent calls.
                GlobalVar.serverInfo.serverId = 254007;
                ToolManager.Instance.Recharge(meta);
                Assert.Null(GameHarness.Next());
            }
            finally
            {
                DeveloperMode.SetDeveloperMode(dev);
            }
        }
    }
}
