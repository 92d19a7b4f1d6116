/*
 * Shows, for the three monster siege reward types, how many reward claims remain out of the
 * configured total. ConstructFromXML collects the three count fields into a list in order, and
 * UpdateUI fills them from the config table and the siege model.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using GameFramework;


public class MonsterSiegeCom : GComponent
{
    public const string URL = "ui://Main/MonsterSiegeCom";
    private List<GTextField> _counts = new List<GTextField>();
    private GTextField _count1;
    private GTextField _count2;
    private GTextField _count3;

    public override void ConstructFromXML(XML xml)
    {
        _count1 = GetChild("count1").asTextField;
        _count2 = GetChild("count2").asTextField;
        _count3 = GetChild("count3").asTextField;
        _counts.Add(_count1);
        _counts.Add(_count2);
        _counts.Add(_count3);
    }

    public void UpdateUI()
    {
        // Index i maps to reward type id i + 1, so _counts[0] shows type 1.
        for (int i = 0; i < 3; i++)
        {
            var id = i + 1;
            var type = DaoManager.Instance.Query(DBName.MonsterInvadeTypeDB, id) as MonsterInvadeTypeMeta;
            var reNum = type.RewardNum;
            var leftNum = MonsterSiegeModel.Instance.GetCurRewardTime((SiegeRewardType)id);
            // Example: RewardNum 5 and 2 used gives remainNum 3, formatted with (3, 5); at 0 or
            // below the other language text is used.
            var remainNum = reNum - leftNum;
            var countText =  remainNum > 0 ? LanguageManager.Get("NewMonsterInvade6") : LanguageManager.Get("NewMonsterInvade7");
            using (zstring.Block())
            {
                // The text is interned before the zstring block ends so the assigned string stays
                // valid after it.
                _counts[i].text = zstring.Format(countText, remainNum, reNum).Intern();
            }
        }
    }
}
