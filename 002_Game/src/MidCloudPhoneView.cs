using FairyGUI;

/// <summary>
/// Binds the children CloudPhoneView reads, by their names in its FairyGUI component.
/// </summary>
public class MidCloudPhoneView
{
	public Controller cChannel;
	public GButton btnClose;
	public GButton btnGo;
	public GList infos;
	public MidCloudPhoneView(GComponent root)
	{
		cChannel = root.GetController("cChannel");
		btnClose = root.GetChild("btnClose").asButton;
		btnGo = root.GetChild("btnGo").asButton;
		infos = root.GetChild("infos").asList;
	}
}
