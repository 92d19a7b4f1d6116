/*
 * Holds one equipment strengthen row. Init copies the scalar columns and keeps three property
 * strings raw. PropPer, PropValue and AdditionalPropValue parse their string into an int
 * dictionary through ToolManager on first read, then return the cached dictionary on later reads.
 * AdditionalDisassemble is the only list converted straight away in Init.
 */
using System.Collections.Generic;
using LitJson;

public class EquipStrengthenMeta : IMeta
{
    /// <summary>
    /// 强化ID
    /// </summary>
    public int ID { get; private set; }
    /// <summary>
    /// 强化值
    /// </summary>
    public int StrengthenLevel { get; private set; }
    /// <summary>
    /// 最大强化等级
    /// </summary>
    public int Max { get; private set; }

    /// <summary>
    /// Raw PropPer text stored by Init and read only by the PropPer getter.
    /// </summary>
    private string _strPropPer;
    private Dictionary<int, int> _propPer;
    public Dictionary<int, int> PropPer
    {
        get
        {
            // Parsing waits until the first access, so a malformed string shows up then rather
            // than during Init; reading PropPer before Init passes a null string to the converter.
            if (_propPer == null)
            {
                _propPer = Singleton<ToolManager>.Instance.ConverStringToDicInt(_strPropPer);
            }
            // The same dictionary instance is returned on every later call, so a change one caller
            // makes to it is seen by all readers.
            return _propPer;
        }
    }
    private string _strPropValue;
    private Dictionary<int, int> _propValue;
    public Dictionary<int, int> PropValue
    {
        get
        {
            if (_propValue == null)
            {
                // Same lazy parse-and-cache as PropPer, using the PropValue column.
                _propValue = Singleton<ToolManager>.Instance.ConverStringToDicInt(_strPropValue);
            }
            return _propValue;
        }
    }

    /// <summary>
    /// 消耗消费
    /// </summary>
    public int ExpendMoney { get; private set; }
    /// <summary>
    /// 消耗材料
    /// </summary>
    public string ExpendMat { get; private set; }
    /// <summary>
    /// 消耗材料ID
    /// </summary>
    public int MatID { get; private set; }
    /// <summary>
    /// 消耗材料数
    /// </summary>
    public int MaxMatNum { get; private set; }
    /// <summary>
    /// 成功率
    /// </summary>
    public int SuccessRate { get; private set; }
    /// <summary>
    /// 失败等级下降
    /// </summary>
    public int LevelReduce { get; private set; }
    /// <summary>
    /// 属性系数
    /// </summary>
    public int PropLevel { get; private set; }
    public string Attribute { get; private set; }


    private string _strAdditionalPropValue;
    private Dictionary<int, int> _additionalPropValue;
    /// <summary>
    /// 附加属性数值
    /// </summary>
    public Dictionary<int, int> AdditionalPropValue
    {
        get
        {
            if (_additionalPropValue == null)
            {
                // Same lazy pattern, applied to the additional property values.
                _additionalPropValue = Singleton<ToolManager>.Instance.ConverStringToDicInt(_strAdditionalPropValue);
            }
            return _additionalPropValue;
        }
    }

    /// <summary>
    /// 附加消耗金额
    /// </summary>
    public int AdditionalExpendMoney { get; private set; }
    /// <summary>
    /// 附加道具，消耗金额
    /// </summary>
    public string AdditionalExpendMat { get; private set; }
    /// <summary>
    /// 附加分解信息
    /// </summary>
    public List<ItemInfo> AdditionalDisassemble { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)jsonData["ID"];
        StrengthenLevel = (int)jsonData["StrengthenLevel"];
        Max = (int)jsonData["Max"];
        // Only the raw strings are stored here; the dictionaries stay null until their getters
        // run.
        _strPropPer = (string)jsonData["PropPer"];
        _strPropValue = (string)jsonData["PropValue"];
        ExpendMoney = (int)jsonData["ExpendMoney"];
        ExpendMat = (string)jsonData["ExpendMat"];
        MatID = (int)jsonData["MatID"];
        MaxMatNum = (int)jsonData["MaxMatNum"];
        SuccessRate = (int)jsonData["SuccessRate"];
        LevelReduce = (int)jsonData["LevelReduce"];
        PropLevel = (int)jsonData["PropLevel"];
        Attribute = (string)jsonData["Attribute"];
        _strAdditionalPropValue = (string)jsonData["AdditionalPropValue"];
        AdditionalExpendMoney = (int)jsonData["AdditionalExpendMoney"];
        AdditionalExpendMat = (string)jsonData["AdditionalExpendMat"];
        // Converted with "," and ":" as separator arguments and the flag true, the same call shape
        // EquipAscendingStarMeta uses for AddDisassemble.
        AdditionalDisassemble = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["AdditionalDisassemble"],",",":", true);
    }
}
