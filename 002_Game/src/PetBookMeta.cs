/*
 * Holds one pet book level row: the level, its experience cap, and the attribute list kept as raw
 * text for callers to parse.
 */
using UnityEngine;
public class PetBookMeta : IMeta {

    public int              Level           { get; private set; }
    public int              ExpMax          { get; private set; }
    public string           AttrList        { get; private set; }


    public void Init(LitJson.JsonData   jsonData)
    {
        Level       = (int)jsonData["Level"];
        ExpMax      = (int)jsonData["ExpMax"];
        AttrList    = (string)jsonData["AttrList"];
    }
}
