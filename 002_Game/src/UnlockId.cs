/// <summary>
/// FunctionUnlockDB / SeasonFunctionUnlockDB ids; the territory war is 100028, the id SeasonSubView reads its open day by.
/// </summary>
public enum UnlockId
{
    TerriWar = 100028,
}
