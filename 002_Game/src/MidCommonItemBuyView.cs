/*
 * Binds the buttons, components and labels in the constructor by name. A missing name throws from
 * the cast, and a child of a different type gives a null field.
 */
using FairyGUI;

/// <summary>
/// Binds the children CommonItemBuyView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCommonItemBuyView
{
	public GButton btnClose;
	public GButton send;
	public GButton addBtn10;
	public GButton addBtn50;
	public GButton addBtn100;
	public GButton btnMask;
	public GComponent shopitem;
	public GComponent proadd;
	public GLabel oneprice;
	public GLabel allprice;
	public GLabel comBg;
	public GLabel labLimitCount;
	public MidCommonItemBuyView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		send = root.GetChild("send").asButton;
		addBtn10 = root.GetChild("addBtn10").asButton;
		addBtn50 = root.GetChild("addBtn50").asButton;
		addBtn100 = root.GetChild("addBtn100").asButton;
		btnMask = root.GetChild("btnMask").asButton;
		shopitem = root.GetChild("shopitem").asCom;
		proadd = root.GetChild("proadd").asCom;
		// oneprice, allprice, comBg and labLimitCount are cast as labels, so their children need
		// the GLabel type.
		oneprice = root.GetChild("oneprice").asLabel;
		allprice = root.GetChild("allprice").asLabel;
		comBg = root.GetChild("comBg").asLabel;
		labLimitCount = root.GetChild("labLimitCount").asLabel;
	}
}
