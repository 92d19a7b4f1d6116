/*
 * Drives the territory-war battle panel: it shows health bars for the left door, right door,
 * crystal and shadow crystal, sends the player by path-finding to one of them when its label is
 * clicked, and counts down the crystal refresh time. UpdateTerriWarInfo is the refresh entry
 * point; on the first call after the model's init flag is set, it seeds the bar values, clears old
 * bindings and subscribes to character updates. OnCharUpdate then binds each spawned target
 * monster's object id and attaches a current-HP property listener, so HP pushes move the bars.
 * CheckHpUpdate falls back to the model's cached HP for targets with no bound or live agent.
 * ClearData, also run on hide, detaches both kinds of listener, zeroes the bound ids and stops the
 * countdown timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using FairyGUI;
using DG.Tweening;

public class GuildFightTerriWarView : UIViewBase
{
    /// <summary>
    /// Scales the integer positions from the war config to world units, e.g. posX 123456 becomes
    /// 12.3456.
    /// </summary>
    private const float UNIT_SCALE = 0.0001f;
    /// <summary>
    /// Stop distance passed to path-finding when heading to a door; both crystals use GATE_RANGE
    /// instead.
    /// </summary>
    private const float GATE_DISTANCE = 2f;
    private const float GATE_RANGE = 3f;

    private GLabel _leftDoor;
    private GLabel _rightDoor;
    private GLabel _crystal;
    private GLabel _shadowCrystal;

    //血条
    private GProgressBar _hpBarRightDoor;
    private GProgressBar _hpBarLeftDoor;
    private GProgressBar _hpBarCrystal;
    private GProgressBar _hpBarShadowCrystal;

    private Controller _ctColorHpLeft, _ctColorHpRight, _ctColorCrystal, _ctColorShadowCrystal;
    private GTextField _txtCrystalTime;
    private GTextField _txtCrystalNum;
    private GTextField _txtCollectNum;
    private Timer _blessTimer;
    private Controller _ctCrystalLock; //大水晶冷却处理
    private Controller _ctType; //大水晶冷却处理

    // obj
    private uint _leftDoorObjId = 0;
    private uint _rightDoorObjId = 0;
    private uint _crystalObjId = 0;
    private uint _shadowCrystalObjId = 0;

    private GButton _btnTip;
    private GButton _btnBuff;

    public override void OnCreate(object obj = null)
    {
        _rightDoor = this.view.GetChild("labRightDoor").asLabel;
        _leftDoor = this.view.GetChild("labLeftDoor").asLabel;
        _crystal = this.view.GetChild("labCrystal").asLabel;
        _shadowCrystal = this.view.GetChild("labShadowCrystal").asLabel;

        _hpBarRightDoor = _rightDoor.GetChild("hpBar").asProgress;
        _hpBarLeftDoor = _leftDoor.GetChild("hpBar").asProgress;
        _hpBarCrystal = _crystal.GetChild("hpBar").asProgress;
        _hpBarShadowCrystal = _shadowCrystal.GetChild("hpBar").asProgress;

        _txtCrystalTime = this.view.GetChild("txtCrystalTime").asTextField;
        _txtCrystalNum = this.view.GetChild("txtCrystalNum").asTextField;
        _txtCollectNum = this.view.GetChild("txtCollectNum").asTextField;
        // The lock controller belongs to the crystal label; UpdateTerriWarInfo sets it to 0 once
        // either door has fallen.
        _ctCrystalLock = this.view.GetChild("labCrystal").asLabel.GetController("ctLock");

        _leftDoor.onClick.Set(OnClickLabLeftDoor);
        _rightDoor.onClick.Set(OnClickLabRightDoor);
        _crystal.onClick.Set(OnClickLabCrystal);
        _shadowCrystal.onClick.Set(OnClickLabShadowCrystal);

        // Only the door and crystal bars get IsCeiling; the shadow crystal bar is left as it is.
        _hpBarLeftDoor.IsCeiling = true;
        _hpBarRightDoor.IsCeiling = true;
        _hpBarCrystal.IsCeiling = true;

        _ctColorHpLeft = _hpBarLeftDoor.GetController("ctColor");
        _ctColorHpRight = _hpBarRightDoor.GetController("ctColor");

        _ctColorCrystal = _hpBarCrystal.GetController("ctColor");
        _ctColorShadowCrystal = _hpBarShadowCrystal.GetController("ctColor");
        // UpdateTerriWarInfo sets ctType to index 1 when the war has a shadow crystal, and to 0
        // otherwise.
        _ctType = this.view.GetController("ctType");

        _btnTip = view.GetChild("btnTip").asButton;
        _btnTip.onClick.Set(() =>
        {
            ToolManager.Instance.ShowInterfaceHelpById("Territory_Tip15");
        });
        _btnBuff = view.GetChild("btnBuff").asButton;
        _btnBuff.onClick.Set(() =>
        {
            ToolManager.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("TerriTory_Buff3"));
        });
    }

    private void OnClickLabLeftDoor(EventContext context)
    {
        // Looks up the configured left door monster, converts its position to world units with
        // posH as height and posY as z, and starts path-finding to within GATE_DISTANCE of it.
        var monsterInfo = TerritoryModel.Instance.TerriWarInfo.terriMeta.GetMonsterByType(EnumTerriMonsterType.LeftDoor);
        var targetPos = new Vector3(monsterInfo.posX * UNIT_SCALE, monsterInfo.posH * UNIT_SCALE, monsterInfo.posY * UNIT_SCALE);
        AIFindPathModel.Instance.StartFindPath(targetPos, GATE_DISTANCE, null, false, false, true, true, true, 2f);
    }

    private void OnClickLabRightDoor(EventContext context)
    {
        var monsterInfo = TerritoryModel.Instance.TerriWarInfo.terriMeta.GetMonsterByType(EnumTerriMonsterType.RightDoor);
        var targetPos = new Vector3(monsterInfo.posX * UNIT_SCALE, monsterInfo.posH * UNIT_SCALE, monsterInfo.posY * UNIT_SCALE);
        AIFindPathModel.Instance.StartFindPath(targetPos, GATE_DISTANCE, null, false, false, true, true, true, 2f);
    }
    /// <summary>
    /// Path-finding to the crystal is refused with a tip while both doors still have HP above 0;
    /// once either door is down, the player is sent to within GATE_RANGE of it.
    /// </summary>
    private void OnClickLabCrystal(EventContext context)
    {
        var terriInfo = TerritoryModel.Instance.TerriWarInfo;
        if(terriInfo.leftHpCur > 0 && terriInfo.rightHpCur > 0)
        {
            ToolManager.Instance.ShowTipLineByLanguageId("TerriTory_75");
            return;
        }

        var monsterInfo = TerritoryModel.Instance.TerriWarInfo.terriMeta.GetMonsterByType(EnumTerriMonsterType.Crystal);
        var targetPos = new Vector3(monsterInfo.posX * UNIT_SCALE, monsterInfo.posH * UNIT_SCALE, monsterInfo.posY * UNIT_SCALE);
        AIFindPathModel.Instance.StartFindPath(targetPos, GATE_RANGE, null, false, false, true, true, true, 100f);
    }
    private void OnClickLabShadowCrystal(EventContext context)
    {
        // The shadow crystal has no door check and is reached the same way as the crystal.
        var monsterInfo = TerritoryModel.Instance.TerriWarInfo.terriMeta.GetMonsterByType(EnumTerriMonsterType.ShadowCrystal);
        var targetPos = new Vector3(monsterInfo.posX * UNIT_SCALE, monsterInfo.posH * UNIT_SCALE, monsterInfo.posY * UNIT_SCALE);
        AIFindPathModel.Instance.StartFindPath(targetPos, GATE_RANGE, null, false, false, true, true, true, 100f);
    }

    /// <summary>
    /// 更新所有的battle的数值
    /// </summary>
    public void UpdateTerriWarInfo()
    {
        var info = TerritoryModel.Instance.TerriWarInfo;
        var identity = TerritoryModel.Instance.GetTerriWarIdentity((int)info.terriId);

        //大水晶购买buff
        var isBuffOpen = FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.TerriWarBuyBuff, false);
        // The buff button shows only while the buy-buff function is open and the player has no
        // buff yet; UpdateTerriWarBuff applies the same rule on its own.
        _btnBuff.visible = isBuffOpen && !TerritoryModel.Instance.HasBuff();

        //控制面板的颜色
        if (identity == EnumIdentity.Attacker)
        {
            _ctColorCrystal.selectedIndex = 1;
            _ctColorHpLeft.selectedIndex = 1;
            _ctColorHpRight.selectedIndex = 1;
            _ctColorShadowCrystal.selectedIndex = 1;
        }
        else
        {
            _ctColorCrystal.selectedIndex = 0;
            _ctColorHpLeft.selectedIndex = 0;
            _ctColorHpRight.selectedIndex = 0;
            _ctColorShadowCrystal.selectedIndex = 0;
        }

        _ctType.selectedIndex = info.shadowCrystalId > 0 ? 1 : 0;

        //血量-最大值
        _hpBarLeftDoor.max = info.leftHpMax;
        _hpBarRightDoor.max = info.rightHpMax;
        _hpBarCrystal.max = info.crystalHpMax;
        _hpBarShadowCrystal.max = info.shadowCrystalHpMax;

        //第一次进场景的时候,更新血量-当前值
        if (TerritoryModel.Instance.AfterTerriWarInfoInit)
        {
            _hpBarLeftDoor.value = info.leftHpCur;
            _hpBarRightDoor.value = info.rightHpCur;
            _hpBarCrystal.value = info.crystalHpCur;
            _hpBarShadowCrystal.value = info.shadowCrystalHpCur;

            // ClearData drops bindings, listeners and the timer left from a previous session
            // before AddListener subscribes to character updates; the flag is then cleared so this
            // block runs once per init. The timer stopped here is restarted by StartBlessTimer
            // below, so this order matters.
            ClearData();
            AddListener();
            TerritoryModel.Instance.AfterTerriWarInfoInit = false;
        }

        //祝福水晶数量
        var crystalList = TerritoryModel.Instance.GetAllBlessCrystal();
        using (zstring.Block())
        {
            _txtCrystalNum.text = LanguageManager.GetZFormat("TerriTory_60", crystalList.Count);
            // Remaining collections are the config maximum minus what has been collected, e.g. 10
            // - 3 shows 7.
            _txtCollectNum.text = LanguageManager.GetZFormat("TerriTory_82", info.terriMeta.CollectNumMax - info.collectedNum);
        }
        //祝福水晶占领时间
        StartBlessTimer();

        // The crystal label unlocks (index 0) as soon as either door's HP is 0 or less, the same
        // condition that lets OnClickLabCrystal through.
        var isTipVisible = info.leftHpCur <= 0 || info.rightHpCur <= 0;
        _ctCrystalLock.selectedIndex = isTipVisible ? 0 : 1;
        CheckHpUpdate();
    }

    /// <summary>
    /// 可见的情况下,忽略属性检查处理.因为数值是一致的
    /// 主要是解决,场景的agent销毁后,移动过来看不到,会出现列表有,但是不刷新;
    /// 此处解决属性不监听的问题
    /// </summary>
    private void CheckHpUpdate() 
    {
        // For each target, if no agent is bound or the bound agent can no longer be found, the bar
        // takes the model's cached HP; a live bound agent is left to its property listener.
        if (_leftDoorObjId > 0)
        {
            var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(_leftDoorObjId);
            if (entity == null)
            {
                _hpBarLeftDoor.value = TerritoryModel.Instance.TerriWarInfo.leftHpCur;
            }
        }
        else
        {
            _hpBarLeftDoor.value = TerritoryModel.Instance.TerriWarInfo.leftHpCur;
        }

        if (_rightDoorObjId > 0)
        {
            var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(_rightDoorObjId);
            if (entity == null)
            {
                _hpBarRightDoor.value = TerritoryModel.Instance.TerriWarInfo.rightHpCur;
            }
        }
        else
        {
            _hpBarRightDoor.value = TerritoryModel.Instance.TerriWarInfo.rightHpCur;
        }

        if (_crystalObjId > 0)
        {
            var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(_crystalObjId);
            if (entity == null)
            {
                _hpBarCrystal.value = TerritoryModel.Instance.TerriWarInfo.crystalHpCur;
            }
        }
        else
        {
            _hpBarCrystal.value = TerritoryModel.Instance.TerriWarInfo.crystalHpCur;
        }

        if (_shadowCrystalObjId > 0)
        {
            var entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(_shadowCrystalObjId);
            if (entity == null)
            {
                _hpBarShadowCrystal.value = TerritoryModel.Instance.TerriWarInfo.shadowCrystalHpCur;
            }
        }
        else
        {
            _hpBarShadowCrystal.value = TerritoryModel.Instance.TerriWarInfo.shadowCrystalHpCur;
        }
    }

    public void RemovePropListener()
    {
        // Only bound ids have a listener to remove; ClearData calls this before it zeroes the ids.
        if (_leftDoorObjId > 0)
        {
            PropertyObserverManager.Instance.RemoveListener(_leftDoorObjId, (int)PropCode.Attr_CurHp, OnLeftDoorHpUpdate);
        }
        if (_rightDoorObjId > 0)
        {
            PropertyObserverManager.Instance.RemoveListener(_rightDoorObjId, (int)PropCode.Attr_CurHp, OnRightDoorHpUpdate);
        }
        if (_crystalObjId > 0)
        {
            PropertyObserverManager.Instance.RemoveListener(_crystalObjId, (int)PropCode.Attr_CurHp, OnCrystalHpUpdate);
        }
        if (_shadowCrystalObjId > 0)
        {
            PropertyObserverManager.Instance.RemoveListener(_shadowCrystalObjId, (int)PropCode.Attr_CurHp, OnShadowCrystalHpUpdate);
        }
    }

    /// <summary>
    /// 由于全部数值由服务器推送而改变，从侧面也保证了只有副本一致时候才会更新。
    /// </summary>
    /// <param name="prop"></param>
    /// <param name="objId"></param>
    private void OnLeftDoorHpUpdate(PropertyData.Property prop, uint objId)
    {
        // Once the model reports 0 HP or the bar is already at 0, the bar is pinned to 0 and later
        // pushes cannot raise it, e.g. a bar at 0 ignores a push of 5000. Otherwise the pushed
        // value is shown directly. The other three handlers follow the same rule.
        var info = TerritoryModel.Instance.TerriWarInfo;
        if (info.leftHpCur == 0 || _hpBarLeftDoor.value == 0)
        {
            _hpBarLeftDoor.value = 0;
        }
        else
        {
            _hpBarLeftDoor.value = prop.intVal;
        }
    }

    private void OnRightDoorHpUpdate(PropertyData.Property prop, uint objId)
    {
        var info = TerritoryModel.Instance.TerriWarInfo;
        if (info.rightHpCur == 0 || _hpBarRightDoor.value == 0)
        {
            _hpBarRightDoor.value = 0;
        }
        else
        {
            _hpBarRightDoor.value = prop.intVal;
        }
    }

    private void OnCrystalHpUpdate(PropertyData.Property prop, uint objId)
    {
        var info = TerritoryModel.Instance.TerriWarInfo;
        if (info.crystalHpCur == 0 || _hpBarCrystal.value == 0)
        {
            _hpBarCrystal.value = 0;
        }
        else
        {
            _hpBarCrystal.value = prop.intVal;
        }
    }

    private void OnShadowCrystalHpUpdate(PropertyData.Property prop, uint objId)
    {
        var info = TerritoryModel.Instance.TerriWarInfo;
        if (info.shadowCrystalHpCur == 0 || _hpBarShadowCrystal.value == 0)
        {
            _hpBarShadowCrystal.value = 0;
        }
        else
        {
            _hpBarShadowCrystal.value = prop.intVal;
        }
    }

    private void StartBlessTimer()
    {
        var info = TerritoryModel.Instance.TerriWarInfo;
        // No timer runs when there is no war info or when its end time is at or before the server
        // time.
        if (info == null || info.endTime - TimeManager.Instance.ServerTimeSecInt <= 0)
        {
            StopBlessTimer();
            return;
        }
        // A timer is created only when none exists, so repeated UpdateTerriWarInfo calls do not
        // stack timers.
        if (_blessTimer == null)
        {
            StopBlessTimer();
            _blessTimer = TimeManager.Instance.StartTimer(0, 1, OnBlessTimer);
        }
    }

    private void OnBlessTimer(float left, bool arg2)
    {
        using (zstring.Block())
        {
            // The timer stops itself once the war info is gone.
            if (TerritoryModel.Instance.TerriWarInfo == null)
            {
                StopBlessTimer();
                return;
            }
            // Remaining seconds until crystal refresh are clamped at 0, e.g. refresh at 1000 with
            // server time 940 gives 60, and server time 1010 gives 0.
            int timer = Math.Max(0, (int)TerritoryModel.Instance.TerriWarInfo.crystalRefTime - TimeManager.Instance.ServerTimeSecInt);
            _txtCrystalTime.text = LanguageManager.GetFormat("TerriTory_59", TimeManager.Instance.GetCountdownTime(timer, true, true));
        }
    }

    private void StopBlessTimer()
    {
        if (_blessTimer != null)
        {
            _blessTimer.Stop();
            _blessTimer = null;
        }
    }

    private void OnCharUpdate(object obj)
    {
        // Once the left door, right door and crystal are all bound, the character-update
        // subscription is dropped; the shadow crystal is not part of this check.
        if (_leftDoorObjId != 0 && _rightDoorObjId != 0 && _crystalObjId != 0)
        {
            RemoveListener();
            return;
        }

        // Leaving the war releases every binding.
        if (!TerritoryModel.Instance.IsInTerriWar())
        {
            ClearData();
            return;
        }

        // Only add events are handled, and agents that are missing, destroyed or not monsters are
        // skipped.
        var msg = (UIEventParm.CharUpdate)obj;
        if (msg.optType == UIEventParm.CharUpdate.OptType.Add)
        {
            Entity entity = MonoSingleton<CharManager>.Instance.GetAgentByObjId(msg.objId);
            if (entity == null || entity.objType != ObjType.Monster || entity.isDestroy)
            {
                return;
            }
            ComMonster comMonster = entity.GetComponent<ComMonster>();
            // The else-if chain binds an agent to at most one slot, and a slot that already holds
            // an id is not rebound.
            if (comMonster.GetMonsterId() == TerritoryModel.Instance.TerriWarInfo.leftDoorId && _leftDoorObjId == 0)
            {
                PropertyObserverManager.Instance.AddListener(entity.objId, (int)PropCode.Attr_CurHp, OnLeftDoorHpUpdate);
                _leftDoorObjId = entity.objId;
            }
            else if (comMonster.GetMonsterId() == TerritoryModel.Instance.TerriWarInfo.rightDoorId && _rightDoorObjId == 0)
            {
                PropertyObserverManager.Instance.AddListener(entity.objId, (int)PropCode.Attr_CurHp, OnRightDoorHpUpdate);
                _rightDoorObjId = entity.objId;
            }
            else if (comMonster.GetMonsterId() == TerritoryModel.Instance.TerriWarInfo.crystalId && _crystalObjId == 0)
            {
                PropertyObserverManager.Instance.AddListener(entity.objId, (int)PropCode.Attr_CurHp, OnCrystalHpUpdate);
                _crystalObjId = entity.objId;
            }
            else if (comMonster.GetMonsterId() == TerritoryModel.Instance.TerriWarInfo.shadowCrystalId && _shadowCrystalObjId == 0)
            {
                PropertyObserverManager.Instance.AddListener(entity.objId, (int)PropCode.Attr_CurHp, OnShadowCrystalHpUpdate);
                _shadowCrystalObjId = entity.objId;
            }
        }
    }

    public void UpdateTerriWarBuff()
    {
        var isBuffOpen = FunOpenManager.Instance.CheckFunOpen(EnumFunctionId.TerriWarBuyBuff,false);
        _btnBuff.visible = isBuffOpen && !TerritoryModel.Instance.HasBuff();
    }

    public void ClearData()
    {
        // Listeners are removed before the ids are zeroed because RemovePropListener needs those
        // ids.
        RemoveListener();
        RemovePropListener();

        _leftDoorObjId = 0;
        _rightDoorObjId = 0;
        _crystalObjId = 0;
        _shadowCrystalObjId = 0;

        StopBlessTimer();
    }

    public override void OnHide()
    {
        // Hiding releases the listeners and the timer.
        ClearData();
    }

    public void AddListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnCharUpdate, OnCharUpdate);
    }

    public void RemoveListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnCharUpdate, OnCharUpdate);
    }
}
