/*
 * Binds three controllers and seventeen named children of a FairyGUI component to public fields in
 * one constructor: four buttons, three lists, a loader and nine text fields. Lookups run in field
 * order. A missing child stops construction partway with NullReferenceException, while a missing
 * controller only leaves its field null. No widget is filled and no controller page is chosen
 * here.
 */
namespace TALNEZOGame
{
    public class MidFragmentInlayAddSubView
    {
        public FairyGUI.Controller ctrlMaxLevel;
        public FairyGUI.Controller ctrlInlay;
        public FairyGUI.Controller ctrlType;
        /// <summary>
        /// btnCurMaxPointValue and textCurMaxPointValue are separate children. No link between them
        /// is set here.
        /// </summary>
        public FairyGUI.GButton btnEquipType;
        public FairyGUI.GButton btnAccessoryType;
        public FairyGUI.GButton btnCurMaxPointValue;
        public FairyGUI.GButton btnInfo;
        public FairyGUI.GList listEquipType;
        public FairyGUI.GList listAttr;
        public FairyGUI.GList listItem;
        public FairyGUI.GLoader loaderIcon;
        public FairyGUI.GTextField textCurMaxPointValue;
        public FairyGUI.GTextField textTitle;
        public FairyGUI.GTextField textCurLevel;
        public FairyGUI.GTextField textNextLevel;
        public FairyGUI.GTextField TextMaxLevel;
        public FairyGUI.GTextField textTipPreview;
        public FairyGUI.GTextField textInlayTips;
        public FairyGUI.GTextField textDes;
        public FairyGUI.GTextField textUpTip;

        public MidFragmentInlayAddSubView(FairyGUI.GComponent root)
        {
            this.ctrlMaxLevel = root.GetController("ctrlMaxLevel");
            this.ctrlInlay = root.GetController("ctrlInlay");
            this.ctrlType = root.GetController("ctrlType");
            this.btnEquipType = root.GetChild("btnEquipType").asButton;
            this.btnAccessoryType = root.GetChild("btnAccessoryType").asButton;
            this.btnCurMaxPointValue = root.GetChild("btnCurMaxPointValue").asButton;
            this.btnInfo = root.GetChild("btnInfo").asButton;
            this.listEquipType = root.GetChild("listEquipType").asList;
            this.listAttr = root.GetChild("listAttr").asList;
            this.listItem = root.GetChild("listItem").asList;
            this.loaderIcon = root.GetChild("loaderIcon").asLoader;
            this.textCurMaxPointValue = root.GetChild("textCurMaxPointValue").asTextField;
            this.textTitle = root.GetChild("textTitle").asTextField;
            this.textCurLevel = root.GetChild("textCurLevel").asTextField;
            this.textNextLevel = root.GetChild("textNextLevel").asTextField;
            // TextMaxLevel begins with a capital T and is looked up by that exact string, because
            // GetChild compares names case-sensitively.
            this.TextMaxLevel = root.GetChild("TextMaxLevel").asTextField;
            this.textTipPreview = root.GetChild("textTipPreview").asTextField;
            this.textInlayTips = root.GetChild("textInlayTips").asTextField;
            this.textDes = root.GetChild("textDes").asTextField;
            this.textUpTip = root.GetChild("textUpTip").asTextField;
        }
    }
}
