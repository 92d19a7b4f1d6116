/*
 * Maps a gender and job pair to an appearance id; Init reads all three ints from JSON.
 */
using LitJson;

public class AppearanceInitMeta : IMeta
{
    public int Gender { get; set; }
    public int Job { get; set; }
    public int ApprId { get; set; }
    public void Init(JsonData jsonData)
    {
        Gender = (int)jsonData["Gender"];
        Job = (int)jsonData["Job"];
        ApprId = (int)jsonData["ApprId"];
    }
}
