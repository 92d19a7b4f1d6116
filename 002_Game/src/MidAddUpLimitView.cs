/*
 * Finds a recharge button, a prize list, a title loader and two texts under the given root by name
 * and keeps them as typed fields.
 */
using FairyGUI;

public class MidAddUpLimitView
{
		public GButton btnGoRecharge;
		public GList listPrize;
		public GLoader titleimg;
		public GTextField nowaddnum;
		public GTextField labTime;

		public MidAddUpLimitView(GComponent root)
		{
				btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
				listPrize = root.GetChild("listPrize").asList;
				titleimg = root.GetChild("titleimg").asLoader;
				nowaddnum = root.GetChild("nowaddnum").asTextField;
				labTime = root.GetChild("labTime").asTextField;
		}
}
