/*
 * Runs a queue of tutorial steps as an overlay panel that dims the screen, points a finger at a
 * target control or NPC, and waits for the player's input or a timer before moving on. OnShow
 * copies the step list, locks the screen and after 0.2 s calls OnNextStep. OnNextStep either ends
 * the guide or takes the head of the queue, and NextStepCall waits for that step's panel to show
 * and finish animating. NextStepCall then removes the head and starts ShowGuide, which sets up the
 * mask, finger, joystick or timers for the step's OprType. Finger clicks, mask taps, joystick
 * release, weak-finger clicks and timed waits each lead back to OnNextStep. Per-step state
 * (_curMeta, _lastBtn, _gRootScale, _oprType, _isLoading) is shared by all of these handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using Newtonsoft.Json;
using UnityEngine;

public class UserGuideView : UIPanelBase
{
    /// <summary>
    /// OnCreate reads this wrapper's children, so it relies on OnInitUIMid having run first.
    /// </summary>
    private MidUserGuideView _uiMid;
    /// <summary>
    /// Highlight and finger placed over the current target; clicking it replays a click on
    /// _lastBtn, and the end of its position tween shows the tip text.
    /// </summary>
    private UserGuideMaskCom _btnFinger;
    /// <summary>
    /// Mask alpha for semi-transparent steps; a step with TransparentMask 1 uses 0 instead.
    /// </summary>
    private float _alphaLock = 0.6f;
    /// <summary>
    /// Controller on the tip box; index 1 (GuideChat, ArrowClose, ClosePanel steps) lets a mask tap
    /// advance the guide.
    /// </summary>
    private Controller _ctHideNext;
    /// <summary>
    /// Set only by OnClickNpc steps; it routes finger clicks to the NPC talk call and makes
    /// SetMaskPos skip button tracking.
    /// </summary>
    private bool _objIS3D = false;
    /// <summary>
    /// Copied from the step's IsFinishTask in ShowGuide and checked at the start of the next
    /// OnNextStep, so the guide completes when the player leaves a step flagged as final.
    /// </summary>
    private bool _isFinish = false;
    /// <summary>
    /// Private copy of the caller's steps; the head is removed only after NextStepCall finishes
    /// waiting, so until then it is the step being prepared.
    /// </summary>
    private List<UserGuideMeta> _guideMetas;
    private UserGuideMeta _curMeta;
    private AudioEffect _audio;
    /// <summary>
    /// Mask taps in the current step; reset in ShowGuide, and the seventh tap hides the guide.
    /// </summary>
    private int _maskClickCount = 0;
    /// <summary>
    /// Seconds after a step starts before a mask tap may advance it.
    /// </summary>
    private const float _maskClickCD = 0.6f;
    private double _curStepStartTime;
    /// <summary>
    /// Main view joystick, fetched for GuideMove steps and released after the move or when the
    /// panel is disabled.
    /// </summary>
    private JoyStickView _joyStickScript;
    /// <summary>
    /// Touch area of that joystick; the guide's own joystick hint forwards its touches here.
    /// </summary>
    private GGraph _graph_move;
    private GuideTriggerType _guideTriggerType;
    private int _guideId;
    /// <summary>
    /// Compared with the finger's playTweenTime in OnClickFinger to block clicks while the finger
    /// is still moving.
    /// </summary>
    private double _startTimeFloat = 0; //指引动画开始时间
    private GButton _weakFingerBtn;
    private GButton _weakFingerObj;
    /// <summary>
    /// Index into _multiButtons of the control the weak finger is bound to; int.MinValue means
    /// nothing is bound, so the next poll binds again.
    /// </summary>
    private int _weakIndex = int.MinValue;
    /// <summary>
    /// Product of the scales along the path to the target, applied to the finger so it matches a
    /// scaled button.
    /// </summary>
    private Vector2 _gRootScale = Vector2.one;
    /// <summary>
    /// Candidate targets for an Arrow step: OprParam first, then the step's MultiButton entries.
    /// </summary>
    private List<string> _multiButtons = null;
    /// <summary>
    /// For Arrow steps: when no candidate is on screen, the step is skipped instead of waiting.
    /// </summary>
    private bool _isGuideSkip = false;
    /// <summary>
    /// True while NextStepCall waits for a panel; finger and mask clicks are ignored and an NPC
    /// talk is deferred to the next scene change.
    /// </summary>
    private bool _isLoading = false;
    /// <summary>
    /// Control the finger points at; null means no target was found for this step.
    /// </summary>
    private GComponent _lastBtn;
    private UserGuideOprType _oprType;
    public override void OnInitUIMid()
    {
        _uiMid = new MidUserGuideView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.objMask.onClick.Add(OnClickObjMask);
        _ctHideNext = _uiMid.objTipContent.GetController("ctHideNext");
        _btnFinger = _uiMid.btnFinger as UserGuideMaskCom;
        _btnFinger.onClick.Add(OnClickFinger);
        _btnFinger.onTwPosEndCall = ShowTipContent;
        _uiMid.objJoyStick.onTouchBegin.Add(OnTouchBegin);
        _uiMid.objJoyStick.onTouchMove.Add(OnTouchMove);
        _uiMid.objJoyStick.onTouchEnd.Add(OnTouchEnd);
        _uiMid.objJoyStick.visible = false;
    }

    public override void OnShow(object obj = null)
    {
        // Clears a mask-position timer that may remain from an earlier showing.
        maskUpdataHandel?.Stop();
        maskUpdataHandel = null;
        var param = (UserGuideOpenParm)obj;
        // Copied so that removing finished steps does not change the caller's list.
        _guideMetas = new List<UserGuideMeta>(param.guides);
        _guideTriggerType = param.triggerType;
        _guideId = param.guideId;
        _curMeta = null;
        _isFinish = false;
        _isLoading = false;
        _gRootScale = Vector2.one;
        // Without a connection the guide is not started at all.
        if (!HallConnector.Instance.isTcpNetworkConnected())
        {
            Hide();
            UserGuideModule.Instance.DebugLog($"网络中断，中断引导", LogType.Log);
            return;
        }

        if (_guideMetas.Count == 0)
        {
            Hide();
            UserGuideModule.Instance.DebugLog($"配置错误 ：{_guideId}", LogType.Log);
            return;
        }
        UserGuideModule.Instance.DebugLog($"开启引导 ：{_guideId}", LogType.Log);
        // Marks this guide id as running before any step is shown.
        UserGuideModule.Instance.SetGuideState(_guideId);
        // Only the first step's trigger is checked here.
        if (_guideMetas[0].GuideTrigger == GuideTriggerType.OpenView)
        {
            TaskModule.Instance.Stop(false); //打开界面在停止自动任务
        }

        LockScreen();
        // One call after 0.2 s, while the screen stays locked.
        Timers.inst.Add(0.2f, 1, OnNextStep);
    }

    public void UpdateUI(object obj = null)
    {
    }

    private void OnNextStep(object obj = null)
    {
        // Stops weak-finger polling left from an Arrow step before the next step starts.
        StopTime();
        if (CheckGuideComplete())
        {
            return;
        }

        // An empty queue hides the panel here, so a guide whose last step is not flagged as final
        // ends without SetGuideFinish.
        if (!UpdateCurMeta())
        {
            return;
        }

        Timers.inst.StartCoroutine(NextStepCall());
    }

    private IEnumerator NextStepCall()
    {
        LockScreen();
        _isLoading = true;
        // Item1 is true when no wait is needed (panel already shown, no param, ArrowForce, or
        // unknown panel); Item2 is the panel type to wait for.
        var panelData = CheckNextPanel(_curMeta);
        int index;
        if (!panelData.Item1)
        {
            UserGuideModule.Instance.DebugLog($"界面加载中");
            // Polls every 0.1 s up to 20 times, about 2 s, then carries on whether or not the
            // panel appeared.
            for (index = 0; index < 20; index++)
            {
                yield return new WaitForSeconds(0.1f);
                if (MonoSingleton<UIMgr>.Instance.PanelIsShow(panelData.Item2))
                {
                    break;
                }
            }
        }

        //播放动画入场动画
        if (panelData.Item1 == false && panelData.Item2.aniOpenClose == true)
        {
            UserGuideModule.Instance.DebugLog($"等待界面动画完成");
            // Waits without a limit until the panel's open animation reports it has ended.
            var panelIsAni = MonoSingleton<UIMgr>.Instance.GetPanel(panelData.Item2.name);

            while (!panelIsAni.IsPlayAniEnd())
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        UserGuideModule.Instance.DebugLog($"等待界面加载完成");
        // Five more frames give the panel's layout time to settle before targets are looked up.
        for (index = 0; index < 5; index++)
        {
            yield return null;
        }

        // _curMeta still refers to this entry, so ShowGuide works on it while the queue head is
        // already the following step.
        _guideMetas.RemoveAt(0);
        UnLockScreen();
        _isLoading = false;
        Timers.inst.StartCoroutine(ShowGuide());
    }

    /// <summary>
    /// Configures one step by OprType and then either starts positioning the finger or, for steps
    /// that advance themselves, hides the tip. A step type not matched by any branch leaves the
    /// screen locked with no finger.
    /// </summary>
    private IEnumerator ShowGuide()
    {
        if (_curMeta == null)
        {
            yield break;
        }

        UserGuideModule.Instance.DebugLog($"引导步骤 ：{_curMeta.OprId}");
        _curStepStartTime = TimeManager.Instance.ServerTimeSecDouble;
        _maskClickCount = 0;
        // Recorded now but acted on only when the next OnNextStep runs.
        _isFinish = _curMeta.IsFinishTask;
        _uiMid.objJoyStick.visible = false;
        _objIS3D = false;
        _lastBtn = null;
        // Ends up as ctFinger's index; 1 shows the finger, 0 hides it.
        int showFinger = 0;
        var audioName = _curMeta.Audio;
        var oprParam = _curMeta.OprParam;
        int maskType = _curMeta.MaskType;
        int fingerDir = _curMeta.FingerDir;
        int transparentMask = _curMeta.TransparentMask; //是否透明0半透明，1透明
        int hideNext = 0;
        // Wait length in milliseconds; it stays 1000 when OprParam is empty, and a failed
        // int.TryParse sets it to 0, so "2500" waits 2.5 s and "abc" does not wait.
        int sec = 1000;
        // TransparentMask 1 gives alpha 0; any other value gives _alphaLock, 0.6.
        float alpha = transparentMask == 1 ? 0 : _alphaLock;
        // Set by steps that call OnNextStep themselves; it skips the finger positioning at the
        // end.
        bool waitNext = false;
        if (_joyStickScript != null)
        {
            _joyStickScript.Show(0);
        }

        _oprType = _curMeta.OprType;
        _audio?.Stop();
        // The voice loops until the next step stops it; the callback clears the field once the
        // sound ends.
        _audio = MonoSingleton<AudioManager>.Instance.Play2DSound(audioName, 0, isLoop: true, isCache: false, cb:
        delegate
        {
            _audio = null;
        });
        SetFullMaskAlpah(0f);
        _uiMid.ctLock.selectedIndex = 1;
        if (_oprType == UserGuideOprType.ArrowForce)
        {
            // ArrowForce: locked screen, finger on the OprParam target; CheckGuideFinish ends the
            // guide if that target is missing or not clickable.
            UserGuideModule.Instance.DebugLog("箭头指引锁屏");
            showFinger = 1;
            _uiMid.ctLock.selectedIndex = 1;
            _btnFinger.ctFingerDir.selectedIndex = fingerDir;
            _btnFinger.ctMaskType.selectedIndex = maskType;
            _btnFinger.cTransparent.selectedIndex = transparentMask;
            SetFullMaskAlpah(0f);
            _btnFinger.SetFingerMaskAlpha(alpha);
            ShowFinger(oprParam);
            CheckGuideFinish();
        }
        else if (_oprType == UserGuideOprType.Arrow)
        {
            // Arrow: the screen stays usable with no main finger; a weak finger is polled onto the
            // first visible candidate.
            UserGuideModule.Instance.DebugLog("箭头指引锁屏点击任意位置关闭");
            _uiMid.ctLock.selectedIndex = 0;
            _btnFinger.ctFingerDir.selectedIndex = fingerDir;
            _btnFinger.ctMaskType.selectedIndex = maskType;
            _btnFinger.cTransparent.selectedIndex = transparentMask;
            _btnFinger.SetFingerMaskAlpha(0f);
            _isGuideSkip = _curMeta.GuideSkip;
            _multiButtons = new List<string>(_curMeta.MultiButton);
            _multiButtons.Insert(0, oprParam);
            // Forces the first poll to bind even if the index matches an earlier step.
            _weakIndex = int.MinValue;
            StartTime();
        }
        else if (_oprType == UserGuideOprType.ArrowClose)
        {
            // ArrowClose: finger without mask dimming; a mask tap advances the step as well as a
            // finger click.
            showFinger = 1;
            hideNext = 1;
            _uiMid.ctLock.selectedIndex = 1;
            _btnFinger.ctFingerDir.selectedIndex = fingerDir;
            _btnFinger.ctMaskType.selectedIndex = maskType;
            _btnFinger.cTransparent.selectedIndex = transparentMask;
            SetFullMaskAlpah(0f);
            _btnFinger.SetFingerMaskAlpha(0f);
            ShowFinger(oprParam);
            CheckGuideFinish();
        }
        else if (_oprType == UserGuideOprType.GuideChat)
        {
            // GuideChat: only the dimmed mask and tip; a mask tap after the cooldown advances.
            _uiMid.ctLock.selectedIndex = 1;
            hideNext = 1;
            SetFullMaskAlpah(alpha);
        }
        else if (_oprType == UserGuideOprType.GuideMove)
        {
            // GuideMove: hides the real joystick and shows the guide's animated hint, whose
            // touches drive the real joystick.
            SetJoyStickEvent();
            SetFullMaskAlpah(alpha);
            if (_joyStickScript != null)
            {
                _joyStickScript.Hide();
            }

            _uiMid.objJoyStick.visible = true;
            _uiMid.ctLock.selectedIndex = 1;
            // "0" loops the round hint and "1" the upward hint; other values start neither.
            if (oprParam == "0")
            {
                _uiMid.objJoyStick.GetTransition("tsUp").Stop();
                _uiMid.objJoyStick.GetTransition("tsRound").Play(9999);
            }
            else if (oprParam == "1")
            {
                _uiMid.objJoyStick.GetTransition("tsRound").Stop();
                _uiMid.objJoyStick.GetTransition("tsUp").Play(9999);
            }
        }
        else if (_oprType == UserGuideOprType.WaitingUnLock)
        {
            // WaitingUnLock: leaves the screen usable for sec milliseconds, then advances.
            _uiMid.ctLock.selectedIndex = 0;
            if (!string.IsNullOrEmpty(oprParam))
            {
                int.TryParse(oprParam, out sec);
            }

            waitNext = true;
            yield return new WaitForSeconds(sec * 0.001f);
            OnNextStep();
        }
        else if (_oprType == UserGuideOprType.WaitingLock)
        {
            // WaitingLock: same wait, but with the screen locked and dimmed.
            _uiMid.ctLock.selectedIndex = 1;
            SetFullMaskAlpah(alpha);
            if (!string.IsNullOrEmpty(oprParam))
            {
                int.TryParse(oprParam, out sec);
            }

            waitNext = true;
            yield return new WaitForSeconds(sec * 0.001f);
            OnNextStep();
        }
        else if (_oprType == UserGuideOprType.ClickTopMenu || _oprType == UserGuideOprType.ClickRightMenu)
        {
            _lastBtn = GetMainSwitch(_oprType);

            // The finger is shown only when the toggle's selected state differs from the wanted
            // one ("1" means selected); if it already matches, the step is skipped on the next
            // frame.
            if (_lastBtn?.asButton is GButton btn)
            {
                var isSelect = oprParam == "1";
                if (btn.selected != isSelect)
                {
                    showFinger = 1;
                    _uiMid.ctLock.selectedIndex = 1;
                    _btnFinger.ctFingerDir.selectedIndex = fingerDir;
                    _btnFinger.ctMaskType.selectedIndex = maskType;
                    _btnFinger.cTransparent.selectedIndex = transparentMask;
                    SetFullMaskAlpah(0f);
                    _btnFinger.SetFingerMaskAlpha(alpha);
                }
                else
                {
                    waitNext = true;
                    yield return null;
                    OnNextStep();
                }
            }
            else
            {
                UserGuideModule.Instance.DebugLog($"找不到主界面按钮，关闭指引", LogType.Log);
                Hide();
            }
        }
        else if (_oprType == UserGuideOprType.CloseAllWindow)
        {
            // Clears the open windows, then advances on the next frame.
            CloseAllWindow();
            waitNext = true;
            yield return null;
            OnNextStep();
        }
        else if (_oprType == UserGuideOprType.ShowTaskPad)
        {
            ShowTaskMainPanel();
            waitNext = true;
            yield return null;
            OnNextStep();
        }
        else if (_oprType == UserGuideOprType.OnClickNpc)
        {
            // OnClickNpc: the finger is placed over the NPC's screen position, and clicking it
            // sends the NPC talk request.
            _objIS3D = true;
            showFinger = 1;
            _uiMid.ctLock.selectedIndex = 1;
            _btnFinger.ctFingerDir.selectedIndex = fingerDir;
            _btnFinger.ctMaskType.selectedIndex = maskType;
            _btnFinger.cTransparent.selectedIndex = transparentMask;
            SetFullMaskAlpah(0f);
            _btnFinger.SetFingerMaskAlpha(alpha);
            Show3DFinger();
        }
        else if (_oprType == UserGuideOprType.ClosePanel)
        {
            // ClosePanel: a mask tap hides the panel named by OprParam and advances.
            _uiMid.ctLock.selectedIndex = 1;
            hideNext = 1;
            SetFullMaskAlpah(alpha);
        }
        else if (_oprType == UserGuideOprType.ArrowForceById)
        {
            // Same setup as ArrowForce; ShowFinger picks the Id or Path lookup from the
            // parameter's prefix.
            showFinger = 1;
            _uiMid.ctLock.selectedIndex = 1;
            _btnFinger.ctFingerDir.selectedIndex = fingerDir;
            _btnFinger.ctMaskType.selectedIndex = maskType;
            _btnFinger.cTransparent.selectedIndex = transparentMask;
            SetFullMaskAlpah(0f);
            _btnFinger.SetFingerMaskAlpha(alpha);
            ShowFinger(oprParam);
            CheckGuideFinish();
        }
        else if (_oprType == UserGuideOprType.Event)
        {
            // Runs the configured event and advances on the next frame; failures are logged inside
            // PlayEvent.
            PlayEvent(oprParam);

            waitNext = true;
            yield return null;
            OnNextStep();
        }

        // For self-advancing steps these lines run after OnNextStep has relocked the screen; those
        // steps leave showFinger and hideNext at 0, so the locked state is kept.
        _btnFinger.fingerDir = fingerDir;
        _uiMid.ctFinger.selectedIndex = showFinger;
        _ctHideNext.selectedIndex = hideNext;
        // Stops the previous step's position timer so only one keeps moving the finger.
        maskUpdataHandel?.Stop();
        if (waitNext)
        {
            _uiMid.objTipContent.visible = false;
        }
        else
        {
            SetMaskPos(false);
            // The timer callback re-runs SetMaskPos(true) so the finger follows a target that
            // moves or scrolls.
            maskUpdataHandel = TimeManager.Instance.StartTimer(20f, 0.3f, OnUpdataMaskPos, true);
        }
    }

    /// <summary>
    /// Handle of the finger-following timer; it is stopped on each new step, on OnShow, on OnHide
    /// and after a finger click.
    /// </summary>
    private Timer maskUpdataHandel;
    private void OnUpdataMaskPos(float leftTime, bool state)
    {
        SetMaskPos(true);
    }

    /// <summary>
    /// Called when the finger's tween ends and from SetMaskPos when there is no target; an empty
    /// TipContent hides the tip box.
    /// </summary>
    private void ShowTipContent()
    {
        if (_curMeta == null)
        {
            return;
        }

        var str = _curMeta.TipContent;
        var offset = _curMeta.TipOffset;
        var obj = _uiMid.objTipContent;
        if (string.IsNullOrEmpty(str))
        {
            obj.visible = false;
            return;
        }

        obj.title = str;
        var width = GRoot.inst.width;
        var height = GRoot.inst.height;
        var scale = MonoSingleton<UIMgr>.Instance.GetUIScale();
        // Without a finger the box is centred horizontally and placed 20% down the free height,
        // e.g. width 1920, scale 1, box width 400 gives x = (1920 - 400) * 0.5 = 760 plus
        // TipOffset.x.
        if (_uiMid.ctFinger.selectedIndex == 0)
        {
            var targetX = (width / scale.x - obj.width) * 0.5f + offset.x;
            var targetY = (height / scale.y - obj.height) * 0.2f + offset.y;
            obj.SetXY(targetX, targetY);
            obj.visible = true;
            return;
        }

        var fingerW = _btnFinger.width;
        var fingerH = _btnFinger.height;

        var fingerx = _btnFinger.x + fingerW * 0.5f;
        var fingery = _btnFinger.y + fingerH * 0.5f;

        // The box goes on the far side of the finger from the nearer screen edge, 100 units away:
        // a finger centred at x 300 on a 1920-wide screen puts the box to its right.
        if (fingerx * scale.x < width * 0.5f)
        {
            obj.x = _btnFinger.x + fingerW + 100 + offset.x;
        }
        else
        {
            obj.x = _btnFinger.x - obj.width - 100 + offset.x;
        }

        if (fingery * scale.y < height * 0.5f)
        {
            obj.y = _btnFinger.y + fingerH + 100 + offset.y;
        }
        else
        {
            obj.y = _btnFinger.y - obj.height - 100 + offset.y;
        }

        // Keeps the box within the screen width horizontally.
        if (obj.x * scale.x < 0)
        {
            obj.x = 0;
        }
        else if ((obj.x + obj.width) * scale.x > width)
        {
            obj.x = width - obj.width * scale.x;
        }

        obj.visible = true;
    }

    /// <summary>
    /// With isUpdata false the finger also tweens to the target; the timer passes true, which only
    /// snaps position and size.
    /// </summary>
    private void SetMaskPos(bool isUpdata = false)
    {
        // NPC steps keep the position Show3DFinger set; only the first call tweens there.
        if (_objIS3D)
        {
            var pos = new Vector2(_btnFinger.x, _btnFinger.y);
            if (isUpdata == false)
            {
                PlayTween(pos);
            }

            return;
        }

        // Tracks only a target that is still in the display list while the finger is shown;
        // otherwise just the tip is placed.
        if (_lastBtn != null && _lastBtn.parent != null && _uiMid.ctFinger.selectedIndex == 1)
        {
            _btnFinger.SetXY(0, 0);
            var btn = _lastBtn;
            // The target's origin in GRoot space, divided by this view's scale to get this view's
            // coordinates.
            var globalTarget = btn.TransformPoint(Vector2.zero, GRoot.inst);
            globalTarget.x = globalTarget.x / view.scale.x;
            globalTarget.y = globalTarget.y / view.scale.y;

            // 处理列表
            GList list = btn.parent.asList;
            // For a child of a non-virtual list with a scroll pane, the scroll position is
            // subtracted as well.
            if (list != null && !list.isVirtual && btn.parent.scrollPane != null)
            {
                globalTarget.x -= btn.parent.scrollPane.posX;
                globalTarget.y -= btn.parent.scrollPane.posY;
            }

            // With pivotAsAnchor the origin sits at the pivot, so it is shifted back to the
            // top-left; pivot 0.5 on a 100-wide button moves x by -50.
            if (btn.pivotAsAnchor)
            {
                var pivot = btn.pivot;
                globalTarget.Set(globalTarget.x - pivot.x * btn.width, globalTarget.y - pivot.y * btn.height);
            }

            var offset = _curMeta.FingerOffset;
            _btnFinger.SetXY(globalTarget.x + offset.x, globalTarget.y + offset.y);
            var fingerSize = _curMeta.FingerSize;
            // A FingerSize of (0, 0) means the finger takes the target's own size.
            if (fingerSize.x == 0 && fingerSize.y == 0)
            {
                _btnFinger.SetSize(_lastBtn.size.x, _lastBtn.size.y);
            }
            else
            {
                _btnFinger.SetSize(fingerSize.x, fingerSize.y);
            }

            _btnFinger.scale = _gRootScale;
            if (isUpdata == false)
            {
                PlayTween(new Vector2(globalTarget.x + offset.x, globalTarget.y + offset.y));
            }

            return;
        }
        else
        {
            ShowTipContent();
        }
    }

    /// <summary>
    /// Places the finger for NPC steps; a zero FingerOffset defaults to (-w/2, -h + 30), so a
    /// 100x200 finger sits centred on the NPC point with its bottom 30 units below it.
    /// </summary>
    private void Show3DFinger()
    {
        var size = _curMeta.FingerSize;
        var offset = _curMeta.FingerOffset;
        var oprType = _curMeta.OprType;
        var oprParam = _curMeta.OprParam;
        if (offset.x == 0 && offset.y == 0)
        {
            offset = new Vector2(-size.x / 2, -size.y + 30);
        }

        _btnFinger.size = size;
        if (oprType == UserGuideOprType.OnClickNpc)
        {
            GetNpcPos(oprParam, out var tx, out var ty);
            _btnFinger.SetXY(tx + offset.x, ty + offset.y);
        }
    }

    /// <summary>
    /// Handler for UserguildOpenpanel: unlocks the screen and leaves NPC mode while another window
    /// opens.
    /// </summary>
    private void OpenUIDialog(object obj)
    {
        MonoSingleton<UIMgr>.Instance.UserGuideState = UserGuideState.OpenWindow;
        UnLockScreen();
        _objIS3D = false;
    }

    /// <summary>
    /// Handler for UserguildSelectCmd: locks the screen, waits five frames, then advances.
    /// </summary>
    private void SelectCMD(object obj)
    {
        Timers.inst.StartCoroutine(SelectCMDCall(obj));
    }

    private IEnumerator SelectCMDCall(object obj)
    {
        LockScreen();
        for (var i = 0; i < 5; i++)
        {
            yield return null;
        }

        OnNextStep();
    }

    private void ShowTaskMainPanel()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ShowTaskMain);
    }

    /// <summary>
    /// Ignores taps inside this view and touches outside the stage width. Losing the network hides
    /// the guide, and in an Arrow step a tap hides the tip.
    /// </summary>
    private void OnClickOtherUI(object obj)
    {
        if (view.IsAncestorOf(obj as GObject))
        {
            return;
        }

        if (Stage.isTouchOnUI)
        {
            var point = Stage.inst.touchPosition;
            if (point.x < 0 || point.x > Stage.inst.size.x)
            {
                return;
            }

            // The network check runs only for touches on UI within the stage width that fall
            // outside this view.
            if (!HallConnector.Instance.isTcpNetworkConnected())
            {
                Hide();
                UserGuideModule.Instance.DebugLog($"网络中断，中断引导", LogType.Log);
                return;
            }

            if (_oprType == UserGuideOprType.Arrow
                && _uiMid.objTipContent.visible)
            {
                _uiMid.objTipContent.visible = false;
            }
        }
    }

    /// <summary>
    /// Hides the Tip, Normal, Info and TipTop layers, sparing CommonTipLineView and this guide
    /// view, then closes the main view's child menus and the chat view.
    /// </summary>
    private void CloseAllWindow()
    {
        MonoSingleton<UIMgr>.Instance.HideAllByUIType(UILayerType.Tip,new[]{ UIDefine.CommonTipLineView.name });
        MonoSingleton<UIMgr>.Instance.HideAllByUIType(UILayerType.Normal);
        MonoSingleton<UIMgr>.Instance.HideAllByUIType(UILayerType.Info);
        MonoSingleton<UIMgr>.Instance.HideAllByUIType(UILayerType.TipTop, new[] { UIDefine.UserGuideView.name });
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.CloseMainChildmenu);
        var chatView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.ChatView.name) as ChatView;
        if (chatView is { view: not null })
        {
            chatView.OnChatHide();
        }
    }

    /// <summary>
    /// Returns null when the main view is not available, when a child is missing, or for any other
    /// step type; ClickTopMenu gets btnSwitch inside objTopRightMenu, ClickRightMenu gets
    /// objRightMenu itself.
    /// </summary>
    private GButton GetMainSwitch(UserGuideOprType oprType)
    {
        UserGuideModule.Instance.DebugLog($"尝试获取主界面控件", LogType.Log);
        var mainView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.MainView.name) as MainView;
        GButton button = null;
        if (mainView == null || mainView.view == null)
        {
            return button;
        }

        if (oprType == UserGuideOprType.ClickTopMenu)
        {
            button = mainView?.view?.GetChild("objTopRightMenu")?.asCom?.GetChild("btnSwitch")?.asButton;
        }
        else if (oprType == UserGuideOprType.ClickRightMenu)
        {
            button = mainView?.view?.GetChild("objRightMenu")?.asButton;
        }

        return button;
    }

    /// <summary>
    /// With no main view the previous joystick references are kept, which after a release are null,
    /// so the touch handlers do nothing.
    /// </summary>
    private void SetJoyStickEvent()
    {
        var mainView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.MainView.name) as MainView;
        if (mainView == null || mainView.view == null)
        {
            return;
        }

        _joyStickScript = mainView.ComJoyStick;
        _graph_move = _joyStickScript.view.GetChild("graph_move") as GGraph;
    }

#region 弱指引处理

    /// <summary>
    /// Removes any earlier registration first so only one poll runs, then repeats every 0.2 s
    /// (FairyGUI treats a repeat count of 0 as endless) and polls once at once.
    /// </summary>
    private void StartTime()
    {
        StopTime();
        Timers.inst.Add(0.2f, 0, OnTimer);
        ShowWeakFinger();
    }

    private void OnTimer(object obj)
    {
        ShowWeakFinger();
    }

    private void StopTime()
    {
        Timers.inst.Remove(OnTimer);
    }

    /// <summary>
    /// When no candidate is on screen, a skippable step advances and any other step keeps waiting;
    /// a candidate at the bound index is left as it is.
    /// </summary>
    private void ShowWeakFinger()
    {
        GetWeakFingerObj(out GButton obj, out int index);
        if (obj == null)
        {
            if (_isGuideSkip)
            {
                UnBindWeakFinger();
                OnNextStep();
            }
            return;
        }

        if (_weakIndex != int.MinValue && _weakIndex == index)
        {
            return;
        }

        _weakIndex = index;
        _weakFingerObj = obj;
        BindWeakFinger(obj);
    }

    /// <summary>
    /// The overlay is created once and reused; AddChild moves it onto the target, sized to match at
    /// (0, 0), and a click on the target reaches OnClickWeakFinger.
    /// </summary>
    private void BindWeakFinger(GButton obj)
    {
        if (_weakFingerBtn == null)
        {
            _weakFingerBtn = UIPackage.CreateObject("UserGuide", "WeakBtn").asButton;
            _weakFingerBtn.visible = false;
        }

        obj.AddChild(_weakFingerBtn);
        _weakFingerBtn.visible = true;
        _weakFingerBtn.size = obj.size;
        _weakFingerBtn.SetXY(0, 0);
        _weakFingerObj.onClick.Add(OnClickWeakFinger);
    }

    /// <summary>
    /// Moves the overlay back under this view, hidden, and detaches the click handler from its last
    /// target.
    /// </summary>
    private void UnBindWeakFinger()
    {
        if (_weakFingerBtn != null)
        {
            view.AddChild(_weakFingerBtn);
            _weakFingerBtn.visible = false;
            if (_weakFingerObj != null)
            {
                _weakFingerObj.onClick.Remove(OnClickWeakFinger);
            }
        }
    }

    /// <summary>
    /// Picks the first candidate whose global origin x lies within the stage width and which is
    /// visible and active in the hierarchy. When none qualifies, obj is null and index is 0.
    /// </summary>
    private void GetWeakFingerObj(out GButton obj, out int index)
    {
        obj = null;
        index = 0;
        try
        {
            for (int i = 0; i < _multiButtons.Count; i++)
            {
                GComponent tempObj = GetComObj(_multiButtons[i])?.asCom;
                if (tempObj == null)
                {
                    continue;
                }

                var isVisible = true;
                Vector2 globalPos = tempObj.LocalToGlobal(Vector2.zero);
                if (globalPos.x < 0 || globalPos.x > Stage.inst.size.x)
                {
                    isVisible = false;
                }

                if (isVisible && tempObj.visible && tempObj.displayObject.gameObject.activeInHierarchy)
                {
                    index = i;
                    obj = tempObj.asButton;
                    break;
                }
            }
        }
        catch (Exception e)
        {
            Logger.LogError("指引查找的组件失败 \r " + e.Message);
            // Logs the message and rethrows, so the exception still reaches the caller.
            throw;
        }
    }

#endregion

    /// <summary>
    /// Accepts "Id|panel|number" and "Path|segments"; an empty parameter or any other prefix leaves
    /// _lastBtn null, which CheckGuideFinish treats as a missing target.
    /// </summary>
    private void ShowFinger(string oprParam)
    {
        if (string.IsNullOrEmpty(oprParam))
        {
            UserGuideModule.Instance.DebugLog($"根据定位按钮的指引参数不可以为空", LogType.Log);
            _lastBtn = null;
            return;
        }

        var paramArray = oprParam.Split("|");
        if (paramArray[0] == "Id")
        {
            if (paramArray.Length < 3)
            {
                UserGuideModule.Instance.DebugLog($"根据Id定位按钮的指引参数错误 ===>\n" + oprParam, LogType.Log);
                _lastBtn = null;
                return;
            }

            ShowFingerById(oprParam);
        }
        else
        {
            if (paramArray[0] == "Path")
            {
                if (paramArray.Length < 2)
                {
                    UserGuideModule.Instance.DebugLog($"根据Path定位按钮的指引参数错误 ===>\n" + oprParam, LogType.Log);
                    _lastBtn = null;
                    return;
                }

                try
                {
                    _lastBtn = GetComObj(paramArray[1]);
                }
                catch (Exception e)
                {
                    Logger.LogError("指引查找的组件失败 \r " + e.Message);
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// A non-numeric id becomes 0; Bag and AC look in those panels, Fun asks the main view for the
    /// button of that function id, and any other panel name finds no target.
    /// </summary>
    private void ShowFingerById(string oprParam)
    {
        var parts = oprParam.Split("|");

        var panel = parts[1];
        int.TryParse(parts[2], out var itemId);
        if (panel == "Bag")
        {
            GetBagItemById(itemId);
            return;
        }
        else if (panel == "AC")
        {
            GetAcItemById(itemId);
            return;
        }
        else if (panel == "Fun")
        {
            if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.MainView))
            {
                var mainView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.MainView.name) as MainView;
                _lastBtn = mainView.GetButtonByFunctionId((EnumFunctionId)itemId);
            }
            else
            {
                UserGuideModule.Instance.DebugLog($"界面未显示", LogType.Error);
            }

            return;
        }
    }

    /// <summary>
    /// Walks a ':'-separated path such as "Panel:objList:2:btnUse": the first segment is a visible
    /// panel, a number picks that list item, and a name picks a child.
    /// </summary>
    private GComponent GetComObj(string parm)
    {
        var segments = parm.Split(':');
        GComponent com = null;
        GObject obj;
        for (int i = 0; i < segments.Length; i++)
        {
            var segment = segments[i];

            if (i == 0)
            {
                var uiPanel = MonoSingleton<UIMgr>.Instance.GetPanel(segment);
                if (uiPanel != null && uiPanel.visible)
                {
                    com = uiPanel.view;
                    // The scale starts fresh at the panel and then gains each later component's
                    // scaleX and scaleY, including the target's own.
                    _gRootScale = Vector2.one;
                }
                else
                {
                    UserGuideModule.Instance.DebugLog($"要查找的组件窗口未显示或不存在{segment}参数{parm}跳过该跳指引", LogType.Error);
                    return null;
                }
            }
            else
            {
                if (int.TryParse(segment, out var itemIndex))
                {
                    com = GetListItem(com?.asList, itemIndex);
                }
                else
                {
                    obj = com?.GetChild(segment);
                    if (obj != null)
                    {
                        com = obj as GComponent;
                    }
                    else
                    {
                        UserGuideModule.Instance.DebugLog($"要查找的组件不存在{segment}参数{parm}跳过该跳指引", LogType.Error);
                        return null;
                    }
                }

                if (com != null)
                {
                    _gRootScale.x = _gRootScale.x * com.scaleX;
                    _gRootScale.y = _gRootScale.y * com.scaleY;
                }
            }

            if (com == null)
            {
                return null;
            }
        }

        return com;
    }

    /// <summary>
    /// Returns null for a non-list or an index at or past numItems; index 0 returns the first child
    /// directly.
    /// </summary>
    private GComponent GetListItem(GList curCom, int index)
    {
        if (curCom == null || curCom.numItems <= index)
        {
            return null;
        }

        if (curCom.numItems > 0 && index == 0)
        {
            return curCom.GetChildAt(0).asCom;
        }

        // Scrolls so that an item beyond the current children gets a child to return.
        if (index > curCom.numChildren)
        {
            curCom.ScrollToView(Mathf.Max(0, index));
        }

        // A virtual list reuses its children, so the item index is mapped to the child now showing
        // it.
        if (curCom.isVirtual)
        {
            return curCom.GetChildAt(curCom.ItemIndexToChildIndex(index)).asCom;
        }

        return curCom.GetChildAt(index).asCom;
    }

    private bool GetPanelIsHD(string name)
    {
        return false;
    }

    /// <summary>
    /// Ends the whole guide as finished when the target is missing, hidden, disabled or grayed, so
    /// the player is not held on a control that cannot be clicked.
    /// </summary>
    private void CheckGuideFinish()
    {
        if (_lastBtn == null)
        {
            UserGuideModule.Instance.DebugLog($"打断新手引导：找不到按钮直接设置完成", LogType.Log);
            UserGuideModule.Instance.SetGuideFinish(_curMeta.GuideId);
            Hide();
            return;
        }

        if (!_lastBtn.visible || !_lastBtn.enabled ||
            _lastBtn.grayed)
        {
            UserGuideModule.Instance.DebugLog($"打断新手引导：按钮隐藏状态或者不能点击直接设置完成", LogType.Log);
            UserGuideModule.Instance.SetGuideFinish(_curMeta.GuideId);
            Hide();
        }
    }

    /// <summary>
    /// 移动动画
    /// </summary>
    private void PlayTween(Vector2 pos)
    {
        // OnClickFinger ignores clicks until playTweenTime has passed since this moment.
        _startTimeFloat = TimeManager.Instance.ServerTimeSecDouble;
        _btnFinger.PlayTween(pos);
    }

    /// <summary>
    /// The panel name is the part of OprParam before the first ':'.
    /// </summary>
    private (bool, UIPanelType) CheckNextPanel(UserGuideMeta meta)
    {
        UIPanelType type = null;
        var param = meta.OprParam;
        if (meta.OprType == UserGuideOprType.ArrowForce)
        {
            return (true, type);
        }

        if (string.IsNullOrEmpty(param))
        {
            return (true, type);
        }

        var parts = param.Split(":");

        if (parts.Length > 0)
        {
            var name = parts[0];
            UIPanelBase panelBase = MonoSingleton<UIMgr>.Instance.GetPanel(name);
            if (panelBase == null)
            {
                UserGuideModule.Instance.DebugLog($"panelName 不是窗口或者找不到 ->{name}", LogType.Log);
                return (true, type);
            }
            type = panelBase.panelType;
        }

        return (MonoSingleton<UIMgr>.Instance.PanelIsShow(type), type);
    }

    /// <summary>
    /// Completes the guide when the step just left was flagged as final, and clears the flag so
    /// this runs once.
    /// </summary>
    private bool CheckGuideComplete()
    {
        if (_curMeta != null && _isFinish)
        {
            UserGuideModule.Instance.SetGuideFinish(_curMeta.GuideId);
            _isFinish = false;
            Hide();
            UserGuideModule.Instance.DebugLog($"新手指引完成", LogType.Log);
            return true;
        }

        return false;
    }

    private bool UpdateCurMeta()
    {
        if (_guideMetas.Count == 0)
        {
            Hide();
            return false;
        }

        _curMeta = _guideMetas[0];
        return true;
    }

    /// <summary>
    /// Same as UnLockScreen except that ctLock 1 blocks input behind the overlay.
    /// </summary>
    private void LockScreen()
    {
        _ctHideNext.selectedIndex = 0;
        _uiMid.ctLock.selectedIndex = 1;
        _uiMid.ctFinger.selectedIndex = 0;
        _uiMid.objTipContent.visible = false;
        _uiMid.objJoyStick.visible = false;
        SetFullMaskalpha(0);
    }

    private void UnLockScreen()
    {
        _ctHideNext.selectedIndex = 0;
        _uiMid.ctLock.selectedIndex = 0;
        _uiMid.ctFinger.selectedIndex = 0;
        _uiMid.objTipContent.visible = false;
        _uiMid.objJoyStick.visible = false;
        SetFullMaskalpha(0);
    }

    private void SetFullMaskalpha(float alpha)
    {
        _uiMid.objMask.alpha = alpha;
    }

    /// <summary>
    /// Acts only during a ClosePanel step, hiding the panel named by OprParam if one is found.
    /// </summary>
    private void ClosePanel()
    {
        if (_curMeta == null)
        {
            return;
        }

        if (_curMeta.OprType != UserGuideOprType.ClosePanel)
        {
            return;
        }

        if (!string.IsNullOrEmpty(_curMeta.OprParam))
        {
            var panel = MonoSingleton<UIMgr>.Instance.GetPanel(_curMeta.OprParam);
            if (panel != null)
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(panel.panelType);
            }
        }
    }

    private void SetFullMaskAlpah(float alpha)
    {
        _uiMid.objMask.alpha = alpha;
    }

    /// <summary>
    /// Unity screen y grows upward and FairyGUI y grows downward, so y is flipped against the screen
    /// height. A missing or destroyed NPC hides the guide and leaves (0, 0).
    /// </summary>
    private void GetNpcPos(string npcId, out float x, out float y)
    {
        x = 0;
        y = 0;
        var entity = MonoSingleton<CharManager>.Instance.GetNpcById(npcId);
        if (entity == null || entity.isDestroy)
        {
            UserGuideModule.Instance.DebugLog($"未找到该npc" + npcId, LogType.Error);
            Hide();
            return;
        }

        var pos = entity.GetPos();
        var screenPos = Camera.main.WorldToScreenPoint(pos);
        screenPos.y = Screen.height - screenPos.y;
        var target = new Vector2(screenPos.x, screenPos.y);
        // Converted into this view's coordinates, the same space _btnFinger.SetXY uses.
        var localTarget = view.GlobalToLocal(target);
        x = localTarget.x;
        y = localTarget.y;
    }

    public override void OnAddUIListener()
    {
        // Removed in OnRemoveUIListener with the same handler pairs.
        AddListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
        AddListener(UIEventType.OnClickUi, OnClickOtherUI);
        AddListener(UIEventType.UserguildOpenpanel, OpenUIDialog);
        AddListener(UIEventType.UserguildSelectCmd, SelectCMD);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnSceneChangeFinish, OnSceneChangeFinish);
        RemoveListener(UIEventType.OnClickUi, OnClickOtherUI);
        RemoveListener(UIEventType.UserguildOpenpanel, OpenUIDialog);
        RemoveListener(UIEventType.UserguildSelectCmd, SelectCMD);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Tells the UI manager a guide is running while this panel is enabled.
        MonoSingleton<UIMgr>.Instance.UserGuideState = UserGuideState.Guiding;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Goes back to Wait while the module still reports a guide, otherwise to None.
        if (UserGuideModule.Instance.IsUserGuiding())
        {
            MonoSingleton<UIMgr>.Instance.UserGuideState = UserGuideState.Wait;
        }
        else
        {
            MonoSingleton<UIMgr>.Instance.UserGuideState = UserGuideState.None;
        }

        StopTime();
        UnBindWeakFinger();
        ClearJoyStickScript();
    }

    /// <summary>
    /// NPC talk deferred by a click during loading; the next scene-change event runs it once and
    /// clears it.
    /// </summary>
    Action SceneChangeFinishNpcCall;
    string SceneChangeFinishNpcParam;

    private void OnSceneChangeFinish(object obj = null)
    {
        SceneChangeFinishNpcCall?.Invoke();
        SceneChangeFinishNpcCall = null;
        SceneChangeFinishNpcParam = null;
    }

    /// <summary>
    /// Hides the finger and tip, restores the real joystick and stops the follow timer, then resets
    /// the module's state if it still reports a guide.
    /// </summary>
    public override void OnHide()
    {
        _uiMid.objTipContent.visible = false;
        _btnFinger.Hide();
        _joyStickScript?.Show(0);
        maskUpdataHandel?.Stop();
        maskUpdataHandel = null;

        if (UserGuideModule.Instance.IsUserGuiding())
        {
            UserGuideModule.Instance.SetGuideState(0);
        }

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.UserViewHide);
    }

    #region 摇杆

    /// <summary>
    /// The first touch hides the hint, restores the real joystick and forwards the touch so the
    /// player's drag moves it.
    /// </summary>
    private void OnTouchBegin(EventContext context)
    {
        _uiMid.objJoyStick.visible = false;
        if (_joyStickScript == null)
        {
            return;
        }

        _joyStickScript.Show(0);
        _uiMid.objTipContent.visible = false;
        _graph_move.onTouchBegin.Call(context);
    }

    private void OnTouchMove(EventContext context)
    {
        if (_joyStickScript == null)
        {
            return;
        }

        _graph_move.onTouchMove.Call(context);
    }

    /// <summary>
    /// Releasing the stick forwards the end event and completes the step, however far it was moved.
    /// </summary>
    private void OnTouchEnd(EventContext context)
    {
        if (_joyStickScript == null)
        {
            return;
        }

        _graph_move.onTouchEnd.Call(context);
        OnMoveJoyStick();
    }

    private void OnMoveJoyStick()
    {
        if (_joyStickScript == null)
        {
            return;
        }

        _joyStickScript.Show(0);
        ClearJoyStickScript();
        OnNextStep();
    }

    private void ClearJoyStickScript()
    {
        _joyStickScript?.Show(0);
        _joyStickScript = null;
        _graph_move = null;
    }

    #endregion


    /// <summary>
    /// Replays a click on the target for the player; clicks during loading or while the finger is
    /// still tweening are ignored, e.g. tween start 100.0 s with playTweenTime 0.5 blocks a click
    /// at 100.3 s.
    /// </summary>
    private void OnClickFinger(EventContext context)
    {
        if (_isLoading)
        {
            return;
        }

        var curTime = TimeManager.Instance.ServerTimeSecDouble;
        if (_startTimeFloat + _btnFinger.playTweenTime > curTime)
        {
            UserGuideModule.Instance.DebugLog($"播放动画中，不能下一步");
            return;
        }

        _btnFinger.KillTwPos();
        // NPC steps send the talk request instead of clicking a UI control.
        if (_objIS3D)
        {
            OnClick3DObj();
            return;
        }

        if (_lastBtn == null)
        {
            Hide();
            return;
        }

        LockScreen();
        MonoSingleton<UIMgr>.Instance.UserGuideState = UserGuideState.OpenWindow;
        // FireClick(true, false) plays only the press effect; the target's touch and click
        // listeners are then called directly.
        if (_lastBtn.asButton is GButton btn)
        {
            btn.FireClick(true, false);
        }

        // Both paths clean up and schedule OnGuiding after 0.3 s so the guide continues; the catch
        // rethrows afterwards.
        try
        {   
            _lastBtn?.onTouchBegin.Call();
            _lastBtn?.onTouchEnd.Call();
            _lastBtn?.onClick.Call();
            _uiMid.objTipContent.visible = false;
            _btnFinger.Hide();
            _joyStickScript?.Show(0);
            maskUpdataHandel?.Stop();
            maskUpdataHandel = null;
            Timers.inst.Add(0.3f, 1, OnGuiding);
        }
        catch (Exception e)
        {
            _uiMid.objTipContent.visible = false;
            _btnFinger.Hide();
            _joyStickScript?.Show(0);
            maskUpdataHandel?.Stop();  
            maskUpdataHandel = null; 
            Timers.inst.Add(0.3f, 1, OnGuiding);
            throw;
        }
    }

    /// <summary>
    /// Mask taps advance only steps with hideNext set or ArrowClose, and only once the cooldown has
    /// passed: start at 50.0 s ignores a tap at 50.4 s and advances on one at 50.7 s.
    /// </summary>
    private void OnClickObjMask(EventContext context)
    {
        if (_isLoading)
        {
            return;
        }

        if (_curMeta == null)
        {
            return;
        }

        if (_ctHideNext.selectedIndex == 1 || _oprType == UserGuideOprType.ArrowClose)
        {
            if (_curStepStartTime + _maskClickCD < TimeManager.Instance.ServerTimeSecDouble)
            {
                ClosePanel();
                OnNextStep();
            }
        }

        // Every tap counts, including ignored ones; the seventh in a step closes the guide.
        _maskClickCount++;
        if (_maskClickCount >= 7)
        {
            Hide();
        }
    }

    /// <summary>
    /// A click on the last candidate advances; with three candidates, index 2 advances while index
    /// 0 clears the binding so the next poll binds again.
    /// </summary>
    private void OnClickWeakFinger(EventContext context)
    {
        UnBindWeakFinger();
        if (_weakIndex == _multiButtons.Count - 1)
        {
            OnNextStep();
        }
        else
        {
            _weakIndex = int.MinValue;
        }
    }

    private void OnClick3DObj(EventContext context = null)
    {
        var oprType = _curMeta.OprType;
        var oprParam = _curMeta.OprParam;
        if (oprType == UserGuideOprType.OnClickNpc)
        {
            OnClickNpcTalk(oprParam);
            LockScreen();
        }
    }

    /// <summary>
    /// An unknown NPC ends the guide; otherwise the id is stored, and the request is sent at once
    /// or deferred to the scene change while loading.
    /// </summary>
    private void OnClickNpcTalk(string oprParm)
    {
        if (MonoSingleton<CharManager>.Instance.GetNpcById(oprParm) == null)
        {
            UserGuideModule.Instance.DebugLog($"未找到该npc" + oprParm, LogType.Error);
            Hide();
            return;
        }

        SceneChangeFinishNpcParam = oprParm;
        if (_isLoading)
        {
            SceneChangeFinishNpcCall = OnClickNpcTalkCall;
        }
        else
        {
            OnClickNpcTalkCall();
        }
    }

    private void OnClickNpcTalkCall()
    {
        // The NPC id must parse as an unsigned integer; uint.Parse throws otherwise.
        Singleton<NpcModule>.Instance.SendNPCTell(uint.Parse(SceneChangeFinishNpcParam));
    }

    /// <summary>
    /// Restores the Guiding state that the finger click changed to OpenWindow, then advances.
    /// </summary>
    private void OnGuiding(object obj = null)
    {
        MonoSingleton<UIMgr>.Instance.UserGuideState = UserGuideState.Guiding;
        OnNextStep();
    }

    /// <summary>
    /// Finds the item cell in the shown bag view; the walk multiplies scales from the cell up to
    /// the view's direct child so the finger matches the item's size.
    /// </summary>
    private void GetBagItemById(int itemId)
    {
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.BagView))
        {
            var bagView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.BagView.name) as BagView;
            _gRootScale = Vector2.one;
            _lastBtn = bagView.UserGuideGetItemById(itemId);
            if (_lastBtn == null)
            {
                UserGuideModule.Instance.DebugLog($"找不到指引道具，中断指引", LogType.Log);
                _lastBtn = null;
                return;
            }

            var node = _lastBtn;
            while (node.parent != bagView.view)
            {
                _gRootScale.x = _gRootScale.x * node.scaleX;
                _gRootScale.y = _gRootScale.y * node.scaleY;
                node = node.parent;
            }
        }
        else
        {
            UserGuideModule.Instance.DebugLog($"背包界面未显示", LogType.Error);
            _lastBtn = null;
        }
    }

    /// <summary>
    /// Same lookup and scale walk as GetBagItemById, against the AC view.
    /// </summary>
    private void GetAcItemById(int itemId)
    {
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.ACView))
        {
            var bagView = MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.ACView.name) as ACView;
            _gRootScale = Vector2.one;
            _lastBtn = bagView.UserGuideGetItemById(itemId);
            if (_lastBtn == null)
            {
                UserGuideModule.Instance.DebugLog($"找不到指引道具，中断指引", LogType.Log);
                _lastBtn = null;
                return;
            }

            var node = _lastBtn;
            while (node.parent != bagView.view)
            {
                _gRootScale.x = _gRootScale.x * node.scaleX;
                _gRootScale.y = _gRootScale.y * node.scaleY;
                node = node.parent;
            }
        }
        else
        {
            UserGuideModule.Instance.DebugLog($"AC界面未显示", LogType.Error);
            _lastBtn = null;
        }
    }

    /// <summary>
    /// The first '|' field names the event ("AttrPoint" or "OpenUI"); unknown names do nothing, and
    /// exceptions are logged with the guide id and not rethrown.
    /// </summary>
    private void PlayEvent(string oprParam)
    {
        var oprs = oprParam.Split('|');
        var evt = oprs[0];

        try
        {
            switch (evt)
            {
                case "AttrPoint":
                    SetAttrPoint(oprs);
                    break;
                case "OpenUI":
                    SetOpenUI(oprs);
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            Logger.LogError($"Id{_guideId}指引事件执行异常,请检查 oprParam : {oprParam}\n" + e);
        }
    }

    private void SetAttrPoint(string[] param)
    {
        if (param.Length == 1)
        {
            return;
        }

        // Each entry is "job_attrs"; the first entry whose job matches the hero's job, or is 0 for
        // any job, is applied while SkillAddAttrView is showing, and the rest are skipped.
        for (int i = 1; i < param.Length; i++)
        {
            var oneParam = param[i];
            var values = oneParam.Split("_");
            var key = values[0];//职业id
            if (int.TryParse(key, out var jobId))
            {
                if ((jobId == (int)Singleton<HeroModel>.Instance.GetJob(true) || jobId == 0)
                    && MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.SkillAddAttrView))
                {
                    //属性点
                    var attrKeyValues = Singleton<ToolManager>.Instance.ConverStringToDicInt(values[1], ":");
                    //基础atk等于 1(新手指引配置量)+当前基础值
                    var keys = attrKeyValues.Keys.ToList();
                    for (int j = 0; j < keys.Count; j++)
                    {
                        attrKeyValues[keys[j]] += (int)Singleton<HeroModel>.Instance.GetIntProp((PropCode)keys[j]);
                    }

                    //界面显示属性加成
                    ((MonoSingleton<UIMgr>.Instance.GetPanel(UIDefine.SkillAddAttrView.name) as SkillAddAttrView))
                        .UserGuideSettingAttrPoint(attrKeyValues);
                    return;
                }
            }
            else
            {
                Logger.LogError("解析失败，指引参数无法转为职业Id请检查配置" + key);
            }
        }
    }

    private void SetOpenUI(string[] param)
    {
        if (param.Length == 0)
        {
            return;
        }

        // The second field is a jump config id handed to InterfaceJumpManager.
        if (int.TryParse(param[1], out var configId))
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(configId);
        }
        else
        {
            Logger.LogError("解析失败，指引参数无法转为跳转Id请检查配置" + param[1]);
        }
    }

    public void OnTick()
    {
    }
}
