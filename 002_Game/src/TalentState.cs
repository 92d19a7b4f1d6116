/// <summary>
/// 天赋状态
/// </summary>
enum TalentState
{
    /// <summary>
    /// default(TalentState) is Active, at 0, not None, so an unset field reads as Active.
    /// </summary>
    Active = 0,
    UnActive = 1,
    None = 2,
}
