/// <summary>
/// Plain holder of a level, a slot and a caller-set index.
/// </summary>
public class MagicBoxData
{
    public int level;
    public int slot;
    public int index;
    public MagicBoxData(int _level, int _slot)
    {
        level = _level;
        slot = _slot;
    }
}
