/*
 * Shows the bonus tiers of an equipment set. SetData counts the equipped pieces of the same set,
 * splits the set's SuitAttribute on commas into one entry per tier, and sets numItems, which makes
 * FairyGUI call OnRenderPropList for each row. Each entry has the form
 * "count|attrId:value;attrId:value", and a row is drawn in active colours once the equipped count
 * reaches its count, grey otherwise. Gold and challenger equipment count only pieces whose first
 * required job matches the hero's job, and take the set name from a grade table.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class SuitInfoCom
{
    private GTextField suitname;
    private GList proplist;
    private GComponent parent;
    /// <summary>
    /// One raw tier string per list row, refilled by SetData.
    /// </summary>
    private List<string> propData = new List<string>();
    /// <summary>
    /// Equipped pieces of the current set, reset at the start of each SetData.
    /// </summary>
    private int onsuitnum = 0;

    /// <summary>
    /// Binds the children and the renderer; rows appear only after SetData sets numItems.
    /// </summary>
    public SuitInfoCom(GComponent parent)
    {
        this.parent = parent;
        suitname = this.parent.GetChild("suitname").asTextField;
        proplist = this.parent.GetChild("proplist").asList;

        proplist.itemRenderer = OnRenderPropList;
    }

    /// <summary> 列表Index从0开始 </summary>
    void OnRenderPropList(int index, GObject item)
    {
        // An empty entry, for example from a trailing comma in SuitAttribute, draws nothing and
        // leaves the row's previous text.
        if (propData[index] == "")
        {
            return;
        }

        string[] data = propData[index].Split("|");
        string[] propvalue = data[1].Split(";");
        string showstr = LanguageManager.Get("EquipSuit");
        string propNames = "";
        string propValues = "";

        for (int i = 0; i < propvalue.Length; i++)
        {
            string[] attrPair = propvalue[i].Split(":");
            // Each attribute id supplies its display name and percent flag.
            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB,
                int.Parse(attrPair[0])) as AttributeDisplayMeta;
            if (propNames == "")
            {
                propNames = meta.Display;
            }
            else
            {
                propNames += "\n" + meta.Display;
            }

            if (propValues == "")
            {
                if (meta.PercentDisplay == 1)
                {
                    // Integer division by 100, so "550" shows "+5%" and "30" without the flag
                    // shows "+30".
                    propValues = "+" + (int.Parse(attrPair[1]) / 100).ToString() + "%";
                }
                else
                {
                    propValues = "+" + attrPair[1];
                }
            }
            else
            {
                if (meta.PercentDisplay == 1)
                {
                    propValues += "\n+" + (int.Parse(attrPair[1]) / 100).ToString() + "%";
                }
                else
                {
                    propValues += "\n+" + attrPair[1];
                }
            }
        }

        GTextField suitsort = item.asCom.GetChild("suitsort").asTextField;
        item.asCom.GetChild("propname").asTextField.text = propNames;
        GTextField propvalest = item.asCom.GetChild("propvalue").asTextField;

        // With 3 pieces equipped, tiers "2" and "3" are active and tier "4" is grey.
        if (int.Parse(data[0]) <= onsuitnum)
        {
            suitsort.text = string.Format("[color=#d6cd7e]({0}){1}[/color]", data[0], showstr + ":");
            propvalest.text = string.Format("[color=#529049]{0}[/color]", propValues);
        }
        else
        {
            suitsort.text = string.Format("[color=#7b7972]({0}){1}[/color]", data[0], showstr + ":");
            propvalest.text = string.Format("[color=#7b7972]{0}[/color]", propValues);
        }
    }

    /// <summary>
    /// For kinds other than the three handled, only onsuitnum is reset; the list and the name keep
    /// their previous contents.
    /// </summary>
    public void SetData(ItemMeta meta)
    {
        onsuitnum = 0;
        int suitId = meta.GetSuitId();
        if (meta.Kind == EnumItemKind.EQUIP)
        {
            ItemEquipSuitMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipSuitDB, suitId) as ItemEquipSuitMeta;
            
            // Counts equipped entries whose suit id matches the shown item's.
            foreach (var item in Singleton<EquipModel>.Instance.GetEquipDatas())
            {
                if (item.Value.GetItemMeta().GetSuitId() == suitId)
                {
                    onsuitnum += 1;
                }
            }

            string[] propString = itemMeta.SuitAttribute.Split(',');
            propData.Clear();
            for (int i = 0; i < propString.Length; i++)
            {
                propData.Add(propString[i]);
            }

            proplist.numItems = propData.Count;
            suitname.text = itemMeta.Name;
        }
        else if (meta.Kind == EnumItemKind.GOLD_EQUIP)
        {
            GoldEquipSuitMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipSuitDB, suitId) as GoldEquipSuitMeta;
            // Ends as the grade of the last matching piece in iteration order, or 1 if none match.
            int gradeid = 1;
            foreach (var item in Singleton<GoldEquipModel>.Instance.EquipMapData)
            {
                int itemsuitId = item.Value.GetItemMeta().GetSuitId();
                ItemEquipMeta equipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, item.Value.GetItemMeta().ItemIdx) as ItemEquipMeta;
                if(itemsuitId == suitId && equipMeta.NeedJob[0] == (int)Singleton<HeroModel>.Instance.GetJob())
                {
                    onsuitnum += 1;
                    gradeid = equipMeta.Grade;
                }
            }
            
            string[] propString = itemMeta.SuitAttribute.Split(',');
            propData.Clear();
            for (int i = 0; i < propString.Length; i++)
            {
                propData.Add(propString[i]);
            }
            // The displayed set name comes from the grade config, not from the suit meta.
            var gradeconfigMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipGradeDB, gradeid) as GoldEquipGradeMeta;
            proplist.numItems = propData.Count;
            suitname.text = gradeconfigMeta.Name;
        }
        else if (meta.Kind == EnumItemKind.CHALLENGER_EQUIP)
        {
            // Same flow as the gold branch, using the challenger tables and model.
            ChallengerEquipSuitMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipSuitDB, suitId) as ChallengerEquipSuitMeta;
            int gradeid = 1;
            foreach (var item in Singleton<ChallengerEquipModel>.Instance.EquipMapData)
            {
                int itemsuitId = item.Value.GetItemMeta().GetSuitId();
                ItemEquipMeta equipMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemEquipDB, item.Value.GetItemMeta().ItemIdx) as ItemEquipMeta;
                if(itemsuitId == suitId && equipMeta.NeedJob[0] == (int)Singleton<HeroModel>.Instance.GetJob())
                {
                    onsuitnum += 1;
                    gradeid = equipMeta.Grade;
                }
            }
            
            string[] propString = itemMeta.SuitAttribute.Split(',');
            propData.Clear();
            for (int i = 0; i < propString.Length; i++)
            {
                propData.Add(propString[i]);
            }
            var gradeconfigMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerEquipGradeDB, gradeid) as ChallengerEquipGradeMeta;
            proplist.numItems = propData.Count;
            suitname.text = gradeconfigMeta.Name;
        }
    }
    
}
