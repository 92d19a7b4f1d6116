/*
 * Holds one mount-book level row: the level, its experience cap and an unparsed attribute list
 * string.
 */
using LitJson;

public class RidingBookMeta : IMeta
{
    public int Level { get; private set; }
    public int ExpMax { get; private set; }
    public string AttrList { get; private set; }

    public void Init(JsonData jsonData)
    {
        Level = (int)jsonData["Level"];
        ExpMax = (int)jsonData["ExpMax"];
        AttrList = (string)jsonData["AttrList"];
    }
}
