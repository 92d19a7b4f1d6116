/// <summary>
/// Two duty values: Default at 0, the unset value, and CopilotMax at 1.
/// </summary>
public enum EnumGuildDuty
{
    Default = 0,
    CopilotMax = 1,
}
