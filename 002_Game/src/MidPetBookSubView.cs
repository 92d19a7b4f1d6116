/*
 * Binds a level-up subpanel with two controllers, an experience progress bar, an upgrade button,
 * three lists and five text fields. ctrlType and ctrlLevelType are separate controllers, so each
 * one switches its own pages without affecting the other.
 */
using FairyGUI;

public class MidPetBookSubView
{
    public Controller ctrlType;
    public Controller ctrlLevelType;
    public GProgressBar progressBarExp;
    public GButton btnUpLevel;
    public GList listItems;
    public GList listAttr;
    public GList propList;
    public GTextField textLevel;
    public GTextField textProBarExp;
    public GTextField textCurLevel;
    public GTextField textNextLevel;
    public GTextField textMaxLevel;
    public MidPetBookSubView(GComponent root)
    {
        ctrlType = root.GetController("ctrlType");
        ctrlLevelType = root.GetController("ctrlLevelType");
        // asProgress casts the child to GProgressBar, whose value and max drive the bar;
        // textProBarExp is a separate field that callers must set themselves.
        progressBarExp = root.GetChild("progressBarExp").asProgress;
        btnUpLevel = root.GetChild("btnUpLevel").asButton;
        listItems = root.GetChild("listItems").asList;
        listAttr = root.GetChild("listAttr").asList;
        propList = root.GetChild("propList").asList;
        textLevel = root.GetChild("textLevel").asTextField;
        textProBarExp = root.GetChild("textProBarExp").asTextField;
        textCurLevel = root.GetChild("textCurLevel").asTextField;
        textNextLevel = root.GetChild("textNextLevel").asTextField;
        textMaxLevel = root.GetChild("textMaxLevel").asTextField;
    }
}
