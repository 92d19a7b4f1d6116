/*
 * Holds one fragment type id and its display name, read in Init.
 */
using LitJson;

public class FragmentTypeMeta : IMeta
{
    public int Type { get; private set; }
    public string Name { get; private set; }
    public void Init(JsonData jsonData)
    {
        Type = (int)jsonData["Type"];
        Name = (string)jsonData["Name"];
    }
}
