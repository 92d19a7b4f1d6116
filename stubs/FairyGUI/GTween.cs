// Stand-in for FairyGUI's GTween: starts, finds and kills tweens (they run on Timers, see TweenManager).
using UnityEngine;

namespace FairyGUI
{
    public class GTween
    {
        public static GTweener To(float startValue, float endValue, float duration)
        {
            GTweener tweener = TweenManager.CreateTween();
            tweener._startValue.x = startValue;
            tweener._endValue.x = endValue;
            // FairyGUI's To(float) fills only x. This stub also copies the values into d, which
            // Apply then reads for a Progress target.
            tweener._startValue.d = startValue;
            tweener._endValue.d = endValue;
            tweener._duration = duration;
            tweener._valueSize = 1;
            return tweener;
        }

        public static GTweener To(Vector2 startValue, Vector2 endValue, float duration)
        {
            GTweener tweener = TweenManager.CreateTween();
            tweener._startValue.vec2 = startValue;
            tweener._endValue.vec2 = endValue;
            tweener._duration = duration;
            tweener._valueSize = 2;
            return tweener;
        }

        public static GTweener ToDouble(double startValue, double endValue, float duration)
        {
            GTweener tweener = TweenManager.CreateTween();
            tweener._startValue.d = startValue;
            tweener._endValue.d = endValue;
            tweener._duration = duration;
            tweener._valueSize = 5;
            return tweener;
        }

        public static GTweener DelayedCall(float delay)
        {
            GTweener tweener = TweenManager.CreateTween();
            tweener._delay = delay;
            return tweener;
        }

        public static GTweener GetTween(object target)
        {
            return TweenManager.GetTween(target, TweenPropType.None);
        }

        public static GTweener GetTween(object target, TweenPropType propType)
        {
            return TweenManager.GetTween(target, propType);
        }

        public static void Kill(object target)
        {
            TweenManager.KillTweens(target, TweenPropType.None, false);
        }

        public static void Kill(object target, TweenPropType propType, bool complete)
        {
            TweenManager.KillTweens(target, propType, complete);
        }
    }
}
