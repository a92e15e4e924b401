// Stand-in for DOTween (DG.Tweening), outside code that can't be had here: real tweens on the
// frame's time with linear easing, driven by a behaviour that it makes, as DOTween does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        public float timeScale = 1;
        internal object target;
        internal float duration, delay, waited, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool playing = true, backwards, started, completed, killed, relative, sequenced;
        internal Action<bool> init;
        internal Action<float> apply;
        internal Action onStart, onComplete, onRewind;
        internal float total => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal Tween(float duration, object target = null)
        {
            this.duration = duration;
            this.target = target;
            DOTween.Add(this);
        }

        internal void Update(float dt)
        {
            if (!playing) return;
            dt *= timeScale;
            if (!backwards && waited < delay)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
            }
            Goto(position + (backwards ? -dt : dt));
        }

        /// <summary>Puts the tween at that time; start values are read the first time.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                init?.Invoke(relative);
                onStart?.Invoke();
            }
            position = Math.Clamp(time, 0, total);
            int loop = duration > 0 ? (int)Math.Min(position / duration, loops < 0 ? int.MaxValue : loops - 1) : 0;
            float share = duration > 0 ? (position - loop * duration) / duration : 1;
            apply?.Invoke(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - share : share);
            if (!backwards && position >= total)
            {
                if (!completed) { completed = true; onComplete?.Invoke(); }
                if (!sequenced) Stop();
            }
            else completed = false;
            if (backwards && position <= 0)
            {
                playing = false;
                onRewind?.Invoke();
            }
        }

        internal void Stop()
        {
            killed = true;
            playing = false;
            DOTween.Remove(this);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(Tween tween, float at)> children = new List<(Tween, float)>();
        private float last;

        internal Sequence() : base(0) { apply = share => Run(share * duration); }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            tween.sequenced = true;
            children.Add((tween, duration));
            duration += tween.total;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        // Going back (backwards, or a new loop) visits the children last first, so each ends at
        // the value that its earliest child gives.
        private void Run(float time)
        {
            var order = time < last ? Enumerable.Reverse(children).ToList() : children.ToList();
            last = time;
            foreach (var (tween, at) in order)
            {
                float local = Math.Clamp(time - at, 0, tween.total);
                if (tween.started ? tween.position != local : time > at)
                    tween.Goto(local);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static Runner runner;

        private class Runner : MonoBehaviour
        {
            public void Update()
            {
                foreach (var t in tweens.ToList())
                    if (!t.killed) t.Update(Time.deltaTime);
            }
        }

        internal static void Add(Tween tween)
        {
            // Engine.Unload destroys the runner's object, so the next new tween clears every older
            // one and tweens of an unloaded scene stop. DOTween's own object survives scene loads.
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<Runner>();
            }
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween) => tweens.Remove(tween);
        internal static void Kill(object target) => tweens.Where(t => t.target == target).ToList().ForEach(t => t.Stop());
        public static Sequence Sequence() => new Sequence();
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback) => new Tween(delay) { onComplete = callback };
    }

    /// <summary>Settings and controls; the controls accept null.</summary>
    public static class TweenExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnStart<T>(this T t, Action action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T OnRewind<T>(this T t, Action action) where T : Tween { t.onRewind = action; return t; }

        public static void Play(this Tween t) { if (t != null) t.playing = !t.killed; }
        public static void Pause(this Tween t) { if (t != null) t.playing = false; }
        public static void Kill(this Tween t) => t?.Stop();
        public static void Flip(this Tween t) { if (t != null) t.backwards = !t.backwards; }
        public static float Elapsed(this Tween t, bool includeLoops = true) => t == null ? 0 : includeLoops ? t.position : t.position % t.duration;

        public static void Restart(this Tween t)
        {
            if (t == null) return;
            t.backwards = false;
            t.waited = 0;
            t.playing = !t.killed;
            t.Goto(0);
        }
    }

    /// <summary>The DO shortcuts on engine objects.</summary>
    public static class ShortcutExtensions
    {
        // end gives the value to reach from the start value and whether the tween is relative.
        private static Tween Lerp(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, bool, Vector3> end)
        {
            Vector3 from = default, to = default;
            return new Tween(duration, target) { init = relative => to = end(from = get(), relative), apply = s => set(from + (to - from) * s) };
        }

        private static Func<Vector3, bool, Vector3> To(Vector3 end) => (from, relative) => relative ? from + end : end;

        public static Tween DOMove(this Transform t, Vector3 end, float duration) =>
            Lerp(t, duration, () => t.position, v => t.position = v, To(end));

        public static Tween DOMoveX(this Transform t, float x, float duration) =>
            Lerp(t, duration, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), To(new Vector3(x, 0)));

        public static Tween DOMoveY(this Transform t, float y, float duration) =>
            Lerp(t, duration, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), To(new Vector3(0, y)));

        public static Tween DOScale(this Transform t, Vector3 end, float duration) =>
            Lerp(t, duration, () => t.localScale, v => t.localScale = v, To(end));

        /// <summary>Fast takes the shorter way round; FastBeyond360 goes to the angle as given.</summary>
        public static Tween DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Lerp(t, duration, () => new Vector3(t.angle, 0), v => t.angle = v.x, (from, relative) => new Vector3(
                relative ? from.x + end.z : mode == RotateMode.FastBeyond360 ? end.z : from.x + ((end.z - from.x) % 360 + 540) % 360 - 180, 0));

        public static Tween DOFade(this Image image, float alpha, float duration) =>
            Lerp(image, duration, () => new Vector3(image.color.a, 0), v => image.color.a = v.x, To(new Vector3(alpha, 0)));

        public static Tween DOTimeScale(this Tween tween, float scale, float duration) =>
            Lerp(tween, duration, () => new Vector3(tween.timeScale, 0), v => tween.timeScale = v.x, To(new Vector3(scale, 0)));

        /// <summary>Swings the scale about its start value and back to it.</summary>
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration)
        {
            Vector3 from = default;
            // Always swings exactly twice. DOTween's DOPunchScale also takes vibrato and
            // elasticity, which set the swing count and the rebound.
            return new Tween(duration, t) { init = _ => from = t.localScale, apply = s => t.localScale = from + punch * (MathF.Sin(s * 4 * MathF.PI) * (1 - s)) };
        }

        /// <summary>Shakes the position round its start value, fading out, and ends on it.</summary>
        public static Tween DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = default;
            // Here randomness, snapping and fadeOut are ignored: the shake follows one fixed
            // pattern and always fades. DOTween shakes in random directions.
            return new Tween(duration, t)
            {
                init = _ => from = t.position,
                apply = s => t.position = from + new Vector3(MathF.Sin(s * vibrato * 2 * MathF.PI), MathF.Cos(s * vibrato * 3 * MathF.PI) - 1) * (strength * (1 - s)),
            };
        }

        public static void DOKill(this Transform t) => DOTween.Kill(t);
    }
}
