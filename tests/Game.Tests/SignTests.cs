/*
 * Drives the daily sign-in flow through the harness. Requests go out via
 * SignModule.SendEverydaySign and are read back with Expect. Acks and full lists are pushed in and
 * checked against SignModel's daysignlist and extrasignlist. Dispose leaves the world, so each
 * test starts from a fresh one.
 */
using NetCmd;
using Proto;
using Xunit;

namespace Game.Tests
{
    /// <summary>福利签到（任务 68）：签到请求带上日子与方式（每日 05:00 那一分钟不发）；签到成功的回包把这天记进签到或累计列表，失败的不记；全量列表替换旧的。</summary>
    public class SignTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>
        /// Pushes an enter-game notify whose ServerTime is the given clock time at UTC+8, in
        /// milliseconds, so the client re-syncs its server clock. TimeZoneOffset 8*3600 seconds
        /// matches the TimeSpan the time was built with.
        /// </summary>
        private static void At(int hour, int minute, int second)
        {
            long sec = new System.DateTimeOffset(2026, 12, 12, hour, minute, second, System.TimeSpan.FromHours(8)).ToUnixTimeSeconds();
            GameHarness.Push(ServerCmdDef.ENTER_GS_NOTIFY, new EnterGsNotify { ServerTime = (ulong)sec * 1000, TimeZoneOffset = 8 * 3600, ServerOpenTime = "2026-12-01 10:00:00" });
        }

        [Fact]
        public void SignRequestAckAndFullList()
        {
            World.Enter();
            var sign = Singleton<SignModel>.Instance;
            // An empty full list first, so both sign lists start empty before any ack is applied.
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, new ALLEverydaySignInfo());
            // 服务器时间 05:00:30（每日重置的那一分钟）不许普通签到；12:00 可以
            At(5, 0, 30);
            // Drain discards packets already queued, so the Expect below only sees what the sign
            // calls send.
            GameHarness.Drain();
            Singleton<SignModule>.Instance.SendEverydaySign(9, (int)SignModule.SignType.Normal);
            At(12, 0, 0);
            Singleton<SignModule>.Instance.SendEverydaySign(3, (int)SignModule.SignType.Normal);
            // Expect parses the next outgoing packet, so if the 05:00:30 call had sent day 9, that
            // packet would be read here instead of day 3.
            EverydaySign req = GameHarness.Expect(ClientCmdDef.C_EVERYDAY_SIGN, EverydaySign.Parser);
            Assert.Equal(3, req.Day); // 05:00 的第 9 天没发出
            Assert.Equal(0, req.State);
            // The ack names no day, yet day 3 lands in the list, so the recorded day comes from
            // the request just sent. Signack 1 is the success value, and State 0 selects the daily
            // list.
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 1, State = 0 });
            Assert.Contains(3, sign.daysignlist);

            // 失败的回包不记；累计奖励记进另一张表
            Singleton<SignModule>.Instance.SendEverydaySign(4, (int)SignModule.SignType.Normal);
            // Signack 2 is treated as a failure, so day 4 is never added.
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 2, State = 0 });
            Assert.DoesNotContain(4, sign.daysignlist);
            Singleton<SignModule>.Instance.SendEverydaySign(7, (int)SignModule.SignType.TotalReward);
            // State 2 on a successful ack routes the pending day 7 into extrasignlist and not into
            // daysignlist.
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_ACK, new EverydaySign { Signack = 1, State = 2 });
            Assert.Contains(7, sign.extrasignlist);
            Assert.DoesNotContain(7, sign.daysignlist);

            var all = new ALLEverydaySignInfo();
            all.Daysignlist.Add(new EverydaySignInfo { Day = 1 });
            // A full list replaces both tables rather than merging. daysignlist goes from {3} to
            // exactly {1}, and extrasignlist, which held 7, is emptied because the snapshot
            // carries no extra entries.
            GameHarness.Push(ServerCmdDef.S_DAYSSIGN_LIST, all);
            Assert.Equal(new[] { 1 }, sign.daysignlist);
            Assert.Empty(sign.extrasignlist);
        }
    }
}
