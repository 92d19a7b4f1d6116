/// <summary>
/// ObOpt, CheckTeamInfo and SupportOpt alias later members (6, 7, 5); values 2–4 have no member.
/// </summary>
public enum EnumChampionshipsOpt
{
    EnterWatchMap = 0,
    ReqStageInfo = 1,
    ObOpt = Observe,
    CheckTeamInfo = ReqTeamInfo,
    SupportOpt = Support,
    Support = 5,
    Observe = 6,
    ReqTeamInfo = 7,
    EnterPrepare = 8,
    LeavePrepare = 9,
    ExitWatch = 10,
}
