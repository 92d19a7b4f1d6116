/*
 * Holds one fragment property row, copied from a LitJson object in Init, with AddProperty kept as
 * unparsed text.
 */
using LitJson;

public class FragmentPropertyMeta : IMeta
{
    public int Type { get; private set; }
    public int NeedPoint { get; private set; }
    public string AddProperty { get; private set; }
    public string FragmentPic { get; private set; }
    public void Init(JsonData jsonData)
    {
        Type = (int)jsonData["Type"];
        NeedPoint = (int)jsonData["NeedPoint"];
        AddProperty = (string)jsonData["AddProperty"];
        FragmentPic = (string)jsonData["FragmentPic"];
    }
}
