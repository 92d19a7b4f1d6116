/*
 * Lists target reward rows from LibraActModel's open metas, sorted so rows with a lower claim flag
 * come first and ties go by meta ID. OnShow loads the list. Each FestivalLoginRewardsDataChanged
 * event re-sorts it and resets the item count, which makes the list redraw rows through
 * OnItemRenderer. Every row compares the same current value against its own CheckNum to choose its
 * button state.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class LibraActAddUpSubView : UISubViewBase
{
    private MidLibraActAddUpSubView _uiMid;
    /// <summary>
    /// Null until OnShow fills it, so the data-change handler depends on OnShow having run; it is
    /// sorted in place.
    /// </summary>
    private List<IMeta> _listMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidLibraActAddUpSubView(view);
    }

    public override void OnCreate(System.Object _obj = null)
    {
        _uiMid.listView.itemRenderer = OnItemRenderer;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.FestivalLoginRewardsDataChanged, OnDataChanged);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FestivalLoginRewardsDataChanged, OnDataChanged);
    }

    public override void OnShow(System.Object _obj = null)
    {
        _listMeta = Singleton<LibraActModel>.Instance.GetAllOpenMetas();
        InitView();
    }

    private void OnDataChanged(object obj)
    {
        UpdateListItem();
    }

    private void InitView()
    {
        UpdateListItem();
    }

    private void UpdateListItem()
    {
        // Sorts by claim flag ascending, then by ID. Example: a has flag 1 and ID 2, b has flag 0
        // and ID 7; the comparison returns 1 - 0 = 1, so b comes first despite its larger ID.
        _listMeta.Sort((a, b) =>
        {
            CyclicActivitiesMeta aMeta = a as CyclicActivitiesMeta;
            CyclicActivitiesMeta bMeta = b as CyclicActivitiesMeta;
            int aflag = Singleton<LibraActModel>.Instance.GetFlag(aMeta.SectionID, aMeta.ActivityID);
            int bflag = Singleton<LibraActModel>.Instance.GetFlag(bMeta.SectionID, bMeta.ActivityID);
            if (aflag == bflag)
            {
                return aMeta.ID - bMeta.ID;
            }
            return aflag - bflag;
        });

        _uiMid.listView.numItems = _listMeta.Count;
    }

    private void OnItemRenderer(int index, GObject item)
    {
        CyclicActivitiesMeta tempMeta = _listMeta[index] as CyclicActivitiesMeta;

        GLabel com = item as GLabel;
        var btn = com.GetChild("btnGet").asButton;
        var bar = com.GetChild("bar").asProgress;
        var itemList = com.GetChild("listItems").asList;

        // The current value is one activity-wide figure, so rows differ only in CheckNum; TargText
        // receives the coloured CheckNum as its {0}.
        int curVal = Singleton<LibraActModel>.Instance.GetCurrvalue();
        int allVal = tempMeta.CheckNum;

        com.title = string.Format(tempMeta.TargText, string.Format("[color=#DE9A49]{0}[/color]", tempMeta.CheckNum));
        bar.max = allVal;
        bar.value = curVal;
        bar.text = string.Format("{0}/{1}", curVal, allVal);

        List<ItemInfo> itemInfoList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(tempMeta.Reward );
        Singleton<UIHelper>.Instance.SetItemList(itemList, itemInfoList);

        int claimFlag = Singleton<LibraActModel>.Instance.GetFlag(tempMeta.SectionID, tempMeta.ActivityID);
        bool showRed = false;
        // Three button states: below target it is disabled with text _5; at or above target with
        // flag 1 it is disabled with _7; otherwise it is enabled with _6, shows a red point and on
        // click sends the reward request for the current activity and this row's SectionID.
        // onClick.Set replaces any handler left by an earlier row on this recycled item.
        if(curVal >= allVal)
        {
            if (claimFlag == 1)
            {
                btn.title = LanguageManager.Get("FestivalLoginRewards_7");
                btn.enabled = false;
            }
            else
            {
                showRed = true;
                btn.enabled = true;
                btn.title = LanguageManager.Get("FestivalLoginRewards_6");
                btn.onClick.Set(() =>
                {
                    int actId = Singleton<LibraActModel>.Instance.GetCurActivityID();
                    Singleton<FestivalActivityModule>.Instance.SendGetFestivalReward(actId, tempMeta.SectionID);
                });
            }
        } else
        {
            btn.enabled = false;
            btn.title = LanguageManager.Get("FestivalLoginRewards_5");
        }

        Singleton<RedManager>.Instance.SetBtnRedPointState(btn, showRed);
    }
}
