namespace NetCmd {

  /// <summary>Name colour of an item, as RandomStrengthenDowngrade.NameColor carries it.</summary>
  public enum ItemColor {
    Color_RedItem = 1,
    Color_ExcGreenItem = 2,
  }

}
