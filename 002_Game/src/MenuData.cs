/// <summary>
/// Data holder for one menu entry: id, texts, icon, countdown, state, foreshow day.
/// </summary>
public class MenuData
{
    public int id;
    public string customTxt;
    public string title;
    public float countTime;
    public string icon;
    public EnumEventState state;
    public int foreshowDay;
}
