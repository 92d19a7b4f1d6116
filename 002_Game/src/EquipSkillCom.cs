/*
 * Lists an equipment item's star-level skill texts. The item's EquipAscendingStarId selects a set
 * of descriptions keyed by star level, and the highest level not above the given star is
 * highlighted. The list is then resized to fit within a height range. The component stays hidden
 * when the item has no such id or no descriptions.
 */
using FairyGUI;
using System.Text;
using FairyGUI.Utils;
using System;

public class EquipSkillCom : GComponent
{
	public const string URL = "ui://Common/EquipSkillCom";

	private GList _textList;
	private GRichTextField _suitname;
	public override void ConstructFromXML(XML xml)
	{
		_textList = this.GetChild("textList") as GList;
		GComponent com = _textList.GetChild("suitname") as GComponent;
		_suitname = com.GetChild("suitname") as GRichTextField;
	}
	public void SetDataByEquipSkill(ItemMeta itemMeta,int star,int minH = 249,int maxH = 670)
	{
		visible = false;
		int ascendingStarId = 0;
		if (itemMeta != null)
		{
			ItemEquipMeta itemEquipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, itemMeta.ItemIdx) as ItemEquipMeta;
            if (itemEquipMeta != null)
            {
                ascendingStarId = itemEquipMeta.EquipAscendingStarId;
            }
		}

		if (ascendingStarId != 0)
		{
			var desDic = Singleton<EquipStrengthModel>.Instance.GetEquipSkillDes(ascendingStarId);
            var name = Singleton<EquipStrengthModel>.Instance.GetEquipSkillDesName(ascendingStarId);
            if (desDic.Count > 0)
            {
                // Finds the highest key not above star: with keys 1, 3 and 5, star 4 gives 3, and
                // star 0 highlights nothing.
                int curActiveLv = 0;
                foreach (var des in desDic)
                {
                    if (des.Key <= star)
                    {
                        if (curActiveLv == 0 || curActiveLv < des.Key)
                        {
                            curActiveLv = des.Key;
                        }
                    }
                }

                visible = true;
                var sb = new StringBuilder();
                // The text uses FairyGUI UBB tags for size and colour, and lines follow the
                // dictionary's enumeration order.
                sb.Append("[size=26][color=#08E9A4]" + name + "[/color]：[/size]\n");

                foreach (var des in desDic)
                {
                    var starLvStr = "";
                    // Level 1 uses a fixed prefix text; higher levels format EquipTipCom_10 with
                    // that level's font URL.
                    if (des.Key == 1)
                    {
                        starLvStr = LanguageManager.Get("EquipTipCom_09");
                    }
                    else
                    {
                        var fontUrl = Singleton<UIHelper>.Instance.GetItemQualityFontUrl(des.Key);
                        starLvStr = LanguageManager.GetFormat("EquipTipCom_10", fontUrl);
                    }
                    
                    if (des.Key == curActiveLv)
                    {
                        sb.Append("[color=#529049]" + starLvStr + des.Value + "[/color]\n");
                    }
                    else
                    {
                        sb.Append("[color=#A49D8E]" + starLvStr + des.Value + "[/color]\n");
                    }
                }

                _suitname.text = sb.ToString();
                _textList.ResizeToFit();
                // After fitting, the height is clamped to minH..maxH: with the defaults, an
                // 800-pixel fit becomes 670 and a 100-pixel one becomes 249.
                _textList.size = new UnityEngine.Vector2(_textList.size.x, Math.Clamp(_textList.size.y, minH, maxH));

                visible = true;
            }
		}
	}
}
