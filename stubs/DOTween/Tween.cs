// Stand-in for DOTween's DG.Tweening.Tween: something that runs on the player loop until it is complete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private static readonly List<Tween> s_running = new List<Tween>();
        private static bool s_hooked;

        protected Tween(bool ignoreTimeScale)
        {
            IgnoreTimeScale = ignoreTimeScale;
        }

        /// <summary>When set, the tween counts real time instead of scaled game time.</summary>
        protected bool IgnoreTimeScale { get; private set; }

        /// <summary>Seconds the tween has run.</summary>
        protected float Elapsed { get; private set; }

        /// <summary>Applies the tween at Elapsed; returns true once it has reached its end.</summary>
        protected abstract bool Apply();

        /// <summary>Puts the tween on the player loop, from the next frame.</summary>
        internal void Play()
        {
            if (!s_hooked)
            {
                s_hooked = true;
                PlayerLoopRunner.AddFrameHook(UpdateAll);
            }
            s_running.Add(this);
        }

        private static void UpdateAll()
        {
            // Tweens started by a callback this frame begin on the next one.
            foreach (Tween tween in s_running.ToArray())
            {
                tween.Elapsed += tween.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.Apply())
                {
                    s_running.Remove(tween);
                }
            }
        }
    }
}
