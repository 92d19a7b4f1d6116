// Stand-in for DOTween's DG.Tweening.Tweener: a tween that moves a value to an end value over a duration.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        protected Tweener(float duration, bool ignoreTimeScale) : base(ignoreTimeScale)
        {
            Duration = duration;
        }

        public float Duration { get; private set; }

        /// <summary>Share of the way done at Elapsed, with DOTween's default ease (OutQuad).</summary>
        protected float EasedPosition()
        {
            float t = Duration > 0f ? Elapsed / Duration : 1f;
            if (t >= 1f)
            {
                return 1f;
            }
            return -t * (t - 2f);
        }
    }
}
