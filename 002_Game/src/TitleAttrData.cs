/// <summary>
/// Holds an attribute id and display name together with its value.
/// </summary>
public class TitleAttrData
{
    public int attrId;
    public string attrName;
    public int attrVal;
}
