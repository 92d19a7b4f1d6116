/*
 * Builds one talent node from a JSON row and turns its packed strings into collections. Attribute
 * bonuses become an AttrInfo list, and two id sets are parsed from the Precondition and
 * Postposition columns. The cost string becomes a single item through ToolManager. IsSpecial and
 * IsNormal group TalentType values into two classes for callers.
 */
using System.Collections.Generic;
using LitJson;

public class TalentMeta : IMeta
{
    public int SeasonId { get; private set; }

    public int PointId { get; private set; }

    public TalentType TalentType { get; private set; }

    public List<AttrInfo> AddPro { get; private set; }

    public int SpecPro { get; private set; }

    public string Icon { get; private set; }

    public int Slot { get; private set; }

    public int Place { get; private set; }

    public int NeedLevel { get; private set; }

    public HashSet<int> Precondition { get; private set; }

    public HashSet<int> Postposition { get; private set; }

    public ItemInfo Consume { get; private set; }

    public string TalentName { get; private set; }

    public void Init(JsonData jsonData)
    {
        SeasonId = (int)jsonData["SeasonId"];
        PointId = (int)jsonData["PointId"];
        // Any int is accepted by the cast. A value with no named TalentType member is kept as is
        // instead of failing.
        TalentType = (TalentType)(int)jsonData["TalentType"];

        string addProValue = (string)jsonData["AddPro"];
        // AddPro is always non-null, and it is empty when the column is empty.
        AddPro = new List<AttrInfo>();
        if (!string.IsNullOrEmpty(addProValue))
        {
            // Entries are id:value separated by ";", and empty entries are skipped. For example,
            // "1:20;;3:5" yields (1,20) and (3,5).
            string[] addProList = addProValue.Split(';');
            for (int i = 0; i < addProList.Length; i++)
            {
                if (!string.IsNullOrEmpty(addProList[i]))
                {
                    string[] first = addProList[i].Split( ':');
                    AttrInfo attrInfo = new AttrInfo()
                    {
                        id = int.Parse(first[0]),
                        value = int.Parse(first[1]),
                    };
                    AddPro.Add(attrInfo);
                }
            }
        }

        SpecPro = (int)jsonData["SpecPro"];

        Icon = (string)jsonData["Icon"];
        Slot = (int)jsonData["Slot"];
        Place = (int)jsonData["Place"];
        NeedLevel = (int)jsonData["NeedLevel"];
        string preconditionValue = (string)jsonData["Precondition"];
        Precondition = new HashSet<int>();
        if (!string.IsNullOrEmpty(preconditionValue))
        {
            // Ids here are separated by ":", not ";". For example, "11:12" gives {11,12}, and
            // repeated ids collapse to one because the target is a HashSet.
            string[] preconditionList = preconditionValue.Split(':');
            for (int i = 0; i < preconditionList.Length; i++)
            {
                if (!string.IsNullOrEmpty(preconditionList[i]))
                {
                    Precondition.Add(int.Parse(preconditionList[i]));
                }
            }
        }

        // The same local variable and format are reused for the Postposition column.
        preconditionValue = (string)jsonData["Postposition"];
        Postposition = new HashSet<int>();
        if (!string.IsNullOrEmpty(preconditionValue))
        {
            string[] preconditionList = preconditionValue.Split(':');
            for (int i = 0; i < preconditionList.Length; i++)
            {
                if (!string.IsNullOrEmpty(preconditionList[i]))
                {
                    Postposition.Add(int.Parse(preconditionList[i]));
                }
            }
        }

        // Unlike the columns above, this raw string goes to ToolManager without an emptiness
        // check.
        Consume = Singleton<ToolManager>.Instance.ConvertStringToItemInfo((string)jsonData["Consume"], ":", true);
        TalentName = (string)jsonData["TalentName"];
    }

    /// <summary>
    /// Any TalentType other than these four makes both IsSpecial and IsNormal false.
    /// </summary>
    public bool IsSpecial => TalentType == global::TalentType.FreeRelive || TalentType == global::TalentType.AddBuffCount;

    public bool IsNormal => TalentType == global::TalentType.Normal || TalentType == global::TalentType.Buff;
}
