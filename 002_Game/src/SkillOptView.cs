/*
 * Lists the hero's skill schemes as AttrOptItemCom rows. OnShow builds schemeIds from the owned
 * schemes plus unowned slots up to the configured maximum, and a SkillViewRefashOpt event runs
 * that build again.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;

public class SkillOptView : UIPanelBase
{
    private MidSkillOptView _uiMid;
    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillOptView(this.view);
    }
    public override void OnCreate(object obj = null)
    {
        (_uiMid.bg as CommmonBgCom2).Init(this, "");
        InitMaskLayer();
        _uiMid.optList.itemRenderer = OnOptListRenderer;
    }
    public override void OnShow(object obj = null)
    {
        GlobalMeta meta = Singleton<DaoManager>.Instance.Query(DBName.GlobalDB, 0, true) as GlobalMeta;
        int maxScheme = meta.MaxSchemeCount;
        // Owning scheme 4 adds one row beyond MaxSchemeCount.
        if (Singleton<SkillModule>.Instance.DictMySkillSchemeData.ContainsKey(4))
        {
            maxScheme += 1;
        }
        // Owned ids come first in ascending order, then missing ids from 1 to maxScheme are
        // appended; owned {1,3} with a maximum of 3 gives [1,3,2].
        schemeIds = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Keys.ToList();
        schemeIds.Sort();
        for (int i = 1; i < maxScheme + 1; i++)
        {
            if (schemeIds.Contains(i) == false)
            {
                schemeIds.Add(i);
            }
        }
        _uiMid.optList.numItems = maxScheme;
    }

    private List<int> schemeIds = new List<int>();
    private void OnOptListRenderer(int index, GObject item)
    {
        (item as AttrOptItemCom).SetData(schemeIds[index]);
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.SkillViewRefashOpt, UpdateUIOnSkillViewRefashOpt);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SkillViewRefashOpt, UpdateUIOnSkillViewRefashOpt);
    }
    private void UpdateUIOnSkillViewRefashOpt(object obj)
    {
        // Setting numItems to 0 first makes every row render again when OnShow sets the count
        // back.
        _uiMid.optList.numItems = 0;
        OnShow();
    }
}
