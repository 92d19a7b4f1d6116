/*
 * Maps one resource path to the hot-update group id it belongs to.
 */
using LitJson;

public class ResHotUpdateMeta : IMeta
{
    public string Path { get; private set; }
    public int GroupId { get; private set; }

    public void Init(JsonData jsonData) {
        Path = (string) jsonData["Path"];
        GroupId = (int) jsonData["GroupId"];
    }
}
