/*
 * Client side of the seven-day recharge feature. Init registers two server-message handlers,
 * SendNewGetPrize sends a claim request for one day, and the replies come back through those
 * handlers. Info pushes go to SevenDayRechargeModel, while acknowledgements only show a localized
 * tip chosen by the return code. Init must run before replies arrive, and Dispose removes no
 * listeners.
 */
using Google.Protobuf;
using NetCmd;
using Newtonsoft.Json;

namespace HotUpdate.Scripts.Modules
{
    public class SevenDayRechargeModule : Singleton<SevenDayRechargeModule>
    {
        public override void Dispose()
        {
        }
        public override void Init()
        {
            MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEW_SEVENDAY_RECHARGE,OnNewSevenDayRecharge);
            MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SEVENDAY_RECHARGE_ACK, OnSevenDayRechargeAck);
        }

        public void SendNewGetPrize(int _day)
        {
            NewSevenDayRecharge request = new NewSevenDayRecharge();
            request.Day = _day;
            MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RECEIVE_NEW_SERVER_DAY_RECHARGE, request);
        }

        private void OnNewSevenDayRecharge(IMessage _message)
        {
            NewSevenDayRechargeInfo _response = _message as NewSevenDayRechargeInfo;
            Singleton<SevenDayRechargeModel>.Instance.UpdateNewSevenDayData(_response);
        }
        

        private void OnSevenDayRechargeAck(IMessage _message)
        {
            SevenDayRecharges _response = _message as SevenDayRecharges;
            // Ret 0 and every other code both end up with a key of the form
            // SevendayRecharge_Error_ plus the code, so Ret 3 shows SevendayRecharge_Error_3; no
            // model is updated in either branch.
            if (_response.Ret == 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SevendayRecharge_Error_0"));
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("SevendayRecharge_Error_"+ _response.Ret));
            }
        }

    }
}
