/// <summary>
/// Single member Hu_Xi at 1; no member has the default value 0.
/// </summary>
public enum EnumHuXiState
{
    Hu_Xi = 1,
}
