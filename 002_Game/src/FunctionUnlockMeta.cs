/*
 * Describes when one function unlocks and how it shows in menus. Init parses the row: the area
 * list goes into a private set, the ';'-separated OpenDate becomes a start/end pair of second
 * timestamps, Reward becomes an int dictionary, and Subset becomes child function ids.
 * CheckOpenTime, CheckIsClose and IsOpenByArea then answer availability questions from that parsed
 * state plus live server time or SDK state. These checks are independent; a caller combines them
 * as needed.
 */
using LitJson;
using System.Collections.Generic;

public class FunctionUnlockMeta : IMeta
{
    /// <summary>
    /// Not assigned by Init, so it keeps its default value unless another caller sets it.
    /// </summary>
    public EnumFunctionId ParentFunId;
    public EnumFunctionId FunctionId { get; private set; }
    public string Name { get; private set; }
    public int InterfaceId { get; private set; }
    public string OpenDes { get; private set; }
    public string IconId { get; private set; }
    public bool KfHide { get; private set; }
    public string Effect { get; private set; }
    public bool IsHerald { get; private set; }
    public int HeraldLevel { get; private set; }
    public int Season { get; private set; }
    public int Level { get; private set; }
    public int OpenDay { get; private set; }
    public int TaskId { get; private set; }
    public bool IsShow { get; private set; }
    public Dictionary<int, int> Reward { get; private set; }
    public EMenuPosType AreaPosType { get; private set; }
    public int Close { get; private set; }
    public int AreaPosX { get; private set; }
    public List<EnumFunctionId> Subset { get; private set; }
    public int OpenStartTime { get; private set; }
    public int OpenEndTime { get; private set; }
    /// <summary>
    /// Set in Init to true only when the start date text contains a space after its first
    /// character, such as a date followed by a time.
    /// </summary>
    public bool CheckRealTime;
    public int SeasonDay { get; private set; }
    /// <summary>
    /// Filled only by Init from the Area column; an empty set means IsOpenByArea puts no area
    /// restriction on the function.
    /// </summary>
    private HashSet<EnumArea> _hsArea = new HashSet<EnumArea>();

    public void Init(JsonData jsonData)
    {
        FunctionId = (EnumFunctionId)(int)jsonData["FunctionId"];
        Name = (string)jsonData["Name"];
        InterfaceId = (int)jsonData["InterfaceId"];
        OpenDes = (string)jsonData["OpenDes"];
        IconId = (string)jsonData["IconId"];
        // Only the exact value 1 hides; any other number gives false.
        KfHide = (int)jsonData["KfHide"] == 1;
        Effect = (string)jsonData["Effect"];
        HeraldLevel = (int)jsonData["HeraldLevel"];
        Season = (int)jsonData["Season"];
        Level = (int)jsonData["Level"];
        OpenDay = (int)jsonData["OpenDay"];
        TaskId = (int)jsonData["TaskId"];
        string area = (string)jsonData["Area"];
        if (!string.IsNullOrEmpty(area))
        {
            string[] strList = area.Split(',');
            for (int i = 0; i < strList.Length; i++)
            {
                // Each comma piece is parsed and cast to EnumArea; repeated codes collapse in the
                // set.
                _hsArea.Add((EnumArea)int.Parse(strList[i]));
            }
        }
        string openDate = (string)jsonData["OpenDate"];
        // No open date means a window from 0 to int.MaxValue; CheckOpenTime treats a zero start as
        // always open.
        if (string.IsNullOrEmpty(openDate))
        {
            OpenStartTime = 0;
            OpenEndTime = int.MaxValue;
        }
        else
        {
            string[] date = openDate.Split(";");
            if (date.Length >= 1)
            {
                // Start is converted by TimeManager to a timestamp that CheckOpenTime compares
                // against server seconds.
                OpenStartTime = Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(date[0], true);
                CheckRealTime = date[0].IndexOf(" ") > 0;

                if (date.Length >= 2)
                {
                    // Adding 86400 seconds (one day) to the converted end time keeps the function
                    // open for a further day after that timestamp. If the end converts to T, the
                    // window ends at T+86400.
                    OpenEndTime = Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(date[1],true) +86400; 
                }
                else
                {
                    // With only a start date, the window lasts exactly one day: end = start +
                    // 86400.
                    OpenEndTime = OpenStartTime + 86400;
                }
            }
            else
            {
                OpenStartTime = 0;
                OpenEndTime = int.MaxValue;
            }
        }
        // Any nonzero value counts as true, here and for IsHerald.
        IsShow = (int)jsonData["IsShow"] != 0;
        IsHerald = (int)jsonData["IsHerald"] != 0;
        string reward = (string)jsonData["Reward"];
        // Reward text is split through ToolManager with ';' between entries and ':' inside each.
        Reward = Singleton<ToolManager>.Instance.ConverStringToDicInt(reward, ";", ":");
        AreaPosType = (EMenuPosType)(int)jsonData["AreaPosType"];
        Close = (int)jsonData["Close"];
        AreaPosX = (int)jsonData["AreaPosX"];

        // Created before the text is checked, so Subset is an empty list, never null, when the
        // column is blank.
        Subset = new List<EnumFunctionId>();
        string subset = (string)jsonData["Subset"];
        if (!string.IsNullOrEmpty(subset))
        {
            string[] strList = subset.Split(',');
            for (int i = 0, len = strList.Length; i < len; i++)
            {
                Subset.Add((EnumFunctionId)int.Parse(strList[i]));
            }
        }
        // SeasonDay is not read from the row; Init always sets it to 0.
        SeasonDay = 0;
    }

    /// <summary>
    /// Returns true when either bound is 0. Otherwise it tests the half-open window [start, end)
    /// against server time. Example: start 1000, end 87400 is open at 87399 and closed at 87400.
    /// </summary>
    public bool CheckOpenTime()
    {
        if (OpenStartTime == 0 || OpenEndTime == 0)
        {
            return true;
        }

        return OpenStartTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt && Singleton<TimeManager>.Instance.ServerTimeSecInt < OpenEndTime;
    }

    /// <summary>
    /// Close 1 always closes the function. Close 2 closes it only while the SDK reports iOS audit.
    /// Any other value leaves it open.
    /// </summary>
    public bool CheckIsClose()
    {
        return Close == 1 || (Close == 2 && MonoSingleton<SDK.SDKManager>.Instance.IsIOSAudit());
    }

    /// <summary>
    /// An empty area set means open everywhere; otherwise the function is open only if its areas
    /// include EnumArea.CN.
    /// </summary>
    public bool IsOpenByArea()
    {
        if (_hsArea.Count == 0)
        {
            return true;
        }
        return _hsArea.Contains(EnumArea.CN);
    }
}
