/*
 * A single row in the schedule list that shows a time title, an optional background, and one icon
 * per monster type that is visible or hidden according to a flag array.
 */
using System.Collections.Generic;
using FairyGUI;
using zstring = GameFramework.zstring;

public class ScheduleItemCom : GComponent
{
    public new const string URL = "ui://MonsterSiege/ScheduleItemCom";

    private GObject _bg;
    private GTextField _title;
    private List<GObject> _monsters = new List<GObject>();

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        for (int i = 0; i < MonsterSiegeModel.Ins.MaxMonsterType; i++)
        {
            using (zstring.Block())
            {
                // The children "monster1"…"monsterN" are gathered in order, so list index i is
                // monster type i + 1.
                _monsters.Add(GetChild(zstring.Concat("monster", (i + 1))));
            }
        }

        _bg = GetChild("bg");
        _title = GetChild("title").asTextField;
    }

    public void SetTitle(string str)
    {
        _title.text = str;
    }

    public void ShowBg(bool isShow)
    {
        this._bg.visible = isShow;
    }

    public void SetMonster(bool[] Show)
    {
        // An array shorter than the type count is ignored, and the icons keep their previous
        // visibility.
        if (Show.Length < MonsterSiegeModel.Ins.MaxMonsterType)
        {
            return;
        }

        for (int i = 0; i < MonsterSiegeModel.Ins.MaxMonsterType; i++)
        {
            _monsters[i].visible = Show[i];
        }
    }
}
