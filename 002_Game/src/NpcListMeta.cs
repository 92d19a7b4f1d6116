/*
 * Holds one NPC row from JSON: identity, map placement, player-facing placement, visibility rules
 * and appearance, all filled by one Init call. Most fields are copied as integers or strings.
 * ApprScale, LightRot, the PlayerAppr triple and IsHideInList are derived from their raw values,
 * and the latter two fall back to defaults when the data is short.
 */
using UnityEngine;
using LitJson;

public class NpcListMeta : IMeta
{
    public string NpcCode { get; private set; }
    public string NpcName { get; private set; }
    public string Script { get; private set; }
    public float ApprScale { get; private set; }
    public string NpcMapIcon { get; private set; }
    public string NpcHead { get; private set; }
    public EnumNpcType NpcType { get; private set; }
    public int Sort { get; private set; }
    public string Map { get; private set; }
    public int Xpot { get; private set; }
    public int Ypot { get; private set; }
    public int Hpot { get; private set; }
    public int AutoMake { get; private set; }
    public int Direction { get; private set; }
    public int MutualDirection { get; private set; }
    public int PlayerXpot { get; private set; }
    public int PlayerYpot { get; private set; }
    public int PlayerLocation { get; private set; }
    public int PlayerDirection { get; private set; }
    public int RotX { get; private set; }
    public int RotY { get; private set; }
    public int Pos { get; private set; }
    public EnumNpcVisbileType ShowType { get; private set; }
    public int ShowParam { get; private set; }
    public EnumNpcVisbileType HideType { get; private set; }
    public int HideParam { get; private set; }
    public EnumJob Job { get; private set; }
    public EnumSex Sex { get; private set; }
    public int PlayerApprId { get; private set; }

    public bool IsHideInList { get; private set; }
    public Vector3 LightRot { get; private set; }

    public string NpcTop { get; private set; }

    public int Figure { get; private set; }

    public string ClientParam { get; private set; }
    public void Init(JsonData jsonData)
    {
        NpcCode = (string)jsonData["NpcCode"];
        NpcName = (string)jsonData["NpcName"];
        Script = (string)jsonData["Script"];
        // ApprScale is stored in hundredths, e.g. 150 gives 1.5.
        ApprScale = (int)jsonData["ApprScale"] * 0.01f;
        NpcMapIcon = (string)jsonData["NpcMapIcon"];
        NpcHead = (string)jsonData["NpcHead"];
        NpcType = (EnumNpcType)(int)jsonData["NpcType"];
        Sort = (int)jsonData["Sort"];
        Map = (string)jsonData["Map"];
        Xpot = (int)jsonData["Xpot"];
        Ypot = (int)jsonData["Ypot"];
        Hpot = (int)jsonData["Hpot"];
        AutoMake = (int)jsonData["AutoMake"];
        Direction = (int)jsonData["Direction"];
        MutualDirection = (int)jsonData["MutualDirection"];
        PlayerXpot = (int)jsonData["PlayerXpot"];
        PlayerYpot = (int)jsonData["PlayerYpot"];
        PlayerLocation = (int)jsonData["PlayerLocation"];
        PlayerDirection = (int)jsonData["PlayerDirection"];
        RotX = (int)jsonData["RotX"];
        RotY = (int)jsonData["RotY"];
        Pos = (int)jsonData["Pos"];
        // Show and hide rules share EnumNpcVisbileType, each paired with its own integer
        // parameter.
        ShowType = (EnumNpcVisbileType)(int)jsonData["ShowType"];
        ShowParam = (int)jsonData["ShowParam"];
        HideType = (EnumNpcVisbileType)(int)jsonData["HideType"];
        HideParam = (int)jsonData["HideParam"];

        // LightRot needs at least three comma parts, parsed with GlobalVar.cultureInfoCN. For
        // example, "10,20,30" gives (10, 20, 30), and extra parts are ignored. Fewer parts,
        // including an empty string, use Constant.defaultLEulerAngle instead.
        string[] lightRot = ((string)jsonData["LightRot"]).Split(",");
        LightRot = lightRot.Length > 2 ? new Vector3(float.Parse(lightRot[0], GlobalVar.cultureInfoCN), float.Parse(lightRot[1], GlobalVar.cultureInfoCN), float.Parse(lightRot[2], GlobalVar.cultureInfoCN)) : Constant.defaultLEulerAngle;

        NpcTop = (string)jsonData["NpcTop"];

        Figure = (int)jsonData["Figure"];


        // PlayerAppr is "job,sex,apprId", e.g. "1,0,2001". With fewer than three parts, Job, Sex
        // and PlayerApprId keep their default of 0. Non-numeric parts make int.Parse throw.
        string[] values = ((string)jsonData["PlayerAppr"]).Split(',');
        if (values.Length >= 3)
        {
            Job = (EnumJob)(int.Parse(values[0]));
            Sex = (EnumSex)(int.Parse(values[1]));
            PlayerApprId = (int.Parse(values[2]));
        }

        // Only the exact value 1 hides the NPC from the list; 0, 2 or any other value leaves it
        // shown.
        IsHideInList = (int)jsonData["IsHideInList"] == 1;

        ClientParam = (string)jsonData["ClientParam"];
    }
}
