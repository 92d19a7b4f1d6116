/*
 * Stores one resonance row: job, grade and level as ints, and the resonance type as unparsed text,
 * all copied in Init.
 */
using LitJson;

public class ChallengerEquipResonanceMeta : IMeta
{
    public int Job { get; private set; }
    
    public int Grade { get; private set; }
    
    public int ResonanceLevel { get; private set; }
    
    public string ResonanceType { get; private set; }

    public void Init(JsonData jsonData)
    {
        Job = (int) jsonData["Job"];
        Grade = (int) jsonData["Grade"];
        ResonanceLevel = (int)jsonData["ResonanceLevel"];
        ResonanceType = (string)jsonData["ResonanceType"];
    }
}
