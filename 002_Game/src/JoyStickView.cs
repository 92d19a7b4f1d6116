/*
 * Turns touches into movement, camera and zoom events. The graph_move area acts as a virtual stick
 * that broadcasts down, move (with an angle) and up events, while the graph_turn area broadcasts
 * camera turn drags, pinch zoom deltas and scene clicks. A per-frame CheckAutoMove watches the
 * stick: when it has been held steady near upward for over 1.5 seconds a tip appears, and after
 * release an auto-move event is broadcast with the last angle. StopAutoMove ends this on a
 * hero-stop or stop-auto-move event, or when the stick is dragged again. Pinch state and a set of
 * touch ids captured at pinch start keep pinch fingers from also turning the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameFramework;
using FairyGUI;

public class JoyStickView : UIViewBase
{

    /// <summary>
    /// Largest offset of the knob from its rest position, in the stick's local units.
    /// </summary>
    const int MAX_CENTER_DIS = 72;
    GGraph graph_turn, graph_move;
    GButton btnDir;
    GImage imgCenter;

    GObject objDir;

    private bool _isValid;
    private Vector2 _posJoyStart;

    private bool _isValidTurn;
    private Vector2 _posTurnStart;

    private PinchGesture _pinchGesture;

    private bool _isTouchJoy;

    private float _initX;
    private float _initY;
    private float _initScaleW;
    private float _initScaleH;

    private GTextField _txtTip;
    private float _lastAngleTime;
    private double _lastAngle;
    private float _autoDirAngle;
    private float _dirRotation;
    private bool _isCanAutoMove;
    private bool _checkAutoMove;
    private bool _isAutoMoving;
    /// <summary>
    /// Rest position of the knob inside btnDir; ResetState returns it here.
    /// </summary>
    private Vector2 POS_CENTER = new Vector2(123, 128);
    /// <summary>
    /// Touch ids present when a pinch began; OnTurnTouchMove ignores their moves until all touches
    /// are lifted.
    /// </summary>
    private HashSet<int> _touchs = new HashSet<int>();

    private bool _isPhotoModel;

    public override void OnCreate(object obj = null)
    {

        graph_turn = this.view.GetChild("graph_turn") as GGraph;
        graph_move = this.view.GetChild("graph_move") as GGraph;

        graph_move.onTouchBegin.Set(OnTouchBegin);
        graph_move.onTouchMove.Set(OnTouchMove);
        graph_move.onTouchEnd.Set(OnTouchEnd);

        graph_turn.onTouchBegin.Set(OnTurnTouchBegin);
        graph_turn.onTouchMove.Set(OnTurnTouchMove);
        graph_turn.onTouchEnd.Set(OnTurnTouchEnd);
        graph_turn.onClick.Set(OnClickGraphTurn);

        btnDir = this.view.GetChild("btnDir") as GButton;
        imgCenter = btnDir.GetChild("imgCenter") as GImage;
        objDir = btnDir.GetChild("objDir");
        _txtTip = this.view.GetChild("txtTip").asTextField;

        btnDir.visible = Singleton<SettingModel>.Instance.GetBool(SystemType.LockJoystick);
        _pinchGesture = new PinchGesture(graph_turn);
        _pinchGesture.onAction.Add(OnPinchGesture);
        _pinchGesture.onBegin.Add(OnPinchGestureBegin);
        _pinchGesture.onEnd.Add(OnPinchGestureEnd);

        _initX = btnDir.x;
        _initY = btnDir.y;
        // Size of the hit box, centred on the stick's initial position, that is used in lock mode.
        _initScaleW = 262f;
        _initScaleH = 262f;
        // CheckAutoMove runs every frame from here on.
        Timers.inst.AddUpdate(CheckAutoMove);
    }

    private void CheckAutoMove(object param)
    {
        // _isValid stays set after OnTouchEnd, so this check keeps running after release, which
        // the second stage needs.
        if(!_isValid)
        {
            return;
        }
        // First stage, while the stick is held: the angle has not moved by more than 5 degrees for
        // 1.5 seconds and lies within 60 degrees either side of 0, which is upward (see
        // OnTouchMove). _lastAngle starts at double.MaxValue, so a touch with no move never
        // qualifies.
        if(_isTouchJoy && Time.time - _lastAngleTime  > 1.5f && System.Math.Abs(_lastAngle) < 60)
        {
            _txtTip.visible = true;
            _txtTip.text = LanguageManager.Get("MainView_105");
            _isCanAutoMove = true;
        }

        // Second stage, after release: AutoMove is broadcast once with the last angle, and
        // _isAutoMoving blocks repeats until StopAutoMove.
        if(_checkAutoMove && _isCanAutoMove && !_isAutoMoving)
        {
            objDir.visible = true;
            objDir.rotation = _dirRotation;
            _isAutoMoving = true;
            _txtTip.text = LanguageManager.Get("MainView_106");
            Singleton<EventCenter>.Instance.Broadcast(EventEnum.AutoMove,_autoDirAngle);
        }
    }

    void OnTouchBegin(EventContext context)
    {
        // Touches are ignored while a full-screen view covers the main view.
        if(MonoSingleton<UIMgr>.Instance.CheckMainViewFullCover())
        {
            return;
        }
        ToolManager.Instance.SetUITouchState(true);
        _isValid = true;
        _isTouchJoy = true;

        Vector2 vec = view.GlobalToLocal(context.inputEvent.position);
        // In lock mode the stick stays at its initial position and any touch outside the 262 box
        // around it is rejected, e.g. with _initX 200 only x from 69 to 331 counts. Otherwise the
        // stick jumps to the touch.
        if (Singleton<SettingModel>.Instance.GetBool(SystemType.LockJoystick))
        {
            btnDir.SetXY(_initX, _initY);
            if (vec.x < (_initX - _initScaleW * 0.5f)
                || vec.x > (_initX + _initScaleW * 0.5f)
                || vec.y < (_initY - _initScaleH * 0.5f)
                || vec.y > (_initY + _initScaleW * 0.5f))
            {
                _isValid = false;
                _isTouchJoy = false;
                ToolManager.Instance.SetUITouchState(false);
                return;
            }
        }
        else
        {
            btnDir.xy = vec;
        }

        btnDir.visible = true;

        // Capturing keeps this touch's move and end events on graph_move after the finger leaves
        // it.
        context.CaptureTouch();

        _posJoyStart = context.inputEvent.position;

        Singleton<AIFindPathModel>.Instance.HideTargetEff(true);

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.JoyStickDown, Vector2.zero);

        // MaxValue makes the first move count as a change of direction.
        _lastAngle = double.MaxValue;
        _lastAngleTime = Time.time;
    }

    void OnTouchMove(EventContext context)
    {
        if (!_isValid)
        {
            return;
        }
        if (!visible)
        {
            return;
        }
        // Dragging the stick again cancels any running auto-move.
        if(_isAutoMoving)
        {
            StopAutoMove();
        }

        objDir.visible = true;

        var pos = _posJoyStart;

        Vector2 v = context.inputEvent.position - pos;

        // The angle is measured clockwise from straight up: a drag of (0,-50) gives -90+90 = 0,
        // (50,0) gives 90, (0,50) gives 180 and (-50,0) gives 270.
        double angle = System.Math.Atan2(v.y, v.x) * 180 / System.Math.PI + 90;

        objDir.rotation = (float)angle;
        // A change of more than 5 degrees restarts the hold timer and withdraws any pending
        // auto-move offer.
        if(_lastAngle != angle && System.Math.Abs(_lastAngle - angle) > 5)
        {
            _lastAngle = angle;
            _lastAngleTime = Time.time;
            _txtTip.visible = false;
            _isCanAutoMove = false;
            _dirRotation = (float)angle;
        }

        double angleX = System.Math.Abs(System.Math.Sin(angle * System.Math.PI / 180));
        double angleY = System.Math.Abs(System.Math.Cos(angle * System.Math.PI / 180));

        // The per-axis limits scale with direction so the knob offset stays within 72: a drag of
        // (60,-80) has angle 36.87, xMax 43.2 and yMax 57.6, giving (43.2,-57.6) with length 72,
        // while (30,-40) stays unchanged.
        double xMax = MAX_CENTER_DIS * angleX;
        double yMax = MAX_CENTER_DIS * angleY;
        Vector2 vec = new Vector2((float)System.Math.Clamp(v.x, -xMax, xMax), (float)System.Math.Clamp(v.y, -yMax, yMax));

        imgCenter.xy = POS_CENTER + vec;
        // The remainder keeps its sign and the cast truncates, so -30.7 is sent as -30.
        float dirAngle = (int)(angle % 360);
        _autoDirAngle = dirAngle;
        Singleton<EventCenter>.Instance.Broadcast(EventEnum.JoyStickMove, dirAngle);
    }

    void OnTouchEnd(EventContext context)
    {
        if (!_isValid)
        {
            return;
        }
        // On release the stick stays visible only in lock mode.
        btnDir.visible = Singleton<SettingModel>.Instance.GetBool(SystemType.LockJoystick);

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.JoyStickUp, Vector2.zero);
        ResetState();
        _isTouchJoy = false;
        ToolManager.Instance.SetUITouchState(false);
        // An auto-move offer earned while holding the stick is acted on in the next CheckAutoMove
        // frame.
        if(_isCanAutoMove)
        {
            _checkAutoMove = true;
        }
    }

    void OnTurnTouchBegin(EventContext context)
    {
        // Turns are not started during a pinch.
        if(_isPinchGestureBegin)
        {
            return;
        }
        // Reset here so that a later click can tell whether this touch dragged.
        _isTurnTouch = false;
        _isValidTurn = true;

        context.CaptureTouch();

        _posTurnStart = context.inputEvent.position;

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.TurnDown, _posTurnStart);
    }

    void OnTurnTouchMove(EventContext context)
    {
        if(_isPinchGestureBegin)
        {
            return;
        }
        if (!visible)
        {
            return;
        }
        // Ignored cases: two touches without the stick held (treated as a pinch), more than two
        // touches with the stick held, and any finger that was part of the pinch.
        if (!_isValidTurn || (Stage.inst.touchCount == 2 && !_isTouchJoy) || (Stage.inst.touchCount > 2 && _isTouchJoy) || _touchs.Contains(context.inputEvent.touchId))
        {
            return;
        }

        var pos = context.inputEvent.position;

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.TurnMove, pos);
        _isTurnTouch = true;
    }

    void OnTurnTouchEnd(EventContext context)
    {
        // The pinch id set is cleared once no fingers remain, even when the turn was not valid.
        if (Stage.inst.touchCount == 0)
        {
            _touchs.Clear();
        }

        if (!_isValidTurn)
        {
            return;
        }

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.TurnUp, Vector2.zero);
        _isValidTurn = false;
    }

    private void OnClickGraphTurn()
    {
        if(_isPhotoModel)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Main_Photo_Click);
            return;
        }

        // A touch that produced a turn move is a drag, so it does not count as a scene click.
        if (_isTurnTouch)
        {
            return;
        }
        Singleton<AIModel>.Instance.OnClickScene(EnumEntityType.Normal);
    }

    void ResetState()
    {
        imgCenter.xy = POS_CENTER;

        // While auto-moving, the arrow keeps pointing in the auto-move direction.
        if(_isAutoMoving)
        {
            objDir.rotation = _dirRotation;
            objDir.visible = true;
        }
        else
        {
            objDir.rotation = 0;
            objDir.visible = false;
        }
    }

    /// <summary>
    /// Handles the lock-setting change event: the stick goes back to its initial position and shows
    /// only in lock mode.
    /// </summary>
    void JoyStickLockRocker(object obj)
    {
        btnDir.SetXY(_initX, _initY);
        btnDir.visible = Singleton<SettingModel>.Instance.GetBool(SystemType.LockJoystick);
    }

    private void OnPinchGesture()
    {
        if (!_isPinchGestureBegin)
        {
            return;
        }
        // With the stick held, two touches mean one stick finger and one turn finger rather than a
        // pinch, so the pinch is dropped.
        if (_isTouchJoy && Stage.inst.touchCount == 2)
        {
            _isPinchGestureBegin = false;
            return;
        }
        // NaN deltas are not broadcast.
        if (!float.IsNaN(_pinchGesture.delta))
        {
            Singleton<EventCenter>.Instance.Broadcast(EventEnum.PinchGesture, _pinchGesture.delta);
        }
    }

    private void OnPinchGestureBegin()
    {
        if (_isTouchJoy && Stage.inst.touchCount == 2)
        {
            _isPinchGestureBegin = false;
            return;
        }
        _isPinchGestureBegin = true;
        _touchs.Clear();
        // Takes a snapshot of the current touch ids, read through a three-slot buffer;
        // OnTurnTouchMove then ignores these fingers.
        _touchs = new HashSet<int>(Stage.inst.GetAllTouch(new int[3]));
    }

    private void OnPinchGestureEnd()
    {
        _isPinchGestureBegin = false;
    }

    public override void OnAddUIListener()
    {
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.JoyStickChange, JoyStickLockRocker);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.HeroStopMove, StopAutoMove);
        Singleton<EventCenter>.Instance.AddListener(EventEnum.StopAutoMove, StopAutoMove);
    }



    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.JoyStickChange, JoyStickLockRocker);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.HeroStopMove, StopAutoMove);
        Singleton<EventCenter>.Instance.RemoveListener(EventEnum.StopAutoMove, StopAutoMove);
    }

    private bool _isTurnTouch;
    private bool _isPinchGestureBegin;

    public void ActiveJoystick(bool visivle = false)
    {
        // The stick shows only when activated and lock mode is on; the move area follows the flag
        // directly.
        btnDir.visible = visivle && Singleton<SettingModel>.Instance.GetBool(SystemType.LockJoystick);
        graph_move.visible = visivle;
    }

    private void StopAutoMove(object obj = null)
    {
        // Clears every auto-move flag, so a new offer has to be earned by holding the stick again.
        _isAutoMoving = false;
        _checkAutoMove = false;
        _isCanAutoMove = false;
        _txtTip.visible = false;
        objDir.visible = false;
    }

    public void SetPhotoModel(bool isPhotoModel)
    {
        // In photo mode, clicks on the turn area broadcast a photo click instead of a scene click.
        _isPhotoModel = isPhotoModel;
    }
}
