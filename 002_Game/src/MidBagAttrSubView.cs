/*
 * Resolves named children of a FairyGUI component into typed fields: two components, four buttons,
 * one image and nine text fields. Each is looked up once from root in the constructor.
 */
using FairyGUI;

public class MidBagAttrSubView
{
		public GComponent objPlayerIcon;
		public GButton btnRename;
		public GComponent objProp;
		public GButton btnAdd;
		public GButton btnReset;
		public GButton btnWorldLevel;
		public GImage line1;
		public GTextField txtName;
		/// <summary>
		/// Despite the lbl prefix, lblScore and lblFamily are bound as text fields, not labels, so
		/// those children must be plain text fields.
		/// </summary>
		public GTextField lblScore;
		public GTextField txtPower;
		public GTextField txtLevel;
		public GTextField txtJob;
		public GTextField lblFamily;
		public GTextField txtFamily;
		public GTextField tipsReset;
		public GTextField attributeNum;

		/// <summary>
		/// No controller is read here; every field comes from GetChild, and an unknown name makes
		/// its line throw.
		/// </summary>
		public MidBagAttrSubView(GComponent root)
		{
				objPlayerIcon = root.GetChild("objPlayerIcon").asCom;
				btnRename = root.GetChild("btnRename").asButton;
				objProp = root.GetChild("objProp").asCom;
				btnAdd = root.GetChild("btnAdd").asButton;
				btnReset = root.GetChild("btnReset").asButton;
				btnWorldLevel = root.GetChild("btnWorldLevel").asButton;
				line1 = root.GetChild("line1").asImage;
				txtName = root.GetChild("txtName").asTextField;
				lblScore = root.GetChild("lblScore").asTextField;
				txtPower = root.GetChild("txtPower").asTextField;
				txtLevel = root.GetChild("txtLevel").asTextField;
				txtJob = root.GetChild("txtJob").asTextField;
				lblFamily = root.GetChild("lblFamily").asTextField;
				txtFamily = root.GetChild("txtFamily").asTextField;
				tipsReset = root.GetChild("tipsReset").asTextField;
				attributeNum = root.GetChild("attributeNum").asTextField;
		}
}
