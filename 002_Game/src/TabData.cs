/// <summary>
/// Holds one tab's parent flag, ShowType and name, with no behavior.
/// </summary>
public class TabData
{
    public bool isParent;
    public ShowType type;
    public string name;
}
