// Stand-in for DOTween's DOTween class, tween settings and DO… shortcuts on engine objects (DOTween plug-in, not on this machine).
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        /// <summary>Kills the tweens whose target is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            // Tweens are matched only by target here, whereas DOTween's Kill also matches a
            // tween's id, and this stub has no way to set one.
            var found = TweenManager.Find(targetOrId);
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }

        /// <summary>Drops every tween without callbacks; also run by PlayerLoop.Reset.</summary>
        public static void Clear() { foreach (var t in TweenManager.tweens.ToArray()) t.Deactivate(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// This stub changes loops even on a tween that has already started, whereas DOTween
        /// ignores SetLoops once the tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        { if (t.parent == null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; } return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.isPlaying = false; return t; }
    }

    public static class ShortcutExtensions
    {
        static float L(float a, float b, float e) => a + (b - a) * e;
        static float S(float v, bool snap) => snap ? (float)Math.Round(v) : v;
        static Vector3 V3(Vector3 a, Vector3 b, float e, bool snap = false) => new Vector3(S(L(a.x, b.x, e), snap), S(L(a.y, b.y, e), snap), S(L(a.z, b.z, e), snap));
        static Vector2 V2(Vector2 a, Vector2 b, float e, bool snap = false) => new Vector2(S(L(a.x, b.x, e), snap), S(L(a.y, b.y, e), snap));
        static Vector3 Mul(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        /// <summary>A tweener on target; setup runs when the tween starts and returns the setter of the eased position.</summary>
        static Tweener Make(object target, float duration, Func<Action<float>> setup) =>
            TweenManager.Add(new Tweener(setup) { target = target, duration = duration });

        // ---- Graphic (Image, Text), CanvasGroup, Material, Text
        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Make(g, duration, () =>
        { float s = g.color.a; return e => { var c = g.color; c.a = L(s, endValue, e); g.color = c; }; });
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => Make(g, duration, () =>
        {
            Color s = g.color;
            return e => g.color = new Color(L(s.r, endValue.r, e), L(s.g, endValue.g, e), L(s.b, endValue.b, e), L(s.a, endValue.a, e));
        });
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) => Make(g, duration, () =>
        { float s = g.alpha; return e => g.alpha = L(s, endValue, e); });
        public static Tweener DOFloat(this Material m, float endValue, string property, float duration) => Make(m, duration, () =>
        { float s = m.GetFloat(property); return e => m.SetFloat(property, L(s, endValue, e)); });
        /// <summary>Writes endValue over the old text from the left, one more character as time goes on.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) => Make(text, duration, () =>
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored here, so rich-text tags
            // are written out character by character, whereas DOTween skips over the tags and can
            // fill the unwritten part with scrambled characters.
            string s = text.text ?? "", end = endValue ?? "";
            return e =>
            {
                int n = (int)Math.Round(end.Length * Math.Clamp(e, 0, 1));
                text.text = end.Substring(0, n) + (n < s.Length && n < end.Length ? s.Substring(n) : "");
            };
        });

        // ---- Transform
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { Vector3 s = t.position; return e => t.position = V3(s, endValue, e, snapping); });
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { Vector3 s = t.localPosition; return e => t.localPosition = V3(s, endValue, e, snapping); });
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { float s = t.localPosition.x; return e => { var p = t.localPosition; p.x = S(L(s, endValue, e), snapping); t.localPosition = p; }; });
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { float s = t.localPosition.y; return e => { var p = t.localPosition; p.y = S(L(s, endValue, e), snapping); t.localPosition = p; }; });
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => Make(t, duration, () =>
        { Vector3 s = t.localScale; return e => t.localScale = V3(s, endValue, e); });
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Make(t, duration, () =>
        { float s = t.localScale.y; return e => { var v = t.localScale; v.y = L(s, endValue, e); t.localScale = v; }; });

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, false, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, true, endValue, duration, mode);

        /// <summary>Fast: each Euler angle the short way round; FastBeyond360: from the current Euler angles to
        /// endValue as written (whole turns kept); the AxisAdd modes add endValue's turn about the world/local axes.</summary>
        static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode) => Make(t, duration, () =>
        {
            Quaternion q = local ? t.localRotation : t.rotation;
            Action<Quaternion> set = r => { if (local) t.localRotation = r; else t.rotation = r; };
            if (mode == RotateMode.LocalAxisAdd) return e => set(q * Quaternion.Euler(Mul(end, e)));
            if (mode == RotateMode.WorldAxisAdd) return e => set(Quaternion.Euler(Mul(end, e)) * q);
            Vector3 s = local ? t.localEulerAngles : t.eulerAngles, to = end;
            if (mode == RotateMode.Fast)
                to = new Vector3(s.x + Wrap(end.x - s.x), s.y + Wrap(end.y - s.y), s.z + Wrap(end.z - s.z));
            return e => set(Quaternion.Euler(V3(s, to, e)));
        });
        static float Wrap(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        /// <summary>Moves to endValue while hopping numJumps times jumpPower high; a Sequence as in DOTween.</summary>
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int n = Math.Max(1, numJumps);
            var move = Make(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                return e =>
                {
                    float q = e * n - (float)Math.Floor(e * n);
                    if (e >= 1) q = 0;
                    var p = V3(s, endValue, e, snapping);
                    p.y += S(jumpPower * 4 * q * (1 - q), snapping);
                    t.localPosition = p;
                };
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(move).SetTarget(t);
        }

        /// <summary>A rotation swinging around the start by punch, fading out, back to the start at the end.</summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) => Make(t, duration, () =>
        {
            // elasticity is ignored here, and the swing always fades linearly, whereas in DOTween
            // elasticity sets how far the rotation swings back past the start.
            Quaternion q = t.localRotation;
            int swings = Math.Max(1, vibrato);
            return e => t.localRotation = q * Quaternion.Euler(Mul(punch, (float)Math.Sin(e * swings * Math.PI) * (1 - Math.Clamp(e, 0, 1))));
        }).SetEase(Ease.Linear);

        // ---- RectTransform
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { Vector2 s = t.anchoredPosition; return e => t.anchoredPosition = V2(s, endValue, e, snapping); });
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { float s = t.anchoredPosition.x; return e => { var p = t.anchoredPosition; p.x = S(L(s, endValue, e), snapping); t.anchoredPosition = p; }; });
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { float s = t.anchoredPosition.y; return e => { var p = t.anchoredPosition; p.y = S(L(s, endValue, e), snapping); t.anchoredPosition = p; }; });
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => Make(t, duration, () =>
        { Vector2 s = t.sizeDelta; return e => t.sizeDelta = V2(s, endValue, e, snapping); });

        /// <summary>Shakes around the start position along strength, decaying to rest at the start at the end.</summary>
        public static Tweener DOShakeAnchorPos(this RectTransform t, float duration, Vector2 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true) => Make(t, duration, () =>
        {
            // randomness and fadeOut are ignored here, so the offset always lies along strength's
            // own direction and always fades, whereas DOTween picks random directions within
            // randomness degrees and fades only when fadeOut is set.
            Vector2 s = t.anchoredPosition;
            float swings = Math.Max(1, vibrato * duration);
            return e =>
            {
                float f = (float)Math.Sin(e * swings * Math.PI) * (1 - Math.Clamp(e, 0, 1));   // one swing = one half-cycle
                t.anchoredPosition = new Vector2(S(s.x + strength.x * f, snapping), S(s.y + strength.y * f, snapping));
            };
        }).SetEase(Ease.Linear);

        // ---- Control of the tweens on a target
        public static int DOComplete(this Component target, bool withCallbacks = false) => Each(target, t => t.Complete(withCallbacks));
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOPause(this Component target) => Each(target, t => t.Pause());
        public static int DOPlayForward(this Component target) => Each(target, t => t.PlayForward());

        static int Each(object target, Action<Tween> act)
        {
            var found = TweenManager.Find(target);
            foreach (var t in found) act(t);
            return found.Count;
        }
    }
}
