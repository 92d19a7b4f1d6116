/*
 * Checks how TitleModel reacts to title messages pushed through GameHarness. The list reply sets
 * which titles are active, and the wear and unwear replies change the worn title only when Res is
 * 0. Each test calls World.Enter first and Dispose calls World.Leave, so every test begins and
 * ends outside the world. The second test writes attribute entries into two TitleDB rows held by
 * DaoManager and removes them in finally, so other tests see those rows as before.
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
        /// Builds one list message with an entry for each id, in argument order; nothing here
        /// removes duplicates.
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

            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, List(5, 6, 0));
            // The second list replaces the first rather than adding to it: 5 was only in the first
            // list and must be inactive afterwards, and 0, sent in the first list, is never
            // active.
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, List(6));
            Assert.False(titles.CheckActive(5));
            Assert.True(titles.CheckActive(6));
            Assert.False(titles.CheckActive(0));

            GameHarness.Push(ServerCmdDef.S_NEWTITLE_WEAR_ACK, new NewTitleWear { Titleid = 6, Res = 0 });
            Assert.True(titles.CheckWear(6));
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, new NewTitleWear { Titleid = 6, Res = 3 });
            // Res 3 marks a failed reply, so title 6 stays worn; only the Res 0 reply below takes
            // it off.
            Assert.True(titles.CheckWear(6));
            GameHarness.Push(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, new NewTitleWear { Titleid = 6, Res = 0 });
            Assert.False(titles.CheckWear(6));
            Assert.Null(titles.GetWearTitle());
        }

        /// <summary>总属性：未过期的称号加上它的佩戴属性，过期的称号什么都不加。</summary>
        [Fact]
        public void TotalAttrsCountLiveTitlesOnly()
        {
            World.Enter();
            var titles = Singleton<TitleModel>.Instance;
            var live = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, 30001) as TitleMeta;
            var expired = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, 30002) as TitleMeta;
            live.AttrList[102] = 10;
            expired.AttrList[103] = 5;
            try
            {
                var list = new NewTitleList();
                list.Per.Add(new NewTitlePer { Titleid = 30001 });
                // Expire = 1 is the only field that differs between the two entries, and
                // CheckOutTime(30002) confirms the model counts that title as expired before the
                // totals are read.
                list.Per.Add(new NewTitlePer { Titleid = 30002, Expire = 1 });
                GameHarness.Push(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, list);
                GameHarness.Push(ServerCmdDef.S_NEWTITLE_WEAR_ACK, new NewTitleWear { Titleid = 30001, Res = 0 });
                Assert.True(titles.CheckOutTime(30002));

                var attr = Assert.Single(titles.GetAllAdditionAttrs());
                Assert.Equal(102, attr.attrId);
                Assert.Equal(10, attr.attrVal);
            }
            finally
            {
                live.AttrList.Remove(102);
                expired.AttrList.Remove(103);
            }
        }
    }
}
