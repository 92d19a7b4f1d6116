/// <summary>
/// Holds one role's fields as plain public values, with times and equipment kept as strings. It
/// also holds a list index, an EnumSelectState value (None, Select, Cancel or WalkBack) and an
/// optional Entity, all starting from neutral defaults.
/// </summary>
public class RoleData
{
    public enum EnumSelectState
    {
        None = 0,
        Select = 1,
        Cancel = 2,
        WalkBack = 3,
    };

    public byte _byJob = 0;

    public byte _byHair = 0;

    public int _dwColor = 0;

    public string _szRoleName = "";

    public string _szDeleteTime = "";

    public string _szPlayerID = "";

    public short _wLevel = 0;

    public byte _bySex = 0;

    public short _wJingJie = 0;

    public byte _byDelete = 0;

    public string _szCreateTime = "";

    public string _szEquip = "";

    public int _dwServerID = 0;

    public string _szExpireTime = "";

    public byte _byFace = 0;

    public int index = 0;

    public RoleData.EnumSelectState selectState = RoleData.EnumSelectState.None;

    public Entity agent = null;
}
