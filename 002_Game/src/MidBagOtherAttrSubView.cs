/*
 * Resolves a FairyGUI component's controller and named children into typed fields: two components,
 * two tab buttons, four other buttons, one image and nine text fields. Each is looked up once.
 */
using FairyGUI;

public class MidBagOtherAttrSubView
{
		/// <summary>
		/// ctPropType is fetched with GetController and stays null if the component has no
		/// controller by that name.
		/// </summary>
		public Controller ctPropType;
		public GComponent objPlayerIcon;
		public GButton tabBase;
		public GButton tabSpecial;
		public GComponent objProp;
		public GButton btnAdd;
		public GButton btnReset;
		public GButton btnWorldLevel;
		public GButton btnCopy;
		public GImage line1;
		public GTextField txtName;
		/// <summary>
		/// lblScore and lblFamily are bound with asTextField despite their prefix, so those
		/// children must be text fields or the fields stay null.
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
		/// Every name must exist under root, because a null from GetChild makes the chained cast
		/// throw.
		/// </summary>
		public MidBagOtherAttrSubView(GComponent root)
		{
				ctPropType = root.GetController("ctPropType");
				objPlayerIcon = root.GetChild("objPlayerIcon").asCom;
				tabBase = root.GetChild("tabBase").asButton;
				tabSpecial = root.GetChild("tabSpecial").asButton;
				objProp = root.GetChild("objProp").asCom;
				btnAdd = root.GetChild("btnAdd").asButton;
				btnReset = root.GetChild("btnReset").asButton;
				btnWorldLevel = root.GetChild("btnWorldLevel").asButton;
				btnCopy = root.GetChild("btnCopy").asButton;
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
