// Stand-in for DOTween's Ease enum and its easing curves (DOTween plug-in, not on this machine).
using System;

namespace DG.Tweening
{
    /// <summary>After Unset and Linear, the families come in threes: In, Out, InOut.</summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    internal static class EaseCurves
    {
        /// <summary>Eased position for linear position t in 0..1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            return kind == 0 ? In(family, t)
                : kind == 1 ? 1 - In(family, 1 - t)
                : t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        /// <summary>The "In" curve of each family; Out and InOut are mirrored from it.</summary>
        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);                 // Sine
                case 1: case 2: case 3: case 4: return (float)Math.Pow(t, family + 1); // Quad..Quint
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));          // Expo
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));           // Circ
                case 7:                                                                  // Elastic, period 0.3
                    if (t <= 0 || t >= 1) return t;
                    return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);                        // Back
                default: return 1 - OutBounce(1 - t);                                    // Bounce
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }
}
