/*
 * Shows the saved auto-attack slots as a row of skill icons with cooldown overlays and editable
 * repeat intervals, and hosts AutoAttackSkillSelCom for choosing a slot's skill. UpdateUI reloads
 * the saved slot dictionary, re-renders the row and starts a repeating timer that OnHide must
 * stop. Clicking an icon refreshes the deployed-skill list, records the slot in cSelect, switches
 * cInSel to 1 and preselects the slot's current skill. Interval edits, auto sort and clear all
 * write through SkillModule and persist.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutoAttackSkillSettingCom : GComponent
{
    public const string URL = "ui://AutoAttack/AutoAttackSkillSettingCom";

    //自动生成代码
    public Controller cSelect;
    Controller _cInSel;
    GList _bottom;
    GButton _btnAutoSort;
    GButton _btnUnAutoSort;
    GButton _btnGoSkillView;
    GGraph _mask;

    AutoAttackSkillSelCom _selCom;

    /// <summary>
    /// Child references per rendered slot component, built once per component; OnTimer walks all of
    /// them.
    /// </summary>
    Dictionary<GComponent, BtnSkillInfo> _skillBtn = new Dictionary<GComponent, BtnSkillInfo>();

    /// <summary>
    /// Saved slots keyed by auto slot index, read as 0 to Count-1 by the renderer.
    /// </summary>
    Dictionary<int, SkillAutoData> _skills;

    List<SkillDeploymentData> _mySkills;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        //自动生成代码
        cSelect = this.GetController("cSelect");
        _cInSel = this.GetController("cInSel");
        _bottom = this.GetChild("bottom").asList;
        _selCom = this.GetChild("selCom") as AutoAttackSkillSelCom;
        _btnAutoSort = this.GetChild("btnAutoSort").asButton;
        _btnUnAutoSort = this.GetChild("btnUnAutoSort").asButton;
        _btnGoSkillView = this.GetChild("btnGoSkillView").asButton;
        _mask = this.GetChild("mask").asGraph;
        _selCom.SetSettingCom(this);

        _mask.onClick.Add(OnClickMask);
        _btnAutoSort.onClick.Add(OnClickAutoSort);
        _btnUnAutoSort.onClick.Add(OnClickUnAutoSort);
        _btnGoSkillView.onClick.Add(OnClickGoSkillView);
        _bottom.itemRenderer = OnBottomRenderer;
    }

    public void UpdateUI()
    {
        _cInSel.selectedIndex = 0;
        cSelect.selectedIndex = 0;

        _skills = Singleton<SkillModule>.Instance.GetAutoSkillSaveList();

        _bottom.data = _skills;
        // Setting numItems calls OnBottomRenderer for each slot index.
        _bottom.numItems = _skills.Count;

        // Runs every 0.05 seconds with repeat 0, so it keeps running until OnHide removes it.
        Timers.inst.Add(0.05f, 0, OnTimer);
    }

    public void OnHide()
    {
        Timers.inst.Remove(OnTimer);
    }

    void OnTimer(object obj)
    {
        foreach (var item in _skillBtn)
        {
            var sl = item.Value;
            if (sl.skillData != null)
            {
                var percent = sl.skillData.GetRemainCDPercent();
                sl.imgCD.fillAmount = percent;
                sl.imgCD.visible = percent > 0;
                // Whole remaining seconds round up, so 2.3 shows 3; the text stays blank while the
                // cooldown is just starting (0.99 or more) or done.
                if (percent > 0 && percent < 0.99f)
                {
                    sl.txtTip.text = ((int)Mathf.Ceil(sl.skillData.GetRemainCD())).ToString();
                }
                else
                {
                    sl.txtTip.text = "";
                }
            }
        }
    }

    void UpdateMySkillList()
    {
        var skills = Singleton<SkillModule>.Instance.NowSkillSchemeData.GetCurSkillDeploymentDatas().Values.ToList();
        // The same list object is handed to the selection component, so this must run before
        // UpdateBottomList reads it.
        _mySkills = skills;
        _selCom.UpdateMySkill(_mySkills);
    }

    void OnBottomRenderer(int index, GObject item)
    {
        var data = _skills[index];
        var skillInfo = item as GComponent;

        BtnSkillInfo info;
        if (!_skillBtn.TryGetValue(skillInfo, out info))
        {
            var val = new BtnSkillInfo(skillInfo);
            info = val;
            _skillBtn.Add(skillInfo, val);
        }

        // OnTimer reads the skill from here, and an empty slot's null skill keeps it out of the
        // cooldown update.
        info.skillData = data.skillData;
        item.data = index;

        // The input, the item and the icon carry the slot index so their handlers can find the
        // saved slot.
        info.cdTime.data = index;
        if (data.skillData == null)
        {
            info.icon.url = "";
            info.cIsBuff.selectedIndex = 0;
            info.txtTip.text = "";
            info.imgCD.fillAmount = 0;
            info.imgCD.visible = false;
        }
        else
        {
            info.cdTime.text = data.interval.ToString();
            info.cdTime.onChanged.Add(OnCdTimeSetting);

            info.cIsBuff.selectedIndex = 0;
            info.icon.url = Singleton<SkillModule>.Instance.GetSkillIconPath(data.skillData.Meta.Icon);
        }

        skillInfo.GetChild("icon").data = index;
        skillInfo.GetChild("icon").onClick.Add(OnClickQuickSkill);
    }

    class BtnSkillInfo
    {
        public SkillData skillData;
        public GImage imgCD;
        public GTextField txtTip;
        public GLoader icon;
        public GTextInput cdTime;
        public Controller cIsBuff;

        public BtnSkillInfo(GComponent quickSkill)
        {
            imgCD = quickSkill.GetChild("imgCD").asImage;
            txtTip = quickSkill.GetChild("txtTip").asTextField;
            icon = quickSkill.GetChild("icon").asLoader;
            cdTime = quickSkill.GetChild("cdTime").asTextInput;
            cIsBuff = quickSkill.GetController("cIsBuff");
        }
    }

    //修改间隔
    void OnCdTimeSetting(EventContext eventContext)
    {
        //从UI修改
        var txtInput = (GTextInput)eventContext.sender;
        var autoSlot = (int)txtInput.data;
        var data = _skills[autoSlot];

        var sucTryParse = int.TryParse(txtInput.text, out var seconds);
        // Empty slots, text that is not a whole number and an unchanged value are ignored.
        if (data.skillData == null || !sucTryParse || seconds == data.interval)
        {
            return;
        }

        // The interval never goes below the skill's cooldown: cooldown 5 with input 3 saves 5,
        // input 8 saves 8.
        var useSecond = (int)Mathf.Round(Mathf.Max(data.skillData.Meta.Cd, seconds));

        Singleton<SkillModule>.Instance.SaveSkillBtn(autoSlot, data.slotId, useSecond);
        Singleton<SkillModule>.Instance.SaveSkillBtnData();
        txtInput.text = data.interval.ToString();
    }

    void OnClickMask(EventContext context)
    {
        _cInSel.selectedIndex = 0;
    }

    void OnClickQuickSkill(EventContext context)
    {
        UpdateMySkillList();

        var quickSkill = (GLoader)context.sender;
        cSelect.selectedIndex = (int)quickSkill.data;
        _cInSel.selectedIndex = 1;


        var data = Singleton<SkillModule>.Instance.GetAutoSkillSaveList()[cSelect.selectedIndex];
        // An empty slot passes 0, which UpdateBottomList never matches, so the first row with a
        // skill is preselected.
        int curSelSkillId = data.skillData == null ? 0 : data.skillData.SkillId;

        _selCom.UpdateBottomList(curSelSkillId);
    }

    void OnClickAutoSort(EventContext context)
    {
        UpdateMySkillList();

        // Auto slot i is pointed at deployment slot i for i from 0 to 7, each with interval 0.
        for (var i = 0; i < 8; i++)
        {
            Singleton<SkillModule>.Instance.SaveSkillBtn(i, i, 0);
        }

        Singleton<SkillModule>.Instance.SaveSkillBtnData();
        UpdateUI();
    }

    void OnClickUnAutoSort(EventContext context)
    {
        // Uses _skills from the last UpdateUI, so only slots rendered then are cleared to -1.
        for (var i = 0; i < _skills.Count; i++)
        {
            Singleton<SkillModule>.Instance.SaveSkillBtn(i, -1, 0);
        }

        Singleton<SkillModule>.Instance.SaveSkillBtnData();
        UpdateUI();
    }

    void OnClickGoSkillView(EventContext context)
    {
        Singleton<InterfaceJumpManager>.Instance.JumpInterface(5002,"", 0);
    }
}
