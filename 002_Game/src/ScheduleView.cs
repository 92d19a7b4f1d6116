/*
 * A schedule window lists the siege time slots. Each row shows its time and which monster types
 * appear. OnShow reloads the intro text and the grouped schedule from the model every time, and
 * setting numItems makes the list render each group through OnItemRenderer.
 */
using System.Collections.Generic;
using FairyGUI;

public class ScheduleView : UIPanelBase
{
    private MidScheduleView _uiMid;
    private CommmonBgCom2 _viewBg;
    private MonsterInvadeControlMeta _meta;
    private List<List<MonsterSiegeModel.ScheduleInfo>> _scheduleInfo;
    
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidScheduleView(view);
        _viewBg = _uiMid.viewBg as CommmonBgCom2;
    }

    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();
        _viewBg.Init(this, "");
        // The renderer is set once here, before OnShow sets numItems.
        _uiMid.listSchedule.itemRenderer = OnItemRenderer;
    }

    public override void OnShow(object obj = null)
    {
        _meta =DaoManager.Ins.Query(DBName.MonsterInvadeControlDB,1) as MonsterInvadeControlMeta;
        _uiMid.txtContent.text = _meta.TimeIntroduction;
        _scheduleInfo = MonsterSiegeModel.Ins.GetScheduleInfo();
        _uiMid.listSchedule.numItems = _scheduleInfo.Count;
    }

    private void OnItemRenderer(int index, GObject item)
    {
        ScheduleItemCom itm = item as ScheduleItemCom;
        var data = _scheduleInfo[index];
        // Each group must have at least one entry, because the title is taken from the first.
        itm.SetTitle(data[0].timeStr);

        // npcType is 1-based, so type 1 sets flag 0. Each npcType must lie from 1 to 6. Types not
        // present in the group stay false, and their icons are hidden.
        bool[] technologyStatus = new bool[6];
        for (int i = 0; i < data.Count; i++)
        {
            technologyStatus[data[i].npcType - 1] = true;
        }

        itm.SetMonster(technologyStatus);
    }
}
