/*
 * Holds one dragon claw row and builds parsed forms of its cost and attribute columns. Init copies
 * the raw columns and turns Rising into a list of item infos and Breakthrough into a list of
 * DragonClawBreakItem records. It then calls SetDragonClawPropDict to build a dictionary from
 * attribute id to value out of AddAttribute. GetDragonClawPropDict returns that same dictionary
 * instance. It is filled only after Init or a direct SetDragonClawPropDict call, and any change a
 * caller makes to it changes the meta's own data.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class DragonClawMeta : IMeta
{
    /// <summary>
    /// A public field that SetDragonClawPropDict rebuilds from AddAttribute. It is null until that
    /// method runs.
    /// </summary>
    public Dictionary<int, int> dragonClawPropDict;

    public int ID { get; private set; }

    ///获得后使用的显示
    public int NextShow { get; private set; }

    ///当前显示等级
    public int Level { get; private set; }

    ///材料ID  //原先的 item表中索引
    public int ItemIdx { get; private set; }

    ///龙爪之力的名字
    public string Name { get; private set; }

    ///使用概率获得材料 A:100% B:50% C25% D12.5% E6.25% F3.125% G1.5625% H不可获得
    public int Probability { get; private set; }

    ///普通镶嵌需要的材料 IDX:数量          //找龙爪配置表对应的ID
    public string Rising { get; private set; }

    //普通镶嵌需要的材料 IDX:数量格式转换 IDX:Type:数量
    public List<ItemInfo> RisingItemsList { get; private set; }

    public string RisingItem { get; private set; }

    ///阶段镶嵌需要的材料 id:数量 //需要找龙爪配置表对应的ID
    public string Breakthrough { get; private set; }

    //列表格式
    public List<DragonClawBreakItem> BreakthroughList { get; private set; }

    //回收价格
    public string Recycling { get; private set; }

    ///镶嵌之后显示升级的图标
    public string NextIconShow { get; private set; }

    ///增加的属性 属性iD:属性值 分段用|
    public string AddAttribute { get; private set; }

    ///替换的ID, 如果镶嵌后显示的道具ID，也是这个显示
    public string ChangeId { get; private set; }

    ///特殊效果
    public string SpecialEffect { get; private set; }

    ///条目
    public string SpecialEntry { get; private set; }

    ///属性来自于skillmeta
    public string PassiveSkill { get; private set; }

    public int cltype { get; private set; }

    ///龙爪装备位
    public int EquipPos { get; private set; }
    
    //需要职业
    public int NeedJob { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)(jsonData["ID"]);
        NextShow = (int)(jsonData["NextShow"]);
        Level = (int)(jsonData["Level"]);
        ItemIdx = (int)(jsonData["ItemIdx"]);
        Name = (string)(jsonData["Name"]);
        Probability = (int)(jsonData["Probability"]);
        Rising = (string)(jsonData["Rising"]);
        // ToolManager parses Rising with '|' between items and ':' inside an item, with the safety
        // cap check on. The raw string is kept as well.
        RisingItemsList = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(Rising, "|", ":", true);
        RisingItem = (string)(jsonData["RisingItem"]);
        Breakthrough = (string)(jsonData["Breakthrough"]);
        BreakthroughList = new List<DragonClawBreakItem>();
        // Each Breakthrough part must be id:count:level; for example "3001:2:5" gives item 3001,
        // count 2, level 5. An empty cell gives an empty list, but a part with fewer than three
        // fields throws.
        if (!string.IsNullOrEmpty(Breakthrough))
        {
            string[] parts = Breakthrough.Split("|");
            foreach (var part in parts)
            {
                string[] fields = part.Split(":");
                DragonClawBreakItem breakItem = new DragonClawBreakItem()
                {
                    ItemID = int.Parse(fields[0]),
                    Count = int.Parse(fields[1]),
                    Level = int.Parse(fields[2])
                };
                BreakthroughList.Add(breakItem);
            }
        }
        Recycling = (string)(jsonData["Recycling"]);
        NextIconShow = (string)(jsonData["NextIconShow"]);
        AddAttribute = (string)(jsonData["AddAttribute"]);
        ChangeId = (string)(jsonData["ChangeId"]);
        SpecialEffect = (string)(jsonData["SpecialEffect"]);
        SpecialEntry = (string)(jsonData["SpecialEntry"]);
        PassiveSkill = (string)(jsonData["PassiveSkill"]);
        cltype = (int)(jsonData["cltype"]);
        EquipPos = (int)(jsonData["EquipPos"]);
        // NeedJob is stored as text in the row and then parsed, so an empty cell throws.
        NeedJob = int.Parse((string)(jsonData["NeedJob"]));

        // This call must come after AddAttribute is set above, because the dictionary is built
        // from it.
        SetDragonClawPropDict();
    }

    /// <summary>
    /// 设置属性字典
    /// </summary>
    public void SetDragonClawPropDict()
    {
        dragonClawPropDict = new Dictionary<int, int>();
        if (string.IsNullOrEmpty(AddAttribute))
        {
            return;
        }

        string[] propKeyValues = AddAttribute.Split("|");
        foreach (var keyValue in propKeyValues)
        {
            string[] keyValueArr = keyValue.Split(":");
            int key = int.Parse(keyValueArr[0]);
            int value = int.Parse(keyValueArr[1]);
            dragonClawPropDict.Add(key, value);
        }
    }

    /// <summary>
    /// 获取单个龙爪属性字典
    /// </summary>
    public Dictionary<int, int> GetDragonClawPropDict()
    {
        // Returns the live field, not a copy.
        return dragonClawPropDict;
    }
}
