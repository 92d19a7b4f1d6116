/// <summary>
/// Holds one wing book level: Level and ExpMax as integers, and AttrList as an unparsed string.
/// </summary>
public class WingBookMeta : IMeta
{
    public int Level {get;private set;}
    public int ExpMax {get;private set;}
    public string AttrList {get;private set;}

    public void Init(LitJson.JsonData jsonData)
    {
        Level =(int)jsonData["Level"];
        ExpMax =(int)jsonData["ExpMax"];
        AttrList =(string)jsonData["AttrList"];
    }
}
