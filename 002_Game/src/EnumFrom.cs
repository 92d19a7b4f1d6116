/// <summary>
/// Sources: unknown is 0, the default value, then Enemy is 1 and Hero is 2.
/// </summary>
public enum EnumFrom
{
    unknown = 0,
    Enemy = 1,
    Hero = 2,
}
