/*
 * Describes one way of gaining bless points, with a type, amount, jump id, title and description,
 * all copied from JSON by Init.
 */
using LitJson;

public class BlessGetWayMeta : IMeta
{
    public int id { get; private set; }

    public int type { get; private set; }
    public int blessNum { get; private set; }
    public int jumpid { get; private set; }
    public string title { get; private set; }
    public string des { get; private set; }

    public void Init(JsonData jsonData)
    {
        id = (int)jsonData["id"];
        type = (int)jsonData["type"];
        blessNum = (int)jsonData["blessNum"];
        jumpid = (int)jsonData["jumpid"];
        title = (string)jsonData["title"];
        des = (string)jsonData["des"];

    }
}
