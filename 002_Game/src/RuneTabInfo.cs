/// <summary>
/// Plain holder for a rune tab's unlock flag, level and quality.
/// </summary>
public class RuneTabInfo
{
    public bool unLock;
    public int level;
    public int quality;
}
