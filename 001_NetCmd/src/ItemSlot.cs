namespace NetCmd {

  /// <summary>Equipment slot index, as EquipModel.GetEquipDataByPos takes it.</summary>
  public enum ItemSlot {
    EquipArtifact = 1,
  }

}
