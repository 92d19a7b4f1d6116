/*
 * Lists the targets near the player's hero and lets the player lock one as the AI target; the list
 * holds either enemy players, friendly players or monsters, sorted by distance or score. A full
 * Refresh clears the list, collects entities within distance 15 that are in front of the main
 * camera, sorts them and redraws the rows. Update must be called from outside each frame. It
 * redraws rows every 0.2 seconds so health and lock state stay current, and it runs a full Refresh
 * every 3 seconds. OnCharUpdate drops deleted entities between refreshes.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

public class ComSelectTarget : GComponent
{
    public const string URL = "ui://Main/ComSelectTarget";
    /// <summary>
    /// Kept squared so it can be compared with CalcDistanceSquare directly: 15 × 15 = 225.
    /// </summary>
    private const float MAX_TARGET_DISTANCE_SQUARE = 15 * 15;

    private GButton _btnClose;
    private GList _targetTypeList;
    private GList _sortTypeList;
    private GList _targetList;

    /// <summary>
    /// Values follow list indices, since the item renderers cast the row index to these enums; the
    /// 3 and 2 list items set in ConstructFromXML match their member counts.
    /// </summary>
    private enum EnumTargetType { Enemy, Friend, Monster }
    private enum EnumSortType { Dis, Score }
    private EnumTargetType _curTargetType = EnumTargetType.Enemy;
    private EnumSortType _curSortType = EnumSortType.Dis;
    /// <summary>
    /// 1 for ascending and -1 for descending. Only the type, combat and distance comparisons are
    /// multiplied by it, so teammates-first and alive-first hold in both directions.
    /// </summary>
    private int _sortOrder = 1;

    /// <summary>
    /// One reused list; each Refresh clears and refills it, and rows index into it directly.
    /// </summary>
    private List<Entity> _targetEntityList;

    const float SmallInterval = 0.2f;
    const float BigInterval = 3f;
    float _smallTimer = 0f;
    float _bigTimer = 0f;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        _btnClose = GetChild("btnClose").asButton;
        _targetTypeList = GetChild("targetTypeList").asList;
        _sortTypeList = GetChild("sortTypeList").asList;
        _targetList = GetChild("targetList").asList;

        _btnClose.onClick.Add(Hide);
        _targetTypeList.itemRenderer = OnTargetTypeItemRenderer;
        _targetTypeList.onClickItem.Set(OnClickTargetTypeItem);
        _sortTypeList.itemRenderer = OnSortTypeItemRenderer;
        _sortTypeList.onClickItem.Set(OnClickSortTypeItem);
        _targetList.itemRenderer = OnTargetItemRenderer;
        _targetList.onClickItem.Set(OnClickTargetItem);

        _targetTypeList.numItems = 3;
        _sortTypeList.numItems = 2;
        // Marks the first buttons selected to match the Enemy and Dis defaults, without raising
        // the click handlers.
        _targetTypeList.AddSelection(0, false);
        _sortTypeList.AddSelection(0, false);

        _targetEntityList = new List<Entity>(64);
    }


    public void Show()
    {
        visible = true;
        _smallTimer = 0;
        _bigTimer = 0;
        Refresh();
    }
    public void Hide()
    {
        visible = false;
    }

    /// <summary>
    /// Both timers advance only while visible, so time spent hidden does not cause an instant
    /// refresh.
    /// </summary>
    public void Update()
    {
        if (!visible)
            return;
        _smallTimer += Time.deltaTime;
        _bigTimer += Time.deltaTime;
        // A short tick only resets numItems, which re-renders rows from the existing entity list
        // without collecting or sorting.
        if (_smallTimer >= SmallInterval)
        {
            _smallTimer = 0;
            UpdateTarget();
        }
        if (_bigTimer >= BigInterval)
        {
            _bigTimer = 0;
            Refresh();
        }
    }

    /// <summary>
    /// Only Delete updates are handled. The first entity with the deleted objId is removed, so no
    /// row renders it until the next Refresh.
    /// </summary>
    public void OnCharUpdate(object obj)
    {
        if (!visible)
            return;

        UIEventParm.CharUpdate parm = (UIEventParm.CharUpdate)obj;

        if (parm.optType != UIEventParm.CharUpdate.OptType.Delete)
            return;

        int index = _targetEntityList.FindIndex(e => e.objId == parm.objId);
        if(index >= 0)
        {
            _targetEntityList.RemoveAt(index);
            UpdateTarget();
        }
    }
    /// <summary>
    /// Setting numItems makes the list call OnTargetItemRenderer for its rows, so this also
    /// refreshes rows when the count has not changed.
    /// </summary>
    private void UpdateTarget()
    {
        _targetList.numItems = _targetEntityList.Count;
    }

    #region 数据处理
    private void Refresh()
    {
        CollectTargetEntities();
        SortEntity();
        UpdateTarget();
    }

    private void CollectTargetEntities()
    {
        // Cleared first, so without a hero the list ends up empty.
        _targetEntityList.Clear();
        Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        if (hero == null)
            return;
        switch (_curTargetType)
        {
            case EnumTargetType.Enemy:
            case EnumTargetType.Friend:
                CollectPlayerTargets(hero, _curTargetType);
                break;
            case EnumTargetType.Monster:
                CollectMonsterTargets(hero);
                break;
            default:
                break;
        }
    }

    private void CollectPlayerTargets(Entity hero, EnumTargetType targetType)
    {
        List<Entity> players = MonoSingleton<CharManager>.Instance.GetAllPlayers();
        for (int i = 0, count = players.Count; i < count; i++)
        {
            Entity entity = players[i];
            if (entity.isDestroy || entity.isHero)
                continue;

            if (Singleton<ToolManager>.Instance.CalcDistanceSquare(hero.GetPos(), entity.GetPos()) > MAX_TARGET_DISTANCE_SQUARE)
                continue;

            ComChar comChar = entity.GetComponent<ComChar>();
            // && binds tighter than ||, so this reads as (enemy wanted and is enemy) or (friend
            // wanted and is friend), and the camera test applies to both.
            if ((targetType == EnumTargetType.Enemy && comChar.isEnemy() || targetType == EnumTargetType.Friend && comChar.isFriend())
                 && IsInCamera(entity))
                _targetEntityList.Add(entity);
        }
    }

    private void CollectMonsterTargets(Entity hero)
    {
        List<Entity> monsters = MonoSingleton<CharManager>.Instance.GetAllMonster();
        for (int i = 0, count = monsters.Count; i < count; i++)
        {
            Entity entity = monsters[i];
            // Destroyed and derivant monsters are skipped; unlike the player search, the camera
            // test comes before the distance test.
            if (entity.isDestroy || entity.isDerivant)
                continue;
            if (!IsInCamera(entity))
                continue;

            if (Singleton<ToolManager>.Instance.CalcDistanceSquare(hero.GetPos(), entity.GetPos()) > MAX_TARGET_DISTANCE_SQUARE)
                continue;

            _targetEntityList.Add(entity);
        }
    }

    /// <summary>
    /// The z of WorldToScreenPoint is the depth along the camera's view, so this only tests that
    /// the entity is in front of the camera, not that it lies inside the screen.
    /// </summary>
    private bool IsInCamera(Entity entity)
    {
        Camera camera = Camera.main;
        Vector3 point = camera.WorldToScreenPoint(entity.GetPos());
        return point.z > 0;
    }

    /// <summary>
    /// 排序
    /// </summary>
    private void SortEntity()
    {
        // Distance order: teammates first when listing friends, then living before dead, then
        // nearer before farther when _sortOrder is 1. The hero is read once for the whole sort;
        // when Refresh found no hero the list is empty and the comparison never runs.
        if (_curSortType == EnumSortType.Dis)
        {
            Entity hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            _targetEntityList.Sort((a, b) =>
            {
                ComChar comCharA = a.GetComponent<ComChar>();
                ComChar comCharB = b.GetComponent<ComChar>();
                int compareId = 0;
                if (CompareTargetTeam(comCharA, comCharB, out compareId))
                    return compareId;

                if (CompareTargetDie(comCharA, comCharB, out compareId))
                    return compareId;

                if (CompareTargetDis(hero, a, b, out compareId))
                    return compareId;

                return 0;
            });
        }
        else if (_curSortType == EnumSortType.Score)
        {
            // Monster score order: living first, then monster type value, ascending when
            // _sortOrder is 1.
            if (_curTargetType == EnumTargetType.Monster)
            {
                _targetEntityList.Sort((a, b) =>
                {
                    ComMonster comCharA = a.GetComponent<ComMonster>();
                    ComMonster comCharB = b.GetComponent<ComMonster>();
                    int compareId = 0;
                    if (CompareTargetDie(comCharA, comCharB, out compareId))
                        return compareId;

                    if (CompareMonsterType(comCharA, comCharB, out compareId))
                        return compareId;

                    return 0;
                });
            }
            else
            {
                // Player score order: teammates first among friends, then living first, then
                // combat value, lowest first when _sortOrder is 1 and highest first when it is -1.
                _targetEntityList.Sort((a, b) =>
                {
                    ComPlayer comCharA = a.GetComponent<ComPlayer>();
                    ComPlayer comCharB = b.GetComponent<ComPlayer>();
                    int compareId = 0;
                    if (CompareTargetTeam(comCharA, comCharB, out compareId))
                        return compareId;

                    if (CompareTargetDie(comCharA, comCharB, out compareId))
                        return compareId;

                    if (CompareTargetCombat(comCharA, comCharB, out compareId))
                        return compareId;

                    return 0;
                });
            }
        }
    }

    #region 排序处理
    /// <summary>
    /// Each comparison helper returns true only when it decides the order; otherwise CompareId
    /// stays 0 and the sort falls through to the next rule.
    /// </summary>
    private bool CompareTargetTeam(ComChar comCharA, ComChar comCharB, out int CompareId)
    {
        CompareId = 0;
        bool isCompare = false;
        if (_curTargetType == EnumTargetType.Friend)
        {
            bool isTeamMatesA = Singleton<TeamModel>.Instance.IsMyTeamMeb(comCharA.comProp.propertyData.GetStrValue(PropCode.Attr_PlayerID));
            bool isTeamMatesB = Singleton<TeamModel>.Instance.IsMyTeamMeb(comCharB.comProp.propertyData.GetStrValue(PropCode.Attr_PlayerID));
            if (isTeamMatesA != isTeamMatesB)
            {
                // Negated so the teammate sorts first: if only A is a teammate,
                // true.CompareTo(false) is 1 and CompareId becomes -1.
                CompareId = -isTeamMatesA.CompareTo(isTeamMatesB);
                isCompare = true;
            }
        }
        return isCompare;
    }

    private bool CompareTargetDie(ComChar comCharA, ComChar comCharB, out int CompareId)
    {
        CompareId = 0;
        bool isCompare = false;
        bool dieA = comCharA.IsDeadOrDeadState();
        bool dieB = comCharB.IsDeadOrDeadState();
        if (dieA != dieB)
        {
            // false.CompareTo(true) is -1, so a living A sorts before a dead B.
            CompareId = dieA.CompareTo(dieB);
            isCompare = true;
        }
        return isCompare;
    }

    private bool CompareMonsterType(ComMonster comMonsterA, ComMonster comMonsterB, out int CompareId)
    {
        CompareId = 0;
        bool isCompare = false;
        int monsterTypeA = (int)comMonsterA.GetMonsterType();
        int monsterTypeB = (int)comMonsterB.GetMonsterType();
        if (monsterTypeA != monsterTypeB)
        {
            // Example: types 1 and 2 with _sortOrder -1 give CompareId 1, so type 2 comes first.
            CompareId = monsterTypeA.CompareTo(monsterTypeB) * _sortOrder;
            isCompare = true;
        }
        return isCompare;
    }

    private bool CompareTargetCombat(ComPlayer comCharA, ComPlayer comCharB, out int CompareId)
    {
        CompareId = 0;
        bool isCompare = false;
        int combatA = comCharA.comProp.propertyData.GetCombat();
        int combatB = comCharB.comProp.propertyData.GetCombat();
        if (combatA != combatB)
        {
            CompareId = combatA.CompareTo(combatB) * _sortOrder;
            isCompare = true;
        }
        return isCompare;
    }

    private bool CompareTargetDis(Entity hero, Entity entityA, Entity entityB, out int CompareId)
    {
        CompareId = 0;
        bool isCompare = false;
        float disA = Singleton<ToolManager>.Instance.CalcDistanceSquare(hero.GetPos(), entityA.GetPos());
        float disB = Singleton<ToolManager>.Instance.CalcDistanceSquare(hero.GetPos(), entityB.GetPos());
        if (disA != disB)
        {
            CompareId = disA.CompareTo(disB) * _sortOrder;
            isCompare = true;
        }
        return isCompare;
    }
    #endregion

    #endregion

    #region operate
    /// <summary>
    /// Picking the current type again does nothing; a new type triggers a full collection and sort.
    /// </summary>
    private void SetTargetType(EnumTargetType newType)
    {
        if (newType == _curTargetType)
            return;

        _curTargetType = newType;
        Refresh();
    }

    /// <summary>
    /// Button data carries the enum value for the click handler; titles use the keys
    /// MainSelectTarget_1 to _3.
    /// </summary>
    private void OnTargetTypeItemRenderer(int index, GObject item)
    {
        (item as GButton).title = LanguageManager.Get($"MainSelectTarget_{index + 1}");
        (item as GButton).data = (EnumTargetType)index;
    }

    private void OnClickTargetTypeItem(EventContext context)
    {
        GButton btn = context.data as GButton;
        SetTargetType((EnumTargetType)btn.data);
    }

    private void OnSortTypeItemRenderer(int index, GObject item)
    {
        GButton button = item as GButton;
        Controller controller = button.GetController("cSort");
        button.title = LanguageManager.Get($"MainSelectTargetSort_{index + 1}");
        button.data = (EnumSortType)index;
        controller.selectedIndex = 0;
    }

    private void OnClickSortTypeItem(EventContext context)
    {
        GButton btn = context.data as GButton;
        Controller controller = btn.GetController("cSort");
        EnumSortType curSortType = (EnumSortType)btn.data;
        // Clicking the active sort flips its cSort state, and clicking the other sort makes it
        // active with cSort 1. Example: from the default Dis, clicking Score sets cSort 1 and
        // _sortOrder -1, so the highest combat comes first; clicking Score again sets cSort 0 and
        // ascending order.
        if (curSortType == _curSortType)
            controller.selectedIndex = controller.selectedIndex == 1 ? 0 : 1;
        else
        {
            _curSortType = curSortType;
            controller.selectedIndex = 1;
        }

        _sortOrder = controller.selectedIndex == 0 ? 1 : -1;

        SortEntity();
        UpdateTarget();
    }

    private void OnTargetItemRenderer(int index, GObject item)
    {
        // The row index is stored so OnClickTargetItem can look the entity up again.
        item.data = index;

        ComTargetItem targetItem = item as ComTargetItem;
        Entity entity = _targetEntityList[index];

        if (entity.isHero)
        {
            targetItem.cSel.selectedIndex = 0;
            Logger.LogError("选角目标列表不应该出现自己");
            return;
        }

        // A destroyed entity returns before any field is set, so the row keeps whatever it showed
        // before.
        if (entity.isDestroy)
            return;

        if (entity.objType == ObjType.Char)
        {
            ComPlayer comPlayer = entity.GetComponent<ComPlayer>();
            targetItem.objPlayerIcon.SetData(comPlayer.GetJob(true), comPlayer.GetSex());
            // The HP percent is scaled by 100 for the bar, and a value of 0 greys the icon.
            targetItem.hpBar.value = comPlayer.comProp.propertyData.GetHpPercent() * 100;
            targetItem.objPlayerIcon.grayed = targetItem.hpBar.value == 0;
            targetItem.playerName.text = comPlayer.GetName();
            targetItem.score.text = LanguageManager.GetFormat("TipPlayer_2", comPlayer.comProp.propertyData.GetCombat());
        }
        else if (entity.objType == ObjType.Monster)
        {
            ComMonster comMonster = entity.GetComponent<ComMonster>();
            targetItem.objPlayerIcon.SetData(comMonster.GetMonsterId());
            targetItem.hpBar.value = comMonster.comProp.propertyData.GetHpPercent() * 100;
            targetItem.objPlayerIcon.grayed = targetItem.hpBar.value == 0;
            targetItem.playerName.text = comMonster.GetName();
            targetItem.score.text = string.Empty;
        }

        // The row whose entity is the current AI lock target gets selection state 1; all other
        // rows get 0.
        Entity lockEntity = MonoSingleton<AIManager>.Instance.GetLockTarget();
        if (lockEntity == null || entity.objId != lockEntity.objId)
            targetItem.cSel.selectedIndex = 0;
        else
            targetItem.cSel.selectedIndex = 1;
    }

    /// <summary>
    /// Locks the clicked entity and redraws the rows so the selection mark moves to it; destroyed
    /// entities are ignored.
    /// </summary>
    private void OnClickTargetItem(EventContext context)
    {
        int index = (int)(context.data as GObject).data;
        Entity enemyEntity = _targetEntityList[index];
        if (enemyEntity.isDestroy)
            return;

        MonoSingleton<AIManager>.Instance.SetLockTarget(enemyEntity);

        UpdateTarget();
    }

    #endregion
}
