// Stand-in for DOTween's Ease enum and its easing curves (DOTween plug-in, not on this machine).
using System;

namespace DG.Tweening
{
    /// <summary>After Unset and Linear, the families come in threes: In, Out, InOut.</summary>
    public enum Ease
    {
        Unset, Linear,
        OutSine = 3, InOutSine, OutQuad = 6, InOutQuad, OutQuart = 12, OutQuint = 15, OutBack = 27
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
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);   // Sine
                case 8: return t * t * (2.70158f * t - 1.70158f);        // Back
                default: return (float)Math.Pow(t, family + 1);          // Quad, Quart, Quint
            }
        }
    }
}
