namespace NetCmd {

  /// <summary>
  /// Equipment slot index, as EquipModel.GetEquipDataByPos takes it. No code, table or message in
  /// the tree fixes this number.
  /// </summary>
  public enum ItemSlot {
    EquipArtifact = 1,
  }

}
