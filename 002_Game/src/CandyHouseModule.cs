/*
 * Copies the server's candy-house data notification into CandyHouseModel, and sends candy-house
 * operation requests built from an operation type, an id and a count.
 */
using Google.Protobuf;
public class CandyHouseModule : Singleton<CandyHouseModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CANDY_HOUSE_DATE, OnCandyHouseData);
    }

    private void OnCandyHouseData(IMessage message)
    {
        // The as-cast yields null for another message type, and that null is passed to the model.
        var ret = message as NetCmd.CandyHouseDate;
        Singleton<CandyHouseModel>.Instance.SetCandyHouseData(ret);
    }

    /// <summary>
    /// id and num default to 0 for operations that need neither.
    /// </summary>
    public void SendCandyHouseReq(int optType, int  id = 0,int num = 0)
    {
        NetCmd.CandyHouses ret = new NetCmd.CandyHouses();
        ret.OptType = optType;
        ret.Id = id;
        ret.Num = num;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CANDY_HOUSE_OPT, ret);
    }
}
