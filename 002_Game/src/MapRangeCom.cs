/*
 * Shows one PVP range area on the map. A client range uses mesh (ctServer page 0) and a server
 * range uses meshServer (page 1). ctType selects the range kind.
 */
using FairyGUI;
using UnityEngine;

public class MapRangeCom : MapPointBaseCom
{
    public const string URL = "ui://Common/MapRangeCom";
    public GGraph mesh;
    public GGraph meshServer;
    public Controller ctType;
    public Controller ctServer;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        mesh = GetChild("mesh").asGraph;
        meshServer = GetChild("meshServer").asGraph;
        ctType = GetController("cType");
        ctServer = GetController("ctServer");
    }
    public void Hide()
    {
        SetXY(100000, 100000);
    }

    /// <summary>
    /// width is scaled per axis by mapSize. The call makes the item visible but does not move it;
    /// the panel places it afterwards.
    /// </summary>
    public void Show(float width, EnumPVPRange _ctType,Vector2 mapSize)
    {
        visible = true;
        mesh.alpha = 1;
        mesh.SetSize(width * mapSize.x, width * mapSize.y);
        ctServer.selectedIndex = 0;
        ctType.selectedIndex = (int)_ctType;
    }


    /// <summary>
    /// Takes a radius, so each side is 2 * r scaled by mapSize: r = 5 with mapSize (0.5, 0.5) gives
    /// 5 by 5.
    /// </summary>
    public void ShowServer(float r, EnumPVPRange _ctType, Vector2 mapSize,float alpha = 1f)
    {
        float width = 2 * r;
        visible = true;
        meshServer.alpha = alpha;
        meshServer.SetSize(width * mapSize.x, width * mapSize.y);
        ctServer.selectedIndex = 1;
        ctType.selectedIndex = (int)_ctType;
    }
}
