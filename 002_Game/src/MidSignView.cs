using FairyGUI;

/// <summary>
/// Binds the children SignView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSignView
{
	public GLabel labMonth;
	public GLabel labBuQian;
	public GLabel labTotalDays;
	public GList dayList;
	public GList rewardList;
	public GProgressBar barTotalDays;
	public MidSignView(GComponent root)
	{
		labMonth = root.GetChild("labMonth").asLabel;
		labBuQian = root.GetChild("labBuQian").asLabel;
		labTotalDays = root.GetChild("labTotalDays").asLabel;
		dayList = root.GetChild("dayList").asList;
		rewardList = root.GetChild("rewardList").asList;
		barTotalDays = root.GetChild("barTotalDays").asProgress;
	}
}
