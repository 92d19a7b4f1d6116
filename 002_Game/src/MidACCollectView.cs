/*
 * Binds a FairyGUI component's named controllers and children to typed public fields, so other
 * code can drive the view without looking them up again.
 */
using FairyGUI;

public class MidACCollectView
{
    public Controller ctCollectType;
    public Controller ctState;
    public GLabel viewBg;
    public GLabel titleName;
    public GLabel titleGetWay;

    public GButton btnGo;

    public GList itemList;
    public GList getWayList;
    public GList treasureList;

    public GTextField txtTitle;
    public GTextField txtDes;
    public GTextField txtCount1;
    public GTextField txtCount2;
    public GTextField txtTip;

    /// <summary>
    /// Each name passed to GetController and GetChild must match a name in the component. GetChild
    /// returns null for an unknown name, so a missing child throws on the chained cast in this
    /// constructor. A child of the wrong kind leaves its field null instead.
    /// </summary>
    public MidACCollectView(GComponent root)
    {
        ctCollectType = root.GetController("ctCollectType");
        ctState = root.GetController("ctState");
        viewBg = root.GetChild("viewBg").asLabel;
        titleName = root.GetChild("titleName").asLabel;
        titleGetWay = root.GetChild("titleGetWay").asLabel;
        btnGo = root.GetChild("btnGo").asButton;
        itemList = root.GetChild("itemList").asList;
        getWayList = root.GetChild("getWayList").asList;
        treasureList = root.GetChild("treasureList").asList;
        txtTitle = root.GetChild("txtTitle").asTextField;
        txtDes = root.GetChild("txtDes").asTextField;
        txtCount1 = root.GetChild("txtCount1").asTextField;
        txtCount2 = root.GetChild("txtCount2").asTextField;
        txtTip = root.GetChild("txtTip").asTextField;
    }
}
