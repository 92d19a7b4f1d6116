/*
 * Hosts the map component alongside a legend. It exposes the inner MapItemCom, lets callers scale
 * and move it, and shows legend groups to suit the current map.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

public class MapMsgAreaCom : GComponent
{
    public const string URL = "ui://Map/MapMsgAreaCom";

    public MapItemCom mapItemCom;
    GGroup _groupExample;
    GGroup[] _MonsterArray;
    GGroup _flyBattle;


    public override void ConstructFromXML(XML xml)
    {
        this.mapItemCom = this.GetChild("mapItem") as MapItemCom;
        _groupExample = GetChild("groupExample").asGroup;
        _flyBattle = GetChild("flyBattle").asGroup;
        // Fixed at four groups; i + 1 produces the child names monster1 through monster4.
        _MonsterArray = new GGroup[4];
        for (int i = 0; i < 4; i++)
        {
            _MonsterArray[i] = GetChild("monster" + (i + 1)).asGroup;
        }
    }

    /// <summary>
    /// Scale is uniform, and the offset is in this component's coordinates.
    /// </summary>
    public void UpdataScaleOffest(float scale, Vector2 offest)
    {
        mapItemCom.scale = new Vector2(scale, scale);
        mapItemCom.SetXY(offest.x, offest.y);
    }

    public void UpdataExample()
    {
        bool bMVPMap = MapModel.Instance.IsMVPMap();
        for (int i = 0; i < _MonsterArray.Length; i++)
        {
            _MonsterArray[i].visible = bMVPMap;
        }

        bool bInTestC = ChampionshipsModel.Instance.IsInChampionshipsMap();
        bool canfly = MapModel.Instance.IsUseWingSkill();
        // The flying legend shows only when the wing skill is usable and the player is not in a
        // championships map.
        _flyBattle.visible = canfly && bInTestC == false;
    }
}
