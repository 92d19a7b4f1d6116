/*
 * Holds the system guild dungeon time window, read as one comma-separated string and split into a
 * start part and an end part.
 */
using LitJson;

public class CreateSysGuildMeta : IMeta
{
    public string SysGuildDungeonTime { get; private set; }
    public string SysGuildDungeonStartTime { get; private set; }
    public string SysGuildDunegonEndTime { get; private set; }
    public void Init(JsonData jsonData)
    {
        SysGuildDungeonTime = (string)(jsonData["SysGuildDungeonTime"]);
        // Only the first two parts are used; for example "20:00,21:00" gives a start of "20:00"
        // and an end of "21:00". Text with no comma makes the index throw.
        string[] tSysGuildDungeonStartTime = SysGuildDungeonTime.Split(',');
        SysGuildDungeonStartTime = tSysGuildDungeonStartTime[0];
        SysGuildDunegonEndTime = tSysGuildDungeonStartTime[1];
    }
}
