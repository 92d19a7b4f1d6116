/*
 * Holds one military-rank row read from JSON and derives an attribute list and a combat-power
 * score from it. Init copies the row's fields. GetAttribute turns the Attribute string into
 * PropData entries, and GetPower totals those per attribute id and hands the totals to EquipModel
 * for scoring. Init must run before either helper, because both read Attribute.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MilitaryRankMeta : IMeta
{
    public int SeasonID { get; private set; }
    public int Level { get; private set; }
    public string Name { get; private set; }
    public int NeedScore { get; private set;  }
    public string Attribute { get; private set;  }
    public string DailyGift { get; private set; }
    public string NameIcon { get; private set; }
    public string NameIcon2 { get; private set; }
    public string Color { get; private set; }
    public int LimitSubScore { get; private set; }
    public void Init(JsonData jsonData)
    {
        SeasonID = (int)jsonData["SeasonID"];
        Level = (int)jsonData["Level"];
        Name = (string)jsonData["Name"];
        NeedScore = (int)jsonData["NeedScore"];
        Attribute = (string)jsonData["Attribute"];
        DailyGift = (string)jsonData["DailyGift"];
        NameIcon = (string)jsonData["NameIcon"];
        NameIcon2 = (string)jsonData["NameIcon2"];
        Color = (string)jsonData["Color"];
        LimitSubScore = (int)jsonData["LimitSubScore"];
    }

    public List<PropData> GetAttribute()
    {
        List<PropData> pDatas = new List<PropData>();
        if (!string.IsNullOrEmpty(Attribute))
        {
            // Attribute is comma-separated "id:value" pairs, e.g. "1:100,2:50" yields two entries.
            // Every pair needs a colon and integer parts, or the index or int.Parse throws. An
            // empty Attribute skips the loop and returns an empty list.
            string[] props = Attribute.Split(",");
            foreach (var item in props)
            {
                var propParts = item.Split(":");
                var propId = int.Parse(propParts[0]);
                var propVal = int.Parse(propParts[1]);
                PropData pData = new PropData();
                pData.propId = propId;
                pData.propVal = propVal;
                pDatas.Add(pData);
            }
        }
        return pDatas;
    }

    public int GetPower()
    {
        List<PropData> pDatas = GetAttribute();
        if (pDatas == null || pDatas.Count ==0)
        {
            return 0;
        }
        // Repeated ids are summed rather than replaced, e.g. "1:100,1:20" becomes {1: 120}.
        Dictionary<int, int> attrDict = new Dictionary<int, int>();
        foreach (var item in pDatas)
        {
            if (attrDict.ContainsKey(item.propId))
                attrDict[item.propId] += item.propVal;
            else
                attrDict.Add(item.propId, item.propVal);
        }
        // The totals go to EquipModel.GetScore with the fixed arguments 0 and 1f. An empty
        // attribute list returned 0 earlier and never reaches this call.
        int power = Singleton<EquipModel>.Instance.GetScore(attrDict, 0, 1f);
        return power;
    }
}
