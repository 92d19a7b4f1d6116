/*
 * Holds one task row copied by Init from JSON: the task id, its quality value and the group id.
 */
using LitJson;

public class PurifyOklaTaskMeta : IMeta
{
    public int TaskId { get; private set; }
    public int TaskQuality { get; private set; }
    public int GroupId { get; private set; }
    
    public void Init(JsonData jsonData) {
        TaskId = (int) jsonData["TaskId"];
        TaskQuality = (int) jsonData["TaskQuality"];
        GroupId = (int) jsonData["GroupId"];
    }
}
