/// <summary>
/// Environment kinds numbered 0–2; Water is 0, so an unset value reads as Water.
/// </summary>
public enum EnumEnvironmentType
{
    Water = 0,
    Ground = 1,
    Sky = 2,
}
