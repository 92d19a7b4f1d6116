/*
 * Holds one equipment star-upgrade row and, when the row adds buffs, builds the text shown for
 * them. Init copies the plain columns and parses AddBuffGroup. It then fills the format strings
 * from BuffDes with values from DesVal and appends a description of each buff in any referenced
 * BuffCombination. For this it queries BuffCombinationDB and BuffDB through DaoManager during
 * Init. Any failure while building that text is logged and leaves BuffDes empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class EquipAscendingStarMeta : IMeta
{
    /// <summary>
    /// 升星ID
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// 装备idx
    /// </summary>
    public int ItemIdx { get; private set; }
    /// <summary>
    /// 名字
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// 升星等级
    /// </summary>
    public int Level { get; private set; }
    /// <summary>
    /// 升星概率
    /// </summary>
    public int Probability { get; private set; }
    /// <summary>
    /// 升星费用
    /// </summary>
    public int ExpendMoney { get; private set; }
    /// <summary>
    /// 升舍消耗材料
    /// </summary>
    public string RisingStone { get; private set; }
    /// <summary>
    /// 升星回收材料
    /// </summary>
    public string Recycling { get; private set; }
    /// <summary>
    /// 星级加成
    /// </summary>
    public string AttrList { get; private set; }
    /// <summary>
    /// 附加熔炼材料
    /// </summary>
    public List<ItemInfo>  AddDisassemble { get; private set; }
    /// <summary>
    /// 一键升星消耗星钻
    /// </summary>
    public int UpstarCost { get; private set; }
    /// <summary>
    /// Maps a key that selects a BuffDes format string to a list of integers. A list needs at least
    /// four entries to add text, and its fifth entry, when present and non-zero, names a
    /// BuffCombination.
    /// </summary>
    public Dictionary<int, List<int>> AddBuffGroup { get; private set; }

    /// <summary>
    /// 添加特技名称
    /// </summary>
    public string BuffName { get; private set; }

    /// <summary>
    /// 添加特技技能描述(配置+Dayclient)
    /// </summary>
    public string BuffDes { get; private set; }

    /// <summary>
    /// 升级当前等级的装备是否有增加buff
    /// </summary>
    public bool AddBuff { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        ItemIdx = (int)jsonData["ItemIdx"];
        Name = (string)jsonData["Name"];
        Level = (int)jsonData["Level"];
        Probability = (int)jsonData["Probability"];
        ExpendMoney = (int)jsonData["ExpendMoney"];
        RisingStone = (string)jsonData["RisingStone"];
        Recycling = (string)jsonData["Recycling"];
        AttrList = (string)jsonData["AttrList"];
        AddDisassemble = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["AddDisassemble"],",",":", true);

        UpstarCost = (int)jsonData["UpstarCost"];
        AddBuffGroup = Singleton<ToolManager>.Instance.ConverStringToDicListInt((string)jsonData["AddBuffGroup"],";",":");
        // AddBuff only tests whether the BuffDes column has text, so it can be true even when
        // AddBuffGroup is empty and the built BuffDes stays empty.
        AddBuff = !string.IsNullOrEmpty((string)jsonData["BuffDes"]);
        // BuffDes is reset first and is replaced only after the whole build succeeds, so an empty
        // group, an empty DesVal or an exception each leave it empty.
        BuffDes = string.Empty;
        if (AddBuffGroup.Count>0)
        {
            var desStr = (string)jsonData["BuffDes"];
            var desValStr = (string)jsonData["DesVal"];
            if (!string.IsNullOrEmpty( desValStr))
            {
                try
                { 
                    var buffDesList = desStr.Split(";");
                    var dicDesVal = Singleton<ToolManager>.Instance.ConverStringToDicListStr(desValStr, ";", ":");
                    Dictionary<int, string> dicValDes = new Dictionary<int, string>();
                    foreach (var desVal in dicDesVal)
                    {
                        var valList = dicDesVal[desVal.Key];
                        
                        // The DesVal key is a zero-based index into the ';'-split BuffDes column.
                        // For BuffDes "A{0};B{0}{1}" and a DesVal entry with key 1 and values 5
                        // and 6, the text is "B56". A key past the end throws and is caught below.
                        var desFormat = buffDesList[desVal.Key];
                        dicValDes.Add(desVal.Key, string.Format(desFormat, valList.ToArray()));
                    }

                    StringBuilder sb = new StringBuilder();
                    foreach (var buff in AddBuffGroup)
                    {
                        var arriList = buff.Value;

                        if (arriList.Count >= 4)
                        {
                            // Every group key with four or more values must also appear in DesVal,
                            // otherwise this dictionary lookup throws.
                            sb.Append(dicValDes[buff.Key]);
                            int buffCombination = arriList.Count > 4 ? arriList[4] : 0;
                            if (buffCombination!=0)
                            {
                                // A combination ID missing from the table gives null, and the loop
                                // then throws a NullReferenceException, which the catch absorbs.
                                var combinationMeta=  (Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, buffCombination) as BuffCombinationMeta);

                                foreach (var buffDesVal in combinationMeta.DesVal)
                                {
                                    var buffId = buffDesVal.Key;
                                    var buffMeta = Singleton<DaoManager>.Instance.Query(DBName.BuffDB, buffId) as BuffMeta;
                                    sb.Append(string.Format(buffMeta.BuffDes, buffDesVal.Value));
                                    // BuffName takes the name of the first buff met across all
                                    // groups and ignores later ones. It is set while the loop
                                    // runs, so it can stay set even if a later step fails.
                                    if (string.IsNullOrEmpty(BuffName))
                                    {
                                        BuffName = buffMeta.Name;
                                    }
                                }
                            }
                        }
                    }
                    BuffDes = sb.ToString();
                }
                catch (Exception e)
                {
                    // The exception is not rethrown, so loading continues with BuffDes empty for
                    // this row.
                    Logger.LogError($"解析装备特技描述失败 EquipAscendingStar ID {ID}");
                }
            }
        }
    }
}
