/*
 * Loads turntable rows from PDDCouponTurnDB and finds the row whose turntable and recharge range
 * match a request.
 */
using LitJson;
using System.Collections.Generic;
public class PDDCouponTurnDao : DaoBase
{
    public Dictionary<int, PDDCouponTurnMeta> _dictData = new Dictionary<int, PDDCouponTurnMeta>();

    public PDDCouponTurnDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.PDDCouponTurnDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new PDDCouponTurnMeta();
                meta.Init(jsonData[i]);
                
                // Rows are stored under the upper bound of their recharge range, so two rows with
                // the same upper bound throw even when their turntables differ.
                _dictData.Add(meta.RechargeRange[1], meta);
            }
        }
    }

    /// <summary>
    /// Scans every row with both bounds inclusive, so with range [100, 499] recharges of 100 and
    /// 499 both match; it returns the first match in dictionary order, or null.
    /// </summary>
    public override IMeta Query(GameData key)
    {
        int id = (int)key["TurntableId"];
        int recharge = (int)key["Recharge"];
        foreach (var meta in _dictData.Values)
        {
            if(id == meta.TurntableId && recharge >= meta.RechargeRange[0] && recharge <= meta.RechargeRange[1])
            {
                return meta;
            }
        }
        return null;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }
}
