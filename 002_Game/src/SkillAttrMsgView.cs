/*
 * Builds the attribute detail list from a map of property codes to values. Positive plain
 * attribute codes become attribute rows. Positive faction codes are checked against the hero's
 * current value for that code, and each skill of the current job whose mastery requirement falls
 * inside the gained range becomes a skill row. UpdataData stores the incoming map and either
 * rebuilds now or defers the rebuild through a timer. The list's provider and renderer then pick a
 * row layout by whether the entry's Id is int.MinValue.
 */
using FairyGUI;
using System.Collections.Generic;
using static EnumSkillSpecialType;
using System;

/// <summary>
/// 属性详情
/// </summary>
public class SkillAttrMsgView : UIPanelBase
{
    private MidSkillAttrMsgView _uiMid;

    /// <summary>
    /// Rebuilt on every UpdataUI; the list's provider and renderers index into it, so it must match
    /// numItems.
    /// </summary>
    private List<AttrItemData> attrData;

    /// <summary>
    /// <属性,天赋属性>
    /// </summary>
    private Dictionary<int, int> _dictAttr;

    private double _lastUpdataTime;
    /// <summary>
    /// Pending delayed refresh, if any; KillHandel stops it and clears the reference so a new one
    /// can be scheduled.
    /// </summary>
    private Timer _handel;
    /// <summary>
    /// Latest map passed to UpdataData; a deferred UpdataUI reads it when it fires, so the last
    /// call before the timer wins.
    /// </summary>
    private object _tempObj;

    private readonly PropCode[] _attrPropCodes = Constant.attrPropCodes;
    private readonly PropCode[] _factionPropCodes = Constant.factionPropCodes;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillAttrMsgView(this.view);
        // Provider chooses the layout per row and the renderer fills it, so both must read the
        // same attrData.
        _uiMid.attrs.itemProvider = this.OnAttrItemProvider;
        _uiMid.attrs.itemRenderer = this.OnAttrItemRenderer;
    }

    public override void OnCreate(object obj = null)
    {
    }

    private void KillHandel()
    {
        if (_handel != null)
        {
            _handel.Stop();
            _handel = null;
        }
    }

    public override void OnShow(object obj)
    {
        UpdataData(obj);
    }

    public void UpdataData(object obj)
    {
        _tempObj = obj;
        double timeNow = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        double diff = timeNow - _lastUpdataTime;
        // When under 0.2 s have passed since _lastUpdataTime, at most one delayed refresh is
        // queued and this call returns without rebuilding.
        if (diff < 0.2f)
        {
            if (_handel == null)//有时候会遗漏最后的更新，添加延时处理
            {
                _handel = Singleton<TimeManager>.Instance.DelayDoByTime(0.2f, () =>
                {
                    KillHandel();
                    UpdataUI();
                });
            }
            return;
        }
        UpdataUI();
    }

    public void UpdataUI()
    {
        var _data = _tempObj;

        // Empties the list before rebuilding so no row is rendered against a half-built attrData.
        _uiMid.attrs.numItems = 0;

        // The shown map is expected to be a Dictionary<int, int> keyed by property code; any other
        // type throws here.
        Dictionary<int, int> dict = (Dictionary<int, int>)_data;
        _dictAttr = dict;
        attrData = new List<AttrItemData>();
        PropCode[] attrPropCodes = _attrPropCodes;
        for (int i = 0; i < attrPropCodes.Length; i++)
        {
            PropCode propCode = attrPropCodes[i];
            if (_dictAttr.TryGetValue((int)propCode, out var prop) && prop > 0)
            {
                attrData.Add(new AttrItemData((int)propCode, prop));
            }
        }

        PropCode[] arr = _factionPropCodes;
        for (int i = 0; i < arr.Length; i++)
        {
            PropCode code = arr[i];
            if (_dictAttr.TryGetValue((int)code, out var prop) && prop > 0)
            {
                // curVal is the hero's current value for this faction code; addVal is what it
                // becomes with the gain, e.g. 100 plus 50 gives 150.
                long curVal = Singleton<HeroModel>.Instance.GetIntProp(_factionPropCodes[i]);
                long addVal = curVal + prop;

                List<SkillPlayerMeta> arr2 = Singleton<SkillModule>.Instance.GetJobAllSkill(Singleton<HeroModel>.Instance.GetJob());

                // Faction numbers are 1-based positions in _factionPropCodes, so the first faction
                // code matches skills with Faction 1.
                int queshen = i + 1;
                for (int j = 0; j < arr2.Count; j++)
                {
                    SkillPlayerMeta skill = arr2[j];

                    //屏蔽属性技能条目
                    if (skill.SpecialType == DragonTransfiguration && skill.SpecialTypeArg != null && skill.SpecialTypeArg.Length > 1 && (skill.SpecialTypeArg[1] == "1" || skill.SpecialTypeArg[1] == "3"))
                    {
                        continue;
                    }
                    // Only skills newly reached by the gain are listed: with curVal 100 and addVal
                    // 150, NeedMastery 101 to 150 qualifies, while 100 or 151 does not.
                    if (skill.Faction == queshen
                        && skill.NeedMastery > curVal
                        && skill.NeedMastery <= addVal)
                    {
                        attrData.Add(new AttrItemData(skill.SkillID, skill.Lv, true));
                    }
                }
            }
        }

        // Skill rows (Id int.MinValue) sort after attribute rows, and skill rows are ordered by
        // faction, then by mastery requirement; two attribute rows compare equal.
        attrData.Sort((a, b) =>
        {
            if (a.Id == int.MinValue && b.Id == int.MinValue)
            {
                if (a.SkillMeta.Faction == b.SkillMeta.Faction)
                {
                    return a.SkillMeta.NeedMastery.CompareTo(b.SkillMeta.NeedMastery);
                }
                return a.SkillMeta.Faction.CompareTo(b.SkillMeta.Faction);
            }
            else if (a.Id == int.MinValue) return 1;
            else if (b.Id == int.MinValue) return -1;
            else
            {
                return 0;
            }
        });

        _uiMid.attrs.numItems = this.attrData.Count;
        _uiMid.attrs.EnsureBoundsCorrect();
    }

    public override void OnHide()
    {
        base.OnHide();
        // Stops any queued refresh and drops the stored map so nothing rebuilds while hidden.
        KillHandel();
        _tempObj = null;
    }

    

    private string OnAttrItemProvider(int index)
    {
        // int.MinValue marks a skill row, which uses the second item layout; attribute rows use
        // the first.
        if (attrData[index].Id == int.MinValue)
        {
            return "ui://Skill/AttrMsgItemCom2";
        }
        return "ui://Skill/AttrMsgItemCom1";
    }

    private void OnAttrItemRenderer(int index, GObject item)
    {
        if (item is AttrMsgItemCom1)
        {
            OnItemRendererAttrMsgItemCom1(index, item);
        }
        else
        {
            OnItemRendererAttrMsgItemCom2(index, item);
        }
    }

    private void OnItemRendererAttrMsgItemCom1(int index, GObject item)
    {
        Logger.Log("显示 AttrMsgItemCom1 index " + index);
        var com = item as AttrMsgItemCom1;
        AttrItemData data = this.attrData[index];
        com.SetData(data);
    }

    private void OnItemRendererAttrMsgItemCom2(int index, GObject item)
    {
        Logger.Log("显示 AttrMsgItemCom2 index " + index);
        var com = item as AttrMsgItemCom2;
        AttrItemData data = this.attrData[index];
        com.SetData(data);
    }

    #region model
    /// <summary>
    /// One list row: either an attribute (property code, value, display meta) or a skill (Id fixed
    /// to int.MinValue, level in Val, skill meta).
    /// </summary>
    public class AttrItemData
    {
        public int Id { get; private set; }
        public int Val { get; private set; }
        public AttributeDisplayMeta AttrMeta { get; private set; }

        /// <summary>
        /// 技能id
        /// </summary>
        public int SkillId { get; private set; }
        public bool Unlock { get; private set; }
        public SkillPlayerMeta SkillMeta { get; private set; }

        /// <summary>
        /// 属性
        /// </summary>
        /// <param name="_id"></param>
        /// <param name="_val"></param>
        public AttrItemData(int _id, int _val)
        {
            Id = _id;
            Val = _val;
            AttrMeta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, _id) as AttributeDisplayMeta;
        }

        /// <summary>
        /// 技能
        /// </summary>
        /// <param name="_skillId">技能id</param>
        /// <param name="_level">技能等级</param>
        /// <param name="_unlock">当前职业技能解锁状态</param>
        public AttrItemData(int _skillId, int _level, bool _unlock)
        {
            // int.MinValue is the marker that the sort and the item provider test to tell skill
            // rows from attribute rows.
            Id = int.MinValue;
            SkillId = _skillId;
            Val = _level;
            Unlock = _unlock;

            GameData key = new GameData
            {
                { "skillId", _skillId },
                { "level", Val },
            };
            SkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, key) as SkillPlayerMeta;
        }
    }
    #endregion
}
