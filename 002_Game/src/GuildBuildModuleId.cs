/// <summary>
/// ValhallaGate takes its number from GuildBuildMsgType.Valhalla, so the two always stay equal.
/// </summary>
public enum GuildBuildModuleId
{
    ValhallaGate = GuildBuildMsgType.Valhalla,
}
