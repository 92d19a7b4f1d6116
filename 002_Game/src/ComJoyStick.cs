/*
 * Turns joystick, WASD, auto-move and jump input into hero movement each frame, and also handles
 * editor and developer hotkeys. The event handlers only record flags and angles. OnUpdate combines
 * them with the camera's Y angle into a direction, stops AI-driven behaviour, and turns and moves
 * the hero when it can move. Every handler and the update return early during record playback. The
 * seven listeners added in OnInit are removed in OnDestroy.
 */
using UnityEngine;
using FairyGUI;
using Newtonsoft.Json;
using System;
using Proto;

public class ComJoyStick : ComBase
{
    private ComHero _comHero;
    private ComJump _comJump;
    private ComMove _comMove;
    private ComTweenDir _comTweenDir;

    /// <summary>
    /// Set by JoyStickMove and cleared by JoyStickUp. While it is set, the joystick angle takes
    /// priority over keys and auto-move.
    /// </summary>
    private bool _isJoyStickEnable = false;
    private float _joyStickAngle = 0;
    /// <summary>
    /// Set only when a key is pressed during auto-move. It is cleared by joystick or auto-move
    /// events and when there is no input.
    /// </summary>
    private bool _isKeyboardMoveEnable = false;
    private bool _isAutoMove = false;
    private float _autoMoveAngle = 0;

    /// <summary>
    /// Plain WASD without auto-move does not set the keyboard flag, so this returns false for it.
    /// </summary>
    public bool IsJoyStickOrKeyboardMoving()
    {
        return _isJoyStickEnable || _isKeyboardMoveEnable;
    }

    protected override void OnInit(object data)
    {
        _comMove = _agent.GetComponent<ComMove>(true);
        _comTweenDir = _agent.GetComponent<ComTweenDir>(true);
        _comJump = _agent.GetComponent<ComJump>(true);
        _comHero = _agent.GetComponent<ComHero>(true);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.JoyStickDown, OnJoyStickDown);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.JoyStickMove, OnJoyStickMove);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.JoyStickUp, OnJoyStickUp);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.ClickJump, OnClickJump);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.AutoMove, OnAutoMove);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.StopAutoMove, OnStopAutoMove);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroStopMove, OnStopAutoMove);
    }

    private void OnClickJump(object arg)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
        // Jumps along the current target facing angle, at run speed divided by GM_Speed_Rate, only
        // if the hero can move and is not in battle flight.
        if (_comHero.CheckCanMove() && !Singleton<HeroModel>.Instance.IsBattleFlying())
        {
            _comJump.StartJump(_comTweenDir.GetTargetAngle(), _comMove.GetRunSpeed(false) / ComMove.GM_Speed_Rate);
        }
    }

    private void OnJoyStickDown(object obj)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
    }

    private void OnJoyStickUp(object arg)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
        _isJoyStickEnable = false;
    }

    private void OnJoyStickMove(object arg)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
        _isJoyStickEnable = true;
        // The event argument must be a boxed float. New joystick input also cancels auto-move and
        // the keyboard flag.
        _joyStickAngle = (float)arg;
        _isKeyboardMoveEnable = false;
        _isAutoMove = false;
    }

    public override void OnUpdate(float deltaTime)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
        // Editor-only hotkeys for the PVP scene editor. LeftControl+L toggles it, and while it is
        // enabled other LeftControl keys adjust grid width, range key, mode and visibility. Saving
        // uses RightControl+L.
        if (Application.isEditor)
        {
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.L))
            {
                Singleton<ScenePVPEditorModel>.Instance.isEnable = !Singleton<ScenePVPEditorModel>.Instance.isEnable;
            }
            if (Singleton<ScenePVPEditorModel>.Instance.isEnable)
            {
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Equals))
                {
                    Singleton<ScenePVPEditorModel>.Instance.SetGridWidth(Singleton<ScenePVPEditorModel>.Instance.gridWidth + 1);
                }
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Minus))
                {
                    Singleton<ScenePVPEditorModel>.Instance.SetGridWidth(Singleton<ScenePVPEditorModel>.Instance.gridWidth - 1);
                }
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Period))
                {
                    Singleton<ScenePVPEditorModel>.Instance.SetRangeKey(Singleton<ScenePVPEditorModel>.Instance.RangeKey + 1);
                }
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Comma))
                {
                    Singleton<ScenePVPEditorModel>.Instance.SetRangeKey(Singleton<ScenePVPEditorModel>.Instance.RangeKey - 1);
                }
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Slash))
                {
                    Singleton<ScenePVPEditorModel>.Instance.ChangeMode();
                }
                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.M))
                {
                    Singleton<ScenePVPEditorModel>.Instance.ChangeVisible();
                }
                if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyDown(KeyCode.L))
                {
                    Singleton<ScenePVPEditorModel>.Instance.Save();
                }
            }
        }

        if (ResLoadConfig.isDesignProject && Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.F))//拷贝当前位置到剪切板
        {
            var hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (hero != null)
            {
                var pos = hero.GetPos();
                // Copies the hero's x, z and y, each multiplied by 10000 and truncated, separated
                // by tabs. For example, x = 1.23456 becomes 12345.
                GUIUtility.systemCopyBuffer = string.Format("{0}\t{1}\t{2}", (int)(pos.x * 10000), (int)(pos.z * 10000), (int)(pos.y * 10000));
                Singleton<ToolManager>.Instance.ShowLineTip("已复制主角当前坐标到剪切板");
            }
        }
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.R))
        {
            var hero = MonoSingleton<CharManager>.Instance.GetHeroAgent();
            if (hero != null)
            {
                hero.GetComponent<ComActionPlayer>(false)?.PrintAllAnimLength();
            }
        }

        if (DeveloperMode.isEnable)
        {
            // Developer mode opens the GM log view on the backquote key or on a touch with four or
            // more fingers.
            if (Input.GetKeyDown(KeyCode.BackQuote) || Stage.inst.touchCount >= 4)
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.GMLogView, 0, false, true, true);
            }
        }

        // Space jumps unless a text field has focus or a main view fully covers the screen.
        if (Input.GetKeyDown(KeyCode.Space) && !(Stage.inst.focus is InputTextField) && !MonoSingleton<UIMgr>.Instance.CheckMainViewFullCover())
        {
            OnClickJump(null);
        }
        // The move direction is the camera's Y angle plus an input offset.
        float angle = ComCameraFollow.cameraAngleY;
        if (_isJoyStickEnable)
        {
            angle += _joyStickAngle;
        }
        else
        {
            int x = 0, y = 0;
            if (Input.GetKey(KeyCode.A)) x--;
            if (Input.GetKey(KeyCode.D)) x++;
            if (Input.GetKey(KeyCode.S)) y--;
            if (Input.GetKey(KeyCode.W)) y++;
            if (Stage.inst.focus is InputTextField || MonoSingleton<UIMgr>.Instance.CheckMainViewFullCover())
            {
                x = 0; y = 0;
            }

            // Offsets run clockwise from forward: W is 0, D is 90, S is 180, A is 270, and
            // diagonals fall in between, so W+D gives 45. Opposite keys cancel out. With no key
            // pressed, the auto-move angle is used. Otherwise joystick movement stops and the
            // method returns before the AI stops below.
            if (x == 0 && y == 1) angle += 0;
            else if (x == 1 && y == 1) angle += 45;
            else if (x == 1 && y == 0) angle += 90;
            else if (x == 1 && y == -1) angle += 135;
            else if (x == 0 && y == -1) angle += 180;
            else if (x == -1 && y == -1) angle += 225;
            else if (x == -1 && y == 0) angle += 270;
            else if (x == -1 && y == 1) angle += 315;
            else if (_isAutoMove) angle += _autoMoveAngle;
            else
            {
                _comMove.StopJoyStick();
                _isKeyboardMoveEnable = false;
                return;
            }
            // Pressing a key during auto-move sets the keyboard flag and broadcasts StopAutoMove,
            // which this component also handles to clear _isAutoMove.
            if (_isAutoMove)
            {
                if (x != 0 || y != 0)
                {
                    _isKeyboardMoveEnable = true;
                    Singleton<EventCenter>.Instance.Broadcast(EventEnum.StopAutoMove);
                }
            }

            // The angle is wrapped once into 0 to 360: camera 300 plus D's 90 gives 390, which
            // becomes 30.
            if (angle < 0)
            {
                angle += 360;
            }
            else if (angle >= 360)
            {
                angle -= 360;
            }
        }

        //停止自动战斗相关功能，开始玩家控制的移动
        Singleton<AIFindPathModel>.Instance.HideTargetEff();
        MonoSingleton<AIManager>.Instance.StopAutoFight();
        MonoSingleton<AIManager>.Instance.StopFollow();
        Singleton<AIModel>.Instance.UpdateIdleTime();
        Singleton<AIFindPathModel>.Instance.StopFindPath();
        MonoSingleton<AIManager>.Instance.CancelPickUp();

        // The AI stops above run on every frame that has input, but turning and moving happen only
        // when CheckCanMove allows it.
        if (_comHero.CheckCanMove())
        {
            _comTweenDir.TurnToAngle(angle, false, null);
            _comMove.StartJoyStick(angle);
        }
    }

    private void OnAutoMove(object arg)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
        _isAutoMove = true;
        // The event argument must be a boxed float; starting auto-move clears the keyboard flag.
        _autoMoveAngle = (float)arg;
        _isKeyboardMoveEnable = false;
    }

    /// <summary>
    /// Subscribed to both StopAutoMove and HeroStopMove.
    /// </summary>
    private void OnStopAutoMove(object arg)
    {
        if (DeveloperMode.isPlayingRecord)
        {
            return;
        }
        _isAutoMove = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.JoyStickDown, OnJoyStickDown);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.JoyStickMove, OnJoyStickMove);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.JoyStickUp, OnJoyStickUp);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.ClickJump, OnClickJump);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.AutoMove, OnAutoMove);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.StopAutoMove, OnStopAutoMove);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroStopMove, OnStopAutoMove);
    }
}
