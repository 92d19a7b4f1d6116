/*
 * Shows a popup next to a target UI element that lists the current buffs of one entity, redrawn
 * once a second. OnShow stores the entity and starts a repeating timer whose callback reads the
 * entity's buff component and feeds the virtual list. The list renderer takes each buff from the
 * list's own data object. The popup closes when the entity dies, loses its buff component, or
 * stops being the locked target, and hiding stops the timer.
 */
using FairyGUI;
using HotUpdate;
using System.Collections.Generic;
using UnityEngine;

public class TipsBuffView : UIPanelBase
{
    /// <summary>
    /// 创建类型的中间类
    /// </summary>
    private MidTipsBuffView _uiMid;
    private Entity _agent;

    public override void OnInitUIMid()
    {
        _uiMid = new MidTipsBuffView(view);
    }
    
    public override void OnCreate(object obj = null)
    {
        InitAlphaMaskLayer();

        InitMaskOnClickClose();
        
        _uiMid.buffList.itemRenderer = OnBuffItemRenaderer;
        _uiMid.buffList.SetVirtual();
    }

    /// <summary>
    /// 在显示的时候调用
    /// </summary>
    public override void OnShow(object obj = null)
    {
        if(obj == null)
        {
            Hide();
            return;
        }
        
        (GComponent target, Entity agent) = ((GComponent, Entity))obj;
        _agent = agent;
        
        SetBuffMsg();
        GRoot.inst.ShowPopup(view, target);
    }

    public override void OnHide()
    {
        base.OnHide();
        RemoveRefreshTimeCall();
    }
    
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnCharDie, OnCharDie);
        AddListener(UIEventType.EntityBuffChange, OnBuffChange);
        EventCenter.Instance.AddListener(EventEnum.Battle_Update_LockTarget, OnLockTargertChange);
    }
    
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnCharDie, OnCharDie);
        RemoveListener(UIEventType.EntityBuffChange, OnBuffChange);
        EventCenter.Instance.RemoveListener(EventEnum.Battle_Update_LockTarget, OnLockTargertChange);
    }

    private void OnCharDie(object obj)
    {
        // The event object is the dead entity's id; any death also closes the popup when the
        // watched entity is already gone.
        if (_agent == null || _agent.isDestroy || (uint)obj == _agent.objId)
        {
            Hide();
        }
    }

    private void OnBuffChange(object objId)
    {
        if (_agent == null)
        {
            return;
        }
        
        if ((uint)objId == _agent.objId)
        {
            SetBuffMsg();
        }
    }
    
    private void OnLockTargertChange(object obj)
    {
        var lockTarget = AIManager.Instance.GetLockTarget();
        // Locking a different target, or clearing the lock, closes the popup.
        if (lockTarget == null || lockTarget.isDestroy || lockTarget.objId != _agent.objId)
        {
            Hide();
        }
    }
    
    private void SetBuffMsg()
    {
        if (_agent == null || _agent.isDestroy)
        {
            return;
        }
        SetTime();
    }

    /// <summary>
    /// 设置buff时间
    /// </summary>
    private void SetTime()
    {
        // Removing the callback before adding it again prevents a second repeating timer when
        // buffs change while the popup is open.
        RemoveRefreshTimeCall();
        // A repeat count of 0 makes the FairyGUI timer run every second until it is removed, and
        // the direct call below fills the list right away without waiting one second.
        Timers.inst.Add(1f, 0, RefreshTimeCall);
        RefreshTimeCall();
    }
    
    private void RefreshTimeCall(object refreshTime = null)
    {
        ComBuff comBuff = _agent.GetComponent<ComBuff>(false);
        if (comBuff == null)
        {
            Hide();
            return;
        }
        List<BuffBase> buffList = comBuff.GetBuffList();
        
        // The buff list is kept on the GList itself, so the renderer reads it from the parent list
        // instead of from a field.
        _uiMid.buffList.data = buffList;
        _uiMid.buffList.numItems = buffList.Count;
        _uiMid.buffList.RefreshVirtualList();
    }
    
    private void RemoveRefreshTimeCall()
    {
        Timers.inst.Remove(RefreshTimeCall);
    }
    
    private void OnBuffItemRenaderer(int index, GObject item)
    {
        var renderItem = item as BuffTipsItemCom;
        GList parentList = item.parent.asList;
        renderItem.buffBase = ((List<BuffBase>)parentList.data)[index];
    }
}
