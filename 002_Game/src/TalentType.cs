/// <summary>
/// 天赋类型
/// </summary>
public enum TalentType
{
    /// <summary>
    /// Values start at 1, so default(TalentType) is 0, which has no name.
    /// </summary>
    Normal = 1,
    Buff = 2,
    FreeRelive = 3,
    AddBuffCount = 4,
}
