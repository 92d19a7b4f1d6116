/*
 * Shows the guild skills offered at the current ValhallaGate building level, lets the player pick
 * one and sends a learn request for it. UpdateView reads that level's skill table, skips repeated
 * IDs and skills whose Job field does not fit the hero's job, and fills a virtual list whose rows
 * are drawn by OnItemRender. Clicking a row or any refresh goes through UpdateSkillInfo, which
 * shows the current and next-level text and either the upgrade cost or the other cost state.
 * Maximum levels are cached in _maxSkillLv by InitSkillMaxLv, which OnShow runs before UpdateView.
 * Guild-info and skill-change events rerun UpdateView.
 */
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using LitJson;
using Module.Guild;

public class GuildValhallaView : UIViewBase
{
    /// <summary>
    /// 界面状态
    /// </summary>
    private Controller _cUi;

    private GComponent _viewSkill;
    private GTextField _labSkillDec;
    private GTextField _labLevel;
    private CommonScrollingTextCom _txtName;
    private GTextField _labCost;
    private GLoader _imgCost;
    private GButton _btnBuy;
    private GList _listSkill;

    /// <summary>
    /// Rows backing the virtual list, rebuilt by each UpdateView; OnItemRender indexes into it, so
    /// numItems must be set from its Count only after it is filled.
    /// </summary>
    private List<SkillShowData> _skillShowList = new List<SkillShowData>();

    /// <summary>
    /// 新的技能去重数据
    /// </summary>
    private HashSet<int> _newSkillList = new HashSet<int>();

    /// <summary>
    /// 技能最大等级
    /// </summary>
    private Dictionary<int, int> _maxSkillLv = new Dictionary<int, int>();

    /// <summary>
    /// Selected skill ID; 0 or less means nothing is selected, which makes UpdateSkillInfo return
    /// early and OnClickBuy send nothing.
    /// </summary>
    private int _skillId;
    private int _skillLevel;
    private GuildBuildInfo _buildInfo;

    public override void OnCreate(object obj = null)
    {
        _cUi = view.GetController("cUi");
        _viewSkill = view.GetChild("viewSkill").asCom;
        _labSkillDec = view.GetChild("labSkillInfo").asCom.GetChild("title").asTextField;
        _labLevel = view.GetChild("labLevel").asTextField;
        _txtName = view.GetChild("txtName") as CommonScrollingTextCom;
        _labCost = view.GetChild("labCost").asTextField;
        _imgCost = view.GetChild("imgCost").asLoader;
        _btnBuy = view.GetChild("btnBuy").asButton;
        _btnBuy.onClick.Set(OnClickBuy);
        _listSkill = view.GetChild("listSkill").asList;
        _listSkill.itemRenderer = OnItemRender;
        // A virtual list reuses a small pool of item objects, so OnItemRender sets every child it
        // uses on each call instead of relying on what a recycled item showed before.
        _listSkill.SetVirtual();
        _listSkill.onClickItem.Add(onClickItem);

        // The cost icon is always the contribution item, and clicking it shows that item's tip.
        _imgCost.url = Singleton<ToolManager>.Instance.GetItemIconById(Constant.ItemId.Contribute);
        _imgCost.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(Constant.ItemId.Contribute);
        });
    }

    /// <summary>
    /// Reads the SkillShowData that OnItemRender stored on the clicked row, records its ID and
    /// current level, then redraws the detail panel.
    /// </summary>
    private void onClickItem(EventContext context)
    {
        var data = context.data as GComponent;
        SkillShowData skillData = (SkillShowData)data.data;
        _skillId = skillData.Id;
        _skillLevel = Singleton<GuildBuildModule>.Instance.GetSkillLevel(skillData.Id);
        UpdateSkillInfo();
    }

    /// <summary>
    /// Draws one row from _skillShowList[index], storing the data on the item so onClickItem can
    /// read it back.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        var data = _skillShowList[index];
        var itemCom = item as GComponent;
        item.data = data;
        var skillId = data.Id;
        //技能等级
        var skillLv = Singleton<GuildBuildModule>.Instance.GetSkillLevel(skillId);

        itemCom.GetChild("txtLv").asTextField.text = LanguageManager.GetFormat("Guild_Ui_39", skillLv);
        // The red dot needs both conditions: the next level (skillLv + 1) is under the cap and
        // affordable, and the EverySkillRed login flag is still set; OnHide turns that flag off.
        itemCom.GetChild("imgRed").visible = IsSkillCanUpgrade(skillLv + 1, skillId) && Singleton<GuildModel>.Instance.GetLoginRed(EnumLoginRedType.EverySkillRed);
        //因为数据中有0级数据，所以默认取1
        if (skillLv <= 0)
        {
            // Only the table lookup uses 1; the label above already shows the real level, so an
            // unlearned skill reads level 0 but takes its icon and name from the level-1 row.
            skillLv = 1;
        }

        GameData gameData = new GameData();
        gameData["skillId"] = skillId;
        gameData["level"] = skillLv;
        gameData["convertZero"] = true;
        SkillPlayerMeta skillPlayerMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData) as SkillPlayerMeta;
        var viewIcon = itemCom.GetChild("viewIcon").asCom;
        viewIcon.GetController("cUi").selectedIndex = 1;
        if (skillPlayerMeta != null)
        {
            viewIcon.GetChild("imgIcon").asLoader.url = Singleton<SkillModule>.Instance.GetSkillIconPath(skillPlayerMeta.Icon);
            (itemCom.GetChild("txtName") as CommonScrollingTextCom).SetData(skillPlayerMeta.Name);
        }

        // The selection state is reset to 0 on every render, because the item may be a recycled
        // one.
        itemCom.GetController("cSelect").selectedIndex = 0;

        // The background shows on every tenth row only, at indices 0, 10, 20 and so on.
        itemCom.GetChild("imgBg").visible = index % 10 == 0;
    }

    /// <summary>
    /// 点击学习
    /// </summary>
    /// <param name="context"></param>
    private void OnClickBuy(EventContext context)
    {
        // Only the request is sent here; the list and detail panel redraw when GuildSkillChange
        // fires and reruns UpdateView.
        if (_skillId != 0)
        {
            Singleton<GuildBuildModule>.Instance.SendBuildLearnSkill(_skillId);
        }
    }

    /// <summary>
    /// 技能是否能升级
    /// </summary>
    /// <param name="skillLv">技能等级</param>
    /// <param name="skillId">技能ID</param>
    /// <returns></returns>
    private bool IsSkillCanUpgrade(int skillLv, int skillId)
    {
        // skillLv is the target level, not the current one; with a cap of 5, a target of 6 returns
        // false at once.
        if (GetIsMaxLevel(skillId, skillLv)) return false;
        //按升级后的等级取升级消耗
        var cost = Singleton<GuildModel>.Instance.GetSkillUplevelCost(skillId, skillLv);
        //拥有的公会货币
        var money = Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GuildMoney);
        // A cost of 0 or less counts as no upgrade; a cost of 200 with 150 guild money also gives
        // false.
        if (cost > 0 && money >= cost)
        {
            return true;
        }
        return false;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // The cap cache is rebuilt first because row rendering calls GetIsMaxLevel for every
        // visible row.
        InitSkillMaxLv();
        UpdateView();
        Singleton<GuildModel>.Instance.SetLoginRed(EnumLoginRedType.LearnSkill, false);
    }

    private void UpdateView(object obj = null)
    {
        // Both are cleared so a refresh after an event neither keeps old rows nor treats IDs from
        // the last pass as already seen.
        _skillShowList.Clear();
        _newSkillList.Clear();
        var lineLv = Singleton<GuildModel>.Instance.GetGuildBuildLevelByType((int)GuildBuildModuleId.ValhallaGate);
        GuildValhallaMeta guildValhallaMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, lineLv) as GuildValhallaMeta;
        // Decoded as an array of entries where element 0 is the skill ID, 1 the level that
        // InitSkillMaxLv also uses as the cap, and 2 a cost.
        JsonData guildDatas = Singleton<ToolManager>.Instance.GetDecodeJsonData(guildValhallaMeta.Skill);

        // One GameData is reused across all passes; every key is overwritten before each query.
        GameData gameData = new GameData();
        var job = (int)Singleton<HeroModel>.Instance.GetJob();

        for (int i = 0; i < guildDatas.Count; i++)
        {
            var guildSkillData = guildDatas[i];
            // The first entry for an ID wins; later entries with the same ID are skipped even when
            // their level or cost differ.
            if (!_newSkillList.Contains((int)guildDatas[i][0]))
            {
                _newSkillList.Add((int)guildSkillData[0]);
                SkillShowData showData = new SkillShowData
                {
                    Id = (int)guildSkillData[0],
                    level = (int)guildSkillData[1],
                    cost = (int)guildSkillData[2],
                };

                gameData["skillId"] = showData.Id;
                gameData["level"] = 0;
                gameData["convertZero"] = true;
                SkillPlayerMeta skillPlayerMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameData) as SkillPlayerMeta;

                // Skills with no table row at level 0 are left out of the list.
                if (skillPlayerMeta != null)
                {
                    // Kept when Job is empty, equals "0", or contains the hero's job number as
                    // text.
                    if (string.IsNullOrEmpty(skillPlayerMeta.Job) || skillPlayerMeta.Job.Contains(job.ToString()) || skillPlayerMeta.Job == "0")
                    {
                        _skillShowList.Add(showData);
                    }
                }
            }
        }

        _listSkill.numItems = _skillShowList.Count;

        // The first row is selected only when nothing is selected yet, so a refresh keeps the
        // player's current selection and _skillId.
        if (_listSkill.selectedIndex == -1 && _skillShowList.Count > 0)
        {
            _listSkill.selectedIndex = 0;
            _skillId = _skillShowList[0].Id;
        }

        UpdateSkillInfo();
    }

    private void UpdateSkillInfo(object obj = null)
    {
        if (_skillId <= 0)
        {
            return;
        }
        _buildInfo = Singleton<GuildModel>.Instance.GetGuildBuildInfoByType(GuildBuildMsgType.Hero);
        // The level is read again so the panel matches the state after a learn.
        _skillLevel = Singleton<GuildBuildModule>.Instance.GetSkillLevel(_skillId);
        GameData gameSdata = new GameData();
        gameSdata["skillId"] = _skillId;
        gameSdata["level"] = _skillLevel;
        gameSdata["convertZero"] = true;
        SkillPlayerMeta skillPlayerMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameSdata) as SkillPlayerMeta;

        _viewSkill.GetController("cUi").selectedIndex = 1;
        if (skillPlayerMeta != null)
        {
            _viewSkill.GetChild("imgIcon").asLoader.url = Singleton<SkillModule>.Instance.GetSkillIconPath(skillPlayerMeta.Icon);
        }
        _labLevel.text = $"Lv：{_skillLevel}";
        if (skillPlayerMeta != null)
        {
            _txtName.SetData(skillPlayerMeta.Name);
        }

        var skillInfo = new StringBuilder();

        if (skillPlayerMeta != null)
        {
            // Level 0 means not learned yet, so the current-effect line uses the Guild_Ui_18 text
            // instead of the level-0 row's SkillText.
            if (_skillLevel <= 0)
            {
                skillInfo.Append(LanguageManager.GetFormat("Guild_Ui_12", LanguageManager.Get("Guild_Ui_18")));
            }
            else
            {
                skillInfo.Append(LanguageManager.GetFormat("Guild_Ui_12", skillPlayerMeta.SkillText));
            }
        }
        gameSdata["skillId"] = _skillId;
        gameSdata["level"] = _skillLevel + 1;
        // The next-level row; when none exists, only the current-effect line is shown.
        SkillPlayerMeta nextSkillMeta = Singleton<DaoManager>.Instance.Query(DBName.SkillDB, gameSdata) as SkillPlayerMeta;
        if (nextSkillMeta != null)
        {
            skillInfo.Append(LanguageManager.GetFormat("Guild_Ui_13", nextSkillMeta.SkillText));
        }
        var lv = _skillLevel + 1;
        var cost = Singleton<GuildModel>.Instance.GetSkillUplevelCost(_skillId, lv);
        // The cap is checked against the next level: at level 5 with a cap of 5 the target is 6, 5
        // < 6 is true, and controller state 1 is shown.
        var isMax = GetIsMaxLevel(_skillId, lv);
        // State 0 with the cost label needs a positive cost and a target at or under the cap; any
        // other case sets state 1.
        if (cost > 0 && isMax == false)
        {
            _labCost.text = cost.ToString();
            _cUi.selectedIndex = 0;
        }
        else
        {
            _cUi.selectedIndex = 1;
        }

        _labSkillDec.text = skillInfo.ToString();
    }

    /// <summary>
    /// 判断是不是满级了
    /// </summary>
    /// <param name="skillId">技能ID</param>
    /// <param name="targetLv">想学的目标等级</param>
    /// <returns></returns>
    private bool GetIsMaxLevel(int skillId, int targetLv)
    {
        // On a cache miss the whole cache is rebuilt from the current building level before the
        // lookup.
        if(_maxSkillLv.ContainsKey(skillId))
        {
            return _maxSkillLv[skillId] < targetLv;
        }
        else
        {
            InitSkillMaxLv();
            return _maxSkillLv[skillId] < targetLv;
        }
    }

    /// <summary>
    /// 初始化技能最大等级
    /// </summary>
    private void InitSkillMaxLv()
    {
        // Cleared first so IDs that are not in the current level's table do not stay cached.
        _maxSkillLv.Clear();
        var lineLv = Singleton<GuildModel>.Instance.GetGuildBuildLevelByType((int)GuildBuildModuleId.ValhallaGate);
        GuildValhallaMeta guildValhallaMeta = Singleton<DaoManager>.Instance.Query(DBName.GuildValhallaDB, lineLv) as GuildValhallaMeta;
        if (guildValhallaMeta != null)
        {
            JsonData guildDatas = Singleton<ToolManager>.Instance.GetDecodeJsonData(guildValhallaMeta.Skill);
            for (int i = 0; i < guildDatas.Count; i++)
            {
                var guildData = guildDatas[i];
                //技能ID=》最大技能等级
                _maxSkillLv[(int)guildData[0]] = (int)guildData[1];
            }
        }
    }

    public override void OnHide()
    {
        // Turns off the per-skill red-dot flag that OnItemRender checks.
        Singleton<GuildModel>.Instance.SetLoginRed(EnumLoginRedType.EverySkillRed, false);
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {
    }

    public override void OnAddUIListener()
    {
        // Both events rebuild the whole list through UpdateView; OnRemoveUIListener removes the
        // same pair.
        AddListener(UIEventType.GuildMyGuildInfoChange, UpdateView);
        AddListener(UIEventType.GuildSkillChange, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.GuildMyGuildInfoChange, UpdateView);
        RemoveListener(UIEventType.GuildSkillChange, UpdateView);
    }
}
