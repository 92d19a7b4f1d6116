/*
 * Binds the controllers Function and EquipPos, three buttons and the list equiplist of a FairyGUI
 * component to public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidGoldEquipListCom
	{
		public FairyGUI.Controller Function;
		public FairyGUI.Controller EquipPos;
		public FairyGUI.GButton onequip;
		public FairyGUI.GButton bao;
		public FairyGUI.GButton btnSuit;
		public FairyGUI.GList equiplist;
		public MidGoldEquipListCom(FairyGUI.GComponent root)
		{
			// The same controller names appear in the feed view, and each class looks them up in
			// its own root.
			this.Function = root.GetController("Function");
			this.EquipPos = root.GetController("EquipPos");
			this.onequip = (root.GetChild("onequip").asButton);
			this.bao = (root.GetChild("bao").asButton);
			this.btnSuit = (root.GetChild("btnSuit").asButton);
			this.equiplist = (root.GetChild("equiplist").asList);
		}
	}
}
