/*
 * Binds the login screen's three controllers and its many buttons, labels, groups, lists, loader
 * and text fields to typed fields in one constructor. The view holds only these references and
 * does not show, hide or fill any of them itself. Lookups run in field order, and the first child
 * name missing from root throws. The order of the assignments therefore decides which missing name
 * is reported first.
 */
using FairyGUI;

public class MidLoginView
{
	public Controller cState;
	public Controller ctShowServer;
	public Controller cLogo;
	public GComponent comVideo;
	public GButton btnRepair;
	public GButton btnNotice;
	public GComponent updateCom;
	public GButton btnAge;
	public GButton btnLoginSDK;
	public GButton btnChangeArea;
	public GButton btnChangeLang;
	public GLabel serverstate;
	public GButton btnSelectServer;
	public GButton btnLogin;
	public GButton btnToggle;
	public GButton btnClose;
	/// <summary>
	/// btnShowDevServer and btnPlayRecord are cast with asLabel, not asButton, so they hold GLabel
	/// references and need GLabel children.
	/// </summary>
	public GLabel btnShowDevServer;
	public GLabel btnPlayRecord;
	public GButton btnAreaOK;
	public GButton btnLangOK;
	public GGraph graphServerMask;
	/// <summary>
	/// Five GGroup fields follow. asGroup gives null if a child of that name is not a group.
	/// </summary>
	public GGroup groupCN;
	public GGroup loginpanel;
	public GGroup server;
	public GGroup groupArea;
	public GGroup groupLang;
	public GImage accbg;
	public GList servergroup;
	public GList serverlist;
	public GList listArea;
	public GList listLang;
	public GLoader imgBg;
	/// <summary>
	/// txtPublish and txtToggle need rich text children, since asRichTextField gives null for a
	/// plain text field.
	/// </summary>
	public GRichTextField txtPublish;
	public GRichTextField txtToggle;
	public GTextField txtTips;
	public GTextField txtVersion;
	/// <summary>
	/// txtAccount is the only text input on this screen.
	/// </summary>
	public GTextInput txtAccount;
	public GTextField servername;

	
	public MidLoginView(GComponent root)
	{
		cState = root.GetController("cState");
		ctShowServer = root.GetController("ctShowServer");
		cLogo = root.GetController("cLogo");
		comVideo = root.GetChild("comVideo").asCom;
		btnRepair = root.GetChild("btnRepair").asButton;
		btnNotice = root.GetChild("btnNotice").asButton;
		updateCom = root.GetChild("updateCom").asCom;
		btnAge = root.GetChild("btnAge").asButton;
		btnLoginSDK = root.GetChild("btnLoginSDK").asButton;
		btnChangeArea = root.GetChild("btnChangeArea").asButton;
		btnChangeLang = root.GetChild("btnChangeLang").asButton;
		serverstate = root.GetChild("serverstate").asLabel;
		btnSelectServer = root.GetChild("btnSelectServer").asButton;
		btnLogin = root.GetChild("btnLogin").asButton;
		btnToggle = root.GetChild("btnToggle").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		btnShowDevServer = root.GetChild("btnShowDevServer").asLabel;
		btnPlayRecord = root.GetChild("btnPlayRecord").asLabel;
		btnAreaOK = root.GetChild("btnAreaOK").asButton;
		btnLangOK = root.GetChild("btnLangOK").asButton;
		graphServerMask = root.GetChild("graphServerMask").asGraph;
		groupCN = root.GetChild("groupCN").asGroup;
		loginpanel = root.GetChild("loginpanel").asGroup;
		server = root.GetChild("server").asGroup;
		groupArea = root.GetChild("groupArea").asGroup;
		groupLang = root.GetChild("groupLang").asGroup;
		accbg = root.GetChild("accbg").asImage;
		servergroup = root.GetChild("servergroup").asList;
		serverlist = root.GetChild("serverlist").asList;
		listArea = root.GetChild("listArea").asList;
		listLang = root.GetChild("listLang").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		txtPublish = root.GetChild("txtPublish").asRichTextField;
		txtToggle = root.GetChild("txtToggle").asRichTextField;
		txtTips = root.GetChild("txtTips").asTextField;
		txtVersion = root.GetChild("txtVersion").asTextField;
		txtAccount = root.GetChild("txtAccount").asTextInput;
		servername = root.GetChild("servername").asTextField;
	}
}
