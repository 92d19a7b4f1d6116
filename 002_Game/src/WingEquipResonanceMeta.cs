/*
 * Loads one wing equipment resonance level with its grade and star requirements. AttrList is
 * converted into AttrInfo objects through ToolManager, and the remaining columns are copied; the
 * class has no MetaClass attribute.
 */
using System.Collections.Generic;

public class WingEquipResonanceMeta : IMeta
{
    public int ResonanceLevel {get;private set;}
    public int NeedGrade {get;private set;}
    public int NeedStar {get;private set;}
    public List<AttrInfo> AttrList {get;private set;}
    public int ItemId {get;private set;}
    public string Picid {get;private set;}
    public int EffectId {get;private set;}

    public void Init(LitJson.JsonData jsonData)
    {
        ResonanceLevel =(int)jsonData["ResonanceLevel"];
        NeedGrade =(int)jsonData["NeedGrade"];
        NeedStar =(int)jsonData["NeedStar"];
        var attrListStr =(string)jsonData["AttrList"];
        // Unlike in WingBookMeta, the attribute string is parsed here at load time.
        AttrList = Singleton<ToolManager>.Instance.ConvertStringToAttrInfoList(attrListStr);
        ItemId =(int)jsonData["ItemId"];
        Picid =(string)jsonData["Picid"];
        EffectId =(int)jsonData["EffectId"];
    }
}
