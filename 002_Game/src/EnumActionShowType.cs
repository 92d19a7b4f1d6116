public enum EnumActionShowType
{
    Dragon = 3, // the action set ActionDB keys beside the sexes (EnumSex 0-2); ComChar looks dragon anims up as sex 3
}
