
/// <summary>
/// Plain data holder for one property entry with no logic of its own; callers fill and read every
/// field directly.
/// </summary>
public class GoldEquipAwakePropData
{
    public int PropCode { get; set; }
    public string PropName { get; set; }
    public string PropNow { get; set; }
    public int PropNext { get; set; }
    public int PropLv { get; set; }
    public int Order { get; set; }
    public int PropNowVal { get; set; }
    public int PropMaxVal { get; set; }
}
