/*
 * Shows a damage ranking for a dungeon. The view stays hidden until OnShow, and the list stays
 * hidden until the first Dungeon_UpdateHurtInfo event. Each event rebuilds _listHurtInfo from the
 * server entries and sorts it by damage, and the GList then renders the rows through
 * OnRenderListItem.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using Google.Protobuf.Collections;
using NetCmd;

public class MainHurtRankView: UIViewBase
{
    private GList _listHurtRank;
    private List<HurtInfo> _listHurtInfo = new List<HurtInfo>();

    public override void OnCreate(object obj = null)
    {
        _listHurtRank = view.GetChild("listHurtRank").asList;
        _listHurtRank.itemRenderer = OnRenderListItem;
        view.visible = false;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.Dungeon_UpdateHurtInfo, OnUpdateHurtInfo);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.Dungeon_UpdateHurtInfo, OnUpdateHurtInfo);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        view.visible = true;
        _listHurtRank.visible = false;
    }

    void OnRenderListItem(int index, GObject obj)
    {
        GComponent comRank = obj.asCom;
        GTextField txtRank = comRank.GetChild("txtRank").asTextField;
        GTextField txtName = comRank.GetChild("txtName").asTextField;
        GTextField txtHurt = comRank.GetChild("txtHurt").asTextField;
        HurtInfo info = _listHurtInfo[index];
        // Rank is the row index plus one after sorting, so the top row shows "1.".
        txtRank.text = $"{index + 1}.";
        txtName.text = info.name;
        txtHurt.text = info.hurt.ToString();
    }

    void OnUpdateHurtInfo(object obj)
    {
        // Events arriving while the view is hidden are dropped, not queued.
        if (!view.visible)
            return;
        RepeatedField<DuplicationHurt> hurtInfo = obj as RepeatedField<DuplicationHurt>;
        _listHurtInfo.Clear();
        for (int i = 0, cnt = hurtInfo.Count; i < cnt; i++)
        {
            HurtInfo info = default(HurtInfo);
            info.hurt = hurtInfo[i].Hurt;
            // A positive ISZip scales the sent value, e.g. Hurt 12 with ISZip 1000 becomes 12000.
            if (hurtInfo[i].ISZip > 0)
            {
                info.hurt *= hurtInfo[i].ISZip;
            }

            info.name = hurtInfo[i].PlayerName;
            // Entries with no damage are left out of the ranking.
            if (info.hurt > 0)
            {
                _listHurtInfo.Add(info);
            }
        }
        _listHurtInfo.Sort(Compare);
        _listHurtRank.visible = true;
        _listHurtRank.numItems = _listHurtInfo.Count;
    }

    /// <summary>
    /// Sorts in descending order of damage. Equal damage compares as 0, so List.Sort may order ties
    /// either way.
    /// </summary>
    int Compare(HurtInfo a, HurtInfo b)
    {
        if (a.hurt > b.hurt)
        {
            return -1;
        }
        return a.hurt < b.hurt ? 1 : 0;
    }
}
