/*
 * Handles the area-conquer feature's server traffic: Init registers three handlers with
 * HallConnector, SendACOpt sends an option request, and the replies are written into ACModel. An
 * option reply with a nonzero return code only shows a localized tip. Otherwise the found-monster
 * list and each task's progress are stored, and the UI and red-point refresh follow six frames
 * later. Monster refresh notifications, single or batched, store per-monster times and then
 * broadcast a refresh event.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;
using static Constant;
public class ACModule : Singleton<ACModule>
{
    public override void Dispose()
    {
    }
    
    public void StarUp()
    {
        
    }
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_AREA_CONQUER_OPT, OnAreaConquerOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_AC_MONSTER_REFRES, OnACMonsterRefresh);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_AC_MONSTER_REFRESH_LIST, OnACMonsterRefreshList);
    }

    /// <summary>
    /// Sends the option together with an optional task id, which defaults to 0. The server's answer
    /// comes back through OnAreaConquerOpt.
    /// </summary>
    public void SendACOpt(int opt, uint taskId = 0)
    {
        AreaConquerOpt m = new AreaConquerOpt();
        m.Opt = opt;
        m.TaskId = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_AREA_CONQUER_OPT, m);
    }

    private void OnAreaConquerOpt(IMessage msg)
    {
        var info = msg as AreaConquerOpt;
        if (info != null)
        {
            // Any nonzero code builds the tip key by concatenation (code 5 gives "AC_Err_5") and
            // returns before ACModel is touched.
            if (info.RetCode != 0)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("AC_Err_" + info.RetCode);
                return;
            }

            List<int> monsters = new List<int>();
            foreach (var m in info.FindMonsterList)
            {
                // Each entry is cast to int to fill the List<int> that ACModel receives.
                int monter = (int) m;
                monsters.Add(monter);
            }
            Singleton<ACModel>.Instance.SetFindMonsters(monsters);
        
            foreach (var t in info.TaskList)
            {
                ACTaskInfo taskInfo = new ACTaskInfo()
                {
                    progress = t.Progress,
                    state = t.State,
                    hadFindBack = t.IsFound == 1
                };
                // The last argument is true only when the reply's Opt equals the Refresh option
                // type.
                Singleton<ACModel>.Instance.SetACTaskInfo(t.TaskId, taskInfo, info.Opt == (int)ACTaskOptType.Refresh);
            }
            
            // The broadcast and the red-point update wait six frames through TimeManager instead
            // of running inside this handler.
            Singleton<TimeManager>.Instance.DelayDoByFrame(6, () =>
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpDateAcInfo);
                Singleton<RedManager>.Instance.UpdateRedType((int)RedPointType.ACOpen);
            });
        }

    }

    private void OnACMonsterRefresh(IMessage msg)
    {
        var info = msg as ACMonsterRefresh;
        if (info != null)
        {
            Singleton<ACModel>.Instance.SetMonsterRefreshTime(info.MonsterIdx, info.Time);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.AcMonsterRefresh);
        }
        
    }

    private void OnACMonsterRefreshList(IMessage msg)
    {
        var info = msg as ACMonsterRefreshList;
        if (info != null)
        {
            foreach (var i in info.List)
            {
                Singleton<ACModel>.Instance.SetMonsterRefreshTime(i.MonsterIdx, i.Time);
            }
            
            // One broadcast is sent after the whole list is stored, not one per entry.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.AcMonsterRefresh);
        }
        
    }
}
