/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public enum StagePassState
{
    Passed = 0,
    Upcoming = 1,
    Passing = 2,
}
