using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 特权 - 累充特权（v3版本启用） PrivilegeV3.json
/// </summary>
public class PrivilegeV3Meta : IMeta
{
    /// <summary>
    /// 特权类型
    /// id对应优先界面中累充1000
    /// </summary>
    public int PrivilegeType { get; private set; }
    /// <summary>
    /// 充值档位
    /// </summary>
    public int RechargeID { get; private set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc { get; private set; }
    /// <summary>
    /// 展示类型
    /// 1只显示最高档
    /// 2显示所有档位
    /// 用于实际展示的类型
    /// </summary>
    public int DisplayType { get; private set; }

    /// <summary>
    /// 展示类型选项
    /// 客户端展开后样式选择，1折叠时最高，2折叠时降序，3折叠不低于此档
    /// 单个特权类型选择折叠时的显示方式，不论实际充值档位都生效
    /// </summary>
    public int DisplayTypeNum { get; private set; }
    /// <summary>
    /// 图标
    /// </summary>
    public string Icon { get; private set; }
    /// <summary>
    /// 参数表（弃用）
    /// </summary>
    public Dictionary<string, int> Privilege { get; private set; }

    /// <summary>
    /// 道具
    /// </summary>
    public string Items { get; private set; }
    /// <summary>
    /// 属性
    /// </summary>
    public string Props { get; private set; }

    /// <summary>
    /// 奖励文本(可多个道具 道具ID:数量)
    /// </summary>
    public string PrivilegeDisplay { get; private set; }
    /// <summary>
    /// 对应的邮件文本ID
    /// </summary>
    public int MailId { get; private set; }

    /// <summary>
    /// 对应的Buff
    /// </summary>
    public int BuffId { get; private set; }

    /// <summary>
    /// 有效时间(秒）
    /// </summary>
    public int ValidTime { get; private set; }
    /// <summary>
    /// 1:第一档永久免费
    /// 0:不是永久免费
    /// </summary>
    public int IsFree { get; private set; }
    /// <summary>
    /// The row is read with LitJSON, while the Privilege cell is parsed separately with Newtonsoft.
    /// </summary>
    public void Init(LitJson.JsonData jsonData)
    {
        PrivilegeType = (int)jsonData["PrivilegeType"];
        RechargeID = (int)jsonData["RechargeID"];
        Desc = (string)jsonData["Desc"];
        // DisplayType and DisplayTypeNum are separate columns; their summaries list the option
        // numbers.
        DisplayType = (int)jsonData["DisplayType"];
        DisplayTypeNum = (int)jsonData["DisplayTypeNum"];
        Icon = (string)jsonData["Icon"];
        string itemParamStr = (string)jsonData["Privilege"];
        // The cell holds a JSON object string, e.g. {"hp":100} gives a one-entry map of hp to 100.
        // Every value must convert to int or deserialization throws.
        Privilege = JsonConvert.DeserializeObject<Dictionary<string, int>>(itemParamStr);
        Items = (string)jsonData["Items"];
        Props = (string)jsonData["Props"];
        PrivilegeDisplay = (string)jsonData["PrivilegeDisplay"];
        MailId = (int) jsonData["MailId"];
        BuffId = (int) jsonData["BuffId"];
        ValidTime = (int) jsonData["ValidTime"];
        // IsFree stays an int, not a bool, so callers compare it against 1.
        IsFree = (int) jsonData["IsFree"];

    }
}
