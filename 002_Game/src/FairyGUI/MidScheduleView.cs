/*
 * Binds a label, a list and seven text fields of a FairyGUI component by name when constructed.
 */
namespace FairyGUI
{
	public class MidScheduleView
	{
		public GLabel viewBg;
		public GList listSchedule;
		public GTextField txtContent;
		public GTextField lb1;
		public GTextField lb2;
		public GTextField lb3;
		public GTextField lb4;
		public GTextField lb5;
		public GTextField lb6;

		public MidScheduleView(GComponent root)
		{
			viewBg = root.GetChild("viewBg").asLabel;
			listSchedule = root.GetChild("listSchedule").asList;
			txtContent = root.GetChild("txtContent").asTextField;
			// The six numbered text fields lb1 to lb6 are separate fields, each needing its own
			// child of that exact name under root.
			lb1 = root.GetChild("lb1").asTextField;
			lb2 = root.GetChild("lb2").asTextField;
			lb3 = root.GetChild("lb3").asTextField;
			lb4 = root.GetChild("lb4").asTextField;
			lb5 = root.GetChild("lb5").asTextField;
			lb6 = root.GetChild("lb6").asTextField;
		}
	}
}
