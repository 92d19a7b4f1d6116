/*
 * Holds one refine row per job, star cap and equipment position. Only the integer columns are
 * typed; the material, close-cost and attribute columns are kept as raw text, so any split happens
 * wherever they are read.
 */
using LitJson;

public class ChallengerEquipRefineMeta : IMeta
{
    public int Job { get; private set; }

    public int MaxStar { get; private set; }
    
    public int EquipPos { get; private set; }

    public string ExpendMat { get; private set; }

    public string CloseExpend { get; private set; }

    public string AttributeData { get; private set; }

    public int MaxNumber { get; private set; }

    public void Init(JsonData jsonData)
    {
        Job = (int) jsonData["Job"];
        MaxStar = (int) jsonData["MaxStar"];
        EquipPos = (int) jsonData["EquipPos"];
        ExpendMat = (string) jsonData["ExpendMat"];
        CloseExpend = (string) jsonData["CloseExpend"];
        AttributeData = (string) jsonData["AttributeData"];
        MaxNumber = (int) jsonData["MaxNumber"];
    }
}
