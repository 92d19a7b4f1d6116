/// <summary>
/// 挑战者装备请求用的常量
/// </summary>
public static class ChallengerEquip
{
    /// <summary>
    /// 觉醒的装备在哪：和金装觉醒（GoldEquipAwakenView）发的值相同，背包里 1，身上穿着 12
    /// </summary>
    public enum Wear
    {
        ReqAddNum = 1,
        ReqEquipOn = 12,
    }
}
