/*
 * Holds one daily attendance row, keyed by month and day. The normal gift group and the extra gift
 * group are both raw strings copied from the LitJson row.
 */
using LitJson;

public class DailyAttendanceMeta : IMeta
{
    ///月份 例如那一个月
    public int Month { get; private set; }

    ///ID 第几天
    public int ID { get; private set; }

    ///礼包组合
    public string Giftgroup { get; private set; }
    
    //当TWO模式的时候展示的礼包组合
    public string ExtraGiftGroup { get; private set; }
    
    public void Init(JsonData jsonData)
    {
        Month = (int)(jsonData["Month"]);
        ID = (int)(jsonData["ID"]);
        Giftgroup = (string)(jsonData["Giftgroup"]);
        ExtraGiftGroup = (string)(jsonData["ExtraGiftGroup"]);
    }
}
