/*
 * Lets the player pick which deployed skill fills the auto-attack slot selected in
 * AutoAttackSkillSettingCom. The settings component first hands over the deployed-skill list
 * through UpdateMySkill. UpdateBottomList then renders one row per entry and clicks one row, so
 * the detail texts show that skill's cooldown, cost, range, name and effect. The clicked row's
 * deployment becomes the current choice. OK writes its slot id into the selected auto slot,
 * swapping with any other auto slot that already held it, and NO clears the selected auto slot;
 * both persist the change and ask the settings component to redraw.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;

public class AutoAttackSkillSelCom : GComponent
{
    public const string URL = "ui://AutoAttack/AutoAttackSkillSelCom";
    /// <summary>
    /// Stays null until a row is clicked; OnClickOK does nothing while it is null.
    /// </summary>
    SkillDeploymentData selDeploymentData;//当前选中的技能
    /// <summary>
    /// Set through SetSettingCom; its cSelect index names the auto slot that OK and NO write to.
    /// </summary>
    AutoAttackSkillSettingCom settingCom;

    //自动生成代码
    GList _bottomSel;
    GTextField _cdTime;
    GTextField _dis;
    GTextField _cost;
    GTextField _name;
    GTextField _nowEff;
    GButton _btnOk;
    GButton _btnNo;

    List<SkillDeploymentData> _mySkills;
    Dictionary<int, SkillAutoData> _skills;

    /// <summary>
    /// Row helpers cached by row index and rebound to the current row object on each render.
    /// </summary>
    Dictionary<int, SkillBtnSkill1> _skillBtnSkills = new Dictionary<int, SkillBtnSkill1>();

    Controller _cNull;

    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        //自动生成代码
        _bottomSel = this.GetChild("bottomSel").asList;
        _cdTime = this.GetChild("cdTime") as GTextField;
        _dis = this.GetChild("dis") as GTextField;
        _cost = this.GetChild("cost") as GTextField;
        _name = this.GetChild("name") as GTextField;
        _nowEff = this.GetChild("nowEff") as GTextField;
        _btnOk = this.GetChild("btnOk") as GButton;
        _btnNo = this.GetChild("btnNo") as GButton;
        _cNull = this.GetController("cNull");
        _btnOk.onClick.Add(OnClickOK);
        _btnNo.onClick.Add(OnClickNO);
        _bottomSel.itemRenderer = OnBottomSelRenderer;
    }


    public void UpdateMySkill(List<SkillDeploymentData> skills)
    {
        _mySkills = skills;
    }

    /// <summary>
    /// UpdateMySkill must be called first. If no row holds a skill, cNull index 1 shows the empty
    /// state. Otherwise the row matching skillId, or the first row holding a skill when none matches, is clicked so the
    /// detail texts fill in.
    /// </summary>
    public void UpdateBottomList(int skillId)
    {
        _skills = Singleton<SkillModule>.Instance.GetAutoSkillSaveList();

        var selItemI = 0;
        var allNull = true;
        // The first row with a nonzero skill id is taken, and any later row matching skillId
        // replaces it: ids 0, 12, 7 with skillId 7 pick row 2, and with skillId 0 or 99 pick row
        // 1.
        for (var i = 0; i < _mySkills.Count; i++)
        {
            if (_mySkills[i].skillId != 0)
            {
                if (_mySkills[i].skillId == skillId || allNull)
                {
                    selItemI = i;
                }

                allNull = false;
            }
        }

        _bottomSel.numItems = _mySkills.Count;
        if (allNull)
        {
            _cNull.selectedIndex = 1;
        }
        else
        {
            _cNull.selectedIndex = 0;
            // The row must exist before it can be clicked, so numItems is set first; the call runs
            // OnClickSelSkill for that row.
            _bottomSel.GetChildAt(selItemI).onClick.Call();
        }
    }

    public void SetSettingCom(AutoAttackSkillSettingCom com)
    {
        settingCom = com;
    }

    void OnBottomSelRenderer(int index, GObject item)
    {
        var data = _mySkills[index];
        var skillId = data.skillId;
        var skillData = Singleton<SkillModule>.Instance.GetSkillData(skillId);
        var btn = item as GButton;
        btn.GetController("cSel").selectedIndex = index == btn.parent.asList.selectedIndex ? 1 : 0;

        SkillBtnSkill1 skillBtnSkill1;
        if (!_skillBtnSkills.TryGetValue(index, out skillBtnSkill1))
        {
            skillBtnSkill1 = new SkillBtnSkill1(this, btn);
            _skillBtnSkills.Add(index, skillBtnSkill1);
        }

        skillBtnSkill1.SetItem(btn);
        if (skillData == null)
        {
            // Empty rows hide the toggle and lose the click handler, so they can never become the
            // current choice.
            skillBtnSkill1.SetSkill(0, 0, 1,0,1,0);
            skillBtnSkill1.toggle.visible = false;
            btn.onClick.Remove(OnClickSelSkill);
        }
        else
        {
            skillBtnSkill1.SetSkill(skillData.SkillId, skillData.SkillLevel, 1, 0, 0, 0);
            // The toggle shows when any saved auto slot already points at this row's deployment
            // slot.
            skillBtnSkill1.toggle.visible = _skills.Values.Where(val => val.slotId == data.slotId).Count() > 0;
            btn.onClick.Add(OnClickSelSkill);
            // OnClickSelSkill reads this index back to find the row's deployment.
            btn.data = index;
        }
    }

    void OnClickSelSkill(EventContext context)
    {
        var btn = (GButton)context.sender;
        // Only one row keeps cSel at 1: every sibling is reset before the clicked one is set.
        foreach (GButton item in btn.parent.GetChildren())
        {
            item.GetController("cSel").selectedIndex = 0;
        }

        var autoSlot = (int)btn.data;
        selDeploymentData = _mySkills[autoSlot];

        var skillMeta = Singleton<SkillModule>.Instance.GetSkillData(selDeploymentData.skillId).Meta as SkillPlayerMeta;

        btn.GetController("cSel").selectedIndex = 1;
        _cdTime.text = string.Format(LanguageManager.Get("SkillView_CdTime"), skillMeta.Cd);
        _cost.text = skillMeta.NeedMp.ToString();
        _dis.text = string.Format(LanguageManager.Get("SkillView_SkillRange"), skillMeta.SkillDistance);
        _name.text = skillMeta.Name;
        _nowEff.text = skillMeta.SkillText;
    }

    void OnClickOK(EventContext context)
    {
        if (selDeploymentData == null)
        {
            return;
        }

        var allConfig = Singleton<SkillModule>.Instance.GetAutoSkillSaveList();
        var oldData = allConfig[settingCom.cSelect.selectedIndex];
        //交换设置
        if ((oldData.slotId != -1 && selDeploymentData.slotId != oldData.slotId) ||
            oldData.slotId == -1)
        {
            //看是否有和这个技能一样的换掉
            foreach (var item in allConfig)
            {
                if (item.Value.slotId == selDeploymentData.slotId && item.Key != settingCom.cSelect.selectedIndex)
                {
                    Singleton<SkillModule>.Instance.SaveSkillBtn(item.Key, oldData.slotId, 0);
                    break;
                }
            }

            Singleton<SkillModule>.Instance.SaveSkillBtn(settingCom.cSelect.selectedIndex, selDeploymentData.slotId, 0);
            Singleton<SkillModule>.Instance.SaveSkillBtnData();
            settingCom.UpdateUI();
        }
    }

    void OnClickNO(EventContext context)
    {
        // Writing -1 marks the selected auto slot as empty, the value the OK branch treats as
        // unset.
        Singleton<SkillModule>.Instance.SaveSkillBtn(settingCom.cSelect.selectedIndex, -1, 0);
        Singleton<SkillModule>.Instance.SaveSkillBtnData();
        settingCom.UpdateUI();
    }
}
