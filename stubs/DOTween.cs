// Stand-in for DOTween (DG.Tweening), which can't be had here: tweens that move a transform's values over their
// duration, frame by frame (every ease plays as linear), sequences that play their tweens in turn, loops and OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal TweenCallback onComplete;

        /// <summary>Sets the values to where they stand that many seconds into one loop.</summary>
        internal abstract void Goto(float time);

        /// <summary>Starts a new loop from the values as they stand then.</summary>
        internal abstract void Rewind();

        /// <summary>True once the tween has completed.</summary>
        internal bool Update(float deltaTime)
        {
            elapsed += deltaTime;
            Goto(Math.Min(elapsed, duration));
            if (elapsed < duration)
                return false;
            if (loops < 0 || ++loopsDone < loops)
            {
                elapsed = 0;
                Rewind();
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> start;
        Action<float> set;

        /// <summary>start takes the value as it stands when the tween starts, and gives what sets it part of the way.</summary>
        internal Tweener(float duration, Func<Action<float>> start)
        {
            this.duration = duration;
            this.start = start;
            DOTween.Running.Add(this);
        }

        internal override void Goto(float time)
        {
            set ??= start();
            set(duration > 0 ? time / duration : 1);
        }

        internal override void Rewind() => set = null;
    }

    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.Running.Remove(tween);
            tweens.Add(tween);
            duration += tween.duration;
            return this;
        }

        internal override void Goto(float time)
        {
            foreach (Tween tween in tweens)
            {
                tween.Goto(Math.Min(time, tween.duration));
                time -= tween.duration;
                if (time < 0)
                    return;
            }
        }

        internal override void Rewind() => tweens.ForEach(tween => tween.Rewind());
    }

    public static class DOTween
    {
        public static bool defaultAutoKill = true;
        static DOTweenComponent runner;

        internal static List<Tween> Running
        {
            get
            {
                if (runner == null)
                    runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                return runner.tweens;
            }
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Running.Add(sequence);
            return sequence;
        }

        /// <summary>Kills every tween; none completes.</summary>
        public static void Clear(bool destroy) => Running.Clear();
    }

    /// <summary>The scene object whose Update plays the running tweens.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween tween in tweens.ToList())
                if (tweens.Contains(tween) && tween.Update(Time.deltaTime))
                    tweens.Remove(tween);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;
    }

    public static class ShortcutExtensions
    {
        /// <summary>A tween of one float, from its value as it stands when the tween starts to endValue.</summary>
        static Tweener To(Func<float> get, Action<float> set, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float from = get();
                return part => set(from + (endValue - from) * part);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            return new Tweener(duration, () =>
            {
                Vector3 from = target.position;
                return part => target.position = Vector3.Lerp(from, endValue, part);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Vector3 from = target.localScale;
                return part => target.localScale = Vector3.Lerp(from, endValue, part);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To(() => target.localPosition.x, x => target.localPosition.x = x, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            To(() => target.localPosition.z, z => target.localPosition.z = z, endValue, duration);
    }
}
