/*
 * Reads one wing skill row. It holds the main-skill flag and group, the slots, the level, the
 * prerequisite ids, and the item lists for upgrading and for reset refunds. List-valued columns
 * are split with ':' inside an entry and ';' between item entries.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class WingSkillMeta : IMeta
{
    public int SkillID { get; private set; }
    public bool IsMainSkill { get; private set; }
    public int MainSkillGroup { get; private set; }
    public int[] Slot { get; private set; }

    public int Level { get; private set; }

    public List<int> Precondition { get; private set; }

    public List<ItemInfo> UpgradeConsume { get; private set; }
    /// <summary>
    /// 重置返还材料
    /// </summary>
    public List<ItemInfo> ResetBackItems { get; private set; }

    public void Init(JsonData jsonData)
    {
        SkillID = (int)jsonData["SkillID"];
        // Only the value 1 marks a main skill; 0 and any other value count as not main.
        IsMainSkill = (int)jsonData["IsMainSkill"] == 1 ? true : false;
        MainSkillGroup = (int)jsonData["MainSkillGroup"];
        // An empty slot column gives a zero-length array rather than null.
        if (string.IsNullOrEmpty((string)jsonData["Slot"]))
        {
            Slot = new int[0];
        }
        else
        {
            // Colon-separated integers, for example "2:5" gives {2, 5}; a non-integer part makes
            // int.Parse throw.
            Slot = ((string)jsonData["Slot"]).Split(":").Select(int.Parse).ToArray();
        }
        Level = (int)jsonData["Level"];
        // Prerequisite ids use ':' as separator here, unlike the ',' used for route points.
        Precondition = Singleton<ToolManager>.Instance.ConvertStringToListInt((string)jsonData["Precondition"], ":");
        UpgradeConsume = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["UpgradeConsume"], ";", ":", true);
        ResetBackItems= Singleton<ToolManager>.Instance.ConvertStringToItemInfoList((string)jsonData["ResetBackItems"], ";", ":", true);
    }
}
