/*
 * Maps an animation id, with race, gender and job values, to a path string; Init fills every
 * property from the JSON key of the same name.
 */
using LitJson;

public class ActionMeta : IMeta
{
    public int AnimId { get; private set; }
    public int Race { get; private set; }
    public int Gender { get; private set; }
    public int Job { get; private set; }
    public string Path { get; private set; }
    public void Init(JsonData jsonData)
    {
        AnimId = (int)jsonData["AnimId"];
        Race = (int)jsonData["Race"];
        Gender = (int)jsonData["Gender"];
        Job = (int)jsonData["Job"];
        Path = (string)jsonData["Path"];
    }
}
