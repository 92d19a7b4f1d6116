/*
 * Handles season privileges. Init registers listeners for the privilege info push and for the
 * operation acknowledgement, and SendSeasonPrivilegeOpt sends an operation request. Both handlers
 * write their results into SeasonPrivilegeModel. The acknowledgement handler either shows an error
 * tip or applies the field matching the operation type, then shows any granted item and broadcasts
 * a UI refresh.
 */
using Google.Protobuf;
using NetCmd;

public class SeasonPrivilegeModule : Singleton<SeasonPrivilegeModule>
{
    public override void Dispose()
    {
       
    }

    public override void Init()
    {
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SEASON_PRIVILEGE_INFO, OnSeasonPrivilegeInfo);
        HallConnector.Instance.AddProtoListener(ServerCmdDef.S_SEASON_PRIVILEGE_OPT_ACK, OnSeasonPrivilegeOpt);
    }

    private void OnSeasonPrivilegeInfo(IMessage message)
    {
        SeasonPrivilegeInfo seasonPrivilegeInfo = message as SeasonPrivilegeInfo;
        if (seasonPrivilegeInfo == null)
        {
            return;
        }

        Singleton<SeasonPrivilegeModel>.Instance.SetSeasonPrivilegeInfo(seasonPrivilegeInfo);
    }

    private void OnSeasonPrivilegeOpt(IMessage message)
    {
        SeasonPrivilegeOpt seasonPrivilegeOpt = message as SeasonPrivilegeOpt;
        if (seasonPrivilegeOpt == null)
        {
            return;
        }

        // A non-zero RetCode shows SeasonPrivilege_Err_ plus the code and returns before the model
        // update, the item display and the broadcast.
        if (seasonPrivilegeOpt.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("SeasonPrivilege_Err_" + seasonPrivilegeOpt.RetCode);
            return;
        }

        // Type 1 stores the prize state for Id, type 2 the buff count and type 3 the hanging
        // reward time. Other types change no model field but still reach the item display and the
        // broadcast.
        if (seasonPrivilegeOpt.Type == 2)
        {
            Singleton<SeasonPrivilegeModel>.Instance.SetBuffNum(seasonPrivilegeOpt.BuffNum);
        }
        else if (seasonPrivilegeOpt.Type == 3)
        {
            Singleton<SeasonPrivilegeModel>.Instance.SetLastRewardTime(seasonPrivilegeOpt.HangingRewardTime);
        }
        else if (seasonPrivilegeOpt.Type == 1)
        {
            Singleton<SeasonPrivilegeModel>.Instance.SetPrizeState(seasonPrivilegeOpt.Id);
        }
        // A reward is shown only when both the item index and the count are positive.
        if (seasonPrivilegeOpt.ItemIdx > 0 && seasonPrivilegeOpt.ItemCount > 0)
        {
            // 飘字
            ItemInfo itemInfo = new ItemInfo((int)seasonPrivilegeOpt.ItemIdx, seasonPrivilegeOpt.ItemCount);
            Singleton<ToolManager>.Instance.ShowItemReward(new System.Collections.Generic.List<ItemInfo>{itemInfo});
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonPrivilegeInfo);
    }

    public void SendSeasonPrivilegeOpt(SeasonPrivilegeOptType optType, uint id = 0, uint itemIdx = 0)
    {
        SeasonPrivilegeOpt request = new SeasonPrivilegeOpt();
        // Id and ItemIdx default to 0 for operations that do not use them.
        request.Type = (uint)optType;
        request.Id = id;
        request.ItemIdx = itemIdx;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_SEASON_PRIVILEGE_OPT_REQ, request);
    }
}
