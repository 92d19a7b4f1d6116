/*
 * Holds one fashion item row and formats its attributes for display. Init maps codes to enums,
 * parses the job from text and reads the covered slots from a '|' list. GetAttribute and
 * GetAttributeList split AttrList the same way and format each entry with the WardrobeView_4
 * template. The first returns one newline-joined string and the second returns a list.
 */
using System.Collections.Generic;
using LitJson;

public class FashionMeta : IMeta
{
    /// <summary>
    /// ItemIDX
    /// </summary>
    public int ItemIdx { get; private set; }
    /// <summary>
    /// 性别要求
    /// </summary>
    public int NeedSex { get; private set; }
    /// <summary>
    /// 类型(位置)
    /// </summary>
    public EnumFashionType Type { get; private set; }
    /// <summary>
    /// 形象点
    /// </summary>
    public int Appr { get; private set; }
    /// <summary>
    /// 需要职业
    /// </summary>
    public EnumJob NeedJob { get; private set; }
    /// <summary>
    /// 光泽
    /// </summary>
    public int Shine { get; private set; }
    /// <summary>
    /// 穿戴位置
    /// </summary>
    public EnumApprType EquipPos { get; private set; }
    /// <summary>
    /// 武器类型
    /// </summary>
    public EnumWeaponType WeaponType { get; private set; }
    /// <summary>
    /// 遮罩盖住的部位
    /// </summary>
    public List<EnumApprType> CoverPos { get; private set; }
    /// <summary>
    /// 基础属性列表（属性_1|属性值_1）
    /// </summary>
    public string AttrList { get; private set; }
    /// <summary>
    /// 是否隐藏
    /// </summary>
    public bool Hide { get; private set; }

    public void Init(JsonData jsonData)
    {
        ItemIdx = (int)jsonData["ItemIdx"];
        NeedSex = (int)jsonData["NeedSex"];
        Type = (EnumFashionType)(int) jsonData["Type"];
        Appr = (int)jsonData["Appr"];
        // NeedJob is stored as text, so it is parsed with int.Parse; an empty or non-numeric value
        // throws.
        NeedJob = (EnumJob)int.Parse((string)jsonData["NeedJob"]);
        Shine =(int)jsonData["Shine"];
        EquipPos = (EnumApprType)(int)jsonData["EquipPos"];
        WeaponType = (EnumWeaponType)(int)jsonData["WeaponType"];
        // CoverPos is always a new list, empty when the column is empty, so after Init it is never
        // null.
        CoverPos = new List<EnumApprType>();
        if (!string.IsNullOrEmpty((string)jsonData["CoverPos"]))
        {
            // "3|5" gives two entries, 3 and 5, each cast to EnumApprType; an empty part, as in
            // "3||5", makes int.Parse throw.
            var coverArr = ((string)jsonData["CoverPos"]).Split('|');
            for (int i = 0, len = coverArr.Length; i < len; i++)
            {
                CoverPos.Add((EnumApprType)int.Parse(coverArr[i]));
            }
        }
        AttrList = (string)jsonData["AttrList"];
        // The item is hidden only when the column is exactly 1.
        Hide = (int)jsonData["Hide"] == 1;
    }
    /// <summary>
    /// 获取属性文本
    /// </summary>
    /// <returns></returns>
    public string GetAttribute()
    {
        if (string.IsNullOrEmpty(AttrList))
        {
            return "";
        }
        // AttrList is split on ',' into entries and each entry on ':' into an attribute ID and an
        // integer value, so "1:100,2:50" yields two lines, each ending in a newline.
        var attrArr = AttrList.Split(",");
        string txt = "";
        for (int i = 0; i < attrArr.Length; i++)
        {
            var attrInfoArr = attrArr[i].Split(":");
            int attributeId = int.Parse(attrInfoArr[0]);
            int attributeValue = int.Parse(attrInfoArr[1]);
            // The display name comes from AttributeDisplayDB, and ToolManager produces the value
            // text from the ID cast to PropCode.
            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attributeId) as AttributeDisplayMeta;
            string value = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attributeId, attributeValue);
            txt += string.Format(LanguageManager.Get("WardrobeView_4"), meta.Display, value)+"\n";
        }
        return txt;
    }

    public List<string> GetAttributeList()
    { 
        List<string> result = new List<string>();
        if (string.IsNullOrEmpty(AttrList))
        {
            return result;
        }
        // Same parsing as GetAttribute, but each formatted line becomes a separate list item with
        // no trailing newline; an empty AttrList gives an empty list, not null.
        var attrArr = AttrList.Split(",");
        string txt = "";
        for (int i = 0; i < attrArr.Length; i++)
        {
            var attrInfoArr = attrArr[i].Split(":");
            int attributeId = int.Parse(attrInfoArr[0]);
            int attributeValue = int.Parse(attrInfoArr[1]);
            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, attributeId) as AttributeDisplayMeta;
            string value = Singleton<ToolManager>.Instance.GetPropValueById((PropCode)attributeId, attributeValue);
            txt = string.Format(LanguageManager.Get("WardrobeView_4"), meta.Display, value);
            result.Add(txt);
        }
        return result;
    }
}
