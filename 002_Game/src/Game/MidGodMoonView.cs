/*
 * Binds the widgets of one FairyGUI component to public fields by child name in the constructor: a
 * controller, fifteen buttons, two components, a group, two images, two loaders and five text
 * fields. Nothing is computed here. The fields only give later code direct references, so it need
 * not search the component by name again.
 */
using FairyGUI;
namespace Game
{
	public class MidGodMoonView
	{
		public FairyGUI.Controller gotype;
		public FairyGUI.GButton btnGoRecharge;
		public FairyGUI.GButton chou;
		public FairyGUI.GButton checkbox;
		public FairyGUI.GButton award1;
		public FairyGUI.GButton award2;
		public FairyGUI.GButton award3;
		public FairyGUI.GButton award4;
		public FairyGUI.GButton award5;
		public FairyGUI.GButton award6;
		public FairyGUI.GButton award7;
		public FairyGUI.GButton award8;
		public FairyGUI.GButton award9;
		public FairyGUI.GButton award10;
		public FairyGUI.GButton slcheckbox;
		public FairyGUI.GButton helptip;
		public FairyGUI.GComponent comMoneyBar;
		public FairyGUI.GComponent comBar;
		public FairyGUI.GGroup awardlist;
		public FairyGUI.GImage select;
		public FairyGUI.GImage pointer;
		public FairyGUI.GLoader bg;
		public FairyGUI.GLoader loader_item;
		public FairyGUI.GTextField allnum;
		public FairyGUI.GTextField des;
		public FairyGUI.GTextField nodenum;
		public FairyGUI.GTextField labTime;
		public FairyGUI.GTextField text_item_name;
		public MidGodMoonView(FairyGUI.GComponent root)
		{
			this.gotype = root.GetController("gotype");
			this.btnGoRecharge = (root.GetChild("btnGoRecharge").asButton);
			this.chou = (root.GetChild("chou").asButton);
			this.checkbox = (root.GetChild("checkbox").asButton);
			// The ten award buttons are separate fields, award1 through award10, each looked up by
			// its own name. There is no array, so code that walks them must name each one or build
			// its own collection.
			this.award1 = (root.GetChild("award1").asButton);
			this.award2 = (root.GetChild("award2").asButton);
			this.award3 = (root.GetChild("award3").asButton);
			this.award4 = (root.GetChild("award4").asButton);
			this.award5 = (root.GetChild("award5").asButton);
			this.award6 = (root.GetChild("award6").asButton);
			this.award7 = (root.GetChild("award7").asButton);
			this.award8 = (root.GetChild("award8").asButton);
			this.award9 = (root.GetChild("award9").asButton);
			this.award10 = (root.GetChild("award10").asButton);
			this.slcheckbox = (root.GetChild("slcheckbox").asButton);
			this.helptip = (root.GetChild("helptip").asButton);
			this.comMoneyBar = (root.GetChild("comMoneyBar").asCom);
			this.comBar = (root.GetChild("comBar").asCom);
			// awardlist is a GGroup, not a GList, so it offers no item list. The award buttons are
			// reached through their own fields.
			this.awardlist = (root.GetChild("awardlist").asGroup);
			this.select = (root.GetChild("select").asImage);
			this.pointer = (root.GetChild("pointer").asImage);
			this.bg = (root.GetChild("bg").asLoader);
			this.loader_item = (root.GetChild("loader_item").asLoader);
			this.allnum = (root.GetChild("allnum").asTextField);
			this.des = (root.GetChild("des").asTextField);
			this.nodenum = (root.GetChild("nodenum").asTextField);
			this.labTime = (root.GetChild("labTime").asTextField);
			this.text_item_name = (root.GetChild("text_item_name").asTextField);
		}
	}
}
