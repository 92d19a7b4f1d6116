/// <summary>
/// Red-dot key of the championship support ChampionshipsModel registers (ChampionshipsTeamView's support button).
/// </summary>
public enum ERedTypes
{
    RedType_65 = RedPointType.ChampionshipSurpport,
}
