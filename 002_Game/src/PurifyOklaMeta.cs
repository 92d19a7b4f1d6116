/*
 * Holds one configuration row read from LitJson data: an id, a map code and a maximum
 * finished-task count, all set by Init.
 */
using LitJson;

public class PurifyOklaMeta : IMeta
{
    public int Id { get; private set; }
    public string MapCode { get; private set; }
    public int FinishTaskNumMax { get; private set; }

    public void Init(JsonData jsonData) {
        Id = (int) jsonData["Id"];
        MapCode = (string) jsonData["MapCode"];
        FinishTaskNumMax = (int) jsonData["FinishTaskNumMax"];
    }
}
