using FairyGUI;

/// <summary>
/// Implicit values run from 0 to 3, and Normal is the default. Reordering changes the numbers.
/// </summary>
public enum TipFrom
{
    Normal,
    GuildDungeon,       // 公会副本
    TerriKaiHuang,      // 领地开荒皇陵
    Dungeon,            // 副本
}
