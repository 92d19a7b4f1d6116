/*
 * Looks up one controller and ten named children of an existing FairyGUI component once, then
 * keeps them as typed public fields so callers can use them without searching by name again.
 */
using FairyGUI;

public class MidComWardrobeAttr
{
	public Controller cTime;
	public GButton btnOpenTips;
	public GProgressBar ShineValueBar;
	public GButton btnLevelUp;
	public GComponent comDes1;
	public GGroup groupDetail;
	public GRichTextField des2;
	public GRichTextField des3;
	public GTextField textShineValue;
	public GTextField name;
	public GTextField time;
	/// <summary>
	/// A wrong-type child leaves its field null, because each asX property is an "as" cast, while a
	/// missing child makes GetChild return null and the cast then throws, so every name here must
	/// exist in the package.
	/// </summary>
	public MidComWardrobeAttr(GComponent root)
	{
		cTime = root.GetController("cTime");
		btnOpenTips = root.GetChild("btnOpenTips").asButton;
		ShineValueBar = root.GetChild("ShineValueBar").asProgress;
		btnLevelUp = root.GetChild("btnLevelUp").asButton;
		comDes1 = root.GetChild("comDes1").asCom;
		groupDetail = root.GetChild("groupDetail").asGroup;
		des2 = root.GetChild("des2").asRichTextField;
		des3 = root.GetChild("des3").asRichTextField;
		textShineValue = root.GetChild("textShineValue").asTextField;
		name = root.GetChild("name").asTextField;
		time = root.GetChild("time").asTextField;
	}
}
