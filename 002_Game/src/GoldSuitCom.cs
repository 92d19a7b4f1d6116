/*
 * A FairyGUI component that shows one gold-equipment grade as a suit card, with its name, illusion
 * level and one slot per entry in GoldEquipModel.ShowEquipPos. SetData stores the grade and a
 * snapshot of the equipped items, then sets the list count, which makes the renderer draw each
 * slot as either the equipped piece of that grade or a preview of that slot's item for the grade.
 * It also sets the illusion button's red point when the stored illusion value reaches the next
 * level's requirement.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using LitJson;
using Proto;
using UnityEngine;

public class GoldSuitCom : GComponent
{
    public const string URL = "ui://GoldEquipFeed/GoldSuitCom";

    private GTextField _name;
    private GTextField _illusion;  
    private GList _equipList;
    private GButton _btnIllusion;
    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        _name = GetChild("name").asTextField;
        _illusion = GetChild("illusion").asTextField;
        _equipList = GetChild("equipList").asList;
        _btnIllusion = GetChild("btnIllusion").asButton;
        _equipList.itemRenderer = OnRenderListGoldEquipItem;
        _btnIllusion.onClick.Add(OnClickIllusion);      
    }

    private void OnClickIllusion(EventContext context)
    {
        // Opens the illusion panel for this card's grade, which stays -1 until SetData has run.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.AwakenIllusionView, 0, true, _grade);
    }

    private void OnRenderListGoldEquipItem(int index, GObject item)
    {
        GComponent n322 = item.asCom;
        CommonEquipCom mConEquip = n322.GetChild("com_equip").asCom as CommonEquipCom;
        GTextField mTextEquipName = n322.GetChild("equipName").asTextField;
        // The list index maps to a slot through ShowEquipPos, and the slot is stored on the item's
        // data.
        var pos = GoldEquipModel.ShowEquipPos[index];
        item.data = pos;
        ItemPropertyData data = null;
        if (_dic.ContainsKey(pos))
        {
            data = _dic[pos];
        }
        
        
        mConEquip.SetPosBg(pos);
        mConEquip.ShowGradeSlot(true, pos, _grade);
        // Only a piece whose grade matches this card is shown as equipped; a piece of another
        // grade in the slot falls back to the preview.
        if (data != null && data.GetEquipMeta().Grade == _grade)
        {
            mConEquip.SetData(data, ItemEquipTipSource.Equip);

            if (data.GetItemMeta().Quality == 4)
            {
                mConEquip.ShowBG2(true);
            }
            mConEquip.ShowFlowingLight();
            mTextEquipName.text = "";
        }
        else
        {
            var equipdata = Singleton<GoldEquipModel>.Instance.GetGoldEquipItemMeta(pos, _grade);
            mConEquip.SetData(equipdata);
            mConEquip.ShowBG2(true);
            mConEquip.HideFlowingLight();
        }
    }

    int _grade = -1;
    internal void SetData(GoldEquipGradeMeta meta)
    {
       
        _grade = meta.Grade;

        _name.text = meta.Name;
        // The snapshot must be taken before numItems is set, because setting numItems renders the
        // slots at once and they read _dic.
        _dic = Singleton<GoldEquipModel>.Instance.GetGoldEquipDatas();
        int grade = meta.Grade;


        _illusion.text = Singleton<GoldEquipModel>.Instance.GetIllusionLevel(grade).ToString();
        _equipList.numItems = GoldEquipModel.ShowEquipPos.Count;
        var job = (int)Singleton<HeroModel>.Instance.GetJob(true);
        var level = Singleton<GoldEquipModel>.Instance.GetIllusionLevel(_grade);

        // Level 0 reads the level-1 row, only to get LvMax; the red point is updated only below
        // LvMax and otherwise left as it was.
        GoldEquipIllusionMeta goldEquipIllusionMeta = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, GoldEquipIllusionDao.ConvertId(job, _grade, level == 0 ? 1 : level), true) as GoldEquipIllusionMeta;
        if (level < goldEquipIllusionMeta.LvMax)
        {
            var lv = Math.Clamp(level + 1, 1, goldEquipIllusionMeta.LvMax);
            GoldEquipIllusionMeta temp = Singleton<DaoManager>.Instance.Query(DBName.GoldEquipIllusionDB, GoldEquipIllusionDao.ConvertId(job, _grade, lv), true) as GoldEquipIllusionMeta;
            Singleton<RedManager>.Instance.SetBtnRedPointState(_btnIllusion, Singleton<GoldEquipModel>.Instance.GetIllusionValue(_grade) >= temp.GetIllusion, 20, 0);
        }

    }
    Dictionary<int, ItemPropertyData> _dic;
}
