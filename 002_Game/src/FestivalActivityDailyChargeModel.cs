/*
 * Backs the festival daily recharge page. It caches the server's records of claimed cumulative
 * rewards and checks whether any threshold in the DailyChargeV2 table is reached but not yet
 * claimed. Both a change of the daily recharge amount and a server sync re-evaluate red point 8,
 * which FestivalActivityModel registers with CheckGetState.
 */
using NetCmd;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 节日 每日充值
/// </summary>
public class FestivalActivityDailyChargeModel : Singleton<FestivalActivityDailyChargeModel>
{
    /// <summary>
    /// Last synced claim records; OnAddUpInfo replaces the whole list.
    /// </summary>
    private List<DailyRecharges> adduplist = new List<DailyRecharges>();

    public override void Dispose() {
    }

    public override void Init()
    {
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_DailyRechargeRMB, OnUpdateDailyRechargeRed);
    }

    private void OnUpdateDailyRechargeRed(PropertyData.Property property)
    {
        RedManager.Instance.UpdateRedType(8);
    }

    public void Clear()
    {

    }
    /// <summary>
    /// 是否开启
    /// </summary>
    /// <returns></returns>
    public bool IsDailyRechargeOpen()
    {
        // Open means only that the table has at least one row; no time check is made.
        List<IMeta> itemlist = DaoManager.Instance.QueryAll(DBName.DailyChargeV2DB);
        if (itemlist.Count > 0) return true;
        return false;
    }
    /// <summary>
    /// 同步累计信息
    /// </summary>
    /// <param name="info"></param>
    public void OnAddUpInfo(DailyRechargeInfo info)
    {
        adduplist.Clear();
        foreach (var item in info.DailyRechargelist){
            adduplist.Add(item);
        }

        RedManager.Instance.UpdateRedType(8);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshFestivalDailyRechargePage);
    }
    /// <summary>
    /// 是否有要领取的
    /// </summary>
    /// <returns></returns>
    public bool CheckGetState()
    {
        // Returns false while the daily recharge function is locked.
        if (!FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.DailyRecharge, false)) return false;
        
        var val = (int)HeroModel.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        List<IMeta> itemlist = DaoManager.Instance.QueryAll(DBName.DailyChargeV2DB);
        for (int i = 0; i < itemlist.Count; i++)
        {
            var meta = itemlist[i] as DailyChargeV2Meta;
            // Each row's Reward is parsed as an amount threshold. A row counts as claimed when any
            // synced record has a Num equal to it. Example: recharge 100, thresholds 30, 60 and
            // 120, records with Num 30: 60 is reached and unclaimed, so the method returns true.
            if (val >= int.Parse(meta.Reward))
            {
                bool notClaimed = true;
                for (int j = 0; j < this.adduplist.Count; j++)
                {
                    var serverinfo = this.adduplist[j];
                    if (serverinfo.Num ==int.Parse(meta.Reward))
                    {
                        notClaimed = false;
                    }
                }
                //没有领取过
                if (notClaimed)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 获取累计充值奖励信息
    /// </summary>
    public List<NetCmd.DailyRecharges> GetDailyAddupRewardList()
    {
        // Returns the cached list itself, so changes made by a caller affect later CheckGetState
        // results.
        return adduplist;
    }
}
