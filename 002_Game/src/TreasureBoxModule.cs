/*
 * Keeps the client's copy of the treasure workshop slots in step with server pushes, split by the
 * table's HoleType into a normal list and a special list. Init wires three message handlers and a
 * red-point callback. The list handler rebuilds both lists and the info handler replaces one slot
 * by Id. Both handlers then re-sort, refresh red point 21 and broadcast TreasureBoxOp to the UI.
 * GetBoxState turns a slot's raw server State plus table conditions into display codes 0 to 5,
 * which isGetReward, GetLeftTime and UpdateRedPoint build on. Player actions leave through
 * ReqTreasureWorkShopOpt, and the reply handler only triggers effects and tips.
 */
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;
using UnityEngine;

/// <summary>
/// One shared instance holds both lists. Readers using the public fields or GetBoxListData see the
/// same objects that the handlers replace entries in and re-sort.
/// </summary>
public class TreasureBoxModule : Singleton<TreasureBoxModule>
{
    /// <summary>加速道具</summary>
    public const int TimeItem = Constant.ItemId.SpeedBoxItemId;
    /// <summary>特殊工坊槽ID的起点,大于它的ID属于特殊工坊</summary>
    public const int IntIdToEmptyId = 100;
    /// <summary>最后一个槽的下标(每种工坊 4 个槽,下标 0 到 3)</summary>
    public const int MaxCount = 3;
    /// <summary>开启次数上限(与 UpdateRedPoint 的 30 相同)</summary>
    public const int MaxUseCount = 30;
    public const string TimerFormateHMS = "HH:mm:ss";
    public const string TimerFormateMsOne = "mm:ss";
    public const string TimerFormateMsTwo = "mm:ss";

    /// <summary>
    /// Both lists are kept in Sort order after every update. GetBoxState depends on that order,
    /// because a slot's unlock depends on the slot just before it in its list.
    /// </summary>
    public List<TreasureWorkshopInfo> NormalBoxListData = new List<TreasureWorkshopInfo>();
    public List<TreasureWorkshopInfo> SpecialBoxListData = new List<TreasureWorkshopInfo>();
    public override void Dispose()
    {
        
    }

    /// <summary>
    /// Must run before any workshop message arrives, since the lists are only filled by the
    /// handlers wired here. The S_MONSTER_INVADE_INFO command is routed to the full-list handler,
    /// and S_MONSTER_INVADE_LIST to the single-slot handler.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MONSTER_INVADE_INFO, OnTreasureWorkShopList);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_MONSTER_INVADE_LIST, OnTreasureWorkShopInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TREASURE_WORKSHOP_OPT, OnTreasureWorkShopOpt);
        // Red point key 21 is evaluated by UpdateRedPoint. The same key is passed to UpdateRedType
        // by both data handlers and is tied to the item id set registered at the end of Init.
        Singleton<RedManager>.Instance.AddRedPointFun(21, UpdateRedPoint, EnumFunctionId.TreasureBox);
        HashSet<int> needTreasureBoxItemIds = new HashSet<int>
        {
            100003, // 绑定钻石
            12001, // 魔力碎片B
            12101, // 魔力碎片A
            12201, // 魔力碎片S
            5000, // 武器碎片粉品质
            5001, // 武器碎片粉品质
            5002, // 武器碎片紫品质
            5003, // 武器碎片橙品质
            5004, // 武器碎片红品质
            5005, // 武器碎片红品质粉星
            5006, // 武器碎片神话
        };
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(21, needTreasureBoxItemIds);
    }

    /**
   * 刷新宝稿信息
   */
    void OnTreasureWorkShopInfo(IMessage message)
    {
        Debug.Log("private void OnTreasureWorkShopInfo(IMessage message)");
        // Replaces one slot in place by matching Id, then re-sorts both lists, refreshes the red
        // point and tells the UI which list changed.
        TreasureWorkshopInfo rsp = message as TreasureWorkshopInfo;
        if (rsp != null)
        {
            // boxType starts at 1, so an Id found in neither list still broadcasts type 1, but
            // index stays -1 and nothing is replaced. If an Id were present in both lists, the
            // second loop wins and the special entry is replaced.
            int index = -1;
            int boxType = 1;
            for (int i = 0; i < NormalBoxListData.Count; i++)
            {
                if (rsp.Id == NormalBoxListData[i].Id)
                {
                    index = i;
                    boxType = 1;
                    break;
                }
            }
            
            for (int i = 0; i < SpecialBoxListData.Count; i++)
            {
                if (rsp.Id == SpecialBoxListData[i].Id)
                {
                    index = i;
                    boxType = 2;
                    break;
                }
            }

            if (boxType == 1 && index != -1)
            {
                NormalBoxListData[index] = rsp;
            }
            else if (boxType == 2 && index != -1)
            {
                SpecialBoxListData[index] = rsp;
            }

            // Re-sorting is needed because the new entry may carry a different StartTime or
            // ItemId, which moves it within its list.
            NormalBoxListData.Sort(Sort);
            SpecialBoxListData.Sort(Sort);
            Singleton<RedManager>.Instance.UpdateRedType(21);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TreasureBoxOp, boxType);

        }
    }
    
    /// <summary>
    /// Comparison used by List.Sort. If both StartTime values are nonzero and differ, the earlier
    /// StartTime comes first. Otherwise the higher ItemId comes first, and otherwise the lower Id.
    /// Example: StartTime 500 against 0 skips the first rule, so ItemId 8 is placed before ItemId
    /// 3. It never returns 0, even for equal Ids.
    /// </summary>
    int Sort(TreasureWorkshopInfo x, TreasureWorkshopInfo y)
    {
        if (x.StartTime != y.StartTime && x.StartTime != 0 && y.StartTime != 0)
        {
            if (x.StartTime >= y.StartTime)
            {
                return 1;
            }
            return -1;
        }

        if (x.ItemId != y.ItemId)
        {
            if (x.ItemId <= y.ItemId)
            {
                return 1;
            }

            return -1;
        }

        if (x.Id >= y.Id)
        {
            return  1;
        }

        return -1;
    }

    /**
   * 刷新宝稿列表
   */
    void OnTreasureWorkShopList(IMessage message)
    {
        Debug.Log("private void OnTreasureWorkShopList(IMessage message)");
        // Full rebuild: both lists are cleared and refilled from the message, with each slot
        // classified through its TreasureWorkshopDB row looked up by Id.
        TreasureWorkshopList rsp = message as TreasureWorkshopList;
        if (rsp != null)
        {
            this.NormalBoxListData.Clear();
            SpecialBoxListData.Clear();
            // Slots whose table HoleType is neither 1 nor 2 end up in neither list.
            for (int i = 0; i < rsp.List.Count; i++)
            {
                TreasureWorkshopInfo r = rsp.List[i];
                TreasureWorkshopMeta rank = Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, r.Id) as TreasureWorkshopMeta;
                if (rank.HoleType == 1)
                {
                    this.NormalBoxListData.Add(r);
                }
                else if (rank.HoleType == 2)
                {
                    this.SpecialBoxListData.Add(r);
                }
            }

            NormalBoxListData.Sort(Sort);
            SpecialBoxListData.Sort(Sort);
            Singleton<RedManager>.Instance.UpdateRedType(21);
            // This broadcast carries no box type argument, unlike the one in the single-slot
            // handler.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TreasureBoxOp);
            
        }
    }

    /**
     * 操作(1开始 3加速 4补充礼包 5补充材料 6重置 7刷新状态 8重置一键解锁)
     */
    public void ReqTreasureWorkShopOpt(int opt, int id, int objId, int num = 1, int groupId = 0)
    {
        // Only builds and sends the request; nothing local changes here, and the lists update only
        // when the server pushes info or list messages. objId and num are cast to uint, so a
        // negative value becomes a large unsigned number.
        Debug.Log($"public void ReqTreasureWorkShopOpt opt:{opt}, id: {id}, objId:{objId}, num: {num} groupId: {groupId}");
        TreasureWorkshopOpt treasureWorkshopOpt = new TreasureWorkshopOpt();
        treasureWorkshopOpt.Opt = opt;
        treasureWorkshopOpt.Id = id;
        treasureWorkshopOpt.ObjID = (uint)objId;
        treasureWorkshopOpt.Num = (uint)num;
        treasureWorkshopOpt.Group = groupId;
        
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TREASURE_WORKSHOP_OPT,
            treasureWorkshopOpt);
    }


    /// <summary>
    /// 操作(1开始 3加速 4补充礼包 5补充材料 6重置 7刷新状态 8重置一键解锁)
    /// </summary>
    /// <param name="message"></param>
    private void OnTreasureWorkShopOpt(IMessage message)
    {
        Debug.Log("private void OnTreasureWorkShopOpt(IMessage message)");
        TreasureWorkshopOpt treasureWorkshopOpt = message as TreasureWorkshopOpt;
        if (treasureWorkshopOpt != null)
        {
            // The effect broadcast, which passes the whole reply, happens only for RetCode 0 with
            // op 1 or 3.
            if (treasureWorkshopOpt.RetCode == 0)
            {
                if (treasureWorkshopOpt.Opt == 1 || treasureWorkshopOpt.Opt == 3)
                {
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TreasureBoxEffect, treasureWorkshopOpt);
                }
            }

            // Ops 7 and 2 return silently whatever the RetCode. Every other op shows a tip,
            // successes included, looked up by the key TreasureBox_proto followed by the code; for
            // example, RetCode 0 gives TreasureBox_proto0.
            if (treasureWorkshopOpt.Opt == 7 || treasureWorkshopOpt.Opt ==2)
            {
                return;
            }
            Singleton<ToolManager>.Instance.ShowLineTip(
                LanguageManager.Get("TreasureBox_proto" + treasureWorkshopOpt.RetCode));
        }
    }

    /// <summary>
    ///  0不可用 1可用 2正在开启 3完成 4 开启中 5加速完成  
    /// </summary>
    /// <param name="boxType"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetBoxState(int boxType, int index)
    {
        // index must be inside the chosen list, since the List indexer throws otherwise. A boxType
        // other than 1 or 2 leaves boxInfo null and yields 0.
        TreasureWorkshopInfo boxInfo = null;
        if (boxType == 1)
        {
            boxInfo = NormalBoxListData[index];
        }
        else if (boxType == 2)
        {
            boxInfo = SpecialBoxListData[index];
        }
        if (boxInfo != null)
        {
            TreasureWorkshopMeta curMeta = Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, boxInfo.Id) as TreasureWorkshopMeta;
        // A locked slot (State 0) opens outright with Condition 1. With Condition 0 it needs a
        // hero level of at least LvCondition plus the slot rule below. Any other Condition keeps
        // it at 0.
        if (boxInfo.State == 0)
            {
                if (curMeta.Condition == 1)
                {
                    return 1;
                }
                else if (curMeta.Condition == 0 && Singleton<HeroModel>.Instance.GetLevel() >= curMeta.LvCondition)
                {
                    // The first slot is always open in the normal list. In the special list it
                    // opens only when the treasureworkshopslot privilege value is positive.
                    if (index == 0)
                    {
                        if (boxType == 1)
                        {
                            return 1;
                        }

                        if (Singleton<RechargeModule>.Instance.GetPrivilege("treasureworkshopslot") <= 0)
                        {
                            return 0;
                        }
                        return 1;
                    }
                    // Later slots chain: a slot opens only once the previous slot in sorted order
                    // has State 1 or above. Example: level 20, LvCondition 15, index 2, with slot
                    // 1 at State 1 gives 1; with slot 1 at State 0 it falls through to 0.
                    int index2 = index - 1;
                    TreasureWorkshopInfo boxInfo2 = null;
                    if (boxType == 1)
                    {
                        boxInfo2  = NormalBoxListData[index2];
                    }
                    else if (boxType == 2)
                    {
                        boxInfo2  = SpecialBoxListData[index2];
                    }
                    if (boxInfo2.State >= 1)
                    {
                        return 1;
                    }
                }
            }
            else
            {
                if (boxInfo.State == 1)
                {
                    return 2;
                }
                else if (boxInfo.State == 2)
                {
                    // Server State 2 splits on server time: an OpenTime still ahead gives 4,
                    // otherwise 5. Server State 4 also maps to 5, so code 5 covers both cases.
                    if (boxInfo.OpenTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
                    {
                        return 4;
                    }
                    return 5;
                }
                else if (boxInfo.State == 3)
                {
                    return 3;
                }
                else if (boxInfo.State == 4)
                {
                    return 5;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as GetBoxState: null for an unknown boxType, and it throws for an out-of-range
    /// index.
    /// </summary>
    public TreasureWorkshopInfo GetBoxInfo(int boxType, int index)
    {
        TreasureWorkshopInfo boxInfo = null;
        if (boxType == 1)
        {
            boxInfo = NormalBoxListData[index];
        }
        else if (boxType == 2)
        {
            boxInfo = SpecialBoxListData[index];
        }

        return boxInfo;
    }

    /// <summary>
    /// Returns the live list, so a caller's changes affect the module. An unknown boxType gets a
    /// fresh empty list that is not kept.
    /// </summary>
    public List<TreasureWorkshopInfo> GetBoxListData(int boxType)
    {
        if (boxType == 1)
        {
            return NormalBoxListData;
        } else if (boxType == 2)
        {
            return SpecialBoxListData;
        }

        return new List<TreasureWorkshopInfo>();
    }

    /// <summary>
    /// Returns true as soon as any slot in either list reaches display state 5.
    /// </summary>
    public bool isGetReward()
    {
        for (int i = 0; i < NormalBoxListData.Count; i++)
        {
            TreasureWorkshopInfo r = NormalBoxListData[i];
            int state = GetBoxState(1, i);
            if (state == 5)
            {
                return true;
            }
        }
        
        for (int i = 0; i < SpecialBoxListData.Count; i++)
        {
            TreasureWorkshopInfo r = SpecialBoxListData[i];
            int state = GetBoxState(2, i);
            if (state == 5)
            {
                return true;
            }
        }
        return false;
    }

    public int GetLeftTime()
    {
        // t1 and t2 hold the remaining seconds of the last slot at display state 4 in each list;
        // later slots overwrite earlier ones.
        int t1 = 0;
        int t2 = 0;
        for (int i = 0; i < NormalBoxListData.Count; i++)
        {
            TreasureWorkshopInfo r = NormalBoxListData[i];
            int state = GetBoxState(1,  i);
            if (state == 4)
            {
                t1 = r.OpenTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            }
        }
        
        for (int i = 0; i < SpecialBoxListData.Count; i++)
        {
            TreasureWorkshopInfo r = SpecialBoxListData[i];
            int state = GetBoxState(2, i);
            if (state == 4)
            {
                t2 = r.OpenTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
            }
        }

        // Picks the smaller of two positive values, or the only positive one, else 0. Example: t1
        // = 120 and t2 = 45 give 45; t1 = 0 and t2 = 45 also give 45.
        if (t1 > 0 && t2 <= 0)
        {
            return t1;
        }
        else if (t1 <= 0 && t2 > 0)
        {
            return t2;
        }
        else if (t1 > 0 && t2 > 0)
        {
            if (t1 != t2)
            {
                if (t1 >= t2)
                {
                    return t2;
                }
                return t1;
            }
            return t1;
        }

        return 0;
    }

    bool UpdateRedPoint()
    {
        // Boxes are bag gift-bag items whose item table Type is 7, as checked by CheckIsBoxType.
        List<ItemPropertyData> items = Singleton<ItemModel>.Instance.GetBagItemsByKind(EnumItemKind.GIFTBAG);
        items.RemoveAll(i => !CheckIsBoxType(i.GetItemId()));
        bool haveBox = items.Count > 0;
        
        int times = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_TreasureWorkshopOpenTimes);
        // With a box in the bag and fewer than 30 openings, any slot whose raw server State is 1
        // lights the point.
        if (haveBox && times < 30)
        {
            for (int i = 0; i < NormalBoxListData.Count; i++)
            {
                if (NormalBoxListData[i].State == 1)
                {
                    return true;
                }
            }
        
            for (int i = 0; i < SpecialBoxListData.Count; i++)
            {
                if (SpecialBoxListData[i].State == 1)
                {
                    return true;
                }
            }
        }
        
        // At 30 or more openings the point stays off, even for finished slots.
        if (times >= 30)
        {
            return false;
        }
        
        // Otherwise a finished slot (display state 5) lights the point. So does a slot that is
        // still locked on the server but has display state 1, once its level and cost are met.
        for (int i = 0; i < NormalBoxListData.Count; i++)
        {
            TreasureWorkshopInfo r = NormalBoxListData[i];
            int state = GetBoxState(1,  i);

            if (state == 5)
            {
                return true;
            }
            
            if (r.State == 0 && state == 1)
            {
                TreasureWorkshopMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, r.Id) as TreasureWorkshopMeta;
                if (Singleton<HeroModel>.Instance.GetLevel() >= meta.LvCondition)
                {
                    if (string.IsNullOrEmpty(meta.Consume) || meta.Consume == "")
                    {
                        return true;
                    }

                    // Consume is read as item id and count separated by a colon; for example,
                    // "300:2" means two of item 300. An empty Consume counts as free and lights
                    // the point at once.
                    int consumeNum = int.Parse(meta.Consume.Split(":")[1]);
                    int itemId = int.Parse(meta.Consume.Split(":")[0]);
                    if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, consumeNum, false))
                    {
                        return true;
                    }
                }
            }
        }
        
        // Same checks as above, for the special list.
        for (int i = 0; i < SpecialBoxListData.Count; i++)
        {
            TreasureWorkshopInfo r = SpecialBoxListData[i];
            int state = GetBoxState(2,  i);
            if (state == 5)
            {
                return true;
            }
            
            if (r.State == 0 && state == 1)
            {
                TreasureWorkshopMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TreasureWorkshopDB, r.Id) as TreasureWorkshopMeta;
                if (Singleton<HeroModel>.Instance.GetLevel() >= meta.LvCondition)
                {
                    if (string.IsNullOrEmpty(meta.Consume) || meta.Consume == "")
                    {
                        return true;
                    }

                    int consumeNum = int.Parse(meta.Consume.Split(":")[1]);
                    int itemId = int.Parse(meta.Consume.Split(":")[0]);
                    if (Singleton<ItemModel>.Instance.CheckItemCount(itemId, consumeNum, false))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    bool CheckIsBoxType(int itemId)
    {
        // Looks the item up in ItemDB; only an item whose Type is 7 counts as a box.
        ItemMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, itemId) as ItemMeta;
        if (meta.Type == 7)
        {
            return true;
        }
        return false;
    }
}
