/// <summary>
/// Red-dot keys: RedManager keeps every red type in one table. The wing keys are RedPointType's
/// wing keys, which WingMainView's tabs and the main menu's wing button (by function id) bind;
/// Fuli_Sign is the daily sign key WelfareView's sign tab binds (71).
/// </summary>
public static class RedDefine
{
    public const int Fuli_Sign = (int)RedPointType.SignDaily;
    public const int WingTrainingBtnRed = (int)RedPointType.Wing;
    public const int WingTrainingTabRed = (int)RedPointType.WingTraining;
    public const int WingTrainingBookRed = (int)RedPointType.WingBook;
    public const int Wing_LusterStarUpRed = (int)RedPointType.WingLuster;
    public const int Wing_PosResonanceRed = (int)RedPointType.WingPosResonance;
    public const int Wing_PosUpStarRed = (int)RedPointType.WingPosUpStar;
}
