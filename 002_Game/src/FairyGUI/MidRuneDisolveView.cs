/*
 * Binds one controller and ten named children, seven of them buttons and two of them lists, from a
 * FairyGUI component in its constructor.
 */
namespace FairyGUI
{
	public class MidRuneDisolveView
	{
		public Controller choose;
		public GLabel bgCom;
		public GButton btnAll;
		public GButton btnWhite;
		public GButton btnBlue;
		public GButton btnPurple;
		public GButton btnGold;
		public GButton btnPutAll;
		public GButton btnDisolve;
		public GList DisolveList;
		public GList GetList;

		public MidRuneDisolveView(GComponent root)
		{
			choose = root.GetController("choose");
			bgCom = root.GetChild("bgCom").asLabel;
			btnAll = root.GetChild("btnAll").asButton;
			btnWhite = root.GetChild("btnWhite").asButton;
			btnBlue = root.GetChild("btnBlue").asButton;
			btnPurple = root.GetChild("btnPurple").asButton;
			btnGold = root.GetChild("btnGold").asButton;
			btnPutAll = root.GetChild("btnPutAll").asButton;
			btnDisolve = root.GetChild("btnDisolve").asButton;
			// The lookup strings equal the field names, so renaming a child in the UI package
			// requires changing the string here, not only the field.
			DisolveList = root.GetChild("DisolveList").asList;
			GetList = root.GetChild("GetList").asList;
		}
	}
}
