/*
 * Drives TitleModel only through pushed server packets and checks it through CheckActive,
 * CheckWear and GetWearTitle. Two title-list acks in a row show that the second list replaces the
 * first and that id 0 is never recorded. Wear and unwear acks then show that only a zero Res
 * changes the worn title. World.Enter sets up the session, and Dispose leaves it so the next test
 * starts fresh.
 */
using NetCmd;
using Xunit;

namespace Game.Tests
{
    /// <summary>称号（任务 35）：称号列表进 TitleModel（不在新列表里的移除，id 0 不收），佩戴与取消佩戴的回包改变所戴称号，失败的不改。</summary>
    public class TitleTests : System.IDisposable
    {
        public void Dispose() => World.Leave();

        /// <summary>
        /// Adds one NewTitlePer per id, in argument order; a repeated id gives a repeated entry.
        /// </summary>
        private static NewTitleList List(params int[] ids)
        {
            var list = new NewTitleList();
            foreach (int id in ids)
            {
                list.Per.Add(new NewTitlePer { Titleid = id });
            }
            return list;
        }

        [Fact]
        public void TitleListWearAndUnwear()
        {
            World.Enter();
            var titles = Singleton<TitleModel>.Instance;

            // The first list holds 5, 6 and 0 and the second holds only 6, so afterwards 5 must be
            // gone and 0 must never have been taken in.
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, List(5, 6, 0));
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, List(6));
            Assert.False(titles.CheckActive(5));
            Assert.True(titles.CheckActive(6));
            Assert.False(titles.CheckActive(0));

            GameHarness.Push(ServerCmdDef.S_NEWTITLE_WEAR_ACK, new NewTitleWear { Titleid = 6, Res = 0 });
            Assert.True(titles.CheckWear(6));
            // A nonzero Res is a failed unwear, so title 6 stays worn.
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, new NewTitleWear { Titleid = 6, Res = 3 });
            Assert.True(titles.CheckWear(6));
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, new NewTitleWear { Titleid = 6, Res = 0 });
            Assert.False(titles.CheckWear(6));
            // After the successful unwear nothing is worn.
            Assert.Null(titles.GetWearTitle());
        }
    }
}
