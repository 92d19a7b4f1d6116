/*
 * Binds a ranking list panel: a background label, a myItem group, the rank list, an icon loader
 * and five rich text fields for a single entry's details.
 */
using FairyGUI;

public class MidRankList
{
    public GLabel panelbg;
    public GGroup myItem;
    public GList rankList;
    public GLoader icon;
    /// <summary>
    /// These are GRichTextField, so their text may carry markup such as color tags.
    /// </summary>
    public GRichTextField name;
    public GRichTextField t1;
    public GRichTextField job;
    public GRichTextField floor;
    public GRichTextField time;
    public MidRankList(GComponent root)
    {
        panelbg = root.GetChild("panelbg").asLabel;
        myItem = root.GetChild("myItem").asGroup;
        rankList = root.GetChild("rankList").asList;
        icon = root.GetChild("icon").asLoader;
        name = root.GetChild("name").asRichTextField;
        t1 = root.GetChild("t1").asRichTextField;
        job = root.GetChild("job").asRichTextField;
        floor = root.GetChild("floor").asRichTextField;
        time = root.GetChild("time").asRichTextField;
    }
}
