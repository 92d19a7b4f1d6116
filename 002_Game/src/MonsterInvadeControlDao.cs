/*
 * Loads MonsterInvadeControlDB rows into a dictionary keyed by one-based row position rather than
 * by a field of the row, so Query(1) returns the first row.
 */
using System.Collections.Generic;
using LitJson;

public class MonsterInvadeControlDao : DaoBase {
    public Dictionary<long, MonsterInvadeControlMeta> _dictData = new Dictionary<long, MonsterInvadeControlMeta>();

    public MonsterInvadeControlDao() {
        JsonData json = DaoManager.Instance.GetDB(DBName.MonsterInvadeControlDB);
        if (json != null) {
            for (int i = 0, cnt = json.Count; i < cnt; i++) {
                MonsterInvadeControlMeta meta = new MonsterInvadeControlMeta();
                meta.Init(json[i]);
                //这里Id是通过数组序号来获取的
                _dictData.Add(i + 1, meta);
            }
        }
    }

    public override IMeta Query(int key) {
        // Widens the int key to long to match the dictionary; a key with no row, such as 0, yields
        // null.
        long index = key;
        MonsterInvadeControlMeta ret;
        _dictData.TryGetValue(index, out ret);
        return ret;
    }

    public override List<IMeta> QueryAll() {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values) {
            list.Add(meta);
        }
        return list;
    }
}
