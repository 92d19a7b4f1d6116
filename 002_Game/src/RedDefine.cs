/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table, so these numbers continue the one
/// sequence of red keys after RedPointType (0–121) and clash with no other red key.
/// </summary>
public static class RedDefine
{
    public const int Fuli_Sign = 168;
    public const int WingTrainingBtnRed = 169;
    public const int WingTrainingTabRed = 170;
    public const int WingTrainingBookRed = 171;
    public const int Wing_LusterStarUpRed = 172;
    public const int Wing_PosResonanceRed = 173;
    public const int Wing_PosUpStarRed = 174;
}
