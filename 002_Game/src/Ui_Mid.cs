/*
 * Binds named elements of FairyGUI component trees to typed fields, one plain class per screen or
 * sub-screen. Each constructor takes an already built root GComponent and looks up its direct
 * children by name with GetChild. It casts each child with the matching as-accessor and fetches
 * controllers and transitions with GetController and GetTransition, storing everything in public
 * fields. The classes share no state, call nothing on each other and add no behavior, so callers
 * read and drive the widgets through the fields after construction. Lookups happen once, so if the
 * root's children are later replaced or rebuilt, the fields do not follow.
 */
using FairyGUI;

/// <summary>
/// Holds the posture page of the skill screen: four posture slots, each with a button and its own
/// name text field, plus action buttons, groups, lists, loaders and texts read from the given root.
/// </summary>
public class MidSkillPostureSubView
{
	/// <summary>
	/// The four slot buttons and the four txtPostureSkillName fields pair by their trailing digit
	/// only; no array ties them together, so code that loops over slots has to map the index to the
	/// field itself.
	/// </summary>
	public GButton comPostureSkill1;
	public GButton comPostureSkill2;
	public GButton comPostureSkill3;
	public GButton comPostureSkill4;
	public GButton btnSwitch;
	public GButton btnReset;
	public GButton btnUpgrade;
	public GLabel tips1;
	public GButton btnTips;
	public GGroup groupPassive;
	public GGroup groupLine2;
	public GGroup groupLine3;
	public GGroup groupLine4;
	public GGroup groupPosture;
	public GGroup groupDetail;
	public GList listPassive;
	public GList listItemCost;
	public GLoader loaderWeaponIcon;
	public GLoader loaderDetailIcon;
	public GTextField txtPostureSkillName1;
	public GTextField txtPostureSkillName2;
	public GTextField txtPostureSkillName3;
	public GTextField txtPostureSkillName4;
	public GTextField txtPostureTips;
	public GTextField txtWeaponName;
	public GTextField txtDetailName;
	public GTextField txtDesc;
	public GTextField txtUnlock;
	public GTextField txtTipsNoWeapon;
	public GTextField season;
	public GTextField tips;

	/// <summary>
	/// Every lookup uses GetChild, which searches only the direct children of root and compares the
	/// name string exactly, so renaming or nesting an element in the UI package breaks the binding.
	/// A missing child makes GetChild return null and the following accessor throw
	/// NullReferenceException, which aborts the constructor. A child of another type makes the
	/// as-accessor return null, so the field stays null and the failure shows up only when it is
	/// used.
	/// </summary>
	public MidSkillPostureSubView(GComponent root)
	{
		this.comPostureSkill1 = root.GetChild("comPostureSkill1").asButton;
		this.comPostureSkill2 = root.GetChild("comPostureSkill2").asButton;
		this.comPostureSkill3 = root.GetChild("comPostureSkill3").asButton;
		this.comPostureSkill4 = root.GetChild("comPostureSkill4").asButton;
		this.btnSwitch = root.GetChild("btnSwitch").asButton;
		this.btnReset = root.GetChild("btnReset").asButton;
		this.btnUpgrade = root.GetChild("btnUpgrade").asButton;
		// tips1 is bound as a label, while the child named tips at the end is bound as a plain
		// text field; the two names are separate children.
		this.tips1 = root.GetChild("tips1").asLabel;
		this.btnTips = root.GetChild("btnTips").asButton;
		this.groupPassive = root.GetChild("groupPassive").asGroup;
		this.groupLine2 = root.GetChild("groupLine2").asGroup;
		this.groupLine3 = root.GetChild("groupLine3").asGroup;
		this.groupLine4 = root.GetChild("groupLine4").asGroup;
		this.groupPosture = root.GetChild("groupPosture").asGroup;
		this.groupDetail = root.GetChild("groupDetail").asGroup;
		this.listPassive = root.GetChild("listPassive").asList;
		this.listItemCost = root.GetChild("listItemCost").asList;
		this.loaderWeaponIcon = root.GetChild("loaderWeaponIcon").asLoader;
		this.loaderDetailIcon = root.GetChild("loaderDetailIcon").asLoader;
		this.txtPostureSkillName1 = root.GetChild("txtPostureSkillName1").asTextField;
		this.txtPostureSkillName2 = root.GetChild("txtPostureSkillName2").asTextField;
		this.txtPostureSkillName3 = root.GetChild("txtPostureSkillName3").asTextField;
		this.txtPostureSkillName4 = root.GetChild("txtPostureSkillName4").asTextField;
		this.txtPostureTips = root.GetChild("txtPostureTips").asTextField;
		this.txtWeaponName = root.GetChild("txtWeaponName").asTextField;
		this.txtDetailName = root.GetChild("txtDetailName").asTextField;
		this.txtDesc = root.GetChild("txtDesc").asTextField;
		this.txtUnlock = root.GetChild("txtUnlock").asTextField;
		this.txtTipsNoWeapon = root.GetChild("txtTipsNoWeapon").asTextField;
		// season is bound like any other text field; nothing in this class sets its text.
		this.season = root.GetChild("season").asTextField;
		this.tips = root.GetChild("tips").asTextField;
	}
}

/// <summary>
/// Smallest binder of the skill screens: it keeps only the skillStudy child of the root, as a
/// GComponent, so that component's own children must be looked up from it by the caller.
/// </summary>
public class MidSkillStyleSubView
{
	public GComponent skillStudy;

	public MidSkillStyleSubView(GComponent root)
	{
		this.skillStudy = root.GetChild("skillStudy").asCom;
	}
}

/// <summary>
/// Skill screen shell with a page controller, a tab list, a background and three page containers.
/// </summary>
public class MidSkillView
{
	/// <summary>
	/// GetController returns null rather than throwing when the root has no controller of that
	/// name, so a missing ctPage only surfaces when the field is used.
	/// </summary>
	public Controller ctPage;
	public GComponent bar;
	public GLabel imgBg;
	public GComponent pageSelSkillStyle;
	/// <summary>
	/// The deployment page is bound as a GLabel while the other two page containers are bound as
	/// GComponent; asLabel yields null if that child is not a label.
	/// </summary>
	public GLabel pageSelSkillDeployment;
	public GComponent pageSelSkillPosture;
	public GList list_tab;

	public MidSkillView(GComponent root)
	{
		this.ctPage = root.GetController("ctPage");
		this.bar = root.GetChild("bar").asCom;
		this.imgBg = root.GetChild("imgBg").asLabel;
		this.pageSelSkillStyle = root.GetChild("pageSelSkillStyle").asCom;
		this.pageSelSkillDeployment = root.GetChild("pageSelSkillDeployment").asLabel;
		this.pageSelSkillPosture = root.GetChild("pageSelSkillPosture").asCom;
		this.list_tab = root.GetChild("list_tab").asList;
	}
}

/// <summary>
/// Stage screen binder that exposes a single child component, battleLevel.
/// </summary>
public class MidStageView
{
	public GComponent battleLevel;

	public MidStageView(GComponent root)
	{
		this.battleLevel = root.GetChild("battleLevel").asCom;
	}
}

/// <summary>
/// Storage item panel: five category tab buttons, a ctType controller, a clear-up button, a tips
/// group, the item list and a count text.
/// </summary>
public class MidStorageItemCom
{
	/// <summary>
	/// ctType is only fetched here; nothing in this class reads or sets its selected page or links
	/// it to the tab buttons.
	/// </summary>
	public Controller ctType;
	public GButton tabAll;
	public GButton tabEquip;
	public GButton tabItem;
	public GButton tabGem;
	public GButton tabOther;
	public GButton btnClearUp;
	/// <summary>
	/// tips here is a GGroup, while MidSkillPostureSubView binds a child of the same name as a text
	/// field; each binding depends only on its own root.
	/// </summary>
	public GGroup tips;
	public GList list_item;
	public GTextField txtItemCount;

	public MidStorageItemCom(GComponent root)
	{
		this.ctType = root.GetController("ctType");
		this.tabAll = root.GetChild("tabAll").asButton;
		this.tabEquip = root.GetChild("tabEquip").asButton;
		this.tabItem = root.GetChild("tabItem").asButton;
		this.tabGem = root.GetChild("tabGem").asButton;
		this.tabOther = root.GetChild("tabOther").asButton;
		this.btnClearUp = root.GetChild("btnClearUp").asButton;
		this.tips = root.GetChild("tips").asGroup;
		this.list_item = root.GetChild("list_item").asList;
		this.txtItemCount = root.GetChild("txtItemCount").asTextField;
	}
}

/// <summary>
/// The Bazaar, Gift and Gold store sub-views bind the same two list names, list_tabType and
/// list_item, yet stay separate classes, so one can change without touching the others.
/// </summary>
public class MidStoreBazaarSubView
{
	public GList list_tabType;
	public GList list_item;

	public MidStoreBazaarSubView(GComponent root)
	{
		this.list_tabType = root.GetChild("list_tabType").asList;
		this.list_item = root.GetChild("list_item").asList;
	}
}

/// <summary>
/// Fashion store sub-view: the same two lists as the other store pages plus objActor, bound as a
/// GLabel.
/// </summary>
public class MidStoreFashionSubView
{
	public GLabel objActor;
	public GList list_tabType;
	public GList list_item;

	public MidStoreFashionSubView(GComponent root)
	{
		this.objActor = root.GetChild("objActor").asLabel;
		this.list_tabType = root.GetChild("list_tabType").asList;
		this.list_item = root.GetChild("list_item").asList;
	}
}

/// <summary>
/// Gift store page with its type-tab list and item list.
/// </summary>
public class MidStoreGiftSubView
{
	public GList list_tabType;
	public GList list_item;

	public MidStoreGiftSubView(GComponent root)
	{
		this.list_tabType = root.GetChild("list_tabType").asList;
		this.list_item = root.GetChild("list_item").asList;
	}
}

/// <summary>
/// Gold store page with its type-tab list and item list.
/// </summary>
public class MidStoreGoldSubView
{
	public GList list_tabType;
	public GList list_item;

	public MidStoreGoldSubView(GComponent root)
	{
		this.list_tabType = root.GetChild("list_tabType").asList;
		this.list_item = root.GetChild("list_item").asList;
	}
}

/// <summary>
/// Recharge store page: a type-tab list plus list_charge in place of list_item, so code written
/// against the other store sub-views needs the other field name here.
/// </summary>
public class MidStoreRechargeSubView
{
	public GList list_tabType;
	public GList list_charge;

	public MidStoreRechargeSubView(GComponent root)
	{
		this.list_tabType = root.GetChild("list_tabType").asList;
		this.list_charge = root.GetChild("list_charge").asList;
	}
}

/// <summary>
/// Store window shell holding the page controller, money bar, close button, one GComponent per
/// store page, a tab list, a background loader and a title.
/// </summary>
public class MidStoreView
{
	/// <summary>
	/// Controllers are fetched before children, but the order has no effect because each lookup is
	/// independent of the others.
	/// </summary>
	public Controller ctPage;
	public GComponent moneyBar;
	public GButton btnClose;
	/// <summary>
	/// Eight page containers are bound; five of them share a name with a store sub-view class in
	/// this file (bazaar, fashion, gift, recharge and gold), while red diamond, privilege and bind
	/// have none here.
	/// </summary>
	public GComponent pageBazaar;
	public GComponent pageFashion;
	public GComponent pageGift;
	public GComponent pageRedDiamond;
	public GComponent pageRecharge;
	public GComponent pageGold;
	public GComponent pagePrivilege;
	public GComponent pageBind;
	public GList list_tab;
	/// <summary>
	/// imgBg is a GLoader here, while MidSkillView binds a child of the same name as a GLabel; the
	/// type follows each root's own package element.
	/// </summary>
	public GLoader imgBg;
	public GTextField txtTitle;

	public MidStoreView(GComponent root)
	{
		this.ctPage = root.GetController("ctPage");
		this.moneyBar = root.GetChild("moneyBar").asCom;
		this.btnClose = root.GetChild("btnClose").asButton;
		this.pageBazaar = root.GetChild("pageBazaar").asCom;
		this.pageFashion = root.GetChild("pageFashion").asCom;
		this.pageGift = root.GetChild("pageGift").asCom;
		this.pageRedDiamond = root.GetChild("pageRedDiamond").asCom;
		this.pageRecharge = root.GetChild("pageRecharge").asCom;
		this.pageGold = root.GetChild("pageGold").asCom;
		this.pagePrivilege = root.GetChild("pagePrivilege").asCom;
		this.pageBind = root.GetChild("pageBind").asCom;
		this.list_tab = root.GetChild("list_tab").asList;
		this.imgBg = root.GetChild("imgBg").asLoader;
		this.txtTitle = root.GetChild("txtTitle").asTextField;
	}
}

/// <summary>
/// Five navigation buttons of an attribute-point panel, bound without any controller.
/// </summary>
public class MidStrategyAttrPointCom
{
	public GButton btnToBag;
	public GButton btnToAC;
	public GButton btnToDress;
	public GButton btnToSkill;
	public GButton btnToAdd;

	public MidStrategyAttrPointCom(GComponent root)
	{
		this.btnToBag = root.GetChild("btnToBag").asButton;
		this.btnToAC = root.GetChild("btnToAC").asButton;
		this.btnToDress = root.GetChild("btnToDress").asButton;
		this.btnToSkill = root.GetChild("btnToSkill").asButton;
		this.btnToAdd = root.GetChild("btnToAdd").asButton;
	}
}

/// <summary>
/// Strategy view with a background label, an anchor image and a task list.
/// </summary>
public class MidStrategyView
{
	public GLabel bgView;
	/// <summary>
	/// anchor is bound as a GImage, so asImage returns null if the element of that name is of
	/// another type.
	/// </summary>
	public GImage anchor;
	public GList taskList;

	public MidStrategyView(GComponent root)
	{
		this.bgView = root.GetChild("bgView").asLabel;
		this.anchor = root.GetChild("anchor").asImage;
		this.taskList = root.GetChild("taskList").asList;
	}
}

/// <summary>
/// Reward item list for the box of the TaoTaoLe screen.
/// </summary>
public class MidTaoTaoLeBoxRewardsView
{
	public GList listItems;

	public MidTaoTaoLeBoxRewardsView(GComponent root)
	{
		this.listItems = root.GetChild("listItems").asList;
	}
}

/// <summary>
/// TaoTaoLe screen binder with three controllers, a transition and numbered sets of progress bars,
/// box loaders and labels.
/// </summary>
public class MidTaoTaoLeView
{
	public Controller refreshStatus;
	public Controller cType;
	public Controller showGray;
	/// <summary>
	/// GetTransition returns null when the root defines no transition of that name, without
	/// throwing at construction.
	/// </summary>
	public Transition tran_1;
	public GButton btnClose;
	public GComponent moneyBar;
	public GButton btnBuy1;
	public GButton btnBuy2;
	public GButton btnTips;
	/// <summary>
	/// barCount1 to 3, loaderBox1 to 3 and lab1 to 3 form three parallel triples that are matched
	/// only by their digit.
	/// </summary>
	public GProgressBar barCount1;
	public GProgressBar barCount2;
	public GProgressBar barCount3;
	public GList listTab;
	public GList listBigReward;
	public GList listReward;
	public GLoader bg;
	public GLoader loaderImage_1;
	public GLoader loaderBox1;
	public GLoader loaderBox2;
	public GLoader loaderBox3;
	public GTextField labTime;
	public GTextField textDes;
	public GTextField lab1;
	public GTextField lab2;
	public GTextField lab3;

	public MidTaoTaoLeView(GComponent root)
	{
		this.refreshStatus = root.GetController("refreshStatus");
		this.cType = root.GetController("cType");
		this.showGray = root.GetController("showGray");
		this.tran_1 = root.GetTransition("tran_1");
		this.btnClose = root.GetChild("btnClose").asButton;
		this.moneyBar = root.GetChild("moneyBar").asCom;
		this.btnBuy1 = root.GetChild("btnBuy1").asButton;
		this.btnBuy2 = root.GetChild("btnBuy2").asButton;
		this.btnTips = root.GetChild("btnTips").asButton;
		// asProgress casts to GProgressBar; a child of another type leaves the field null.
		this.barCount1 = root.GetChild("barCount1").asProgress;
		this.barCount2 = root.GetChild("barCount2").asProgress;
		this.barCount3 = root.GetChild("barCount3").asProgress;
		this.listTab = root.GetChild("listTab").asList;
		this.listBigReward = root.GetChild("listBigReward").asList;
		this.listReward = root.GetChild("listReward").asList;
		this.bg = root.GetChild("bg").asLoader;
		this.loaderImage_1 = root.GetChild("loaderImage_1").asLoader;
		this.loaderBox1 = root.GetChild("loaderBox1").asLoader;
		this.loaderBox2 = root.GetChild("loaderBox2").asLoader;
		this.loaderBox3 = root.GetChild("loaderBox3").asLoader;
		this.labTime = root.GetChild("labTime").asTextField;
		this.textDes = root.GetChild("textDes").asTextField;
		this.lab1 = root.GetChild("lab1").asTextField;
		this.lab2 = root.GetChild("lab2").asTextField;
		this.lab3 = root.GetChild("lab3").asTextField;
	}
}

/// <summary>
/// Task window: close and go buttons, task and award lists, two background loaders, rich text
/// fields for target and description, and title, type and name texts.
/// </summary>
public class MidTaskView
{
	public GButton btnClose;
	public GButton btnGo;
	public GList taskList;
	public GList awardList;
	public GLoader bg;
	public GLoader bg2;
	/// <summary>
	/// taskTarget and taskDes are cast with asRichTextField to GRichTextField, which derives from
	/// GTextField, so the field type keeps the derived class.
	/// </summary>
	public GRichTextField taskTarget;
	public GRichTextField taskDes;
	public GTextField txtTitle;
	public GTextField typeName;
	public GTextField taskName;

	public MidTaskView(GComponent root)
	{
		this.btnClose = root.GetChild("btnClose").asButton;
		this.btnGo = root.GetChild("btnGo").asButton;
		this.taskList = root.GetChild("taskList").asList;
		this.awardList = root.GetChild("awardList").asList;
		this.bg = root.GetChild("bg").asLoader;
		this.bg2 = root.GetChild("bg2").asLoader;
		this.taskTarget = root.GetChild("taskTarget").asRichTextField;
		this.taskDes = root.GetChild("taskDes").asRichTextField;
		this.txtTitle = root.GetChild("txtTitle").asTextField;
		this.typeName = root.GetChild("typeName").asTextField;
		this.taskName = root.GetChild("taskName").asTextField;
	}
}

/// <summary>
/// Password prompt for entering a team: a background label, yes and no buttons, an input and a name
/// label.
/// </summary>
public class MidTeamApplyEnterPanel
{
	public GLabel viewBg;
	public GButton btnNo;
	public GButton btnYes;
	/// <summary>
	/// inputPassward comes from asTextInput; the lookup string must match the element name in the
	/// package exactly, spelling included.
	/// </summary>
	public GTextInput inputPassward;
	public GTextField labName;

	public MidTeamApplyEnterPanel(GComponent root)
	{
		this.viewBg = root.GetChild("viewBg").asLabel;
		this.btnNo = root.GetChild("btnNo").asButton;
		this.btnYes = root.GetChild("btnYes").asButton;
		this.inputPassward = root.GetChild("inputPassward").asTextInput;
		this.labName = root.GetChild("labName").asTextField;
	}
}

/// <summary>
/// Team application list panel with a cUi controller, a clear button, an empty-state group and the
/// applicant list.
/// </summary>
public class MidTeamApplyPanel
{
	public Controller cUi;
	public GLabel viewBg;
	public GButton btnClear;
	/// <summary>
	/// gruopNoMsg is looked up under that exact spelling, since GetChild compares names exactly.
	/// </summary>
	public GGroup gruopNoMsg;
	public GList listApply;

	public MidTeamApplyPanel(GComponent root)
	{
		this.cUi = root.GetController("cUi");
		this.viewBg = root.GetChild("viewBg").asLabel;
		this.btnClear = root.GetChild("btnClear").asButton;
		this.gruopNoMsg = root.GetChild("gruopNoMsg").asGroup;
		this.listApply = root.GetChild("listApply").asList;
	}
}

/// <summary>
/// Team call panel: call buttons, a check button, a mask graph, a background image and title and
/// content texts, alongside a ctType controller.
/// </summary>
public class MidTeamCalledPanel
{
	public Controller ctType;
	public GButton btnCallAll;
	public GButton btnCallGuild;
	/// <summary>
	/// BtnCheck starts with a capital letter in both the field and the child name, and the lookup
	/// is case sensitive.
	/// </summary>
	public GButton BtnCheck;
	/// <summary>
	/// maskBtn is a GGraph even though its name reads like a button; the binding follows the cast,
	/// not the name.
	/// </summary>
	public GGraph maskBtn;
	public GImage imgBg;
	public GRichTextField txtContent;
	public GTextField txtTitle;

	public MidTeamCalledPanel(GComponent root)
	{
		this.ctType = root.GetController("ctType");
		this.btnCallAll = root.GetChild("btnCallAll").asButton;
		this.btnCallGuild = root.GetChild("btnCallGuild").asButton;
		this.BtnCheck = root.GetChild("BtnCheck").asButton;
		this.maskBtn = root.GetChild("maskBtn").asGraph;
		this.imgBg = root.GetChild("imgBg").asImage;
		this.txtContent = root.GetChild("txtContent").asRichTextField;
		this.txtTitle = root.GetChild("txtTitle").asTextField;
	}
}

/// <summary>
/// Team invitation panel with a join-guild button, a checkCanInvite button and two lists.
/// </summary>
public class MidTeamInvitationPanel
{
	public GLabel bgView;
	public GButton btnJoinGuild;
	public GButton checkCanInvite;
	public GList listInfo;
	public GList listType;

	public MidTeamInvitationPanel(GComponent root)
	{
		this.bgView = root.GetChild("bgView").asLabel;
		this.btnJoinGuild = root.GetChild("btnJoinGuild").asButton;
		this.checkCanInvite = root.GetChild("checkCanInvite").asButton;
		this.listInfo = root.GetChild("listInfo").asList;
		this.listType = root.GetChild("listType").asList;
	}
}

/// <summary>
/// Invite confirmation panel with ok and cancel, a check button and title and content texts; like
/// MidTeamCalledPanel it binds ctType and BtnCheck under the same names, but the two classes share
/// nothing at run time.
/// </summary>
public class MidTeamInvitePanel
{
	public Controller ctType;
	public GButton btnOk;
	public GButton btnCancel;
	public GButton BtnCheck;
	public GRichTextField txtContent;
	public GTextField txtTitle;

	public MidTeamInvitePanel(GComponent root)
	{
		this.ctType = root.GetController("ctType");
		this.btnOk = root.GetChild("btnOk").asButton;
		this.btnCancel = root.GetChild("btnCancel").asButton;
		this.BtnCheck = root.GetChild("BtnCheck").asButton;
		this.txtContent = root.GetChild("txtContent").asRichTextField;
		this.txtTitle = root.GetChild("txtTitle").asTextField;
	}
}

/// <summary>
/// Team join panel: a counter component, two option buttons, create and update buttons, a type
/// tree, a team list, a password input and title texts.
/// </summary>
public class MidTeamJoinPanel
{
	public GLabel bgView;
	public GComponent numControlCom;
	public GButton checkAutoAgree;
	public GButton checkPassward;
	public GButton btnCreate;
	public GButton btnUpdate;
	/// <summary>
	/// treeType is cast with asTree to GTree, which is a GList subclass, so list calls work on it
	/// as well.
	/// </summary>
	public GTree treeType;
	public GList listTeams;
	public GTextInput inputPassward;
	public GTextField labTitle;
	public GTextField labNameLevel;

	public MidTeamJoinPanel(GComponent root)
	{
		this.bgView = root.GetChild("bgView").asLabel;
		this.numControlCom = root.GetChild("numControlCom").asCom;
		this.checkAutoAgree = root.GetChild("checkAutoAgree").asButton;
		this.checkPassward = root.GetChild("checkPassward").asButton;
		this.btnCreate = root.GetChild("btnCreate").asButton;
		this.btnUpdate = root.GetChild("btnUpdate").asButton;
		this.treeType = root.GetChild("treeType").asTree;
		this.listTeams = root.GetChild("listTeams").asList;
		this.inputPassward = root.GetChild("inputPassward").asTextInput;
		this.labTitle = root.GetChild("labTitle").asTextField;
		this.labNameLevel = root.GetChild("labNameLevel").asTextField;
	}
}

/// <summary>
/// Nearby team view with create, check and close buttons and an info text.
/// </summary>
public class MidTeamNearView
{
	public GButton btnCreate;
	public GButton btnCheck;
	public GButton btnClose;
	public GTextField txtInfo;

	public MidTeamNearView(GComponent root)
	{
		this.btnCreate = root.GetChild("btnCreate").asButton;
		this.btnCheck = root.GetChild("btnCheck").asButton;
		this.btnClose = root.GetChild("btnClose").asButton;
		this.txtInfo = root.GetChild("txtInfo").asTextField;
	}
}

/// <summary>
/// Main team panel with five controllers, many action buttons, two groups, three images, a result
/// list and two cost loader-and-text pairs.
/// </summary>
public class MidTeamPanel
{
	public Controller cUi;
	/// <summary>
	/// ckick, cMatch and ctAutoMatch are separate controllers; finding one says nothing about the
	/// others, and any missing one stays null.
	/// </summary>
	public Controller ckick;
	public Controller ctAutoMatch;
	public Controller cMatch;
	public Controller ctMembers;
	public GLabel imgBgCom;
	public GButton btnOpenApply;
	public GButton btnQuit;
	public GButton btnKick;
	public GButton btnRecruit;
	public GButton btnOpenDungeon;
	public GButton btnDungeonMacth;
	public GButton btnCancelMatch;
	public GButton btnSetTittle;
	public GButton btnChangeName;
	public GButton limitEnterBtn;
	public GButton enterBtn;
	public GGroup groupMacth;
	public GGroup dungeonTower;
	public GImage imgRed;
	public GImage imgRight;
	public GImage imgLeft;
	public GList listResult;
	/// <summary>
	/// allCostLoad pairs with allCostText and costLoad with costText by name only.
	/// </summary>
	public GLoader allCostLoad;
	public GLoader costLoad;
	public GTextField labTittle;
	public GTextField labTeamName;
	public GTextField allCostText;
	public GTextField costText;

	public MidTeamPanel(GComponent root)
	{
		this.cUi = root.GetController("cUi");
		this.ckick = root.GetController("ckick");
		this.ctAutoMatch = root.GetController("ctAutoMatch");
		this.cMatch = root.GetController("cMatch");
		this.ctMembers = root.GetController("ctMembers");
		this.imgBgCom = root.GetChild("imgBgCom").asLabel;
		this.btnOpenApply = root.GetChild("btnOpenApply").asButton;
		this.btnQuit = root.GetChild("btnQuit").asButton;
		this.btnKick = root.GetChild("btnKick").asButton;
		this.btnRecruit = root.GetChild("btnRecruit").asButton;
		this.btnOpenDungeon = root.GetChild("btnOpenDungeon").asButton;
		this.btnDungeonMacth = root.GetChild("btnDungeonMacth").asButton;
		this.btnCancelMatch = root.GetChild("btnCancelMatch").asButton;
		this.btnSetTittle = root.GetChild("btnSetTittle").asButton;
		this.btnChangeName = root.GetChild("btnChangeName").asButton;
		this.limitEnterBtn = root.GetChild("limitEnterBtn").asButton;
		this.enterBtn = root.GetChild("enterBtn").asButton;
		this.groupMacth = root.GetChild("groupMacth").asGroup;
		this.dungeonTower = root.GetChild("dungeonTower").asGroup;
		this.imgRed = root.GetChild("imgRed").asImage;
		this.imgRight = root.GetChild("imgRight").asImage;
		this.imgLeft = root.GetChild("imgLeft").asImage;
		this.listResult = root.GetChild("listResult").asList;
		this.allCostLoad = root.GetChild("allCostLoad").asLoader;
		this.costLoad = root.GetChild("costLoad").asLoader;
		this.labTittle = root.GetChild("labTittle").asTextField;
		this.labTeamName = root.GetChild("labTeamName").asTextField;
		this.allCostText = root.GetChild("allCostText").asTextField;
		this.costText = root.GetChild("costText").asTextField;
	}
}

/// <summary>
/// Team title settings panel reusing the numControlCom, checkAutoAgree, checkPassward, btnUpdate
/// and inputPassward names of MidTeamJoinPanel, plus btnYes and a viewBg label in place of bgView.
/// </summary>
public class MidTeamTittleSetPanel
{
	public GLabel viewBg;
	public GComponent numControlCom;
	public GButton checkAutoAgree;
	public GButton checkPassward;
	public GButton btnUpdate;
	public GButton btnYes;
	/// <summary>
	/// Here treeType is bound with asList as a GList; a GTree child also passes this cast because
	/// GTree derives from GList, but only GList members are reachable through this field.
	/// </summary>
	public GList treeType;
	public GTextInput inputPassward;

	public MidTeamTittleSetPanel(GComponent root)
	{
		this.viewBg = root.GetChild("viewBg").asLabel;
		this.numControlCom = root.GetChild("numControlCom").asCom;
		this.checkAutoAgree = root.GetChild("checkAutoAgree").asButton;
		this.checkPassward = root.GetChild("checkPassward").asButton;
		this.btnUpdate = root.GetChild("btnUpdate").asButton;
		this.btnYes = root.GetChild("btnYes").asButton;
		this.treeType = root.GetChild("treeType").asList;
		this.inputPassward = root.GetChild("inputPassward").asTextInput;
	}
}

/// <summary>
/// Territory buff view: close and tip buttons, a money bar component, a buff list, a background
/// loader and a tip text.
/// </summary>
public class MidTerritoryBuffView
{
	public GButton btnClose;
	public GButton btnTip;
	public GComponent comMoneyBar;
	public GList listBuff;
	public GLoader bg;
	public GTextField txtTip;

	public MidTerritoryBuffView(GComponent root)
	{
		this.btnClose = root.GetChild("btnClose").asButton;
		this.btnTip = root.GetChild("btnTip").asButton;
		this.comMoneyBar = root.GetChild("comMoneyBar").asCom;
		this.listBuff = root.GetChild("listBuff").asList;
		this.bg = root.GetChild("bg").asLoader;
		this.txtTip = root.GetChild("txtTip").asTextField;
	}
}

/// <summary>
/// Territory war result screen: two controllers, nine score labels, leave, share and mask buttons,
/// three lists, two loaders and a result text.
/// </summary>
public class MidTerritoryWarResultView
{
	public Controller ctShare;
	public Controller ctReward;
	public GLabel labKillNum;
	public GLabel labAssist;
	public GLabel labSerialKill;
	public GLabel labPvPScore;
	public GLabel labScoreKill;
	public GLabel labScoreDoor;
	public GLabel labScoreAssit;
	public GLabel labScoreCrystal;
	public GLabel labScoreCollect;
	public GButton btnLeave;
	public GButton btnShare;
	public GButton btnMask;
	public GList listScoreReward;
	public GList listGuildReward;
	public GList listChanel;
	public GLoader loaderBg;
	public GLoader loaderTitle;
	public GTextField txtResult;

	public MidTerritoryWarResultView(GComponent root)
	{
		this.ctShare = root.GetController("ctShare");
		this.ctReward = root.GetController("ctReward");
		this.labKillNum = root.GetChild("labKillNum").asLabel;
		this.labAssist = root.GetChild("labAssist").asLabel;
		this.labSerialKill = root.GetChild("labSerialKill").asLabel;
		this.labPvPScore = root.GetChild("labPvPScore").asLabel;
		this.labScoreKill = root.GetChild("labScoreKill").asLabel;
		this.labScoreDoor = root.GetChild("labScoreDoor").asLabel;
		this.labScoreAssit = root.GetChild("labScoreAssit").asLabel;
		this.labScoreCrystal = root.GetChild("labScoreCrystal").asLabel;
		this.labScoreCollect = root.GetChild("labScoreCollect").asLabel;
		this.btnLeave = root.GetChild("btnLeave").asButton;
		this.btnShare = root.GetChild("btnShare").asButton;
		this.btnMask = root.GetChild("btnMask").asButton;
		this.listScoreReward = root.GetChild("listScoreReward").asList;
		this.listGuildReward = root.GetChild("listGuildReward").asList;
		this.listChanel = root.GetChild("listChanel").asList;
		this.loaderBg = root.GetChild("loaderBg").asLoader;
		this.loaderTitle = root.GetChild("loaderTitle").asLoader;
		this.txtResult = root.GetChild("txtResult").asTextField;
	}
}

/// <summary>
/// Share card for the territory war result; it repeats the score labels of
/// MidTerritoryWarResultView under the same names, except labContinuousKill in place of
/// labSerialKill, so code copied between the two needs that field renamed.
/// </summary>
public class MidTerritoryWarShareView
{
	public Controller ctResult;
	public GLabel labKillNum;
	public GLabel labAssist;
	public GLabel labContinuousKill;
	public GLabel labPvPScore;
	public GLabel labScoreKill;
	public GLabel labScoreDoor;
	public GLabel labScoreAssit;
	public GLabel labScoreCrystal;
	public GLabel labScoreCollect;
	/// <summary>
	/// loaderBg is bound as a GImage despite its name, so only GImage members are available through
	/// this field.
	/// </summary>
	public GImage loaderBg;
	public GLoader loaderResult;
	public GTextField txtResult;

	public MidTerritoryWarShareView(GComponent root)
	{
		this.ctResult = root.GetController("ctResult");
		this.labKillNum = root.GetChild("labKillNum").asLabel;
		this.labAssist = root.GetChild("labAssist").asLabel;
		this.labContinuousKill = root.GetChild("labContinuousKill").asLabel;
		this.labPvPScore = root.GetChild("labPvPScore").asLabel;
		this.labScoreKill = root.GetChild("labScoreKill").asLabel;
		this.labScoreDoor = root.GetChild("labScoreDoor").asLabel;
		this.labScoreAssit = root.GetChild("labScoreAssit").asLabel;
		this.labScoreCrystal = root.GetChild("labScoreCrystal").asLabel;
		this.labScoreCollect = root.GetChild("labScoreCollect").asLabel;
		this.loaderBg = root.GetChild("loaderBg").asImage;
		this.loaderResult = root.GetChild("loaderResult").asLoader;
		this.txtResult = root.GetChild("txtResult").asTextField;
	}
}

/// <summary>
/// Player tip card with a gender controller, two buttons, two groups, a button list, a gender icon
/// loader and name, job and family texts.
/// </summary>
public class MidTipPlayer
{
	public Controller ctGender;
	public GButton noClick;
	public GButton objPlayer;
	/// <summary>
	/// BGS and TOP keep the upper-case names the lookup strings use.
	/// </summary>
	public GGroup BGS;
	public GGroup TOP;
	public GList listBtns;
	public GLoader imgGender;
	public GTextField txtName;
	public GTextField txtJob;
	public GTextField txtFamily;

	public MidTipPlayer(GComponent root)
	{
		this.ctGender = root.GetController("ctGender");
		this.noClick = root.GetChild("noClick").asButton;
		this.objPlayer = root.GetChild("objPlayer").asButton;
		this.BGS = root.GetChild("BGS").asGroup;
		this.TOP = root.GetChild("TOP").asGroup;
		this.listBtns = root.GetChild("listBtns").asList;
		this.imgGender = root.GetChild("imgGender").asLoader;
		this.txtName = root.GetChild("txtName").asTextField;
		this.txtJob = root.GetChild("txtJob").asTextField;
		this.txtFamily = root.GetChild("txtFamily").asTextField;
	}
}

/// <summary>
/// Attribute detail row: a name plus base, added and percent value texts, with one controller
/// fetched for each value.
/// </summary>
public class MidTipsAttrDetailedView
{
	/// <summary>
	/// cbase, cadd and cper are fetched independently, so any of them may be null if the row's
	/// package element lacks it.
	/// </summary>
	public Controller cbase;
	public Controller cadd;
	public Controller cper;
	/// <summary>
	/// The field called name holds the GTextField child named "name"; it is a separate object from
	/// the root passed in.
	/// </summary>
	public GTextField name;
	public GTextField baseVal;
	public GTextField addVal;
	public GTextField perVal;

	public MidTipsAttrDetailedView(GComponent root)
	{
		this.cbase = root.GetController("cbase");
		this.cadd = root.GetController("cadd");
		this.cper = root.GetController("cper");
		this.name = root.GetChild("name").asTextField;
		this.baseVal = root.GetChild("baseVal").asTextField;
		this.addVal = root.GetChild("addVal").asTextField;
		this.perVal = root.GetChild("perVal").asTextField;
	}
}

/// <summary>
/// Box preview tip: background label, ok and close buttons, and an item list.
/// </summary>
public class MidTipsBoxPreview
{
	public GLabel bg;
	public GButton btnOk;
	public GButton btnClose;
	public GList itemList;

	public MidTipsBoxPreview(GComponent root)
	{
		this.bg = root.GetChild("bg").asLabel;
		this.btnOk = root.GetChild("btnOk").asButton;
		this.btnClose = root.GetChild("btnClose").asButton;
		this.itemList = root.GetChild("itemList").asList;
	}
}

/// <summary>
/// Buff tip with a single buff list.
/// </summary>
public class MidTipsBuffView
{
	public GList buffList;

	public MidTipsBuffView(GComponent root)
	{
		this.buffList = root.GetChild("buffList").asList;
	}
}

/// <summary>
/// Description tip with a rich description text and a plain title text.
/// </summary>
public class MidTipsDesView
{
	public GRichTextField txtDes;
	public GTextField txtTitle;

	public MidTipsDesView(GComponent root)
	{
		this.txtDes = root.GetChild("txtDes").asRichTextField;
		this.txtTitle = root.GetChild("txtTitle").asTextField;
	}
}
