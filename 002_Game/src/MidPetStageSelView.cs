/*
 * Binds a stage selection panel: a background label, a confirm button, a pets list, a rich text
 * field sel for marked-up text, and a plain title field.
 */
using FairyGUI;

public class MidPetStageSelView
{
    public GLabel viewBg;
    public GButton btnOk;
    public GList pets;
    public GRichTextField sel;
    public GTextField title;
    public MidPetStageSelView(GComponent root)
    {
        viewBg = root.GetChild("viewBg").asLabel;
        btnOk = root.GetChild("btnOk").asButton;
        pets = root.GetChild("pets").asList;
        sel = root.GetChild("sel").asRichTextField;
        title = root.GetChild("title").asTextField;
    }
}
