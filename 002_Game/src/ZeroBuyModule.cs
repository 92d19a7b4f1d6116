/*
 * Connects the zero-buy gift feature to the hall connection. Incoming info-state messages are
 * passed entry by entry to ZeroBuyModel, and the two send methods issue buy and return requests
 * carrying a gift id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZeroBuyModule : Singleton<ZeroBuyModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ZERO_BUY_INFO_STATE, OnZeroBuyInfoData);
    }

    void OnZeroBuyInfoData(Google.Protobuf.IMessage message)
    {
        NetCmd.ZeroBuyInfoData data = message as NetCmd.ZeroBuyInfoData;
        // A null or empty list leaves the model untouched.
        if(data != null && data.List.Count > 0)
        {
            for (int i = 0; i < data.List.Count; i++)
            {
                Singleton<ZeroBuyModel>.Instance.OnZeroBuyInfoData(data.List[i]);
            }
        }
    }
    public void SendBuyReq(int id)
    {
        NetCmd.ZeroBuyGift zeroBuyGift = new NetCmd.ZeroBuyGift();
        zeroBuyGift.Id = id;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ZERO_BUY_BUY_GIFT, zeroBuyGift);
    }

    /// <summary>
    /// Uses the same message type as the buy request; only the command ID differs.
    /// </summary>
    public void SendFetchReq(int id)
    {
        NetCmd.ZeroBuyGift zeroBuyGift = new NetCmd.ZeroBuyGift();
        zeroBuyGift.Id = id;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ZERO_BUY_RETURN_YB, zeroBuyGift);
    }

}
