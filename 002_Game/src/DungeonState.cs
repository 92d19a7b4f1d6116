/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum DungeonState
{
    Prepare = 0,
    PrepareAfterFail = 1,
    Challenge = 2,
    Battle = 3,
    NotOpen = 4,
}
