using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>福利签到（任务 68）：签到请求带上日子与方式；签到成功的回包把这天记进签到或累计列表，失败的不记；全量列表替换旧的。</summary>
    public class SignTests
    {
        [Fact]
        public void SignRequestAckAndFullList()
        {
            GameHarness.EnterGame();
            Singleton<SignModule>.Instance.Startup();
            var sign = Singleton<SignModel>.Instance;
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, new ALLEverydaySignInfo());
            GameHarness.Drain();

            Singleton<SignModule>.Instance.SendEverydaySign(3, (int)SignModule.SignType.Normal);
            EverydaySign req = GameHarness.Expect(ClientCmdDef.C_EVERYDAY_SIGN, EverydaySign.Parser);
            Assert.Equal(3, req.Day);
            Assert.Equal(0, req.State);
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 1, State = 0 });
            Assert.Contains(3, sign.daysignlist);

            // 失败的回包不记；累计奖励记进另一张表
            Singleton<SignModule>.Instance.SendEverydaySign(4, (int)SignModule.SignType.Normal);
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 2, State = 0 });
            Assert.DoesNotContain(4, sign.daysignlist);
            Singleton<SignModule>.Instance.SendEverydaySign(7, (int)SignModule.SignType.TotalReward);
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 1, State = 2 });
            Assert.Contains(7, sign.extrasignlist);
            Assert.DoesNotContain(7, sign.daysignlist);

            var all = new ALLEverydaySignInfo();
            all.Daysignlist.Add(new EverydaySignInfo { Day = 1 });
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, all);
            Assert.Equal(new[] { 1 }, sign.daysignlist);
            Assert.Empty(sign.extrasignlist);
        }
    }
}
