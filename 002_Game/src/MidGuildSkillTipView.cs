/*
 * Binds a skill tip's groupNext group, background image and four text fields from root.
 */
using FairyGUI;

public class MidGuildSkillTipView
{
	public GGroup groupNext;
	public GImage imgBg;
	public GTextField labTitle1;
	public GTextField labDec;
	public GTextField labTitle2;
	public GTextField labInfo;

	
	public MidGuildSkillTipView(GComponent root)
	{
		// asGroup returns null unless the child is a GGroup.
		groupNext = root.GetChild("groupNext").asGroup;
		imgBg = root.GetChild("imgBg").asImage;
		labTitle1 = root.GetChild("labTitle1").asTextField;
		labDec = root.GetChild("labDec").asTextField;
		labTitle2 = root.GetChild("labTitle2").asTextField;
		labInfo = root.GetChild("labInfo").asTextField;
	}
}
