/*
 * Holds one spawn-control row: a group id with its spawn time and monster data kept as unparsed
 * strings.
 */
using LitJson;

public class RefMonsterCtrlMeta : IMeta
{
    public int GroupId { get; private set; }

    public string RefTime { get; private set; }

    public string RefMonster { get; private set; }

    public void Init(JsonData jsonData) {
        GroupId = (int) jsonData["GroupId"];
        RefTime = (string) jsonData["RefTime"];
        RefMonster = (string) jsonData["RefMonster"];
    }
}
