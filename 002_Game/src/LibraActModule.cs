/*
 * Client side of the greed-scales activity. Init registers four server listeners, and each one
 * casts its message and passes it to LibraActModel. Data and draw replies are checked first: a
 * nonzero RetCode shows the tip LibraActErr_ followed by the code and leaves the model unchanged.
 * Pool-item and reward notices reach the model with no check. SendReqLibraActInfo requests data
 * with no body, and SendReqLibraActDraw sends the draw count.
 */
using Google.Protobuf;
public class LibraActModule : Singleton<LibraActModule>
{
    public override void Dispose()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GREED_SCALES_DATA_RESP, OnGreedScalesDataResp);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GREED_SCALES_DRAW_RESP, OnGreedScalesDrawResp);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GREED_SCALES_POOL_ITEM, OnGreedScalesPoolItem);
        MonoSingleton<HallConnector>.Instance.AddProtoListener((int)ServerCmdDef.S_GREED_SCALES_REWARD_NOTIFY, OnGreedScalesRewardNotify);
    }

    private void OnGreedScalesDataResp(IMessage message)
    {
        NetCmd.GreedScalesData msg = message as NetCmd.GreedScalesData;
        if (msg.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId(string.Format("LibraActErr_{0}", msg.RetCode));
            return;
        }
        Singleton<LibraActModel>.Instance.OnGreedScalesDataResp(msg);
    }

    private void OnGreedScalesDrawResp(IMessage message) 
    {
        NetCmd.GreedScalesDraw msg = message as NetCmd.GreedScalesDraw;
        if (msg.RetCode != 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId(string.Format("LibraActErr_{0}", msg.RetCode));
            return;
        }
        Singleton<LibraActModel>.Instance.OnGreedScalesDrawResp(msg);
    }

    /// <summary>
    /// Reuses the GreedScalesData type, but unlike OnGreedScalesDataResp it skips the RetCode
    /// check.
    /// </summary>
    private void OnGreedScalesPoolItem(IMessage message) 
    {
        NetCmd.GreedScalesData msg = message as NetCmd.GreedScalesData;
        Singleton<LibraActModel>.Instance.OnGreedScalesPoolItem(msg);
    }

    private void OnGreedScalesRewardNotify(IMessage message) 
    {
        NetCmd.GreedScalesRewardEvent msg = message as NetCmd.GreedScalesRewardEvent;
        Singleton<LibraActModel>.Instance.OnGreedScalesRewardEvent(msg);
    }

    public void SendReqLibraActInfo() 
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GREED_SCALES_DATA, null);
    }

    /// <summary>
    /// drawCount is sent as given, with no range check here.
    /// </summary>
    public void SendReqLibraActDraw(uint drawCount) 
    {
        NetCmd.GreedScalesDraw msg = new NetCmd.GreedScalesDraw();
        msg.DrawCount = drawCount;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GREED_SCALES_DRAW, msg);
    }
}
