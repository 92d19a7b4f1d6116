/*
 * Maps a server number to its display name, both copied directly from one table row by Init.
 */
using LitJson;

public class KfSeverNameMeta : IMeta
{
    public int SeverNum { get; private set; }
    public string Display { get; private set; }

    public void Init(JsonData jsonData)
    {
        this.SeverNum = (int)jsonData["SeverNum"];
        this.Display = (string)jsonData["Display"];
    }
}
