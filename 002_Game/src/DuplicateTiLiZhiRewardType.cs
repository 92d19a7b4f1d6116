public enum DuplicateTiLiZhiRewardType
{
    TYPE_LIMIT_2 = 2, // DungeonModel.EnterDungeon: "costType 0-10/1-20/2-50"; DungeonTowerView's limited-window button sends 2
}
