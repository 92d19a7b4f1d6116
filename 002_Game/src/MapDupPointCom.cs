/*
 * A pooled marker for dungeon special points, guild dungeon directions and territory-war points.
 * ConstructFromXML binds the label and its controllers and sets default indices. Show records the
 * id, selects the ctType index and stores objType, which the owning panel later uses to clear
 * markers by kind. The Set...Data methods fill text, icon or mark for each kind. Hide parks the
 * marker off-screen and restores the same controller defaults, so an instance reused from the pool
 * starts clean.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 对应 MapDupPointCom
/// </summary>
public class MapDupPointCom : MapPointBaseCom
{
    public const string URL = "ui://Common/MapDupPointCom";
    public enum CtType
    {
        Null,//无
        DupSpPoint,//副本特殊坐标
    }
    /// <summary>
    /// Dictionary key assigned by the owning panel through Show.
    /// </summary>
    public long Id;
    public Controller ctType;
    public ObjType objType;

    public GLabel dupSpPoint;
    public Controller ctShowWord;
    public Controller ctMark;

    bool _isEntity;
    public bool IsEntity { get => _isEntity; set => _isEntity = value; }
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        ctType = GetController("ctType");

        dupSpPoint = GetChild("dupSpPoint").asLabel;
        ctShowWord = dupSpPoint.GetController("ctShowWord");
        ctMark = dupSpPoint.GetController("ctMark");
        // ctShowWord 3 and ctMark 0 are the default state that Hide restores.
        ctShowWord.selectedIndex = 3;
        ctMark.selectedIndex = 0;
    }

    public void Hide()
    {
        SetXY(100000, 100000);
        ctMark.selectedIndex = 0;
        ctShowWord.selectedIndex = 3;
    }

    public void Show(long id,Entity entity)
    {
        // The local ctType shadows the controller field. The overload called next writes the
        // controller.
        CtType ctType = GetPointType(entity);
        objType = entity.objType;
        Show(id, ctType, objType);
    }

    public void Show(long id, CtType cType, ObjType objectType = ObjType.Unknown)
    {
        Id = id;
        ctType.selectedIndex = (int)cType;
        this.objType = objectType;
    }

    /// <summary>
    /// Updates only the displayed type; Id and objType stay as they were.
    /// </summary>
    public void EntityUpdata(Entity entity)
    {
        CtType ctType = GetPointType(entity);
        this.ctType.selectedIndex = (int)ctType;
    }

    public CtType GetPointType(Entity entity)
    {
        return GetPointType(entity.objType);
    }

    public CtType GetPointType(ObjType objType)
    {
        // Only these three object types map to DupSpPoint; every other type gives Null.
        if (objType == ObjType.MiniMapDupSpPoint
            || objType == ObjType.GuildDupDirect
            || objType==ObjType.TerriWarSpPoint)// 随机副本标示
            return CtType.DupSpPoint;
        else
            return CtType.Null;
    }

    public void SetDupSpPointData(string title, string icon)
    {
        // "_" is a sentinel. For the title it selects ctShowWord 2 and leaves the old title text;
        // for the icon it clears the icon. A null argument makes Equals throw.
        if (title.Equals("_"))
        {
            ctShowWord.selectedIndex = 2;
        }
        else
        {
            ctShowWord.selectedIndex = 0;
            dupSpPoint.title = title;
        }
        if (icon.Equals("_"))
        {
            dupSpPoint.icon = "";
        }
        else
        {
            // Other icon names are formatted into the Constant.MapIcon pattern.
            dupSpPoint.icon = string.Format(Constant.MapIcon, icon);
        }
    }

    /// <summary>
    /// 设置副本指引的信息
    /// </summary>
    /// <param name="dupDirectInfo"></param>
    public void SetDupDirectPointData(NetCmd.DupDirectInfo dupDirectInfo)
    {
        GObject btnClose = dupSpPoint.GetChild("btnClose").asButton;
        // Index 1 is the direction layout, with a fixed icon and the command's DirectContent.
        ctShowWord.selectedIndex = 1;
        dupSpPoint.GetChild("iconContentPos").asLoader.url = string.Format(Constant.MapIcon, "map_qz");
        dupSpPoint.GetChild("txtContent").asTextField.text = dupDirectInfo.DirectContent;

        // The delete button shows only for players for whom GuildDungeonModel.IsHaveAuthority
        // returns true.
        btnClose.visible = Singleton<GuildDungeonModel>.Instance.IsHaveAuthority();
        // onClick.Set replaces any earlier handler, so a pooled marker doesn't pile up handlers
        // for old commands. The lambda captures this dupDirectInfo.
        btnClose.onClick.Set((EventContext context) =>
        {
            // Stops the click from reaching the marker or map underneath.
            context.StopPropagation();
            //创建确认框
            //"确定删除这个指引么？"
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("GuildDungeon_30"), () =>
            {
                // During a territory war the delete goes through SendDeleteDirectNew; otherwise
                // SendDeleteDirect. Both use DirectIndex.
                if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
                {
                    Singleton<GuildDungeonModule>.Instance.SendDeleteDirectNew(dupDirectInfo.DirectIndex);
                }
                else 
                {
                    Singleton<GuildDungeonModule>.Instance.SendDeleteDirect(dupDirectInfo.DirectIndex);
                }
            });
        });
    }

    /// <summary>
    /// 设置领土战小地图标点的类型
    /// </summary>
    /// <param name="pointType"></param>
    public void SetTerriWarSpPointData(EnumTerriWarPointType pointType) 
    {
        // The four named types map to mark indices 1 to 4. Any other type uses its enum value
        // directly as the index.
        if (pointType == EnumTerriWarPointType.CenterDoor)
        {
            ctMark.selectedIndex = 1;
        }
        else if (pointType == EnumTerriWarPointType.OtherDoor)
        {
            ctMark.selectedIndex = 2;
        }
        else if (pointType == EnumTerriWarPointType.BlessCrystal)
        {
            ctMark.selectedIndex = 3;
        }
        else if (pointType == EnumTerriWarPointType.DoorSwitch)
        {
            ctMark.selectedIndex = 4;
        }
        else
        {
            ctMark.selectedIndex = (int)pointType;
        }
    }
}
