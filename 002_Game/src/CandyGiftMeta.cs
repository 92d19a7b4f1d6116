/*
 * Holds one candy shop gift row: ids, a cost, a limit-buy state and limit, the gift picture text,
 * and an item list that ToolManager builds from the Item column.
 */
using System.Collections.Generic;
using LitJson;

public class CandyGiftMeta : IMeta
{
    public int ActivityID { get; private set; }
    public int ID { get; private set; }
    public string OpendayStart { get; private set; }
    public int Cost { get; private set; }
    public EnumLimitBuyType State { get; private set; }
    public int CurrentLimitNum { get; private set; }
    public List<ItemInfo> Item { get; private set; }
    public string GiftPics { get; private set; }
    public void Init(JsonData jsonData)
    {
        ActivityID = (int)jsonData["ActivityID"];
        ID = (int)jsonData["ID"];
        OpendayStart = (string)jsonData["OpendayStart"];
        Cost = (int)jsonData["Cost"];
        State = (EnumLimitBuyType)(int)jsonData["State"];
        CurrentLimitNum = (int)jsonData["CurrentLimitNum"];
        string awardStr = (string)jsonData["Item"];
        // The item text is split with '|' between entries and ':' inside each entry, whereas
        // AchievementMeta uses ',' between entries.
        Item = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(awardStr, "|", ":");
        GiftPics = (string)jsonData["GiftPics"];
    }
}
