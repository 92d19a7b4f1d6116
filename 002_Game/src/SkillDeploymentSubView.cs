/*
 * Drives a skill deployment panel: players see the skills of one faction in a virtual list and
 * place them into eight pad slots, by tapping in a deployment mode, by dragging, or by an
 * auto-fill button. All edits go to an OptCache, which copies the active scheme's deployment for
 * one group, tracks whether it differs from that snapshot, and raises OnChange to refresh the
 * confirm button. Touch handlers on list items and pad buttons share the _onDraw and _onDragScroll
 * flags with one floating drag button, and find the drop slot from the touched button's name.
 * Confirming sends either the edited deployment or a group switch to SkillModule. While the
 * scheme-switch cooldown runs, a timer keeps the confirm button greyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using System.Linq;
using NetCmd;
using HotUpdate;

public class SkillDeploymentSubView : UISubViewBase
{
    /// <summary>
    /// Wrapper around the view's named children and controllers. It is built in OnInitUIMid, and
    /// OnCreate needs it.
    /// </summary>
    public MidSkillDeploymentSubView _uiMid;

    /// <summary>
    /// Wrappers for the virtual skill list, keyed by list index. Recycled GObjects are rebound to
    /// these wrappers rather than wrapped again.
    /// </summary>
    Dictionary<int, SkillBtnSkill1> _skillBtnSkills = new Dictionary<int, SkillBtnSkill1>();
    /// <summary>
    /// The eight pad buttons in slot order. A button's position here is the slot id passed to
    /// OptCache.
    /// </summary>
    List<SkillBtnSkill1> _skillPadBtnSkills = new List<SkillBtnSkill1>();
    SkillMsgInfoCom _skillMsgInfoCom;

    /// <summary>
    /// One query key shared by every SkillDB lookup in this class. Each lookup overwrites its
    /// "skillId" and "level" entries before querying.
    /// </summary>
    GameData _skillKey = new GameData();
    public OptCache Cache { get { return _optCache; } }
    private OptCache _optCache;

    Controller _cbg;
    GList _sLToggle;
    GList _sLSkillList;
    /// <summary>
    /// Snapshot of the scheme dictionary's keys. It maps btnSelOptList row indices to scheme keys,
    /// so it is refreshed together with that list's numItems.
    /// </summary>
    List<int> _keys = new List<int>();
    private GButton _tempButton;
    /// <summary>
    /// Scale applied to the floating drag button so it looks larger than the item being dragged.
    /// </summary>
    private float _itemOffSetScale = 1.2f;
    bool _onDragScroll = false;//滚动列表时不拖拽
    bool _onDraw = false;//是否托起控件

    /// <summary>
    /// Deployment mode is controller index 1 on cDeployment. The setter also copies the 0/1 index
    /// into every pad button's cSel controller.
    /// </summary>
    public bool IsDeplymentMode
    {
        get { return _uiMid.cDeployment.selectedIndex == 1; }
        set
        {
            _uiMid.cDeployment.selectedIndex = value ? 1 : 0;
            SetSkillPadSel(_uiMid.cDeployment.selectedIndex);
        }
    }

    public override void OnInitUIMid()
    {
        _uiMid = new MidSkillDeploymentSubView(view);
    }

    /// <summary>
    /// Edit buffer for one deployment group. SetGroupChange must succeed before the other methods
    /// are used, because they read _depData and _nowData.
    /// </summary>
    public class OptCache
    {
        private bool _isChange = false;
        private bool _isPageChange = false;
        public System.Action OnChange;

        public bool IsChange { get { return _isChange; } }
        public bool IsPageChange { get { return _isPageChange; } }

        public int ShowGroup { get { return _showGroup; } }
        private int _showGroup = 1;

        public Dictionary<int, SkillDeploymentData> DepData => _depData;
        Dictionary<int, SkillDeploymentData> _depData;

        Dictionary<int, SkillDeploymentData> _nowData;

        //切换页签
        public bool SetGroupChange(int index)
        {
            bool result = false;
            if (Singleton<SkillModule>.Instance.NowSkillSchemeData.skillDeploymentDatas.TryGetValue(index, out var data))
            {
                _nowData = data;
                _depData = new Dictionary<int, SkillDeploymentData>();
                foreach (var item in data)
                {
                    _depData.Add(item.Key, new SkillDeploymentData(item.Value));
                }
                _showGroup = index;
                result = true;
                _isPageChange = _showGroup != Singleton<SkillModule>.Instance.NowSkillSchemeData.curskillGroup;
                _isChange = false;
                OnChange?.Invoke();
            }
            return result;
        }

        //修改部署
        public void SetSkillDeployment(int skillId, int slot)
        {
            if (_depData == null || !_depData.ContainsKey(slot)) return;
            if (skillId != 0)
            {
                foreach (var item in _depData.Values)
                {
                    if (item.skillId == skillId) item.skillId = 0;
                }
            }

            _depData[slot].skillId = skillId;
            
            _isChange = CheckSkillHaveChange();
            if (OnChange != null) OnChange();
        }

        /// <summary>
        /// Compares each slot of the snapshot with the edited copy and stops at the first skillId
        /// that differs. Both dictionaries come from the same data in SetGroupChange, so they share
        /// keys.
        /// </summary>
        public bool CheckSkillHaveChange()
        {
            bool result = false;
            foreach (var item in _nowData)
            {
                if (_depData[item.Key].skillId != item.Value.skillId)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 技能是否已部署
        /// </summary>
        public bool GetSkillIsDeployment(int skillId)
        {
            return GetSkillDeploymentSlot(skillId) >= 0;
        }

        /// <summary>
        /// 技能已部署在插槽
        /// </summary>
        public int GetSkillDeploymentSlot(int skillId)
        {
            if (skillId == 0) return -1;//技能不存在
            foreach (var item in _depData)
            {
                if (item.Value.skillId == skillId) return item.Value.slotId;
            }
            return -1;
        }

        // 获取空闲插槽栈
        public Queue<int> GetSkillLeisureSlot()
        {
            var slots = DepData.Values.ToList();
            Queue<int> freeSlots = new Queue<int>();
            foreach (var item in slots)
            {
                if (item.skillId == 0) freeSlots.Enqueue(item.slotId);
            }
            return freeSlots;
        }
    }

    /// <summary>
    /// Builds the pad wrappers, binds the lists and buttons, and installs OnChangeUpdata as the
    /// cache's change callback. OnCreate must run before OnShow, which uses _optCache.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _optCache = new OptCache();
        
        _skillMsgInfoCom = new SkillMsgInfoCom(this.view, this._uiMid.skillInfo);
        _optCache.OnChange = OnChangeUpdata;
        //初始化技能图标， 设置技能点击事件
        for (int i = 1; i <= 8; i++)
        {
            // Copies the loop variable so each click closure captures its own button number from 1
            // to 8.
            int c = i;
            var btnSkill = _uiMid.skillPad.GetChild("btnSkill" + c).asButton;
            var skillBtnSkill = new SkillBtnSkill1(view,btnSkill);
            skillBtnSkill.SetSkill(0, 1, c, 1, 1, 0);

            //绑定手动点击部署
            skillBtnSkill.skillItem.onClick.Set(() => {
                // Tapping a pad slot deploys only in deployment mode, and only when the info panel
                // shows a skill. The slot is the button's 0-based position, so btnSkill3 deploys
                // into slot 2.
                if (!IsDeplymentMode) return;
                var skillId = _skillMsgInfoCom.GetSkillId();
                if (skillId == 0) return;
                _optCache.SetSkillDeployment(skillId, _skillPadBtnSkills.IndexOf(skillBtnSkill));
                OnSkillDeployment();
            });
            _skillPadBtnSkills.Add(skillBtnSkill);
        }

        _sLToggle = _uiMid.skillList.GetChild("toggle").asList;
        _cbg = _uiMid.skillList.GetController("cbg");
        _sLSkillList = _uiMid.skillList.GetChild("skillList").asList;

        _sLSkillList.itemRenderer = SetSLSkillListItemRenderer;
        // Scroll start and end toggle _onDragScroll, so that dragging the list is not taken for
        // dragging a skill.
        _sLSkillList.scrollPane.onScroll.Add(StartDragPane);
        _sLSkillList.scrollPane.onScrollEnd.Add(EndDragPane);
        _sLSkillList.SetVirtual();

        _uiMid.toggle.itemRenderer = SetToggleItemRenderer;
        // Three deployment-group tabs. Their index is 0-based, while SkillModule's page numbers
        // are 1-based.
        _uiMid.toggle.numItems = 3;

        _uiMid.btnUse.onClick.Set(OnClickUse);
        _uiMid.btnAutoUse.onClick.Set(OnClickAutoUse);
        _uiMid.mask.onClick.Set(OnClickExitUse);

        _uiMid.tipsLine.GetChild("title").text = LanguageManager.Get("SkillView_SkillDeployMentTips");

        _uiMid.change.onClick.Set(()=> {
            // Switches the cache to the group SkillModule picks for the change button, then
            // redraws as a group change.
            _optCache.SetGroupChange(Singleton<SkillModule>.Instance.GetChangeDeploymentSub());
            OnSkillViewRefashOptDep(SkillModule.SkillSchemeOptType.OptGroup);
        });

        _uiMid.btnOk.onClick.Set(() =>
        {
            // The button is grey while the switch cooldown runs (see OnTextUpdata), so the click
            // only shows a tip.
            if (_uiMid.btnOk.grayed) {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("Skill_22"));
                return;
            }
            //判断技能是否有更改
            if (_optCache.IsChange)
            {
                Singleton<SkillModule>.Instance.ReqSkillDeployment(_optCache.ShowGroup, _optCache.DepData);
            }
            else
            {
                Singleton<SkillModule>.Instance.ReqSchemeSkillGroupChange(Singleton<SkillModule>.Instance.NowSchemeId, _optCache.ShowGroup);
            }
        });

        _uiMid.btnSelOptList.itemRenderer = OnSelOptItemRenderer;
    }

    public override void OnShow(int pageType, object obj)
    {
        // Sets up the two faction tabs of the skill list before UpdateUI clicks one of them.
        InitBtnScheme(0);
        InitBtnScheme(1);

        _optCache.SetGroupChange(Singleton<SkillModule>.Instance.NowSkillSchemeData.curskillGroup);

        // For a scheme with factionId 0 and schemeId 1, control passes to SkillView: it opens the
        // panel or calls OnSkillFactionNull, and this view skips UpdateUI.
        if (Singleton<SkillModule>.Instance.NowSkillSchemeData.factionId == 0 && Singleton<SkillModule>.Instance.NowSkillSchemeData.schemeId == 1)
        {
            var view = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.SkillView.name) as SkillView;
            if (view == null)
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillView, 0);
            }
            else
            {
                view.OnSkillFactionNull();
            }
            return;
        }

        UpdateUI();

        _keys = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Keys.ToList();
        _uiMid.btnSelOptList.numItems = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
    }

    public void UpdateUI(object parm = null)
    {
        AutoSelFaction();
        // Simulates a tap on the group tab for SkillModule's current page. The page is 1-based,
        // hence the -1. The tap runs ToggleBtnClickCall.
        _uiMid.toggle.GetChildAt(Singleton<SkillModule>.Instance.GetDeploymentSubInPage(-1) - 1).onClick.Call();
    }


    public override void OnAddUIListener()
    {
        // Each listener added here is removed in OnRemoveUIListener with the same handler, so the
        // two methods must stay paired.
        AddListener(UIEventType.SkillViewRefashOpt, OnSkillViewRefashOpt);
        AddListener(UIEventType.SkillDeployment, OnSkillDeployment);

        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_Metamorphif_skill, OnTransformation);
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)PropCode.Attr_SwitchingSchemeCD, OnSwitchingSchemeCD);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SkillViewRefashOpt, OnSkillViewRefashOpt);
        RemoveListener(UIEventType.SkillDeployment, OnSkillDeployment);

        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_Metamorphif_skill, OnTransformation);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_SwitchingSchemeCD, OnSwitchingSchemeCD);
    }


    /// <summary>
    /// 变身切换
    /// </summary>
    public void OnTransformation(object obj)
    {
        // A transformation can change the scheme's current group, so the cache is reloaded from it
        // and any unsaved edits are dropped.
        _optCache.SetGroupChange(Singleton<SkillModule>.Instance.NowSkillSchemeData.curskillGroup);
    }

    //使用该技能
    private void OnClickUse()
    {
        // Acts on the skill in the info panel. A deployed skill is removed from its slot at once.
        // An undeployed one turns on deployment mode, and a later pad tap places it.
        var skillId = _skillMsgInfoCom.GetSkillId();
        if (skillId == 0) return;

        int slotId = _optCache.GetSkillDeploymentSlot(skillId);
        if (slotId >= 0)
        {
            _optCache.SetSkillDeployment(0, slotId);
            OnSkillDeployment();
            return;
        }
        IsDeplymentMode = true;
    }

    //设置技能列表子项渲染
    void SetSLSkillListItemRenderer(int index, GObject item)
    {
        // The list is virtual, so the same GObject is reused for different indices. The wrapper
        // cached for the index is pointed at the current object instead of being created again.
        GButton btn_skill = item.asButton;
        //从列表数据读取技能数据
        var dataList = (item.parent.asList.data as List<SkillPlayerMeta>);
        int skillId = dataList[index].SkillID;
        int skillLv = Singleton<SkillModule>.Instance.GetSkillLevel(skillId);

        SkillBtnSkill1 skill;
        if (!_skillBtnSkills.TryGetValue(index, out skill))
        {
            skill = new SkillBtnSkill1(view,btn_skill);
            _skillBtnSkills.Add(index, skill);
        }
        else
        {
            skill.SetItem(btn_skill);
        }

        // cSel 1 marks list items whose skill sits in a slot of the cache being edited.
        int used = _optCache.GetSkillIsDeployment(skillId) ? 1 : 0;
        skill.SetSkill(skillId, 1, index + 1, cSel: used);
        // The (skillId, level) tuple stored in data is what the touch handlers and OnClickPadSkill
        // cast back.
        skill.skillItem.data = (skillId, skillLv);

        //绑定技能点点击事件
        skill.skillItem.onClick.Set(() =>
        {
            // Selecting a list item fills the info panel, sets the use/remove state, and redraws
            // the pad so the matching slot is highlighted.
            _skillMsgInfoCom.SetSkillInfo(skillId, skillLv);
            _uiMid.cUse.selectedIndex = _optCache.GetSkillIsDeployment(skillId) ? 1 : 0;
            _sLSkillList.selectedIndex = index;
            SetSkillPad();
        });
        skill.skillItem.onTouchMove.Add(OnTouchMove);
        skill.skillItem.onTouchEnd.Add(OnTouchEnd);

    }

    //主界面刷新
    private void OnSkillViewRefashOptDep(object obj)
    {
        // obj must be a SkillSchemeOptType, because it is unboxed directly. Whatever the case, the
        // use button state is then recomputed for the skill in the info panel.
        SkillModule.SkillSchemeOptType type = (SkillModule.SkillSchemeOptType)obj;
        switch (type)
        {
            case SkillModule.SkillSchemeOptType.OptUnlock:
                // After an unlock, the cache, faction tab and pad are rebuilt, and so is the
                // scheme list with its key snapshot, because schemes may have been added.
                _optCache.SetGroupChange(Singleton<SkillModule>.Instance.NowSkillSchemeData.curskillGroup);
                AutoSelFaction();
                SetSkillPad();
                _keys = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Keys.ToList();
                _uiMid.btnSelOptList.numItems = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
                break;
            case SkillModule.SkillSchemeOptType.OptSel:
                _optCache.SetGroupChange(Singleton<SkillModule>.Instance.NowSkillSchemeData.curskillGroup);
                AutoSelFaction();
                SetSkillPad();
                break;
            case SkillModule.SkillSchemeOptType.OptReName:
                // A rename keeps the same keys, so resetting the row count is enough to redraw the
                // titles.
                _uiMid.btnSelOptList.numItems = Singleton<SkillModule>.Instance.DictMySkillSchemeData.Count;
                break;
            case SkillModule.SkillSchemeOptType.OptGroup:
                // Tapping the mask exits deployment mode before the pad and list are redrawn.
                // _cbg's 0-based index plus one gives the faction shown.
                _uiMid.mask.onClick.Call();
                SetSkillPad();
                SetSkillList(_cbg.selectedIndex + 1);
                break;
            default:
                break;
        }
        _uiMid.cUse.selectedIndex = _optCache.GetSkillIsDeployment(_skillMsgInfoCom.GetSkillId()) ? 1 : 0;
    }

    //主界面刷新
    private void OnSkillViewRefashOpt(object obj)
    {
        OnSkillViewRefashOptDep(obj);
        // After refreshing, the shown group is reloaded from the scheme, so the snapshot matches
        // the server and IsChange goes back to false.
        _optCache.SetGroupChange(_optCache.ShowGroup);
    }

    //部署事件
    private void OnSkillDeployment(object obj = null)
    {
        // A SkillDeployment payload means the server has accepted a deployment. The cache is
        // reloaded and the player is asked whether to make the shown group current. Any other call
        // is a local edit: deployment mode ends, and the pad, list and use state are redrawn.
        if(obj is SkillDeployment)
        {
            _optCache.SetGroupChange(_optCache.ShowGroup);
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Skill_23"), ()=> { 
                Singleton<SkillModule>.Instance.ReqSchemeSkillGroupChange(Singleton<SkillModule>.Instance.NowSchemeId, _optCache.ShowGroup); 
            });
        }
        else
        {
            _uiMid.mask.onClick.Call();
            SetSkillPad();
            _sLSkillList.RefreshVirtualList();
            _uiMid.cUse.selectedIndex = _optCache.GetSkillIsDeployment(_skillMsgInfoCom.GetSkillId()) ? 1 : 0;
        }
    }

    void SetToggleItemRenderer(int index, GObject item)
    {
        GComponent item_com = item.asCom;
        // The tab title is a format string filled with the 1-based group number.
        item_com.GetChild("title").asTextField.text = string.Format(LanguageManager.Get("SkillView_SkillDeploymentName"),index+1);
        item_com.data = index;
        //绑定主对象的跳转
        item_com.onClick.Add(ToggleBtnClickCall);
    }

    //技能列表页签跳转
    private void ToggleBtnClickCall(EventContext context)
    {
        // Converts the tab's 0-based data to a 1-based page number. Tapping the page already shown
        // only redraws the pad and keeps the tab selected. Any other page loads the group
        // SkillModule maps it to.
        int index = (int)(context.sender as GButton).data + 1;
        
        if (index == Singleton<SkillModule>.Instance.GetDeploymentSubInPage(_optCache.ShowGroup))
        {
            SetSkillPad();
            _uiMid.toggle.selectedIndex = index -1;
        }
        else
        {
            _optCache.SetGroupChange(Singleton<SkillModule>.Instance.GetChangeDeployment(index));
            OnSkillViewRefashOptDep(SkillModule.SkillSchemeOptType.OptGroup);
        }
    }

    public void SetSkillList(int faction)
    {
        // Builds the list for one faction. Derivant skills with no SpecialTypeArg are left out,
        // and the rest are sorted by Order. numItems is set to 0 before the new data so every
        // visible item is rendered again.
        if (Singleton<SkillModule>.Instance.NowSkillSchemeData == null) return;

        List<SkillPlayerMeta> skillIds = new List<SkillPlayerMeta>();
        foreach (var item in Singleton<SkillModule>.Instance.NowSkillSchemeData.dictSkillUpgradeMap)
        {
            _skillKey["skillId"] = item.Key;
            _skillKey["level"] = item.Value;
            var config = (SkillPlayerMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey);
            if (config.Faction == faction)
            {
                if(config.SpecialType != EnumSkillSpecialType.Derivant || config.SpecialTypeArg != null)
                    skillIds.Add(config);
            }
        }
        skillIds.Sort((SkillPlayerMeta a, SkillPlayerMeta b) => { return a.Order.CompareTo(b.Order); });
        _cbg.selectedIndex = faction -1;
        _sLSkillList.numItems = 0;
        _sLSkillList.data = skillIds;
        _sLSkillList.numItems = skillIds.Count;
        // A non-empty list scrolls to its first item and taps it, which fills the info panel. An
        // empty list hides the panel and the use button.
        if (skillIds.Count > 0)
        {
            _skillMsgInfoCom._skillInfo.visible = true;
            _uiMid.btnUse.visible = true;
            _sLSkillList.ScrollToView(0);
            
            //中间内容显示数据
            _sLSkillList.GetChildAt(0).onClick.Call();
            _sLSkillList.selectedIndex = 0;
        }
        else
        {
            _skillMsgInfoCom._skillInfo.visible = false;
            _uiMid.btnUse.visible = false;
        }
    }

    //更新技能原点数据
    public void SetSkillPad(int curskillGroup = 0)
    {
        // First pass: every slot is reset to an empty state with no drag handlers, and its lock
        // controller is set from FunOpenManager. A slot that unlocks next shows its unlock level,
        // read from the character's CharacterCreation config for the current sex and job.
        var skillDeploymentDatas = _optCache.DepData;
        //锁定插槽
        for (int i = 0; i < _skillPadBtnSkills.Count; i++)
        {
            var deployment = _skillPadBtnSkills[i];
            deployment.SetSkillMsg(0, 0);
            deployment.skillItem.data = (0, 0);
            deployment.skillItem.onClick.Add(OnClickPadSkill);
            deployment.skillItem.onTouchMove.Remove(OnTouchMove);
            deployment.skillItem.onTouchEnd.Remove(OnTouchEnd2);
            deployment.skillItem.selected = false;
            var state = Singleton<FunOpenManager>.Instance.GetSkillSlotState(i);

            deployment.ctLock.selectedIndex = (int)state;
            if(state == EnumSkillSlotState.NextUnLock)
            {
                int key = CharacterCreationDao.ConvertId((int)Singleton<HeroModel>.Instance.GetSex(), (int)Singleton<HeroModel>.Instance.GetJob());
                var config = (CharacterCreationMeta)Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, key);
                if (config.SkillOpen.TryGetValue(i, out var openLv))
                {
                    deployment.lockLv.SetVar("lv", openLv.ToString()).FlushVars();
                }
            }
        }

        //根据配置表信息更新技能原点数据
        var skillIds = _sLSkillList.data as List<SkillPlayerMeta>;
        int showSkillId = 0;
        if(_sLSkillList.selectedIndex > -1) showSkillId = skillIds[_sLSkillList.selectedIndex].SkillID;

        foreach (var item in skillDeploymentDatas.Values)
        {
            if (item.slotId >= _skillPadBtnSkills.Count || item.slotId < 0) continue;

            var deployment = _skillPadBtnSkills[item.slotId];
            int skillLv = Singleton<SkillModule>.Instance.GetSkillLevel(item.skillId);
            deployment.SetSkillMsg(item.skillId, skillLv);
            deployment.skillItem.data = (item.skillId, skillLv);
            deployment.skillItem.onClick.Add(OnClickPadSkill);
            deployment.skillItem.onTouchMove.Add(OnTouchMove);
            deployment.skillItem.onTouchEnd.Add(OnTouchEnd2);
            if (showSkillId == 0)
            {
                deployment.skillItem.selected = false;
            }
            else
            {
                deployment.skillItem.selected = showSkillId == item.skillId;
            }
        }

        // Redrawing the pad also refreshes the cooldown display and restarts its timer.
        StartTextTime();
    }

    //更新技能原点选中
    public void OnClickPadSkill(EventContext context)
    {
        //拖拽部署模式下不允许选择技能
        if (IsDeplymentMode) return;
        // Empty slots cannot be selected. Otherwise only this slot stays selected, the info panel
        // shows its skill, and the list selection moves to the same skill without scrolling.
        var skillPad = context.sender as GButton;
        //获取当前技能数据
        (int skillId,int skillLv) = ((int skillId,int skillLv))skillPad.data;
        //没有技能点击无反馈
        if(skillId == 0) {
            skillPad.selected = false;
            return;
        }
        //取消之前的选中技能
        foreach (var item in _skillPadBtnSkills)
        {
            item.skillItem.selected = false;
        }
        //显示技能信息
        skillPad.selected = true;
        _skillMsgInfoCom.SetSkillInfo(skillId,skillLv);
        _uiMid.cUse.selectedIndex = _optCache.GetSkillIsDeployment(skillId) ? 1 : 0;

        //跳转到技能选择列表选中技能
        var skills = _sLSkillList.data as List<SkillPlayerMeta>;
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].SkillID == skillId)
            {
                _sLSkillList.selectedIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// 设置技能位置UI选中状态
    /// </summary>
    /// <param name="cSel"></param>
    public void SetSkillPadSel(int cSel)
    {
        for (int i = 0; i < _skillPadBtnSkills.Count; i++)
        {
            _skillPadBtnSkills[i].cSel.selectedIndex = cSel;
        }
    }

    public void AutoSelFaction()
    {
        // Counts faction 1 skills as +1 and faction 2 skills as -1 over the scheme's skills. For
        // example, three of each gives 0, and ties go to faction 1. The tab is tapped so its
        // InitBtnScheme handler builds the list.
        int factionBalance = 0;

        foreach (var item in Singleton<SkillModule>.Instance.NowSkillSchemeData.dictSkillUpgradeMap)
        {
            _skillKey["skillId"] = item.Key;
            _skillKey["level"] = item.Value;
            var config = (SkillPlayerMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey);
            if (config != null)
            {
                if (config.Faction == 1) factionBalance += 1;
                else if (config.Faction == 2) factionBalance -= 1;
            }
        }
        if (factionBalance >= 0)
        {
            _sLToggle.GetChildAt(0).onClick.Call();
        }
        else
        {
            _sLToggle.GetChildAt(1).onClick.Call();
        }
        _sLToggle.selectedIndex = factionBalance >= 0 ? 0 : 1;
    }


    /// <summary>
    /// Runs only from OnTouchMove, on the first move of a drag. It shows the drag mask, turns off
    /// list scrolling, and moves the floating button to the touch with the dragged icon.
    /// </summary>
    void OnTouchBegin(EventContext context)
    {
        if (IsDeplymentMode) return;

        _uiMid.onDragMask.visible = true;

        GLoader icon_sender = (context.sender as GButton).GetChild("icon").asLoader;
        Vector2 startPos = this.view.GlobalToLocal(context.inputEvent.position);

        GButton copy = GetTempButton();

        _sLSkillList.scrollPane.touchEffect = false;//核心:禁用SkillList滚动
        copy.visible = true;
        copy.SetXY(startPos.x, startPos.y);
        copy.GetChild("icon").asLoader.url = icon_sender.url;

        _onDraw = true;
    }

    private void OnTouchMove(EventContext context)
    {
        // A drag starts only when the list is not scrolling, the item holds a skill, and the touch
        // has been held at least 0.15 seconds. Until then, moves do nothing.
        if (_onDragScroll) return;

        (int skillId, int skillLv) = ((int skillId, int skillLv))(context.sender as GButton).data;
        if (context.inputEvent.holdTime < 0.15f || skillId == 0) return;
        if (!_onDraw) OnTouchBegin(context);
        //循环跟随鼠标移动
        Vector2 startPos = this.view.GlobalToLocal(context.inputEvent.position);

        GButton copy = GetTempButton();
        copy.SetXY(startPos.x, startPos.y);

    }

    /// <summary>
    /// Handles releasing a dragged list item. The floating button is removed and scrolling is
    /// turned back on before the release point is hit-tested.
    /// </summary>
    private void OnTouchEnd(EventContext context)
    {
        if (_onDragScroll) return;

        var sender = context.sender as GButton;
        ClearTempButton();
        _sLSkillList.scrollPane.touchEffect = true;

        // Flips y against the stage height and feeds the point back through SetCustomInput, so
        // touchTarget reports what lies under the finger at release.
        Vector2 position = new Vector2(context.inputEvent.position.x, Stage.inst.height - context.inputEvent.position.y);
        Stage.inst.SetCustomInput(position);

        GObject target = GRoot.inst.touchTarget;
        if (target != null)
        {
            var getTarget = target;
            GButton targetButton = null;
            // Walks up from the touched object to the nearest GButton, because the hit may land on
            // a child such as the icon.
            while (getTarget != null)
            {
                targetButton = getTarget as GButton;
                if (targetButton != null) break;
                getTarget = getTarget.parent;
            }
            if(targetButton != null && targetButton.name.Contains("btnSkill"))
            {
                // Pad buttons are named btnSkill1 to btnSkill8. The text after the 8-letter
                // prefix, minus one, is the slot, so btnSkill4 gives slot 3.
                int slot = int.Parse(targetButton.name.Substring(8)) - 1;
                (int skillId, int skillLv) = ((int skillId, int skillLv))sender.data;
                (int targetSkillId, int targetSkillLv) = ((int skillId, int skillLv))targetButton.data;
                // Dropping a skill onto the slot that already holds it ends the drag with no edit
                // and no redraw.
                if (skillId == targetSkillId)
                {
                    _onDraw = false;
                    //触控区域关闭
                    _uiMid.onDragMask.visible = false;
                    //关闭强制点击抬起
                    Stage.inst.SetCustomInput(context.inputEvent.position, false);
                    return;
                }
                int preSlot = _optCache.GetSkillDeploymentSlot(skillId);
                int toSlot = _optCache.GetSkillDeploymentSlot(targetSkillId);
                if (preSlot >= 0)
                {
                    _optCache.SetSkillDeployment(0, preSlot);
                }
                if (toSlot >= 0)
                {
                    _optCache.SetSkillDeployment(0, preSlot);
                }
                _optCache.SetSkillDeployment(skillId, slot);
                
            }
        }

        //最终关闭强制点击抬起
        Stage.inst.SetCustomInput(context.inputEvent.position, false);
        _uiMid.onDragMask.visible = false;
        _onDraw = false;
        OnSkillDeployment();
    }
    /// <summary>
    /// Handles releasing a dragged pad slot. A tap with no drag ends over the same button, so it
    /// returns through the same-skill check.
    /// </summary>
    private void OnTouchEnd2(EventContext context)
    {
        var sender = context.sender as GButton;
        ClearTempButton();
        _sLSkillList.scrollPane.touchEffect = true;

        Vector2 position = new Vector2(context.inputEvent.position.x, Stage.inst.height - context.inputEvent.position.y);
        Stage.inst.SetCustomInput(position);

        var target = GRoot.inst.touchTarget;
        (int skillId, int skillLv) = ((int skillId, int skillLv))sender.data;
        if (target != null)
        {
            var getTarget = target;
            GButton targetButton = null;
            while (getTarget != null)
            {
                targetButton = getTarget as GButton;
                if (targetButton != null) break;
                getTarget = getTarget.parent;
            }
            if (targetButton != null && targetButton.name.Contains("btnSkill"))
            {
                int slot = int.Parse(targetButton.name.Substring(8)) - 1;
                (int targetSkillId, int targetSkillLv) = ((int skillId, int skillLv))targetButton.data;
                if (skillId == targetSkillId)
                {
                    _onDraw = false;
                    //触控区域关闭
                    _uiMid.onDragMask.visible = false;
                    //关闭强制点击抬起
                    Stage.inst.SetCustomInput(context.inputEvent.position, false);
                    return;
                }
                int preSlot = _optCache.GetSkillDeploymentSlot(skillId);
                int toSlot = _optCache.GetSkillDeploymentSlot(targetSkillId);
                if (preSlot >= 0)
                {
                    _optCache.SetSkillDeployment(0, preSlot);
                }
                if (toSlot >= 0)
                {
                    _optCache.SetSkillDeployment(0, preSlot);
                }
                //异位同交换位置
                if(preSlot >= 0 && toSlot >= 0)
                {
                    _optCache.SetSkillDeployment(skillId, toSlot);
                    _optCache.SetSkillDeployment(targetSkillId, preSlot);
                }
                else
                {
                    _optCache.SetSkillDeployment(skillId, slot);
                }

                //触控区域关闭
                _uiMid.onDragMask.visible = false;
                //关闭强制点击抬起
                Stage.inst.SetCustomInput(context.inputEvent.position, false);
                _onDraw = false;
                OnSkillDeployment();

                return;
            }
        }
        //避免设备抬起事件在不命中的情况下会忘记关闭
        _uiMid.onDragMask.visible = false;
        Stage.inst.SetCustomInput(context.inputEvent.position, false);
        
        _onDraw = false;

        int currentSlotId = _optCache.GetSkillDeploymentSlot(skillId);
        _optCache.SetSkillDeployment(0, currentSlotId);
        OnSkillDeployment();
    }

    /// <summary>
    /// A single floating button is created on demand. It is centred on its pivot, scaled up, and
    /// sorted above everything, so it can follow the finger. ClearTempButton disposes it, and the
    /// next drag creates a new one.
    /// </summary>
    GButton GetTempButton()
    {
        if (_tempButton == null)
        {
            _tempButton = UIPackage.CreateObjectFromURL("ui://Common/btnSkill1").asButton;
            //顶替全局拖拽对象
            _tempButton.SetPivot(0.5f, 0.5f, true);
            _tempButton.GetController("cSkillType").selectedIndex = 1;
            _tempButton.SetScale(_itemOffSetScale, _itemOffSetScale);
            _tempButton.sortingOrder = int.MaxValue;
            this.view.AddChild(_tempButton);
        }

        return _tempButton;
    }
    void ClearTempButton()
    {
        if(_tempButton != null)
        {
            this.view.RemoveChild(_tempButton);
            _tempButton.Dispose();
            _tempButton = null;
        }
    }
    private void StartDragPane(EventContext context)
    {
        _onDragScroll = true;
    }

    private void EndDragPane(EventContext context)
    {
        _onDragScroll = false;
    }

    //关闭拖拽模式
    private void OnClickExitUse()
    {
        IsDeplymentMode = false;
    }

    //自动部署
    private void OnClickAutoUse()
    {
        // Fills free slots with undeployed skills of faction 1 or 2, taken in Order. For example,
        // free slots [2, 5] and skills B, C, D all undeployed give B in slot 2 and C in slot 5,
        // and D is skipped once the queue is empty.
        var cSkillSchemeData = Singleton<SkillModule>.Instance.NowSkillSchemeData;
        var freeSlots = _optCache.GetSkillLeisureSlot();
        if (freeSlots.Count == 0) return;
        List<SkillPlayerMeta> skillIds = new List<SkillPlayerMeta>();
        foreach (var item in cSkillSchemeData.dictSkillUpgradeMap)
        {
            _skillKey["skillId"] = item.Key;
            _skillKey["level"] = item.Value;
            var config = (SkillPlayerMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillDB, _skillKey);
            if (config.Faction != 0)
            {
                if (config.SpecialType != EnumSkillSpecialType.Derivant || config.SpecialTypeArg != null)
                {
                    skillIds.Add(config);
                }
            }
        }
        skillIds.Sort((SkillPlayerMeta a, SkillPlayerMeta b) => { return a.Order.CompareTo(b.Order); });
        foreach (var item in skillIds)
        {
            if (freeSlots.Count == 0) break;
            var skillId = item.SkillID;

            if (_optCache.GetSkillDeploymentSlot(skillId) < 0)
            {
                int slot = freeSlots.Dequeue();
                _optCache.SetSkillDeployment(skillId, slot);
            }
        }
        OnSkillDeployment();
    }
    public override void OnHide()
    {
        base.OnHide();
        // Hiding in the middle of a drag would otherwise leave the floating button on the view.
        ClearTempButton();
    }

    private void InitBtnScheme(int index)
    {
        // Tab index 0 or 1 becomes faction 1 or 2. The tab's title comes from SkillFactionDB for
        // the hero's job and that faction.
        int factionId = index + 1;
        GameData key = new GameData();
        int job = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Job);
        key["Job"] = job;
        key["Faction"] = (SkillFactionType)factionId;
        SkillFactionMeta cSkillFactionMeta = (SkillFactionMeta)Singleton<DaoManager>.Instance.Query(DBName.SkillFactionDB, key);

        GButton btn_scheme = _sLToggle.GetChildAt(index).asButton;
        btn_scheme.GetController("cScheme").selectedIndex = index;
        
        btn_scheme.onClick.Add(() =>
        {
            SetSkillList(factionId);
        });
        btn_scheme.title = cSkillFactionMeta.FactionName;
    }

    private void OnSwitchingSchemeCD(object obj = null)
    {
        StartTextTime();
    }

    /// <summary>
    /// 开始计时器
    /// </summary>
    private void StartTextTime()
    {
        // The cooldown is the stored end time minus the server time in seconds. The old timer is
        // cancelled and the display refreshed at once, then OnTextTime runs every second, cd
        // times. For example, cd 90 gives 90 ticks.
        int cd = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SwitchingSchemeCD) - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        CancelTextTime();
        OnTextTime();
        if (cd > 0)
        {
            Timers.inst.Add(1f, cd, OnTextTime, cd);
        }
    }

    /// <summary>
    /// 定时处理方法
    /// </summary>
    private void OnTextTime(object obj = null)
    {
        OnTextUpdata();
    }

    /// <summary>
    /// 取消计时器
    /// </summary>
    private void CancelTextTime()
    {
        Timers.inst.Remove(OnTextTime);
    }

    /// <summary>
    /// 更新CD时间
    /// </summary>
    private void OnTextUpdata()
    {
        int cd = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SwitchingSchemeCD) - Singleton<TimeManager>.Instance.ServerTimeSecInt;

        // During the cooldown, the confirm button is grey and shows the remaining time. Afterwards
        // its "sel" marker shows whether slot edits or a group switch are pending.
        if (cd > 0)
        {
            _uiMid.btnOk.grayed = true;
            _uiMid.cdTime.visible = true;
            _uiMid.cdTime.text = Singleton<TimeManager>.Instance.ConvertSecToTimeStr(cd, false, "HH:mm:ss", "mm:ss", "mm:ss");
            _uiMid.btnOk.GetChild("sel").visible = false;
        }
        else
        {
            _uiMid.btnOk.grayed = false;
            _uiMid.cdTime.visible = false;
            _uiMid.btnOk.GetChild("sel").visible = _optCache.IsChange || _optCache.IsPageChange;
        }
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    private void OnChangeUpdata()
    {
        // OptCache calls this after every change. The marker stays hidden while the cooldown greys
        // the button.
        GObject sel = _uiMid.btnOk.GetChild("sel");
        if (_uiMid.btnOk.grayed)
        {
            sel.visible = false;
            return;
        }

        sel.visible = _optCache.IsChange || _optCache.IsPageChange;
    }

    private void OnClickSelOpt(EventContext context)
    {
        // Holding a scheme row longer than 0.2 seconds opens the scheme management panel. A
        // shorter tap on a scheme other than the current one asks for confirmation, then requests
        // the switch.
        if (context.inputEvent.holdTime > 0.2f)
        {
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillOptView, 0);
            return;
        }
        GButton sender = context.sender as GButton;
        int schmeId = (int)sender.data;
        if (schmeId == Singleton<SkillModule>.Instance.NowSchemeId) return;
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("SkillView_SkillFactionResetDesc5"), () =>
        {
            Singleton<SkillModule>.Instance.ReqSelSkillSchemeOpt(schmeId);
        });
    }

    private void OnSelOptItemRenderer(int index, GObject item)
    {
        GButton row = item as GButton;
        Controller sel = (item as GButton).GetController("sel");
        // Row index maps through _keys to a scheme. The row is marked when that scheme is current,
        // and its data holds the schemeId for OnClickSelOpt.
        int key = _keys[index];
        SkillSchemeData data = Singleton<SkillModule>.Instance.DictMySkillSchemeData[key];
        sel.selectedIndex = data.schemeId == Singleton<SkillModule>.Instance.NowSchemeId ? 1 : 0;
        row.title = Singleton<SkillModule>.Instance.GetSchemeName(data.schemeName, data.schemeId);
        row.data = data.schemeId;
        row.onTouchEnd.Add(OnClickSelOpt);
    }

}
