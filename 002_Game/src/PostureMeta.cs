/*
 * Combines one posture level row with its shared base row. Type, WeaponType and Slot identify the
 * base entry, which Init looks up and which then supplies Icon, Step, Name and the description
 * template. Desc fills that template with the comma-separated DescParam values on first read and
 * caches the result.
 */
using System;
using System.Collections.Generic;




/// <summary>
/// 姿态表
/// </summary>
public class PostureMeta : IMeta
{
    /// <summary>
    /// 打坐1|姿态2
    /// </summary>
    public EnumPostureType Type { get; private set; }
    /// <summary>
    /// 武器种类(没有则为0) 1长枪，2长剑
    /// </summary>
    public int WeaponType { get; private set; }

    /// <summary>
    /// 槽位 1|2|3|4|5
    /// </summary>
    public int Slot { get; private set; }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level { get; private set; }

    /// <summary>
    /// Set in Init from DaoManager; if the query returns null or a different type, the as-cast
    /// leaves it null and the delegating getters throw NullReferenceException.
    /// </summary>
    private PostureBaseMeta _postureBaseMeta;
    /// <summary>
    /// 图标
    /// </summary>
    public string Icon { get { return _postureBaseMeta.Icon; } }

    /// <summary>
    /// 阶段
    /// </summary>
    public int Step { get { return _postureBaseMeta.Step; } }
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get { return _postureBaseMeta.Name; } }

    /// <summary>
    /// 描述
    /// </summary>
    public string Desc
    {
        get
        {
            // The formatted text is built once and reused; a result that formats to an empty
            // string is rebuilt on every read.
            if(string.IsNullOrEmpty(_desc))
            {
                // DescParam "10,20" fills {0} and {1} of the base template; DescParam must be set
                // first, so reading Desc before Init throws.
                var str = DescParam.Split(',');              
                _desc = string.Format(_postureBaseMeta.Desc, str);
            }
            return _desc;
        }
    }

    private string _desc = string.Empty;

    /// <summary>
    /// 描述参数
    /// </summary>
    public string DescParam { get; protected set; }

    /// <summary>
    /// 开启等级
    /// </summary>
    public int OpenLevel { get; private set; }

    /// <summary>
    /// 解锁条件
    /// </summary>
    public string Precondition { get; private set; }
    /// <summary>
    /// 升级消耗
    /// </summary>
    public List<ItemInfo> UpgradeConsume { get; private set; }

    public void Init(LitJson.JsonData jsonData)
    {
        Type = (EnumPostureType)(int)jsonData["Type"];
        // WeaponType is a string in the JSON and is parsed here, so a non-numeric value throws.
        WeaponType = int.Parse((string)jsonData["WeaponType"]);
        Slot = (int)jsonData["Slot"];
        Level = (int)jsonData["Level"];
        // The base row key is built from Type, WeaponType and Slot, so those three must be
        // assigned before this line.
        _postureBaseMeta = Singleton<DaoManager>.Instance.Query(DBName.PostureBaseDB, PostureBaseDao.ConvertId(Type, WeaponType, Slot), true) as PostureBaseMeta;

        OpenLevel = (int)jsonData["OpenLevel"];
        Precondition = (string)jsonData["Precondition"];
        UpgradeConsume = ToolManager.Instance.ConvertStringToItemInfoList((string)jsonData["UpgradeConsume"], ",", ":", true);
        DescParam = (string)jsonData["DescParam"];
    }
}
