/*
 * Keeps one equipment set row: its id, its display name and the set attribute text, which stays
 * unparsed.
 */
using LitJson;
using UnityEngine;

public class ChallengerEquipSuitMeta : IMeta
{
    public int SuitId { get; private set; }
    public string Name { get; private set; }
    public string SuitAttribute { get; private set; }
    public void Init(JsonData jsonData)
    {
        SuitId = (int)jsonData["SuitId"];
        Name = (string)jsonData["Name"];
        SuitAttribute = (string)jsonData["SuitAttribute"];
    }
}
