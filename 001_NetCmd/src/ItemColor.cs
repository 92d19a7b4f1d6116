namespace NetCmd {

  /// <summary>
  /// Name colour of an item, as RandomStrengthenDowngrade.NameColor carries it. No code, table or
  /// message in the tree fixes these numbers; they start at 1 so an unset colour (0) is neither.
  /// </summary>
  public enum ItemColor {
    Color_RedItem = 1,
    Color_ExcGreenItem = 2,
  }

}
