/*
 * Shows one challenger-equipment suit grade: its name, its illusion level, one slot for each shown
 * equipment position, and a button that opens the awaken-illusion panel for that grade. SetData
 * first stores the grade, the name and a position-to-item map, then sizes the list so the renderer
 * draws each slot from that map. Last, it lights the button's red point when the next illusion
 * level can be reached.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

public class ChallengerEquipSuitCom : GComponent
{
    public const string URL = "ui://ChallengerEquipFeed/ChallengerEquipSuitCom";
    private GTextField _name;
    private GTextField _illusion;
    private GList _equipList;
    private GButton _btnIllusion;
    /// <summary>
    /// Stays -1 until SetData runs; the slot renderer and the illusion button both read it.
    /// </summary>
    private int _grade = -1;
    /// <summary>
    /// Maps an equipment position id to the item on it; the renderer looks up each slot's position
    /// here.
    /// </summary>
    private Dictionary<int, ItemPropertyData> _dic;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _name = GetChild("name").asTextField;
        _illusion = GetChild("illusion").asTextField;
        _equipList = GetChild("equipList").asList;
        _btnIllusion = GetChild("btnIllusion").asButton;
        _equipList.itemRenderer = OnRenderListChallengerEquipItem;
        _btnIllusion.onClick.Add(OnClickIllusion);
    }

    private void OnClickIllusion(FairyGUI.EventContext context)
    {
        UIMgr.Instance.ShowPanel(UIDefine.ChallengerEquipAwakenIllusionView, 0, true, _grade);
    }

    private void OnRenderListChallengerEquipItem(int index, GObject item)
    {
        var custom = item.asCom;
        var com_equip = custom.GetChild("com_equip").asCom as CommonEquipCom;
        var equipName = custom.GetChild("equipName").asTextField;
        // The list index picks a position from the model's fixed display order, so row 0 is the
        // first entry of ShowEquipPos.
        var posId = ChallengerEquipModel.ShowEquipPos[index];
        item.data = posId;
        ItemPropertyData itemData = null;
        if (_dic.ContainsKey(posId))
        {
            itemData = _dic[posId];
        }

        com_equip.SetPosBg(posId);
        com_equip.ShowChallengerEquipGradeSlot(true, posId, _grade);
        // An item on the slot counts only if its grade matches this suit; an item of another grade
        // falls through to the placeholder branch.
        if (itemData != null && itemData.GetEquipMeta().Grade == _grade)
        {
            com_equip.SetData(itemData, ItemEquipTipSource.Equip, true);
            // Items of quality 4 get the second background in addition to the item frame.
            if (itemData.GetItemMeta().Quality == 4)
            {
                com_equip.ShowBG2(true);
            }

            com_equip.ShowFlowingLight();
            equipName.text = "";
        }
        else
        {
            // An empty or other-grade slot shows the item defined for this position and grade,
            // with the second background and no flowing light.
            var itemMeta = ChallengerEquipModel.Instance.GetChallengerEquipItemMeta(posId, _grade);
            com_equip.SetData(itemMeta);
            com_equip.ShowBG2(true);
            com_equip.HideFlowingLight();
        }
    }

    internal void SetData(ChallengerEquipGradeMeta meta)
    {
        _grade = meta.Grade;
        _name.text = meta.Name;
        // Assigned before numItems below, because setting numItems draws the list and the renderer
        // reads _dic and _grade.
        _dic = ChallengerEquipModel.Instance.GetChallengerEquipDatas();
        var grade = meta.Grade;
        var illusionWord = LanguageManager.Get("ChallengerEquipUI_51");
        var level = ChallengerEquipModel.Instance.GetIllusionLevel(grade).ToString();
        _illusion.text = string.Format("{0}{1}", illusionWord, level);
        _equipList.numItems = ChallengerEquipModel.ShowEquipPos.Count;
        var job = (int)HeroModel.Instance.GetJob();
        var currentLevel = ChallengerEquipModel.Instance.GetIllusionLevel(_grade);
        // Level 0 has no row of its own, so the level-1 row is queried; it is used here only for
        // LvMax.
        var id = ChallengerEquipIllusionDao.ConvertId(job, _grade, currentLevel == 0 ? 1 : currentLevel);
        var meta1 = DaoManager.Instance.Query(DBName.ChallengerEquipIllusionDB, id) as ChallengerEquipIllusionMeta;
        if (currentLevel < meta1.LvMax)
        {
            // Example: current level 0 with LvMax 5 gives target 1, and current level 3 gives 4.
            // The red point shows when the stored illusion value reaches that target level's
            // GetIllusion requirement.
            var targetLevel = Math.Clamp(currentLevel + 1, 1, meta1.LvMax);
            var targetId = ChallengerEquipIllusionDao.ConvertId(job, _grade, targetLevel);
            var meta2 = DaoManager.Instance.Query(DBName.ChallengerEquipIllusionDB, targetId) as ChallengerEquipIllusionMeta;
            RedManager.Instance.SetBtnRedPointState(_btnIllusion, ChallengerEquipModel.Instance.GetIllusionValue(_grade) >= meta2.GetIllusion, 20, 0);
        }
    }
}
