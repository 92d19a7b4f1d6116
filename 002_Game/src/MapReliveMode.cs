/// <summary>
/// No code, table or message in the tree fixes these numbers; they follow the order the code first uses
/// the names.
/// </summary>
public static class MapReliveMode
{
    public const int BornPoint = 0;
}
