/*
 * Resolves the compound window's close and send buttons, four components and a mask loader from a
 * FairyGUI root by name, in the constructor.
 */
using FairyGUI;

/// <summary>
/// MidOrnamentCompoundView
/// </summary>
public class MidOrnamentCompoundView
{
	public GButton btnClose;
	public GComponent itemMatItem;
	public GComponent equipMatItem;
	public GComponent resultItem;
	public GButton btnSend;
	public GComponent selMatCom;
	/// <summary>
	/// selMask is a GLoader, while selMatCom, listed just above it, is a component.
	/// </summary>
	public GLoader selMask;
	public MidOrnamentCompoundView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		itemMatItem = root.GetChild("itemMatItem").asCom;
		equipMatItem = root.GetChild("equipMatItem").asCom;
		resultItem = root.GetChild("resultItem").asCom;
		btnSend = root.GetChild("btnSend").asButton;
		selMatCom = root.GetChild("selMatCom").asCom;
		selMask = root.GetChild("selMask").asLoader;
	}
}
