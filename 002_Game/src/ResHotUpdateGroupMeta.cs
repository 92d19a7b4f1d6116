/*
 * Holds one resource hot-update group: a group id, a group type, and a trigger type with a string
 * parameter. Init casts both type fields from integers.
 */
using System;
using LitJson;

public class ResHotUpdateGroupMeta : IMeta
{
    public int GroupId { get; private set; }
    public LGame.EnumResExGroupType Type { get; private set; }
    public LGame.EnumResExTriggerType TriggerType { get; private set; }
    public string TriggerParam { get; private set; }

    public void Init(JsonData jsonData) {
        GroupId = (int) jsonData["GroupId"];
        // Both enum casts accept any integer without checking, so numbers that no member names are
        // kept as they are.
        Type = (LGame.EnumResExGroupType) ((int)jsonData["Type"]);
        TriggerType = (LGame.EnumResExTriggerType) ((int)jsonData["TriggerType"]);
        TriggerParam = (string) jsonData["TriggerParam"];
    }
}
