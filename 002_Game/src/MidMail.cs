/*
 * Resolves the mail window's controller, buttons, groups, lists and text fields from a FairyGUI
 * root by exact name, all inside the constructor, and exposes them as public fields. There is no
 * behaviour beyond these lookups. Callers drive the window by changing showC and by filling the
 * two lists.
 */
using FairyGUI;

/// <summary>
/// MidMail
/// </summary>
public class MidMail
{
	/// <summary>
	/// showC is fetched with GetController, not GetChild, so it refers to a controller defined on
	/// the root component rather than to a child object.
	/// </summary>
	public Controller showC;
	public GComponent panelbg;
	public GButton btnTip;
	public GButton AllGetBtn;
	public GButton AllDelete;
	/// <summary>
	/// contentTextList is held as a plain GComponent, not a GList, despite its name.
	/// </summary>
	public GComponent contentTextList;
	public GButton deleteBtn;
	public GButton getBtn;
	/// <summary>
	/// The four groups are GGroup layout groupings. Toggling them is one way to show or hide the
	/// children they cover.
	/// </summary>
	public GGroup noMail;
	public GGroup Award;
	public GGroup showMail;
	public GGroup panel;
	public GList MailList;
	public GList awardList;
	/// <summary>
	/// These five fields use GRichTextField, while tabTitle is a plain GTextField.
	/// </summary>
	public GRichTextField numText;
	public GRichTextField num;
	public GRichTextField contentTitle;
	public GRichTextField contentTitleTime;
	public GRichTextField awardTitle;
	public GTextField tabTitle;
	public MidMail(GComponent root)
	{
		showC = root.GetController("showC");
		panelbg = root.GetChild("panelbg").asCom;
		btnTip = root.GetChild("btnTip").asButton;
		AllGetBtn = root.GetChild("AllGetBtn").asButton;
		AllDelete = root.GetChild("AllDelete").asButton;
		contentTextList = root.GetChild("contentTextList").asCom;
		deleteBtn = root.GetChild("deleteBtn").asButton;
		getBtn = root.GetChild("getBtn").asButton;
		noMail = root.GetChild("noMail").asGroup;
		Award = root.GetChild("Award").asGroup;
		showMail = root.GetChild("showMail").asGroup;
		panel = root.GetChild("panel").asGroup;
		MailList = root.GetChild("MailList").asList;
		awardList = root.GetChild("awardList").asList;
		numText = root.GetChild("numText").asRichTextField;
		num = root.GetChild("num").asRichTextField;
		contentTitle = root.GetChild("contentTitle").asRichTextField;
		contentTitleTime = root.GetChild("contentTitleTime").asRichTextField;
		awardTitle = root.GetChild("awardTitle").asRichTextField;
		tabTitle = root.GetChild("tabTitle").asTextField;
	}
}
