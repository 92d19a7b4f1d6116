/*
 * Keeps the treasure upgrade UI current. A change to any of the four watched player properties
 * triggers the same TOTORO_TREASURY_UPDTAE broadcast. When the server sends a prize list, it is
 * turned into ItemInfo entries and shown as a reward popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using NetCmd;
using LitJson;
using System;
using Google.Protobuf;

public class TotoroTreasuryModule : Singleton<TotoroTreasuryModule>
{
    public override void Init()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_UpgradeTreasureLevel, UpdateData);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_UpgradeTreasureDayUpgradeTimes, UpdateData);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_UpgradeTreasureDayOpenTimes, UpdateData);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_UpgradeTreasureCurExp, UpdateData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_UPGRADE_TREASURE_PRIZELIST, OnItemRes);
    }

    public void OnItemRes(IMessage msg)
    {
        var itemList = (msg as NetCmd.UpgradeTreasurePrizeList).Prizelist;
        List<ItemInfo> itemInfos = new List<ItemInfo>();
        foreach (NetCmd.ItemInfo itemInfo in itemList)
        {
            // Each prize's Idx and Count are cast to int; an empty prize list still reaches
            // ShowItemReward.
            itemInfos.Add(new ItemInfo((int)itemInfo.Idx, (int)itemInfo.Count));
        }
        Singleton<ToolManager>.Instance.ShowItemReward(itemInfos, string.Empty);
    }

    /// <summary>
    /// The property argument is unused, so all four listeners lead to an identical broadcast.
    /// </summary>
    public void UpdateData(PropertyData.Property property)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TOTORO_TREASURY_UPDTAE);
    }

    public override void Dispose()
    {

    }

}
