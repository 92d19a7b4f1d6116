/*
 * Loads one title row and builds views of its attributes. Init scales the three display scales and
 * parses AttrList into an id-to-value dictionary. GetActiveAttributeList parses DepositReward on
 * each call, GetWearAttributeList filters and sorts AttrList, and both look names up in
 * AttributeDisplayDB. GetPaths and GetResPath derive item sources and the asset path from Idx,
 * ResType and ResName.
 */
using System.Collections.Generic;

/// <summary>
/// 称号 - 元数据
/// </summary>
[MetaClass("title.json", DBName.TitleDB, "Idx")]
public class TitleMeta : IMeta
{
    /// <summary>称号索引</summary>
    public int Idx { get; private set; }   
    /// <summary>资源类型 1.图片 2.预制体</summary>
    public int ResType { get; private set; }   
    /// <summary>资源名称</summary>
    public string ResName { get; private set; }   
    /// <summary>属性类型 1 暴击伤害2 暴击几率3 实战4 生命5 沉默抵抗6 绝招生成增益7 免疫晕眩8 命中9 物理防御10 地 火伤害 多个 用逗号分开</summary>
    public int Tab { get; private set; }   
    /// <summary>缩放1.主界面主角头顶2.排行榜界面3.阵容界面</summary>
    public float Scale1 { get; private set; }   
    public float Scale2 { get; private set; }   
    public float Scale3 { get; private set; }
    /// <summary>头顶高度</summary>
    public int Height { get; private set; }
    /// <summary>存入奖励 属性ID:属性值,属性ID:属性值 注意:Hide为1无法合成。</summary>
    public string DepositReward { get; private set; }
    /// <summary>属性列表</summary>
    public Dictionary<int, int> AttrList { get; private set; }
    /// <summary>是否不可合成</summary>
    public bool Hide { get; private set; }

    /// <summary>
    /// Csv文件初始化
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        Idx = (int)jsonData["Idx"];
        ResType = (int)jsonData["ResType"];
        ResName = (string)jsonData["ResName"];
        Tab = (int)jsonData["Tab"];

        // Scales are stored as whole percentages and read as long before scaling, so a column
        // value of 120 becomes 1.2f.
        Scale1 = (long)jsonData["Scale1"] * 0.01f;
        Scale2 = (long)jsonData["Scale2"] * 0.01f;
        Scale3 = (long)jsonData["Scale3"] * 0.01f;
        Height = (int)jsonData["Height"];
        DepositReward = (string)jsonData["DepositReward"];
        AttrList = Singleton<ToolManager>.Instance.ConverStringToDicInt((string)jsonData["AttrList"], ",", ":");
        // Hide is true only for exactly 1; any other number counts as false.
        Hide = (int)jsonData["Hide"] == 1;
    }

    /// <summary>
    /// 获取激活属性列表
    /// </summary>
    public List<TitleAttrData> GetActiveAttributeList()
    {
        List<TitleAttrData> titleAttrDatasAct = new List<TitleAttrData>();
        if (string.IsNullOrEmpty(DepositReward))
        {
            return titleAttrDatasAct;
        }
        // DepositReward is parsed again on every call. For example "5:100,8:20" gives two entries,
        // ids 5 and 8 with values 100 and 20, named from AttributeDisplayDB. Each id must resolve
        // to an AttributeDisplayMeta, because the cast result is dereferenced without a null
        // check.
        string[] depositRewards = DepositReward.Split(',');
        if (depositRewards.Length > 0)
        {
            for (int i = 0; i < depositRewards.Length; i++)
            {
                string[] arrRewards = depositRewards[i].Split(":");
                int attrId = int.Parse(arrRewards[0]);
                int attrVal = int.Parse(arrRewards[1]);
                var attrName = (Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attrId) as AttributeDisplayMeta).Display;
                TitleAttrData titleAttrData = new TitleAttrData();
                titleAttrData.attrId = attrId;
                titleAttrData.attrVal = attrVal;
                titleAttrData.attrName = attrName;
                titleAttrDatasAct.Add(titleAttrData);
            }
        }
        return titleAttrDatasAct;
    }

    /// <summary>
    /// 获取穿戴激活属性列表
    /// </summary>
    public List<TitleAttrData> GetWearAttributeList()
    {
        List<TitleAttrData> list = new List<TitleAttrData>();
        // Skips entries whose value is zero or below. attrId comes from the display row's
        // Attribute rather than the dictionary key, and the result is sorted by that id in
        // ascending order. For {4:0, 9:30}, only key 9 is kept.
        foreach (var item in AttrList)
        {
            if (item.Value <= 0)
            {
                continue;
            }
            // 则转换为属性表显示
            var attrDisplayData = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, item.Key) as AttributeDisplayMeta;
            TitleAttrData titleAttrData = new TitleAttrData();
            titleAttrData.attrId = (int)attrDisplayData.Attribute;
            titleAttrData.attrVal = item.Value;
            titleAttrData.attrName = attrDisplayData.Display;
            list.Add(titleAttrData);
        }
        list.Sort((TitleAttrData x, TitleAttrData y) => x.attrId.CompareTo(y.attrId));
        return list;
    }

    /// <summary>
    /// 获取途径
    /// </summary>
    public List<string> GetPaths()
    {
        // Idx doubles as the item id in ItemDB, and ItemModel supplies the jump strings.
        ItemMeta itemMeta = Singleton<DaoManager>.Instance.Query(DBName.ItemDB, Idx) as ItemMeta;
        return Singleton<ItemModel>.Instance.GetJumpStrList(itemMeta);
    }

    /// <summary>
    /// 获取资源路径
    /// </summary>
    public string GetResPath(bool isForceImg = false)
    {
        // isForceImg returns the png path even for prefab titles. With ResName "t01" and ResType 2
        // the result is "Prefab/Title/t01.prefab", or "UI/Title/t01.png" when forced. Any other
        // ResType gives an empty string.
        if (ResType == 1 || isForceImg)
        {
            return string.Format("UI/Title/{0}.png", ResName);
        }
        else if (ResType == 2)
        {
            return string.Format("Prefab/Title/{0}.prefab", ResName);
        }
        return "";
    }
}
