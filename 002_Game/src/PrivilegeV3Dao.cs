/*
 * Loads privilege rows keyed by RechargeID. It offers lookup by that ID and a description search
 * by privilege type.
 */
using System.Collections.Generic;
using LitJson;
public class PrivilegeV3Dao : DaoBase
{
    public Dictionary<int, PrivilegeV3Meta> _dictData = new Dictionary<int, PrivilegeV3Meta>();

    public PrivilegeV3Dao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PrivilegeV3DB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PrivilegeV3Meta();
                meta.Init(json[i]);
                // Duplicate RechargeID values make Add throw.
                _dictData.Add(meta.RechargeID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        int idx = key;
        PrivilegeV3Meta meta;
        _dictData.TryGetValue(idx, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Scans all rows and returns the Desc of the first row with the given PrivilegeType, or an
    /// empty string when none matches. When several rows share a type, the result is whichever is
    /// enumerated first.
    /// </summary>
    public string GetPrivilDes(int privilegeType)
    {
        foreach (var meta in _dictData.Values)
        {
            if (meta.PrivilegeType == privilegeType)
            {
                return meta.Desc;
            }
        }

        return "";
    }
}
