/*
 * Caches a dungeon result component's two controllers and its buttons, lists, loaders and text
 * fields as typed fields, all fetched by child name in the constructor.
 */
using FairyGUI;

public class MidGuildDungeonResultView
{
	/// <summary>
	/// Both controllers come from GetController, which yields null for an unknown name instead of
	/// throwing, so such errors appear only at first use.
	/// </summary>
	public Controller ctShare;
	public Controller ctFirstKill;
	public GButton btnShare;
	public GButton btnMask;
	public GButton btnLeave;
	public GList listScoreReward;
	public GList listGuildReward;
	public GList listChanel;
	public GList listRank;
	public GLoader imgResult;
	public GLoader imgPerson;
	public GTextField txtRank;
	public GTextField txtHurt;
	public GTextField txtName;
	public GTextField txtMytRank;
	public GTextField txtMyDamage;
	public GTextField txtMyName;
	public GTextField txtTip1;
	public GTextField txtTip2;

	
	/// <summary>
	/// Child lookups run in declaration order. The first name absent from root throws and stops
	/// construction, so a half-built view is never returned.
	/// </summary>
	public MidGuildDungeonResultView(GComponent root)
	{
		ctShare = root.GetController("ctShare");
		ctFirstKill = root.GetController("ctFirstKill");
		btnShare = root.GetChild("btnShare").asButton;
		btnMask = root.GetChild("btnMask").asButton;
		btnLeave = root.GetChild("btnLeave").asButton;
		listScoreReward = root.GetChild("listScoreReward").asList;
		listGuildReward = root.GetChild("listGuildReward").asList;
		listChanel = root.GetChild("listChanel").asList;
		listRank = root.GetChild("listRank").asList;
		imgResult = root.GetChild("imgResult").asLoader;
		imgPerson = root.GetChild("imgPerson").asLoader;
		txtRank = root.GetChild("txtRank").asTextField;
		txtHurt = root.GetChild("txtHurt").asTextField;
		txtName = root.GetChild("txtName").asTextField;
		txtMytRank = root.GetChild("txtMytRank").asTextField;
		txtMyDamage = root.GetChild("txtMyDamage").asTextField;
		txtMyName = root.GetChild("txtMyName").asTextField;
		txtTip1 = root.GetChild("txtTip1").asTextField;
		txtTip2 = root.GetChild("txtTip2").asTextField;
	}
}
