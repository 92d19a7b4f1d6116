/*
 * Holds one spawn-point row: an id, a map code and the point kept as a raw string.
 */
using LitJson;

public class RefMonsterPointMeta : IMeta
{
    public int Id { get; private set; }

    public string MapCode { get; private set; }

    public string Point { get; private set; }

    public void Init(JsonData jsonData) {
        Id = (int) jsonData["Id"];
        MapCode = (string) jsonData["MapCode"];
        Point = (string) jsonData["Point"];
    }
}
