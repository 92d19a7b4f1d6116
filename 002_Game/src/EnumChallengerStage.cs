/// <summary>
/// Stage of the challenger fortress as the server sends it (ChallengerModel casts the number). NONE is
/// 0, the stage ChallengerModel.Clear leaves; the others follow the order the code first uses them.
/// </summary>
public enum EnumChallengerStage
{
    NONE = 0,
    Settlement = 1,
    End = 2,
    Ready = 3,
    Stop = 4,
}
