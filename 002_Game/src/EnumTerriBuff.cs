/// <summary>
/// Single member ApplyHelpDefens at 0, equal to an unset EnumTerriBuff.
/// </summary>
public enum EnumTerriBuff
{
    ApplyHelpDefens = 0,
}
