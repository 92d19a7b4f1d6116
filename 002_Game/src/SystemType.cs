/// <summary>
/// 系统设置项
/// </summary>
public enum SystemType
{
    /// <summary>
    /// Values are explicit and leave gaps, so members cannot be enumerated by counting up from 1.
    /// </summary>
    PlayerName = 1,
    PlayerModel = 2,
    SkillEff = 3,
    LockJoystick = 11,
    AutoRide = 12,
    DungeonPrepare = 21,
    IgnoreRecruitInvite = 22,
    OpenShake = 23,
    AutoAcceptTeamInvit = 24,
    SwitchTarget = 25,
    EquipTipsNoPopup = 31,
    ShowTitle = 32,
    /// <summary>
    /// Music, Sound and TeamVoice step by 100: 2100, 2200 and 2300.
    /// </summary>
    Music = 2100,
    Sound = 2200,
    TeamVoice = 2300,
    /// <summary>
    /// Quality through SameModel run consecutively from 3000 to 3007.
    /// </summary>
    Quality = 3000,
    FrameRate = 3001,
    Effect = 3002,
    PlayerLimit = 3003,
    AntiAliasing = 3004,
    FarClip = 3005,
    PriorityModel = 3006,
    SameModel = 3007,
    /// <summary>
    /// The remaining members run consecutively from 99001 to 99020.
    /// </summary>
    CrossServerChat = 99001,
    GuildChat = 99002,
    WarChat = 99003,
    Action = 99004,
    Joystick = 99005,
    SkillConfig = 99006,
    AutoSelect = 99007,
    AutoChat = 99008,
    AutoTop = 99009,
    AutoSpear = 99010,
    AutoReBirth = 99011,
    MonsterName = 99012,
    Hierarchy = 99013,
    HidePet = 99014,
    Shadow = 99015,
    SmartRotation = 99016,
    AutoPickEquip = 99017,
    AutoSmittyEquip = 99018,
    EquipPush = 99019,
    AutoDailyTask = 99020,
}
