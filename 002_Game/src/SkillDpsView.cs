/*
 * Shows per-skill damage from SkillDpsModel in a list, together with total damage and DPS. It
 * refreshes on show, on each SkillDpsChange event, and at most once per second of server time from
 * OnUpdate. UpdataUI rebuilds the sorted list before setting numItems, so OnListRenderer indexes
 * the same data the count came from.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillDpsView : UIPanelBase
{
    private MidSkillDpsView _uiMid;
    private CommmonBgCom2 _bgView;
    private List<SkillDpsData> _skillDpsDatas;
    private double _lastUpdateTime;

    public override void OnInitUIMid()
    {
        _uiMid = new (view);
        _bgView = _uiMid.bgView as CommmonBgCom2;
        _bgView.Init(this, "");
        _bgView.InitBtnClose();
        InitMaskLayer();

        _uiMid.btnStart.onClick.Add(OnClickBtnStart);
        _uiMid.list.itemRenderer = OnListRenderer;
    }

    public override void OnShow(object obj = null)
    {
        UpdataUI();
    }

    public override void OnUpdate()
    {
        // Throttle: with the last refresh at 100.2 s, a frame at 101.0 s (0.8 s later) is skipped
        // and one at 101.2 s refreshes.
        if(Singleton<TimeManager>.Instance.ServerTimeSecDouble - _lastUpdateTime < 1)
        {
            return;
        }
        UpdataUI();
    }

    void UpdataUI()
    {
        _lastUpdateTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        _skillDpsDatas = Singleton<SkillDpsModel>.Instance.GetDpsData().Values.ToList();
        // Sorted ascending by damage with ties broken by skill id, so the lowest-damage skill
        // becomes row 0.
        _skillDpsDatas.Sort((a, b) =>
        {
            if(a.GetDamage() != b.GetDamage())
            {
                return a.GetDamage().CompareTo(b.GetDamage());
            }
            return a.skillId.CompareTo(b.skillId);
        });
        _uiMid.list.numItems = _skillDpsDatas.Count;
        // Totals are shown as absolute values.
        _uiMid.damage.text = LanguageManager.GetFormat("Skill_39", Math.Abs(Singleton<SkillDpsModel>.Instance.GetDamage()));
        _uiMid.aDamage.text = LanguageManager.GetFormat("Skill_40", Math.Abs(Singleton<SkillDpsModel>.Instance.GetDps()));

        // Start is offered only while the model state is None; clicking it opens the tips panel
        // and hides this view.
        _uiMid.btnStart.visible = Singleton<SkillDpsModel>.Instance.GetState() == EnumDpsState.None;
    }

    void OnListRenderer(int index, GObject item)
    {
        (item as SkillDpsItemCom).SetData(_skillDpsDatas[index], index);
    }

    void OnClickBtnStart(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SkillDpsTipsView);
        Hide();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.SkillDpsChange, OnSkillDpsChange);

    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.SkillDpsChange, OnSkillDpsChange);
    }

    void OnSkillDpsChange(object obj)
    {
        UpdataUI();
    }
}
