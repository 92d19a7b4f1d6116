public enum EnumHurtFlag
{
    Critical = 0,
}
