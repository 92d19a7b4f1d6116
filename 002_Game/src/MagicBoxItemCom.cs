/*
 * A clickable box cell that shows the award chosen for one level and slot of the magic box and
 * lets the player pick it. SetData finds the TreviAwardMeta whose Level matches the box, reads the
 * current selection from MagicBoxModel and redraws. A click builds that level's reward list and
 * opens the shared item-select view, whose confirm sends the chosen index to MagicBoxModule.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Proto;

public class MagicBoxItemCom : GComponent
{
    public const string URL = "ui://MagicBox/comBox";

    private CommonItemCom itemCommon;

    private List<IMeta> treviAwards;

    private MagicBoxData magicBoxdata;

    private TreviAwardMeta treviAwardMeta;

    private NetCmd.PrayAwardSelete prayAwardSelete;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);

        itemCommon = this.GetChild("itemCommon") as CommonItemCom;

        onClick.Set(OnClickThis);
    }

    public void SetData(MagicBoxData _magicBoxdata, List<IMeta> _treviAwards)
    {
        this.magicBoxdata = _magicBoxdata;
        this.treviAwards = _treviAwards;

        int level = this.magicBoxdata.level;

        for (int i = 0; i < treviAwards.Count; i++)
        {
            TreviAwardMeta meta = treviAwards[i] as TreviAwardMeta;
            // Takes the first meta whose Level equals the box level; when none matches,
            // treviAwardMeta keeps what it held before.
            if (level == meta.Level)
            {
                treviAwardMeta = meta;
                break;
            }
        }

        // Null means nothing is chosen yet for this level and slot, which UpdateInfo shows as a
        // cleared, hidden item.
        prayAwardSelete = Singleton<MagicBoxModel>.Instance.GetAwardSelected(magicBoxdata.level, magicBoxdata.slot);

        UpdateInfo();
    }

    public void UpdateInfo()
    {
        if (prayAwardSelete == null)
        {
            itemCommon.visible = false;
            itemCommon.Clear();
            return;
        }

        // The shown item comes from the selection's Pos3 together with the matched meta's activity
        // and award IDs.
        var _itemInfo = Singleton<MagicBoxModel>.Instance.GetAwardItemInfo(treviAwardMeta.activityID, treviAwardMeta.ID, prayAwardSelete.Pos3);
        itemCommon.SetData(_itemInfo, true, false);
        itemCommon.visible = true;
    }

    private void OnClickThis(EventContext context)
    {
        if (magicBoxdata == null || treviAwards == null)
            return;

        // Reward holds entries split on '|', each 'type:id:count'; every entry becomes one
        // ItemInfo in the same order, so a list index matches an entry index.
        string[] strItems = treviAwardMeta.Reward.Split("|", StringSplitOptions.None);

        List<ItemInfo> list = new List<ItemInfo>();
        for (int i = 0; i < strItems.Length; i++)
        {
            string[] strInnerItems = strItems[i].Split(":", StringSplitOptions.None);
            int type = int.Parse(strInnerItems[0]);
            int id = int.Parse(strInnerItems[1]);
            int count = int.Parse(strInnerItems[2]);

            ItemInfo itemInfo = new ItemInfo(id, count, true, true);
            list.Add(itemInfo);
        }

        var viewParam = new CommonSelectItemViewParam();
        viewParam.title = treviAwardMeta.Name;
        viewParam.des_1 = treviAwardMeta.Des1;

        int hadTimes;
        int leftTimes;
        Singleton<MagicBoxModel>.Instance.GetLevelSelectedInfo(magicBoxdata.level, out hadTimes, out leftTimes);
        viewParam.des_2 = LanguageManager.GetFormat("MagicTips_07", leftTimes, hadTimes);

        viewParam.itemInfoList = list;
        // The model numbers choices from 1, so each is lowered by one to match the zero-based
        // list. Example: a stored 3 disables index 2, the third entry.
        List<int> disableList = Singleton<MagicBoxModel>.Instance.GetSelectedIndexList(magicBoxdata.level);

        for (int i = 0; i < disableList.Count; i++)
        {
            disableList[i] = disableList[i] - 1;
        }

        viewParam.disableIndex = disableList;
        viewParam.callBack = CommonSelectItemViewCallBack;
        Singleton<ToolManager>.Instance.ShowCommonSelectItemView(viewParam);
    }

    void CommonSelectItemViewCallBack(AlertOperationType _type, int _index)
    {
        if (_type == AlertOperationType.OK)
        {
            // Adds one back to return to the model's numbering, so picking index 2 sends 3.
            Singleton<MagicBoxModule>.Instance.SendParySeleteAward(magicBoxdata.level, magicBoxdata.slot, _index + 1);
        }
    }
}
