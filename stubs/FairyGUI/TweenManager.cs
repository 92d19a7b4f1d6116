// Part of the FairyGUI stand-in (FairyGUI's TweenManager): the running tweens, stepped each frame from Timers.
using System.Collections.Generic;

namespace FairyGUI
{
    internal static class TweenManager
    {
        private static readonly List<GTweener> _activeTweens = new List<GTweener>();
        private static bool _inited;

        internal static GTweener CreateTween()
        {
            if (!_inited)
            {
                _inited = true;
                Timers.inst.AddUpdate(Update);
            }
            // A new tweener is made on every call, where FairyGUI reuses killed ones from a pool.
            GTweener tweener = new GTweener();
            _activeTweens.Add(tweener);
            return tweener;
        }

        internal static GTweener GetTween(object target, TweenPropType propType)
        {
            if (target == null)
                return null;
            foreach (GTweener tweener in _activeTweens)
            {
                if (tweener.target == target && !tweener._killed && (propType == TweenPropType.None || tweener._propType == propType))
                    return tweener;
            }
            return null;
        }

        internal static bool KillTweens(object target, TweenPropType propType, bool completed)
        {
            if (target == null)
                return false;
            bool killed = false;
            foreach (GTweener tweener in _activeTweens.ToArray())
            {
                if (tweener.target == target && !tweener._killed && (propType == TweenPropType.None || tweener._propType == propType))
                {
                    tweener.Kill(completed);
                    killed = true;
                }
            }
            return killed;
        }

        private static void Update(object param)
        {
            float dt = UnityEngine.Time.unscaledDeltaTime;
            foreach (GTweener tweener in _activeTweens.ToArray())
            {
                if (!tweener._killed)
                    tweener.Update(dt);
            }
            _activeTweens.RemoveAll(t => t._killed);
        }
    }
}
