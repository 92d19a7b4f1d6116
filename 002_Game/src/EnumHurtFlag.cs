/// <summary>
/// ObjHurtInfo.HpMp.Flag, the field CharModule reads as AttrEnum: the critical flag is AttrEnum.AE_Critical.
/// </summary>
public enum EnumHurtFlag
{
    Critical = AttrEnum.AE_Critical,
}
