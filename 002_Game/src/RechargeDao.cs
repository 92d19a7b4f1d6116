/*
 * Holds the recharge table keyed by TuIdx and offers views of it filtered by product and platform.
 * The constructor fills _dictData from DaoManager, and Query and QueryAll read that dictionary.
 * The two filter methods instead fetch the rows again through DaoManager.QueryAll. They keep rows
 * whose product type matches and whose channel fits the running platform. The list variant and the
 * dictionary variant apply the same filter and differ only in the shape of the result.
 */
using System.Collections.Generic;

public class RechargeDao : DaoBase
{
    public Dictionary<int, RechargeMeta> _dictData = new Dictionary<int, RechargeMeta>();

    public RechargeDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RechargeDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RechargeMeta();
                meta.Init(jsonData[i]);
                // Dictionary.Add throws on a repeated TuIdx, so every row in the table must carry
                // a distinct TuIdx.
                _dictData.Add(meta.TuIdx, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        RechargeMeta meta = null;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }


    /// <summary>
    /// Returns the matching rows in the order DaoManager gives them. On an iPhone player it keeps
    /// the IOS and ANDROIDANDIOS channels. On every other platform, including the editor and
    /// desktop runs, it keeps ANDROID and ANDROIDANDIOS. The result is a new list, empty when
    /// nothing matches.
    /// </summary>
    public List<RechargeMeta> GetDataByType(EnumProductType product)
    {
        List<RechargeMeta> result = new List<RechargeMeta>();
        var rechargeMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.RechargeDB);
        for (int i = 0; i < rechargeMetas.Count; i++)
        {
            // DaoManager returns the rows as IMeta, so each one is cast back to RechargeMeta
            // before its fields are read.
            RechargeMeta data = rechargeMetas[i] as RechargeMeta;
            if (data.ProductType == product)
            {
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                {
                    if (data.Channel == EnumRechargeChannel.IOS || data.Channel == EnumRechargeChannel.ANDROIDANDIOS)
                    {
                        result.Add(data);
                    }
                }
                else
                {
                    if (data.Channel == EnumRechargeChannel.ANDROID || data.Channel == EnumRechargeChannel.ANDROIDANDIOS)
                    {
                        result.Add(data);
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Uses the same product and channel filter as GetDataByType but keys the result by TuIdx. Add
    /// throws if two kept rows share a TuIdx.
    /// </summary>
    public Dictionary<int, RechargeMeta> GetDataByTypeDict(EnumProductType product)
    {
        Dictionary<int, RechargeMeta> result = new Dictionary<int, RechargeMeta>();
        var rechargeMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.RechargeDB);
        for (int i = 0; i < rechargeMetas.Count; i++)
        {
            RechargeMeta data = rechargeMetas[i] as RechargeMeta;
            if (data.ProductType == product)
            {
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                {
                    if (data.Channel == EnumRechargeChannel.IOS || data.Channel == EnumRechargeChannel.ANDROIDANDIOS)
                    {
                        result.Add(data.TuIdx, data);
                    }
                }
                else
                {
                    if (data.Channel == EnumRechargeChannel.ANDROID || data.Channel == EnumRechargeChannel.ANDROIDANDIOS)
                    {
                        result.Add(data.TuIdx, data);
                    }
                }
            }
        }
        return result;
    }
}
