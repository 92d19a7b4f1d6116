/// <summary>
/// BagQuickUseCom sizes its list by the number of members; the code names none, so none is declared.
/// </summary>
public enum EnumItemOneKeyUseType
{
}
