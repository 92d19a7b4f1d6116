/*
 * Loads the config tables through the harness, then checks that queries return parsed rows and
 * that the sensitive-word checker works from its table.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>配置数据（任务 74）：DaoManager 经 ResLoadManager（编辑器模式）读入 ConfigCN 的表，Query 给出行的值；敏感词过滤。</summary>
    public class ConfigTests
    {
        [Fact]
        public void TablesLoadAndQueryGivesTheRowsValues()
        {
            GameHarness.LoadTables();

            var global = DaoManager.Instance.Query(DBName.GlobalDB, 0) as GlobalMeta;
            Assert.Equal(3f, global.WalkSpeed, 3); // WalkSpeed 30000 × 0.0001
            // GlobalDao.GetGlobal returns the same instance that Query gives for row 0.
            Assert.Same(global, GlobalDao.GetGlobal());
            var map = DaoManager.Instance.Query(DBName.MapDB, "1001") as MapMeta;
            Assert.Equal("主城", map.MapName);
            // An unknown key returns null rather than a row.
            Assert.Null(DaoManager.Instance.Query(DBName.MapDB, "9999", false));
            // 载入次序：符文栏表的行启动 RuneModel，它读的符文升级表已在它之前载入
            Assert.NotNull(Singleton<RuneModel>.Instance.GetRuneUpLvMeta(31001, 1));
        }

        /// <summary>SensitiveDB 的词（外挂、代练）被找到并替换，词的一部分不算。</summary>
        [Theory]
        [InlineData("买外挂吗", true, "买*吗")]
        [InlineData("代练代练", true, "**")]
        [InlineData("外面代打", false, "外面代打")]
        public void SensitiveWordFromTheTableIsMasked(string text, bool found, string shown)
        {
            GameHarness.LoadTables();
            // The two-argument form returns the found flag together with the masked text; each
            // whole word becomes one mask character, so 代练代练 becomes two.
            Assert.Equal((found, shown), SensitiveChecker.Instance.IsContainsSensitiveWord(text, "*"));
            Assert.Equal(found, SensitiveChecker.Instance.IsContainsSensitiveWord(text));
        }
    }
}
