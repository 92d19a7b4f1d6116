/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumActionType
{
    CancelFlyPrep = 0,
    Idle = 1,
    AtkIdle = 2,
    Play = 3,
    Miss = 4,
    Damage = 5,
    SelectRole = 6,
    CancelSelectRole = 7,
    Relive = 8,
    Die = 9,
    Born = 10,
    HitFly = 11,
    Down = 12,
    HitBack = 13,
    Faint = 14,
    JinZhongZhao = 15,
    Jump = 16,
    Skill = 17,
    Fish = 18,
    FlyPrep = 19,
    Run = 20,
    Walk = 21,
    Collect = 22,
    Ex1 = 23,
    Ex2 = 24,
    Ex3 = 25,
    EX1 = 26,
    EX2 = 27,
    EX3 = 28,
    ACT1 = 29,
    DEATH = 30,
}
