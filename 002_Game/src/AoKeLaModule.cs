/*
 * Sends purify option requests by type, and handles their replies. A settlement-type reply is
 * passed to AoKeLaModel, and a positive return code shows a tip keyed "AoKeLaErr_{code}".
 */
using NetCmd;
using Google.Protobuf;

public class AoKeLaModule : Singleton<AoKeLaModule>
{
    public override void Dispose(){}

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_PURIFY_OKLA_OPT_RESP, OnRecvPurifyOklaOptResp);
    }

    public void OnRecvPurifyOklaOptResp(IMessage message)
    {
        var info = message as PurifyOklaOpt;
        if(info.OptType == (int)AoKeLaOptType.Seltment)
        {
            Singleton<AoKeLaModel>.Instance.OnAoKeLaSettment(info);
        }
        // The settlement forward above runs before this check, so it happens whatever the return
        // code is.
        if(info.RetCode > 0)
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId($"AoKeLaErr_{info.RetCode}");
        
    }

    public void SendAoKeLaOpt(int opt)
    {
        PurifyOklaOpt info = new PurifyOklaOpt();
        info.OptType = opt;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_PURIFY_OKLA_OPT_REQ, info);
    }


}
