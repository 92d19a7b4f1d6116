/// <summary>
/// Display kinds numbered 0–6; None is 0, the value of an unset field.
/// </summary>
public enum EnumDisplayType
{
    None = 0,
    EnemySerialKill = 1,
    FriendSerialKil = 2,
    ShiRuPoZhu = 3,
    HengSaoQianJun = 4,
    ZhanShenJiangLin = 5,
    TianXiaWuShuang = 6,
}
