/*
 * Defines the entrance types for cyclic activities and holds one activity row. The row has the
 * activity id, entrance and tab, display assets and texts, a function id, a check attribute with a
 * number, the reward text and the time settings. Init copies each column straight from the LitJson
 * row and casts Entrance to the enum.
 */
using LitJson;


/// <summary>
/// The member values match the integers in the Entrance column, and 0 is the invalid default.
/// </summary>
public enum EnumCyclicActivitiesType
{
    None = 0, //无效
    MainCity = 1, //主城福利
    Activity = 2, //活动预告
    PowerfulNPC = 3, //强者之路
    Battle = 4, //一笔勾销，生死之战
    EnergyResources = 5, //精力资源找回
    Bingo = 6,
    TaoTaoLe = 7,
    Login = 8,
    Libra = 9,
}

public class CyclicActivitiesMeta : IMeta
{
    public int ID { get; private set; }

    ///活动编号ID
    public int ActivityID { get; private set; }

    ///入口类型
    public EnumCyclicActivitiesType Entrance { get; private set; }

    ///入口一级页签id
    public int SectionID { get; private set; }

    public string Icon { get; private set; }

    public string Banner { get; private set; }

    public string Title { get; private set; }

    public string TargText { get; private set; }

    public string MissionIcon { get; private set; }

    public int FunctionID { get; private set; }

    public int CheckAttribID { get; private set; }

    public int CheckNum { get; private set; }

    public string Reward { get; private set; }

    public int UIName { get; private set; }

    public int timetype { get; private set; }

    public string timevalue { get; private set; }

    ///来自于玩家下次上线的驱动，此字段为true，登录时会主动更新，所有的活动都会在登录时返回
//        需要服务器进行驱动
//目前的驱动有：：角色等级 装备强化，角色转职， 人物升级。
    public int Special { get; private set; }

    ///初始安装包不包含
    public string OpenTimevalue { get; private set; }

    public void Init(JsonData jsonData)
    {
        ID = (int)(jsonData["ID"]);
        ActivityID = (int)(jsonData["ActivityID"]);
        // The cast does no range check, so an unlisted number becomes an unnamed enum value rather
        // than None.
        Entrance = (EnumCyclicActivitiesType)(int)(jsonData["Entrance"]);
        SectionID = (int)(jsonData["SectionID"]);
        Icon = (string)(jsonData["Icon"]);
        Banner = (string)(jsonData["Banner"]);
        Title = (string)(jsonData["Title"]);
        TargText = (string)(jsonData["TargText"]);
        MissionIcon = (string)(jsonData["MissionIcon"]);
        FunctionID = (int)(jsonData["FunctionID"]);
        CheckAttribID = (int)(jsonData["CheckAttribID"]);
        CheckNum = (int)(jsonData["CheckNum"]);
        Reward = (string)(jsonData["Reward"]);
        UIName = (int)(jsonData["UIName"]);
        // timetype is kept here as a plain int and timevalue as unparsed text.
        timetype = (int)(jsonData["timetype"]);
        timevalue = (string)(jsonData["timevalue"]);
        Special = (int)(jsonData["Special"]);
        OpenTimevalue = (string)(jsonData["OpenTimevalue"]);
    }
}
