/*
 * Routes lucky bingo traffic between the hall connection and LuckyBingoModel. Init subscribes the
 * info and award pushes, and each handler casts its message to BingGoData and hands it to the
 * model. SendBingoExtract sends a draw request.
 */
using Google.Protobuf;


#region Class LuckyBingoModule
/// <summary>LuckyBingoModule</summary>
public class LuckyBingoModule : Singleton<LuckyBingoModule>
{
    #region Methods
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BINGGO_INFO, OnBingoInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BINGGO_AWARD_ACK, OnBingoAward);
    }

    private void OnBingoInfo(IMessage message)
    {
        var info = message as NetCmd.BingGoData;
        Singleton<LuckyBingoModel>.Instance.OnBingoInfo(info);
    }

    /// <summary>
    /// Nothing is returned here and the count is the only field set. Any reply reaches the model
    /// through the listeners that Init registers.
    /// </summary>
    public void SendBingoExtract(int num)
    {
        var req = new NetCmd.StartBingGo();
        req.Num = num;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BINGGO_REQ, req);
    }

    private void OnBingoAward(IMessage message)
    {
        var info = message as NetCmd.BingGoData;
        Singleton<LuckyBingoModel>.Instance.OnBingoAward(info);
    }

    public override void Dispose()
    {

    }


    #endregion
}
#endregion
