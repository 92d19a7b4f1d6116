using FairyGUI;

/// <summary>
/// Binds the children SelectJobView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSelectJobView
{
	public Controller ctSelected;
	public GButton btnConfirm;
	public GButton btnBack;
	public GLabel labJob;
	public GList listJob;
	public MidSelectJobView(GComponent root)
	{
		ctSelected = root.GetController("ctSelected");
		btnConfirm = root.GetChild("btnConfirm").asButton;
		btnBack = root.GetChild("btnBack").asButton;
		labJob = root.GetChild("labJob").asLabel;
		listJob = root.GetChild("listJob").asList;
	}
}
