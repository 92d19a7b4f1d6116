/*
 * Binds one controller and seven children by name in the constructor. A missing child throws, and
 * a missing controller gives null.
 */
using FairyGUI;

/// <summary>
/// Binds the children CommonSelectItemView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonSelectItemView
{
	public Controller ctrlType;
	public GButton btnClose;
	public GButton btnNo;
	public GButton btnOk;
	public GLabel viewBg;
	public GList listItems;
	public GTextField textDes_1;
	public GTextField textDes_2;
	public MidCommonSelectItemView(GComponent root)
	{
		ctrlType = root.GetController("ctrlType");
		btnClose = root.GetChild("btnClose").asButton;
		btnNo = root.GetChild("btnNo").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		// viewBg is cast as a label, so the child must be a GLabel.
		viewBg = root.GetChild("viewBg").asLabel;
		listItems = root.GetChild("listItems").asList;
		textDes_1 = root.GetChild("textDes_1").asTextField;
		textDes_2 = root.GetChild("textDes_2").asTextField;
	}
}
