/*
 * Lists the common ranking pages with explicit integer values from 0 through 2.
 */
namespace HotUpdate
{
    public enum CommonRankPageType
    {
        WorldBoss = 0,

        GuildDungeon = 1,

        TerriKaiHuang = 2,
    }
}
