public enum GuildBuildModuleId
{
    ValhallaGate = 0,
}
