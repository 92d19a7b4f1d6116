/*
 * Renders one attribute row: the first text shows the value and attribute name, the second lists
 * each extra attribute the value grants, scaled by it.
 */
using FairyGUI;

public class AttrMsgItemCom1 : GComponent
{
	public const string URL = "ui://Skill/AttrMsgItemCom1";
	private GTextField _tips1;
	private GTextField _tips2;
		
	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		_tips1 = GetChild("tips1").asTextField;
		_tips2 = GetChild("tips2").asTextField;
	}

	public void SetData(SkillAttrMsgView.AttrItemData itemData)
	{
		string tips2 = LanguageManager.Get("Skill_25");
		foreach (var moreAttr in itemData.AttrMeta.MoreAttr)
		{
			AttributeDisplayMeta attrDisMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, moreAttr.Key) as AttributeDisplayMeta;
			if (attrDisMeta != null)
			{
				// Truncates to one decimal place: Val 15 and ratio 250 give 15*250*0.001 = 3.75,
				// times 10 is 37.5, cast to 37, times 0.1 is 3.7.
				tips2 += ","+LanguageManager.GetFormat("Skill_26",attrDisMeta.Display,((int)(itemData.Val*moreAttr.Value*0.001f*10))*0.1f);
			}
		}

		_tips1.text = LanguageManager.GetFormat("Skill_24", itemData.Val, itemData.AttrMeta.Display);
		_tips2.text = tips2;
	}
}
