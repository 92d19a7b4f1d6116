/*
 * Reads one wing star-upgrade row: the wing and star it applies to, the attribute and cost text,
 * and the gains and required wing level for that star.
 */
using LitJson;

public class WingUpStarMeta : IMeta
{
    public int WingIdx { get; private set; }
    public int WingStar { get; private set; }
    public string AttrList { get; private set; }

    public string CostItem { get; private set; }

    public int GetBookExp { get; private set; }
    public int NeedWingLv { get; private set; }
    public int GetSkillPoint { get; private set; }

    public void Init(JsonData jsonData)
    {
        WingIdx = (int)jsonData["WingIdx"];
        WingStar = (int)jsonData["WingStar"];
        AttrList = (string)jsonData["AttrList"];
        // Kept as a raw string here, whereas WingLusterStarMeta parses its CostItem column into an
        // ItemInfo list.
        CostItem = (string)jsonData["CostItem"];
        GetBookExp = (int)jsonData["GetBookExp"];
        NeedWingLv = (int)jsonData["NeedWingLv"];
        GetSkillPoint = (int)jsonData["GetSkillPoint"];
    }
}
