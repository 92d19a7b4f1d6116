/*
 * Describes how one attribute code is shown: its type, function, group, order, percent flag and
 * display name, plus job rules and related attributes. Init reads the JSON and passes the Job,
 * SubGroupAttr and MoreAttr strings to ToolManager to build a set, a list and a map.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class AttributeDisplayMeta : IMeta
{
    private string _display;

    public PropCode Attribute { get; private set; }
    public string KEY { get; private set; }
    public EAttrType AttrType { get; private set; }
    public EAttrFunctionType FunctionType { get; private set; }
    public int AttrGroup { get; private set; }
    public int Order { get; private set; }
    public int PercentDisplay { get; private set; }
    /// <summary>
    /// 显示名字
    /// </summary>
    public string Display
    {
        get
        {
            // Only in the Unity editor does an empty display name log an error, and it does so on
            // every read. In builds the getter just returns the stored value, which may be null or
            // empty.
            if (Application.isEditor && string.IsNullOrEmpty(_display))
            {
                // 不影响线上，方便策划发现该问题
                Logger.LogError($"属性{Attribute}未配置Display");
            }
            return _display;
        }
    }
    //职业特攻
    public int Rules { get; private set; }
    public HashSet<int> JobSet { get; private set; }
    public List<int> SubGroupAttr { get; private set; }
    public string Describe { get; private set; }
    public Dictionary<int, int> MoreAttr { get; private set; }

    public void Init(JsonData jsonData)
    {
        Attribute = (PropCode)(int)jsonData["Attribute"];
        AttrType = (EAttrType)(int)jsonData["AttrType"];
        FunctionType = (EAttrFunctionType)(int)jsonData["FunctionType"];
        AttrGroup = (int)jsonData["AttrGroup"];
        Order = (int)jsonData["Order"];
        PercentDisplay = (int)jsonData["PercentDisplay"];
        KEY = (string)jsonData["KEY"];
        _display = (string)jsonData["Display"];
        string rules = (string)jsonData["Rules"];
        // A null or empty Rules string becomes 0; any other text must be an integer, or int.Parse
        // throws.
        if (!string.IsNullOrEmpty(rules))
        {
            Rules = int.Parse(rules);
        }
        else
        {
            Rules = 0;
        }
        string Job = (string)jsonData["Job"];
        JobSet = Singleton<ToolManager>.Instance.ConvertStringToHashSetInt(Job);

        string subGroupAttr = (string)jsonData["SubGroupAttr"];
        // SubGroupAttr is handed over with ',' as the separator.
        SubGroupAttr = Singleton<ToolManager>.Instance.ConvertStringToListInt(subGroupAttr, ",");
        Describe = (string)jsonData["Describe"];
        string moreAttr = (string)jsonData["MoreAttr"];
        MoreAttr = Singleton<ToolManager>.Instance.ConverStringToDicInt(moreAttr);
    }
}
