/*
 * Reads one wing level-upgrade row. The attribute and cost columns are kept as raw strings, and
 * the row gives the role level the upgrade requires.
 */
using LitJson;

public class WingUpgradeMeta : IMeta
{

    public int WingIdx { get; private set; }

    public int Level { get; private set; }

    public string AttrList { get; private set; }

    public string CostItem { get; private set; }

    public int NeedRoleLv { get; private set; }

    public void Init(JsonData jsonData)
    {
        WingIdx = (int)jsonData["WingIdx"];
        Level = (int)jsonData["Level"];
        AttrList = (string)jsonData["AttrList"];
        CostItem = (string)jsonData["CostItem"];
        NeedRoleLv = (int)jsonData["NeedRoleLv"];
    }
}
