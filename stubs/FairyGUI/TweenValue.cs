// Stand-in for FairyGUI's TweenValue: the current (or start, end) value of a tween.
using UnityEngine;

namespace FairyGUI
{
    public class TweenValue
    {
        public float x;
        public float y;
        public double d;

        public Vector2 vec2
        {
            get { return new Vector2(x, y); }
            set
            {
                x = value.x;
                y = value.y;
            }
        }
    }
}
