/*
 * Keeps the player's titles in sync with the server. SendTitleListReq asks for the list, and
 * OnNewTitleGetListAck writes each entry into TitleModel and drops titles missing from the reply.
 * Wear and unwear acknowledgments set the worn id in TitleModel. Each change ends in a UIMgr
 * broadcast so title views can refresh from the model.
 */
using Google.Protobuf;
using NetCmd;
using System.Collections.Generic;
using UnityEngine;
public class TitleModule : Singleton<TitleModule>
{
    public override void Dispose()
    {
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTITLE_GETLIST_ACK, OnNewTitleGetListAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTITLE_WEAR_ACK, OnNewTitleWearAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_NEWTITLE_UNWEAR_ACK, OnNewTitleUnWearAck);
    }

    //请求称谓列表
    public void SendTitleListReq()
    {
        // The request carries an empty NewTitleList; the command alone asks for the list.
        NetCmd.NewTitleList sendInfo = new NetCmd.NewTitleList();
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTITLE_GETLIST_REQ, sendInfo);
    }

    //称谓列表返回
    public void OnNewTitleGetListAck(IMessage message)
    {
        Debug.Log($"OnNewTitleGetListAck");
        // ids collects every title kept from this reply. Entries with Titleid 0 or below are
        // skipped entirely and so count as absent.
        List<int> ids = new List<int>();
        NetCmd.NewTitleList proto = message as NetCmd.NewTitleList;
        if (null != proto)
        {
            for (int i = 0; i < proto.Per.Count; i++)
            {
                if (proto.Per[i].Titleid > 0)
                {
                    Singleton<TitleModel>.Instance.UpdateTitleInfo(proto.Per[i]);
                    // While firstEnter is true, a title not found in mTitleInfos leads to a
                    // TitleGet broadcast when CheckWear is true, or to a wear request otherwise.
                    if(!Singleton<TitleModel>.Instance.mTitleInfos.ContainsKey(proto.Per[i].Titleid) && Singleton<TitleModel>.Instance.firstEnter)
                    {
                        if(Singleton<TitleModel>.Instance.CheckWear(proto.Per[i].Titleid))
                        {
                            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TitleGet, proto.Per[i].Titleid);
                        }
                        else
                        {
                            SendWearReq(proto.Per[i].Titleid);
                        }
                    }
                    ids.Add(proto.Per[i].Titleid);
                }
            }
        }
        // RemoveOldTitleInfo runs even when the cast fails, and in that case ids is empty.
        Singleton<TitleModel>.Instance.RemoveOldTitleInfo(ids);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TitleGetList);
        // firstEnter is cleared after the first list, so later lists never reach the first-entry
        // branch above.
        Singleton<TitleModel>.Instance.firstEnter = false;
    }



    //佩戴称谓请求
    public void SendWearReq(int titleid)
    {
        Debug.Log($"public void SendWearReq");
        NetCmd.NewTitleWear sendInfo = new NetCmd.NewTitleWear();
        sendInfo.Titleid = titleid;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTITLE_WEAR_REQ, sendInfo);
    }

    //佩戴称谓请求返回
    public void OnNewTitleWearAck(IMessage message)
    {
        Debug.Log($"public void OnNewTitleWearAck");
        NetCmd.NewTitleWear proto = message as NetCmd.NewTitleWear;
        if (null != proto)
        {
            if (proto.Res == 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Title_WearSucess"));
                // mWearId is taken from the acknowledgment, not from the earlier request.
                Singleton<TitleModel>.Instance.mWearId = proto.Titleid;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TitleWear);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("TitleWearError_{0}"), proto.Res));
            }
        }

    }


    //取消佩戴称谓请求
    public void SendUnWearReq(int titleid)
    {
        Debug.Log($"public void SendUnWearReq");
        // Unwear uses the same NewTitleWear message as wear; only the command differs.
        NetCmd.NewTitleWear sendInfo = new NetCmd.NewTitleWear();
        sendInfo.Titleid = titleid;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_NEWTITLE_UNWEAR_REQ, sendInfo);
    }

    //取消佩戴称谓请求返回
    public void OnNewTitleUnWearAck(IMessage message)
    {
        Debug.Log($"public void OnNewTitleUnWearAck");
        NetCmd.NewTitleWear proto = message as NetCmd.NewTitleWear;
        if (null != proto)
        {
            if (proto.Res == 0)
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Title_UnWearSucess"));
                // A successful unwear clears mWearId to 0 and reuses the TitleWear broadcast.
                Singleton<TitleModel>.Instance.mWearId = 0;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TitleWear);
            }
            else
            {
                Singleton<ToolManager>.Instance.ShowLineTip(string.Format(LanguageManager.Get("TitleUnWearError_{0}"), proto.Res));
            }
        }
    }
}
