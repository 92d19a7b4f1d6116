// Stand-in for FairyGUI's GRoot: the root component of the UI, with the design size and popups.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        internal static GRoot _inst;

        private readonly List<GObject> _popupStack = new List<GObject>();

        public static float contentScaleFactor { get; private set; } = 1;

        public static GRoot inst
        {
            get
            {
                if (_inst == null)
                    Stage.Instantiate();
                return _inst;
            }
        }

        /// <summary>The object the current touch hit.</summary>
        public GObject touchTarget
        {
            get
            {
                DisplayObject obj = Stage.inst != null ? Stage.inst.touchTarget : null;
                return obj != null ? obj.gOwner : null;
            }
        }

        /// <summary>Scales the UI so the design size fits the screen; the root takes the screen size in design units.</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY)
        {
            float sw = Screen.width;
            float sh = Screen.height;
            float factor = 1;
            if (designResolutionX > 0 && designResolutionY > 0)
                factor = Mathf.Min(sw / designResolutionX, sh / designResolutionY);
            if (factor <= 0)
                factor = 1;
            contentScaleFactor = factor;
            SetSize(Mathf.Round(sw / factor), Mathf.Round(sh / factor));
        }

        public void ShowPopup(GObject popup)
        {
            ShowPopup(popup, null, PopupDirection.Auto);
        }

        public void ShowPopup(GObject popup, GObject target)
        {
            ShowPopup(popup, target, PopupDirection.Auto);
        }

        /// <summary>Adds the popup on top, by the target; a touch outside the popups closes them.</summary>
        public void ShowPopup(GObject popup, GObject target, PopupDirection dir)
        {
            _popupStack.Remove(popup);
            _popupStack.Add(popup);
            AddChild(popup);
            if (target != null)
                popup.xy = GetPoupPosition(popup, target, dir);
            else
                popup.Center();
        }

        /// <summary>Below the target (the touch point when there is none), or above it when there is no room below (or Up is asked).</summary>
        public Vector2 GetPoupPosition(GObject popup, GObject target, PopupDirection dir)
        {
            Vector2 pos = target != null ? target.LocalToRoot(Vector2.zero, this) : GlobalToLocal(Stage.inst.touchPosition);
            float targetHeight = target != null ? target.height : 0;
            float x = pos.x;
            float y = pos.y + targetHeight;
            if (dir == PopupDirection.Up || (dir == PopupDirection.Auto && y + popup.height > height))
            {
                y = pos.y - popup.height - 1;
                if (y < 0)
                    y = pos.y + targetHeight;
            }
            if (x + popup.width > width)
                x = width - popup.width;
            if (x < 0)
                x = 0;
            return new Vector2(Mathf.Round(x), Mathf.Round(y));
        }

        public void HidePopup()
        {
            HidePopup(null);
        }

        /// <summary>Closes the given popup and those opened after it (all when null).</summary>
        public void HidePopup(GObject popup)
        {
            int k = popup != null ? _popupStack.IndexOf(popup) : 0;
            if (k < 0)
                return;
            for (int i = _popupStack.Count - 1; i >= k; i--)
            {
                GObject p = _popupStack[i];
                _popupStack.RemoveAt(i);
                if (p.parent != null)
                    p.RemoveFromParent();
            }
        }

        internal void CheckPopups(GObject touched)
        {
            for (int i = _popupStack.Count - 1; i >= 0; i--)
            {
                GObject p = _popupStack[i];
                GComponent pc = p as GComponent;
                if (p == touched || (pc != null && pc.IsAncestorOf(touched)))
                {
                    if (i + 1 < _popupStack.Count)
                        HidePopup(_popupStack[i + 1]);
                    return;
                }
            }
            HidePopup();
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_inst == this)
                _inst = null;
        }
    }
}
