/*
 * Holds one assist config row for a duplicate: the duplicate and boss ids, an item id, and four
 * completion texts for item slots 0 to 3. It also holds position, buff, minimap, icon, text and
 * quick command strings. Init copies every column unparsed, so EnergyPos, AvatarPos and MiniMapPos
 * are kept as raw text.
 */
using HotUpdate;
using LitJson;
using Proto;

public class DuplicateAssistMeta : IMeta
{
    ///id
    public int DuplicateId { get; private set; }

    ///是首领
    public int BossId { get; private set; }

    ///道具ID
    public int ItemId { get; private set; }

    ///道具1运送完成的文本
    public string Item0Text { get; private set; }

    ///道具2运送完成的文本
    public string Item1Text { get; private set; }

    ///道具3运送完成的文本
    public string Item2Text { get; private set; }

    ///道具4运送完成的文本
    public string Item3Text { get; private set; }

    ///npc和buff对应一共10组坐标
    public string EnergyPos { get; private set; }

    public string AvatarPos { get; private set; }

    public string BuffText { get; private set; }

    public string MiniMapPos { get; private set; }

    public string PointIcon { get; private set; }

    public string Text { get; private set; }

    public string QuickCommand { get; private set; }

    public void Init(JsonData jsonData)
    {
        DuplicateId = (int)(jsonData["DuplicateId"]);
        BossId = (int)(jsonData["BossId"]);
        ItemId = (int)(jsonData["ItemId"]);
        Item0Text = (string)(jsonData["Item0Text"]);
        Item1Text = (string)(jsonData["Item1Text"]);
        Item2Text = (string)(jsonData["Item2Text"]);
        Item3Text = (string)(jsonData["Item3Text"]);
        EnergyPos = (string)(jsonData["EnergyPos"]);
        AvatarPos = (string)(jsonData["AvatarPos"]);
        BuffText = (string)(jsonData["BuffText"]);
        MiniMapPos = (string)(jsonData["MiniMapPos"]);
        PointIcon = (string)(jsonData["PointIcon"]);
        Text = (string)(jsonData["Text"]);
        QuickCommand = (string)(jsonData["QuickCommand"]);
    }
}
