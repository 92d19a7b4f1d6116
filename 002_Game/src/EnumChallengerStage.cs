/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum EnumChallengerStage
{
    Settlement = 0,
    End = 1,
    Ready = 2,
    Stop = 3,
}
