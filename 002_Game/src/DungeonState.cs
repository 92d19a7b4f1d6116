/// <summary>
/// Dungeon states numbered 0–4; an unset value reads as Prepare.
/// </summary>
public enum DungeonState
{
    Prepare = 0,
    PrepareAfterFail = 1,
    Challenge = 2,
    Battle = 3,
    NotOpen = 4,
}
