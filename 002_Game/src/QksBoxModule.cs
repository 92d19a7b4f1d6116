/*
 * Connects the hall connection to the Qikas feature. Init registers handlers for the info and
 * award replies. Info replies go to the QksBoxModel singleton, and award replies are broadcast to
 * the UI. SendBuyQikas sends a start request carrying the chosen count.
 */
using NetCmd;
using Google.Protobuf;

public class QksBoxModule : Singleton<QksBoxModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_QIKAS_INFO, OnQikasInfo);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_QIKAS_AWARD_ACK, OnQikasAwardAck);
    }

    private void OnQikasInfo(IMessage message)
    {
        QikasData info = message as QikasData;
        Singleton<QksBoxModel>.Instance.OnQikasInfo(info);
    }

    public void SendBuyQikas(int count)
    {
        StartQikas proto = new StartQikas();
        proto.Num = count;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_QIKAS_AWARD, proto);
    }

    private void OnQikasAwardAck(IMessage message)
    {
        var msg = message as QikasData;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalActivityQikasGetRewards, msg);
    }
}
