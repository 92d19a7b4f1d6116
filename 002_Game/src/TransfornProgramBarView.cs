/*
 * Shows a timed progress bar for one channelled action described by TransmitData. A repeating
 * 0.025 s timer measures real time since the start and updates the label and bar. When the time is
 * up it runs the finish callback, hides the bar and plays the finishing collect animation.
 * interruptType is a bit mask: 1 for move, 2 for a click on the bar, 4 for a hit from a player, 8
 * for a skill. A scene change always interrupts. An interrupt or Kill runs at most once per show:
 * it stops the timer, calls the interrupt callback, hides the bar and cancels the collect
 * animation.
 */
using FairyGUI;
using System;
using UnityEngine;

public class TransfornProgramBarView : UIViewBase
{
    private float _totalSec;
    private float _startTime;
    /// <summary>
    /// Cleared to 0 on interrupt, so no later event passes BitAnd.
    /// </summary>
    private int _inerruptType = 0;
    /// <summary>
    /// Set back to false by UpdateView, so each show can be interrupted once.
    /// </summary>
    private bool _isInerrupt;

    private Timer _timer;

    private GProgressBar _programBar;
    private GTextField _labInfo;
    private GTextField _labProgram;

    private TransmitData _transmitData;
    private Action _finishCb;
    private Action _interrCb;

    private float _timeNext = 0.025f;
    public override void OnCreate(object obj = null)
    {
        _programBar = view.GetChild("ProgramBar").asProgress;
        _labInfo = view.GetChild("labInfo").asTextField;
        _labProgram = view.GetChild("labProgram").asTextField;
        view.onClick.Set(OnClickView);
    }

    private void OnClickView()
    {
        if (BitAnd(2))
        {
            Inerrupt();
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Any object other than a TransmitData throws on the cast; null passes, and UpdateView
        // then leaves the previous state unchanged.
        _transmitData = (TransmitData)obj;
        UpdateView(_transmitData);
        StartCollect();
    }

    public void Kill()
    {
        // Does nothing while hidden. Unlike an interrupt, it leaves the info label untouched.
        if (!visible)
        {
            return;
        }
        if (!_isInerrupt)
        {
            _isInerrupt = true;
            _inerruptType = 0;         
            StopTime();
            _interrCb?.Invoke();
            Hide();
            CancelCollectAction();
        }
    }

    private void UpdateView(TransmitData data)
    {
        if (data == null)
        {
            return;
        }
        _totalSec = data.time;
        // Uses realtimeSinceStartup, so the countdown ignores Time.timeScale.
        _startTime = UnityEngine.Time.realtimeSinceStartup;
        _finishCb = data.finishCb;
        _interrCb = data.interruptCb;
        _inerruptType = data.interruptType;
        _labInfo.text = data.title;
        _programBar.value = 0;
        _isInerrupt = false;
        _labProgram.text = string.Format(LanguageManager.Get("QuickTrans_5"), 0, _totalSec);
        // The timer starts only after every field has been set, because the first tick reads them.
        StartTime();
    }

    private void OnSceneChangeBegin(object obj)
    {
        Inerrupt();
    }

    private void OnPlayerMove(object obj = null)
    {
        if (BitAnd(1))
        {
            Inerrupt();
        }
    }

    private void OnPlayerSkill(object obj = null)
    {
        if (BitAnd(8))
        {
            Inerrupt();
        }
    }          

    private void OnHeroBeHiter(object obj)
    {
        if (BitAnd(4))
        {
            Inerrupt();
        }
    }

    private void Inerrupt()
    {
        if (!_isInerrupt)
        {
            _isInerrupt = true;
            _inerruptType = 0;
            StopTime();
            _interrCb?.Invoke();
            _labInfo.text = LanguageManager.Get("QuickTrans_6");
            Hide();
			CancelCollectAction();
        }
    }

    private void StartTime()
    {
        // Stops any earlier timer first, so a second show does not tick twice.
        StopTime();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.025f, OnTimer);
    }

    void StopTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }    

    private void OnTimer(float parm1, bool parm2)
    {
        float timeNow = UnityEngine.Time.realtimeSinceStartup - _startTime;
        if (timeNow >= _totalSec)
        {
            // The timer is stopped before the callback, so the finish path runs once. A total of 0
            // finishes on the first tick.
            StopTime();
            _finishCb?.Invoke();
            Hide();
			FinishCollectAction();            
        }
        else
        {           
            _labProgram.text = string.Format(LanguageManager.Get("QuickTrans_5"), System.Math.Round(timeNow, 1), _totalSec);
            // The bar runs from 0 to 100. For example, 1.0 s of 2.5 s gives 40.
            _programBar.value = timeNow * 100 / _totalSec;
        }

    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.OnSceneChangeBegin, OnSceneChangeBegin);
        AddListener(UIEventType.Main_TransformProgram_StopShow_Move, OnPlayerMove);
        AddListener(UIEventType.Main_TransformProgram_StopShow_Skill, OnPlayerSkill);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroBeHiterByPlayer, OnHeroBeHiter);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnSceneChangeBegin, OnSceneChangeBegin);
        RemoveListener(UIEventType.Main_TransformProgram_StopShow_Move, OnPlayerMove);
        RemoveListener(UIEventType.Main_TransformProgram_StopShow_Skill, OnPlayerSkill);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroBeHiterByPlayer, OnHeroBeHiter);
    }

    private void StartCollect()
    {
        if (_transmitData != null && _transmitData.isPlayCollectAction)
        {
            Entity entity = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (entity != null)
            {
                int ridingId = entity.GetComponent<ComPlayer>(true).GetRidingId();
                if (ridingId > 0)
                {
                    // Dismounts or lands the hero before the collect animation.
                    Singleton<RidingModule>.Instance.SendRidingUnRide(ridingId, true);
                }
                bool IsFlying = entity.GetComponent<ComPlayer>(true).IsGetFlying();
                if (IsFlying)
                {
                    Singleton<WingModule>.Instance.SendWingUnFly();
                }
                if (ridingId > 0 || IsFlying)
                {
                    // Gives the dismount or landing 0.5 s before the animation starts.
                    Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, PlayCollectAction);
                }
                else
                {
                    PlayCollectAction();
                }
            }
        }
    }

    private void PlayCollectAction()
    {         
        Entity player = MonoSingleton<CharManager>.Instance.GetHeroAgent();
        // Checked again because an interrupt or the loss of the hero can happen during the 0.5 s
        // delay.
        if (player == null || player.isDestroy || _isInerrupt)
        {
            return;
        }
        
        if (_transmitData.collectType == EnumCollectType.Fish)
        {
            player.GetComponent<ComPlayer>()?.StartFish();
            Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.FishThrow);
        }
        else
        {
            player.GetComponent<ComAction>()?.PlayActionByPriority(EnumActionType.Collect, WrapMode.Once);
            Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.Collect);
        }
    }

    private void CancelCollectAction()
    {
        if (_transmitData != null && _transmitData.isPlayCollectAction)
        {
            Entity player = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (player != null)
            {
                if (_transmitData.collectType == EnumCollectType.Fish)
                {
                    player.GetComponent<ComPlayer>()?.StopFish();
                }
                else
                {
                    player.GetComponent<ComAction>()?.StopActionByPriority(EnumActionType.Collect);
                }
                // The action None is reported only when a hero exists and a collect animation was
                // requested.
                Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.None);
            }
        }
    }

    private void FinishCollectAction()
    {
        if (_transmitData != null && _transmitData.isPlayCollectAction)
        {
           Entity player = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (player != null)
            {
                if (_transmitData.collectType == EnumCollectType.Fish)
                {
                    player.GetComponent<ComAction>()?.PlayActionByPriority(EnumActionType.Fish, WrapMode.Once, false, 3);
                    Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.FishSuccess);
                }
                else
                {
                    player.GetComponent<ComAction>()?.PlayActionByPriority(EnumActionType.Collect, WrapMode.Once, false, 3);
                    Singleton<CharModule>.Instance.SendSetAction(EnumAttrActionType.Collect);
                }
            }
        }
    }

    private bool BitAnd(int val)
    {
        // For example, a mask of 5 (1|4) lets a move or a player hit interrupt, but not a click
        // (2) or a skill (8).
        if ((_inerruptType & val) > 0)
        {
            return true;
        }
        return false;
    }
}
