// Stand-in for DOTween's Tween, Tweener and Sequence and its tween clock (DOTween plug-in, not on this machine).
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All }

    /// <summary>A timed animation: time runs over delay, then loops of duration; subclasses render a position.</summary>
    public abstract class Tween
    {
        internal float duration, delay, elapsed, delayElapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, isPlaying = true, isBackwards, active = true, isComplete, started, playedOnce;
        internal object target;
        internal Sequence parent;
        internal TweenCallback onStart, onComplete, onStepComplete, onRewind;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);
        int Done(float t) => duration > 0 ? (int)Math.Min(t / duration, loops < 0 ? int.MaxValue : Math.Max(loops, 1)) : (t >= FullDuration ? Math.Max(loops, 1) : 0);
        internal virtual void Startup() { }
        /// <summary>Shows position p (0..1, eased by the tweener) of loop number loop.</summary>
        internal abstract void Render(float p, int loop, bool callbacks);

        internal static void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Moves to time t (delay excluded, loops included). callbacks gates the inner callbacks of
        /// nested parts; a top-level tween's own OnStepComplete/OnComplete always fire.</summary>
        internal void Seek(float t, bool callbacks)
        {
            if (!started) { started = true; Startup(); }
            float full = FullDuration, prev = elapsed;
            bool toEnd = t >= full;
            t = Math.Clamp(t, 0, full);
            elapsed = t;
            int prevDone = Done(prev), done = Done(t);
            int loop = toEnd ? Math.Max(loops, 1) - 1 : done;
            float p = toEnd ? 1 : duration > 0 ? (t - done * duration) / duration : 0;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            Render(p, loop, callbacks);
            bool own = callbacks || parent == null;
            if (own && done > prevDone && !toEnd) Fire(onStepComplete);
            if (!toEnd) { isComplete = false; return; }
            if (isComplete) return;
            isComplete = true;
            if (parent == null) isPlaying = false;
            if (own) { Fire(onStepComplete); Fire(onComplete); }
            if (autoKill && parent == null && active && isComplete) Kill();
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Update(float dt)
        {
            if (!active || !isPlaying) return;
            if (!isBackwards && delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!playedOnce) { playedOnce = true; Fire(onStart); }
            Seek(elapsed + (isBackwards ? -dt : dt), true);
            if (!active) return;
            if (isBackwards && elapsed <= 0 && isPlaying) { isPlaying = false; Fire(onStepComplete); Fire(onRewind); }
        }

        internal void DoPlay() { if (active && parent == null) isPlaying = isBackwards ? elapsed > 0 : !isComplete; }
        public void PlayForward() { if (!active || parent != null) return; isBackwards = false; DoPlay(); }
        public void PlayBackwards() { if (!active || parent != null) return; isBackwards = true; DoPlay(); }

        /// <summary>Jumps to the end (no effect with infinite loops) and fires OnComplete;
        /// withCallbacks also fires the callbacks of a sequence's parts.</summary>
        public void Complete() => Complete(false);
        public void Complete(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0) return;
            if (!playedOnce) { playedOnce = true; Fire(onStart); }
            isBackwards = false;
            Seek(FullDuration, withCallbacks);
        }

        public void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete) Complete();
            if (active) Deactivate();
        }

        internal virtual void Deactivate() { active = false; isPlaying = false; TweenManager.tweens.Remove(this); }

        public void Restart(bool includeDelay = true)
        {
            if (!active || parent != null) return;
            Seek(0, false);
            isComplete = false; isBackwards = false;
            delayElapsed = includeDelay ? 0 : delay;
            isPlaying = true;
        }
    }

    /// <summary>A tween of one value: setup captures the start value when the tween starts and gives
    /// the setter for an eased position (0..1, beyond for overshooting eases; +n on the n-th incremental loop).</summary>
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;
        internal Tweener(Func<Action<float>> setup) { this.setup = setup; }
        internal override void Startup() => apply = setup();
        internal override void Render(float p, int loop, bool callbacks) =>
            apply(EaseCurves.Evaluate(ease, p) + (loopType == LoopType.Incremental ? loop : 0));
    }

    /// <summary>Parts (tweens, callbacks, intervals) placed on a timeline and run in order.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at; public Tween t; public TweenCallback cb;
            public float Start => at + (t?.delay ?? 0);
            public float End => t == null ? at : Start + t.duration * Math.Max(t.loops, 1);
        }
        readonly List<Item> items = new List<Item>();
        float pos, cbFrom = -1;

        internal Sequence() { ease = Ease.Linear; }

        Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                if (t.parent != null || !t.active || t == this) return this;
                t.parent = this;
                t.isPlaying = false;
                if (t.loops < 0) t.loops = 1;
                TweenManager.tweens.Remove(t);
            }
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, t = t, cb = cb });
            duration = Math.Max(duration, items[i].End);
            return this;
        }

        public Sequence Append(Tween t) => Add(duration, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
        public Sequence AppendInterval(float interval) => Add(duration + interval, null, null);

        internal override void Startup() { foreach (var it in items) duration = Math.Max(duration, it.End); }

        internal override void Render(float p, int loop, bool callbacks)
        {
            float to = p * duration;
            if (to >= pos)
            {
                foreach (var it in items)
                {
                    if (it.t == null) { if (it.cb != null && callbacks && cbFrom < it.at && it.at <= to) Fire(it.cb); }
                    else if (it.Start <= to && (!it.t.started || !it.t.isComplete)) it.t.Seek(to >= it.End - 1e-4f ? it.t.FullDuration : to - it.Start, callbacks);
                }
                cbFrom = callbacks || to > 0 ? to : -1;   // a silent seek to 0 (Restart, Rewind) re-arms callbacks at 0
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    var c = items[i].t;
                    if (c != null && c.started && to < items[i].End && (c.elapsed > 0 || c.isComplete)) c.Seek(Math.Max(to - items[i].Start, 0), callbacks);
                }
                cbFrom = to <= 0 ? -1 : to;
            }
            pos = to;
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var it in items) if (it.t != null) it.t.Deactivate();
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The running top-level tweens, advanced once a frame by the engine's PlayerLoop.Tweens.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            PlayerLoop.Tweens += Tick;
            PlayerLoop.Resetting += DOTween.Clear;
        }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) { tweens.Remove(t); continue; }
                // Safe mode: a tween whose target was destroyed is killed silently.
                if (t.target is UnityEngine.Object o && o == null) { t.Deactivate(); continue; }
                // Every tween advances by Time.deltaTime here, whereas DOTween can also run a
                // tween on unscaled time or with its own time scale.
                try { t.Update(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); t.Deactivate(); }
            }
        }

        /// <summary>Top-level tweens whose target is the given object.</summary>
        internal static List<Tween> Find(object targetOrId) =>
            tweens.FindAll(t => t.active && t.parent == null && Equals(t.target, targetOrId));
    }
}
