// Stand-in for FairyGUI's Stage: the top display node; takes touches (simulated here) and sends them to the UI.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class Stage : Container
    {
        private static Stage _inst;

        private DisplayObject _touchTarget;
        private DisplayObject _focus;
        private GObject _touchBeginTarget;
        private bool _touchDown;
        private bool _clickCancelled;
        private GObject _dragged;
        private InputEvent _lastInputEvent;
        private float _touchBeginTime;
        private Vector2 _touchPosition;
        private readonly List<EventDispatcher> _touchCapturers = new List<EventDispatcher>();

        public float soundVolume { get; set; } = 1;

        public static Stage inst
        {
            get { return _inst; }
        }

        /// <summary>Makes the stage, its camera and GRoot (once); Timers run from then on.</summary>
        public static void Instantiate()
        {
            if (_inst != null)
                return;
            _inst = new Stage();
            _inst.name = "Stage";
            _inst.width = Screen.width;
            _inst.height = Screen.height;
            Object.DontDestroyOnLoad(_inst.gameObject);
            StageCamera.CheckMainCamera();
            GRoot root = new GRoot();
            root.SetSize(Screen.width, Screen.height);
            _inst.AddChild(root.displayObject);
            GRoot._inst = root;
            Timers timers = Timers.inst;
        }

        /// <summary>True when the last touch hit a UI object.</summary>
        public static bool isTouchOnUI
        {
            get { return _inst != null && _inst._touchTarget != null; }
        }

        public DisplayObject touchTarget
        {
            get { return _touchTarget; }
        }

        public Vector2 touchPosition
        {
            get { return _touchPosition; }
        }

        public int touchCount
        {
            get { return _touchDown ? 1 : 0; }
        }

        public int[] GetAllTouch(int[] result)
        {
            if (result == null || result.Length < touchCount)
                result = new int[touchCount];
            if (_touchDown)
                result[0] = 0;
            return result;
        }

        /// <summary>The node that has the keyboard; changing it calls onFocusOut and onFocusIn on the owners.</summary>
        public DisplayObject focus
        {
            get { return _focus; }
            set
            {
                if (_focus == value)
                    return;
                DisplayObject old = _focus;
                _focus = value;
                if (old != null && old.gOwner != null)
                    old.gOwner.DispatchEvent("onFocusOut", null);
                if (value != null && value.gOwner != null)
                    value.gOwner.DispatchEvent("onFocusIn", null);
            }
        }

        #region touches

        /// <summary>
        /// What a player's tap on the object does: touch begin, touch end and click on it, each bubbling
        /// to its parents and the stage. False (and nothing happens) when the object or a parent is
        /// hidden or not touchable.
        /// </summary>
        public bool SimulateClick(GObject target)
        {
            if (!SimulatePress(target))
                return false;
            SimulateRelease();
            return true;
        }

        /// <summary>Puts a finger down on the object (touch begin; a long press runs while frames pass). False when it can't be touched.</summary>
        public bool SimulatePress(GObject target)
        {
            if (target == null || !target.touchReachable || _touchDown)
                return false;
            TouchBegin(target, target.LocalToGlobal(new Vector2(target.width / 2, target.height / 2)));
            return true;
        }

        /// <summary>Lifts the finger put down by SimulatePress: touch end, then click on the pressed object.</summary>
        public void SimulateRelease()
        {
            if (_touchDown)
                TouchEnd(_touchPosition);
        }

        /// <summary>Points at a screen point without pressing: touchTarget becomes the object there.</summary>
        public void SetCustomInput(Vector2 screenPos)
        {
            Vector2 pos = new Vector2(screenPos.x, height - screenPos.y);
            _touchPosition = pos;
            GObject hit = HitTest(pos);
            _touchTarget = hit != null ? hit.displayObject : null;
        }

        public void SetCustomInput(Vector2 screenPos, bool buttonDown)
        {
            SetCustomInput(screenPos, buttonDown, false);
        }

        /// <summary>Feeds a touch at a screen point: down begins it on the object there, moving moves it, up ends it (a click when on the same object).</summary>
        public void SetCustomInput(Vector2 screenPos, bool buttonDown, bool buttonUp)
        {
            Vector2 pos = new Vector2(screenPos.x, height - screenPos.y);
            if (buttonDown && !_touchDown)
                TouchBegin(HitTest(pos), pos);
            else if (_touchDown && (buttonUp || !buttonDown))
                TouchEnd(pos);
            else if (_touchDown)
                TouchMove(pos);
            else
                _touchPosition = pos;
        }

        private void TouchBegin(GObject target, Vector2 pos)
        {
            _touchDown = true;
            _touchBeginTime = Time.realtimeSinceStartup;
            _touchPosition = pos;
            _touchBeginTarget = target;
            _touchTarget = target != null ? target.displayObject : null;
            _touchCapturers.Clear();
            _clickCancelled = false;
            focus = FindFocusable(target);
            if (target != null)
                GRoot.inst.CheckPopups(target);
            InputEvent evt = NewInputEvent(pos);
            if (target != null)
                target.BubbleEvent("onTouchBegin", evt, evt, _touchCapturers);
            else
                BubbleEvent("onTouchBegin", evt, evt, _touchCapturers);
        }

        /// <summary>A touch gives the keyboard focus to the text input or combo box it lands in (or takes it away).</summary>
        private static DisplayObject FindFocusable(GObject target)
        {
            for (GObject obj = target; obj != null; obj = obj.parent)
            {
                if (obj is GTextInput || obj is GComboBox)
                    return obj.displayObject;
            }
            return null;
        }

        /// <summary>Moving the touch moves a draggable object it began on (onDragStart, onDragMove) and sends onTouchMove to the capturers.</summary>
        private void TouchMove(Vector2 pos)
        {
            Vector2 last = _touchPosition;
            _touchPosition = pos;
            InputEvent evt = NewInputEvent(pos);
            GObject target = _touchBeginTarget;
            if (target != null && target.draggable && !target.isDisposed)
            {
                if (_dragged != target)
                {
                    _dragged = target;
                    _clickCancelled = true;
                    target.DispatchEvent("onDragStart", null, evt);
                }
                target.SetXY(target.x + pos.x - last.x, target.y + pos.y - last.y);
                target.DispatchEvent("onDragMove", null, evt);
            }
            foreach (EventDispatcher d in _touchCapturers.ToArray())
                d.DispatchEvent("onTouchMove", evt, evt);
        }

        private void TouchEnd(Vector2 pos)
        {
            _touchPosition = pos;
            _touchDown = false;
            InputEvent evt = NewInputEvent(pos);
            GObject target = _touchBeginTarget;
            _touchBeginTarget = null;
            List<EventDispatcher> capturers = new List<EventDispatcher>(_touchCapturers);
            _touchCapturers.Clear();
            List<EventDispatcher> chain = new List<EventDispatcher>();
            for (EventDispatcher d = target != null ? target : this; d != null; d = d.bubbleParent)
                chain.Add(d);
            if (target != null)
                target.BubbleEvent("onTouchEnd", evt, evt, null);
            else
                BubbleEvent("onTouchEnd", evt, evt, null);
            foreach (EventDispatcher d in capturers)
            {
                if (!chain.Contains(d))
                    d.DispatchEvent("onTouchEnd", evt, evt);
            }
            if (_dragged != null)
            {
                GObject dragged = _dragged;
                _dragged = null;
                if (!dragged.isDisposed)
                    dragged.DispatchEvent("onDragEnd", null, evt);
            }
            if (_clickCancelled)
                return;
            if (target == null)
                BubbleEvent("onClick", null, evt, null);
            else if (!target.isDisposed)
                target.BubbleEvent("onClick", null, evt, null);
        }

        /// <summary>The touch that is down ends without a click (a long press took it).</summary>
        public void CancelClick()
        {
            _clickCancelled = true;
        }

        private InputEvent NewInputEvent(Vector2 pos)
        {
            InputEvent evt = new InputEvent();
            evt.position = pos;
            evt.touchId = 0;
            evt.holdTime = Time.realtimeSinceStartup - _touchBeginTime;
            _lastInputEvent = evt;
            return evt;
        }

        /// <summary>The input of the latest touch (events raised from code carry it, as the engine's do).</summary>
        internal static InputEvent currentInputEvent
        {
            get
            {
                if (_inst != null && _inst._lastInputEvent != null)
                    return _inst._lastInputEvent;
                return new InputEvent();
            }
        }

        /// <summary>The top-most visible, touchable object under a stage point, or null.</summary>
        private GObject HitTest(Vector2 pos)
        {
            return GRoot.inst != null ? HitTest(GRoot.inst, pos) : null;
        }

        private GObject HitTest(GObject obj, Vector2 pos)
        {
            if (!obj.internalVisible || !obj.touchable)
                return null;
            GComponent com = obj as GComponent;
            if (com != null)
            {
                for (int i = com.numChildren - 1; i >= 0; i--)
                {
                    GObject hit = HitTest(com.GetChildAt(i), pos);
                    if (hit != null)
                        return hit;
                }
            }
            if (obj is GRoot || (com != null && !com.opaque))
                return null;
            Vector2 local = obj.GlobalToLocal(pos);
            if (local.x >= 0 && local.y >= 0 && local.x < obj.width && local.y < obj.height)
                return obj;
            return null;
        }

        #endregion

        public override void Dispose()
        {
            base.Dispose();
            if (_inst == this)
                _inst = null;
        }
    }
}
