/*
 * A FairyGUI panel that lists the refine attributes an equipment slot can roll. Each row shows the
 * attribute's share of the total weight, its value at the highest listed level, and a toggle that
 * marks the attribute as saved. SetData must run after ConstructFromXML. It fills the title,
 * parses the refine meta's AttributeData string into one entry per attribute id, and sets
 * numItems, which makes FairyGUI call OnItemRenderer once per row. The renderer reads the list and
 * total weight that SetData built, and the toggle writes through the equipment model and
 * broadcasts a lock-change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;
using Button = FairyGUI.GButton;

public class ChallengerEquipRefineSheetCom : GComponent
{
    public const string URL = "ui://ChallengerEquipFeed/RefineSheetCom";
    
    private GTextField _textTitle;
    private GList _listItem;
    private List<ChallengerEquipRefineAttr> refineAttrList = new List<ChallengerEquipRefineAttr>();

    
    private int _job;
    private int _equipPos;
    private int _grade;
    private int _star;
    private int _wight;
    /// <summary>
    /// Sum of every parsed entry's weight, repeated ids included; it is the denominator for each
    /// row's percentage.
    /// </summary>
    private int _sumWeight;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        _textTitle = GetChild("textTitle").asTextField;
        _listItem = GetChild("listItem").asList;
        // The renderer has to be assigned before SetData sets numItems, because setting numItems
        // renders the rows.
        _listItem.itemRenderer = OnItemRenderer;
    }

    public void SetData(int job, int equipPos, int grade, int star = 1)//装备部位, 品阶, 星级
    {
        _job = job;
        _equipPos = equipPos;
        _grade = grade;
        _star = star;

        
        var challengerEquipGradeMeta = Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipGradeMeta(_grade);
        string posName = LanguageManager.Get($"EquipPos_{equipPos}");
        _textTitle.text = challengerEquipGradeMeta?.Name + posName;

        ChallengerEquipRefineMeta challengerEquipRefineMeta =
            Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(_job, _equipPos, _star);
        // When no refine meta exists for the requested star, the grade's MaxStar is tried instead;
        // this fallback relies on the grade meta being non-null.
        if (challengerEquipRefineMeta == null)
        {
            challengerEquipRefineMeta =
                Singleton<ChallengerEquipModel>.Instance.GetChallengerEquipRefineMeta(_job, _equipPos,
                    challengerEquipGradeMeta.MaxStar);
        }
        // AttributeData is a comma-separated list of id:weight:maxLevel entries. For
        // "5:30:3,7:70:2,5:20:4", id 5 gets weight 50 and max level 4, id 7 gets weight 70, and
        // the total is 120.
        string[] refineArr = challengerEquipRefineMeta.AttributeData.Split(",");
        Dictionary<int, ChallengerEquipRefineAttr> attrsById = new Dictionary<int, ChallengerEquipRefineAttr>();
        // Reset here so repeated SetData calls do not keep adding to the total.
        _sumWeight = 0;

        for (int i = 0; i < refineArr.Length; i++)
        {
            string[] refineInfo = refineArr[i].Split(':');
            // Entries with fewer than three parts, or with a part that is not an integer, are
            // skipped and add no weight.
            if (refineInfo.Length >= 3 &&
                int.TryParse(refineInfo[0], out int attrId) &&
                int.TryParse(refineInfo[1], out int weight) &&
                int.TryParse(refineInfo[2], out int maxLevel))
            {
                _sumWeight += weight;

                if (attrsById.TryGetValue(attrId, out var refineAttr))
                {
                    refineAttr.SumWeight += weight;
                    refineAttr.MaxLevel = Math.Max(refineAttr.MaxLevel, maxLevel);
                    // The write-back keeps the merged values even if ChallengerEquipRefineAttr is
                    // a value type, in which case TryGetValue yields a copy.
                    attrsById[attrId] = refineAttr;
                }
                else
                {
                    attrsById.Add(attrId, new ChallengerEquipRefineAttr()
                        { AttrId = attrId, SumWeight = weight, MaxLevel = maxLevel });
                }
            }
        }

        refineAttrList = attrsById.Values.ToList();
        // Sorting by attribute id makes the row order independent of dictionary enumeration order.
        refineAttrList.Sort((a, b) => { return a.AttrId.CompareTo(b.AttrId); });
        _listItem.numItems = refineAttrList.Count;
    }
    
    /// <summary>
    /// Formats part/total as a percentage with two decimals in the current culture, so 50 of 120
    /// gives "41.67%". A zero total returns "0.00%" instead of dividing by zero.
    /// </summary>
    private string CalculatePercentage(double part, double total)
    {
        if (total == 0)
        {
            return "0.00%"; 
        }
        return((part / total * 100)).ToString("F2") + "%";
    }


    private void OnItemRenderer(int index, GObject item)
    {
        {
            GComponent gCom = item.asCom;
            GTextField textTitle = gCom.GetChild("textTitle").asTextField;
            GTextField textPer = gCom.GetChild("textPer").asTextField;
            GTextField textVal = gCom.GetChild("textVal").asTextField;
            GButton btnSave = gCom.GetChild("btnSave").asButton;

            var refineAttr = refineAttrList[index];
            int attrId = refineAttr.AttrId;
            int maxLevel = refineAttr.MaxLevel;
            int sumWeight = refineAttr.SumWeight;

            // The lookup id is built from the fixed first argument 2, the attribute id and its max
            // level, so the displayed value is the one at the highest refine level.
            int id = ChallengerEquipAttrDbDao.ConvertId(2, attrId, maxLevel);
            ChallengerEquipAttrDbMeta challengerEquipAttrDbMeta = Singleton<DaoManager>
                .Instance.Query(DBName.ChallengerEquipAttrDbDB, id, true) as ChallengerEquipAttrDbMeta;

            // Attribute is expected as "attributeId:value"; int.Parse throws if either part is not
            // an integer.
            string[] challengerEquipAttrArr = challengerEquipAttrDbMeta.Attribute.Split(":");
            int attributeId = int.Parse(challengerEquipAttrArr[0]); //区分加成值的枚举Id
            int value = int.Parse(challengerEquipAttrArr[1]); //加成值
            AttributeDisplayMeta attributeDisplayMeta =
                Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attributeId, true) as AttributeDisplayMeta;
            textTitle.text = attributeDisplayMeta.Display;
            textVal.text = Singleton<ToolManager>.Instance.GetPropValueById(attributeDisplayMeta.Attribute, value);
            textPer.text = CalculatePercentage(sumWeight, _sumWeight);

            
            // The toggle's starting state comes from the model for this job, slot, grade and
            // attribute.
            btnSave.selected = Singleton<ChallengerEquipModel>.Instance.GetSaveRefineAttrTip(_job,_equipPos, _grade, attrId);
            // Set replaces any earlier click handler, so a reused row item does not keep handlers
            // bound to a previous row's attribute.
            btnSave.onClick.Set(() =>
            {
                if (btnSave.selected)
                {
                    // If the model refuses the save, the toggle is switched back off and a tip is
                    // shown.
                    if (!Singleton<ChallengerEquipModel>.Instance.SaveRefineAttrTip  (_job,_equipPos, _grade, attrId))
                    {
                        btnSave.selected = false;
                        Singleton<ToolManager>.Instance.ShowLineTip (LanguageManager.Get("ChallengerEquipUI_61"));
                    }
                }
                else
                {
                    Singleton<ChallengerEquipModel>.Instance.CancelSaveRefineAttrTip(_job,_equipPos, _grade, attrId);
                }
                // The broadcast fires on every click, whether the attribute was saved, cancelled
                // or refused.
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ChallengerEquipLockAttrChange, null);
            });
        }
    }
}
