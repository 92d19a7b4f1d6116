/*
 * Holds one text row that pairs TalkId with TalkShow; its setters are public.
 */
using LitJson;

public class GlobalTextMeta : IMeta
{
    public string TalkId { get; set; }
    public string TalkShow { get; set; }
    public void Init(JsonData jsonData)
    {
        TalkId = (string)jsonData["TalkId"];
        TalkShow = (string)jsonData["TalkShow"];
    }
}
