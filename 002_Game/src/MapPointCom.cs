/*
 * Draws one marker on the map and chooses which icon page it shows. GetPointType turns an entity,
 * or an object type with a config id string, into a CtType. It does this by checking the hero,
 * team, guild, the invade table, monster rank and NPC task state. Show writes that CtType into the
 * ctType controller and sets focus, gray, title and an optional icon URL. EntityUpdata redoes the
 * type and gray choice for a point already shown. Hiding is keyed: several callers can each hide
 * the point under their own key, and it stays off-screen while any key holds true.
 */
using FairyGUI;
using NetCmd;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapPointCom : MapPointBaseCom
{
    /// <summary>
    /// Each value is used directly as the page index of the ctType controller, so the order has to
    /// match the controller's pages in the UI package.
    /// </summary>
    public enum CtType
    {
        PathPoint = 0,
        TargetPoint = 1,
        Self = 2,
        Team = 3,
        Player = 4,
        Monster = 5,
        Boss = 6,
        Npc = 7,
        NpcAccept = 8,
        NpcSubmit = 9,
        NpcUnfinish = 10,
        MapChange = 11,
        DungeonEnt = 12,
        Transfer = 13,
        Summons = 14,
        GuildMeb = 15,
        Invade1 = 16,
        Invade2 = 17,
        Invade3 = 18,
        Invade4 = 19,
        Invade5 = 20,
        Null = 21,
        Camera = 22,
        Fort = 23,
        FortMonsterType1 = 24,
        FortMonsterType2 = 25,
        FortMonsterType3 = 26,
        FortMonsterType4 = 27,
        FortMonsterType5 = 28,
        FortMonsterType6 = 29,
        Invade6 = 30,
        Menace=31,
        Gift=32,
        ChampionshipsBuff=33,
    }

    public const string URL = "ui://Common/MapPointCom";

    public Controller ctType;
    Controller ctFocus;

    GLoader pointIcon;
    GTextField _title;
    /// <summary>
    /// Set to true while Hide keeps the point off-screen, and set back to false by Reset or by a
    /// Hide call that leaves every key false.
    /// </summary>
    public bool isHide { get; private set; } = false;
    public ObjType objType = ObjType.Unknown;
    private bool _isEntity = false;
    public bool IsEntity
    {
        get { return _isEntity; }
        set { _isEntity = value; }
    }
    /// <summary>
    /// Hide state per caller key; the point counts as hidden when any entry is true.
    /// </summary>
    public Dictionary<string, bool> _hideDic = new Dictionary<string, bool>();

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        // Show and EntityUpdata use ctType, ctFocus, pointIcon and _title without null checks, so
        // the UI asset must provide these names.
        ctType = GetController("ctType");
        ctFocus = GetController("ctFocus");
        pointIcon = GetChild("mark").asLoader;
        _title = GetChild("title").asTextField;
    }
    /// <summary>
    /// Clears every hide key, for instance before the point is reused; it does not move the point
    /// back on screen.
    /// </summary>
    public void Reset()
    {
        isHide = false;
        _hideDic.Clear();
    }
    /// <summary>
    /// Records the flag for key, then works out isHide from all keys. Hiding moves the point to
    /// (100000, 100000), far outside the map. Example: Hide(true, "A") then Hide(false, "B") keeps
    /// the point hidden because A is still true. A later Hide(false, "A") leaves every key false
    /// and isHide false, and the position is left as it is.
    /// </summary>
    public void Hide(bool setHide,string key)
    {
        if (_hideDic.ContainsKey(key)) {
            _hideDic[key] = setHide;
        }
        else {
            _hideDic.Add(key, setHide);
        }
        isHide =false;
        if (setHide) {
            SetXY(100000, 100000);
            isHide = true;
            return;
        }
        foreach (var ishide in _hideDic.Values) {
            if (ishide) {
                SetXY(100000, 100000);
                isHide = true;
                return ;
            }
        }
    }

    /// <summary>
    /// Picks the type from the entity and hands it to the other Show overload. A Menace player is
    /// grayed while dead or in its dead state. NPCs use their own map icon and are never shown
    /// focused or grayed.
    /// </summary>
    public void Show(long id, Entity entity, bool isFocus = false)
    {
        CtType type = GetPointType(entity);
        bool IsGrayed = false;
        if (entity.isHero) {
            objType = ObjType.Hero;
        }
        else {
            objType = entity.objType;
            if (type == CtType.Menace) {
                ComPlayer comPlayer = entity.GetComponent<ComPlayer>();
                if (comPlayer != null && comPlayer.IsDeadOrDeadState())
                {
                    IsGrayed = true;
                }
            }
        }
        if (type == CtType.Npc) {
            Show(id, type, false, entity.GetComponent<ComNpc>().GetNpcMapIcon(), objectType: objType, isGray: false);
            return;
        }
        Show(id, type, isFocus, isGray: IsGrayed,objectType: objType);
    }
    /// <summary>
    /// The CtType value becomes the controller page. The title shows only when titleStr is
    /// non-empty. The icon URL is replaced only when iconUrl is non-empty, so an empty value keeps
    /// whichever icon was loaded before.
    /// </summary>
    public void Show(long id, CtType cType, bool isFocus = false, string iconUrl = "", ObjType objectType = ObjType.Unknown, string titleStr = "",bool isGray = false)
    {
        pointIcon.autoSize = false;

        ctType.selectedIndex = (int)cType;
        ctFocus.selectedIndex = isFocus ? 1 : 0;
        objType = objectType;

        _title.text = titleStr;
        _title.visible = !string.IsNullOrEmpty(titleStr);

        grayed = isGray;

        if (!string.IsNullOrEmpty(iconUrl)) {
            pointIcon.url = iconUrl;
        }
    }

    /// <summary>
    /// Refreshes type and gray state for a point already shown, leaving focus, title and icon as
    /// they are.
    /// </summary>
    public void EntityUpdata(Entity entity) {
        CtType type = GetPointType(entity);
        ctType.selectedIndex = (int)type;

        bool IsGrayed = false;
        if (!entity.isHero) {
            if (type == CtType.Menace) {
                ComPlayer comPlayer = entity.GetComponent<ComPlayer>();
                if (comPlayer != null && comPlayer.IsDeadOrDeadState()) {
                    IsGrayed = true;
                }
            }
        }
        grayed = IsGrayed;
    }

    /// <summary>
    /// The order of checks sets precedence. For a player character, team member wins over guild
    /// member, which wins over Menace; anything else is Player. Monsters go through the invade
    /// table first. Only a plain Monster result is refined, into Summons when the master is the
    /// hero or Boss for the Boss, EliteBoss and Lucky ranks. NPCs depend on task state, and pets
    /// count as Summons only when their master's objId is the hero's.
    /// </summary>
    public CtType GetPointType(Entity entity)
    {
        if (entity.isHero) {
            return CtType.Self;
        }

        if (entity.objType == ObjType.Char) {
            if (Singleton<TeamModel>.Instance.IsMyTeamMeb(entity.GetComponent<ComPlayer>().GetPlayerId())) {
                return CtType.Team;
            }
            if (Singleton<GuildModel>.Instance.IsMyMebs(entity.GetPlayerData().GetPlayerId())) {
                return CtType.GuildMeb;
            }
            if (entity.GetComponent<ComChar>().isMenace()) {
                return CtType.Menace;
            }
            return CtType.Player;
        }
        else if (entity.objType == ObjType.Monster) {
            ComMonster cm = entity.GetComponent<ComMonster>();
            Entity master = cm.GetMaster();
            int monsterId = cm.GetMonsterId();
            var result = GetPointType(ObjType.Monster, monsterId.ToString());
            if (result == CtType.Monster) {
                var type = cm.GetMonsterType();
                if (master != null && master.isHero) {
                    return CtType.Summons;
                }
                else if (type.Equals(EnumMonsterType.Boss) || type.Equals(EnumMonsterType.EliteBoss) || type.Equals(EnumMonsterType.Lucky)) {
                    return CtType.Boss;
                }
                else {
                    return CtType.Monster;
                }
            }
            return result;
        }
        else if (entity.objType == ObjType.NPC) {
            ComNpc comNpc = entity.GetComponent<ComNpc>();
            string npcId = comNpc.GetNpcId();
            return GetPointType(ObjType.NPC, npcId);
        }
        else if (entity.objType == ObjType.Pet) {
            Entity master = entity.GetComponent<ComChar>().GetMaster();
            if (master != null && master.objId == Singleton<HeroModel>.Instance.GetHeroObjId()) {
                return CtType.Summons;
            }
            return CtType.Null;
        }
        // Remaining object types are resolved by object type alone, with an empty config id.
        return GetPointType(entity.objType, "");
    }

    /// <summary>
    /// For Fort and Monster, cfgId must be an integer string, since int.Parse throws
    /// FormatException otherwise. For NPC, an empty cfgId gives plain Npc without a task lookup.
    /// Types not listed give Null.
    /// </summary>
    public CtType GetPointType(ObjType objType,string cfgId)
    {
        if (objType == ObjType.MapTrans) {
            return CtType.MapChange;
        }
        else if (objType == ObjType.Fort){
            // cfgId carries the monster rank as an integer; ranks not listed fall back to the
            // generic Fort page.
            EnumMonsterType monsterType = (EnumMonsterType)int.Parse(cfgId);
            switch (monsterType) {
                case EnumMonsterType.Normal:
                    return CtType.FortMonsterType1;
                case EnumMonsterType.Vanguard:
                    return CtType.FortMonsterType2;
                case EnumMonsterType.Elite:
                    return CtType.FortMonsterType3;
                case EnumMonsterType.Boss:
                    return CtType.FortMonsterType4;
                case EnumMonsterType.EliteBoss:
                    return CtType.FortMonsterType5;
                case EnumMonsterType.Lucky:
                    return CtType.FortMonsterType6;
                default:
                    return CtType.Fort;
            }
        }
        else if (objType == ObjType.Monster){
            int monsterId = int.Parse(cfgId);
            // Monsters found in the invade table get one of six invade pages; ids not in the
            // table, or other invade types, fall back to Monster.
            MonsterInvadeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MonsterInvadeDB, monsterId) as MonsterInvadeMeta;
            if (meta != null) {
                switch (meta.MonsterType) {
                    case EnumMonsterInvadeType.Invade1:
                        return CtType.Invade1;
                    case EnumMonsterInvadeType.Invade2:
                        return CtType.Invade2;
                    case EnumMonsterInvadeType.Invade3:
                        return CtType.Invade3;
                    case EnumMonsterInvadeType.Invade4:
                        return CtType.Invade4;
                    case EnumMonsterInvadeType.Invade5:
                        return CtType.Invade5;
                    case EnumMonsterInvadeType.Invade6:
                        return CtType.Invade6;
                    default:
                        return CtType.Monster;
                }
            }
            return CtType.Monster;
        }
        else if (objType == ObjType.NPC){
            if (string.IsNullOrEmpty(cfgId)) {
                return CtType.Npc;
            }
            return GetNpcPointType(cfgId);
        }else if(objType == ObjType.MiniMapCameraPoint) {
            return CtType.Camera;
        }else if(objType == ObjType.Gift) {
            return CtType.Gift;
        }else if(objType == ObjType.ChampionshipsBuff)
        {
            return CtType.ChampionshipsBuff;
        }
        else if (objType == ObjType.ChampionshipsMonster) {
            // Championship monsters reuse the FortMonsterType6 page.
            return CtType.FortMonsterType6;
        }
        return CtType.Null;
    }

    /// <summary>
    /// Maps this NPC's task state to a quest marker; any state other than Accept, Submit or
    /// Unfinish shows the plain Npc page.
    /// </summary>
    CtType GetNpcPointType(string npcId)
    {
        TaskState state = Singleton<TaskModule>.Instance.GetTaskNpcState(npcId);
        switch (state) {
            case TaskState.Accept:
                return CtType.NpcAccept;
            case TaskState.Submit:
                return CtType.NpcSubmit;
            case TaskState.Unfinish:
                return CtType.NpcUnfinish;
            default:
                return CtType.Npc;
        }
    }
}
