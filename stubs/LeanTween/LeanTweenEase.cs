// Stand-in for the LeanTween tween library (outside code, not served): the ease curves, as the usual formulas.
using System;

internal static class LeanTweenEase
{
    // Fraction of the way from start to target at time fraction t (0..1). Overshooting eases go past 1.
    public static float Evaluate(LeanTweenType ease, float t)
    {
        double x = t;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return (float)(x * x);
            case LeanTweenType.easeOutQuad: return (float)(1 - (1 - x) * (1 - x));
            case LeanTweenType.easeInSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
            case LeanTweenType.easeOutSine: return (float)Math.Sin(x * Math.PI / 2);
            case LeanTweenType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
            case LeanTweenType.easeInExpo: return (float)(x <= 0 ? 0 : Math.Pow(2, 10 * x - 10));
            case LeanTweenType.easeInCirc: return (float)(1 - Math.Sqrt(1 - x * x));
            case LeanTweenType.easeOutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
            case LeanTweenType.easeInOutCirc:
                return (float)(x < 0.5
                    ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2
                    : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
            case LeanTweenType.easeInOutBounce:
                return (float)(x < 0.5 ? (1 - OutBounce(1 - 2 * x)) / 2 : (1 + OutBounce(2 * x - 1)) / 2);
            case LeanTweenType.easeSpring:
                // Overshoots, swings back and settles on the target.
                return (float)((Math.Sin(x * Math.PI * (0.2 + 2.5 * x * x * x)) * Math.Pow(1 - x, 2.2) + x) * (1 + 1.2 * (1 - x)));
            case LeanTweenType.punch:
                // A hit out to the full amount at t = 1/9, then smaller swings back to rest.
                return (float)(Math.Sin(4.5 * Math.PI * x) * Math.Pow(1 - x, 3) / Math.Pow(8.0 / 9.0, 3));
            case LeanTweenType.easeShake:
                // Three shrinking back-and-forth swings that end at rest.
                return (float)(Math.Sin(6 * Math.PI * x) * (1 - x));
            default:
                return t;
        }
    }

    // Punch and shake move around the start by the tween's amount and come back to it.
    public static bool IsRelative(LeanTweenType ease)
    {
        return ease == LeanTweenType.punch || ease == LeanTweenType.easeShake;
    }

    private static float OutBounce(double x)
    {
        const double n1 = 7.5625;
        const double d1 = 2.75;
        if (x < 1 / d1)
        {
            return (float)(n1 * x * x);
        }
        if (x < 2 / d1)
        {
            x -= 1.5 / d1;
            return (float)(n1 * x * x + 0.75);
        }
        if (x < 2.5 / d1)
        {
            x -= 2.25 / d1;
            return (float)(n1 * x * x + 0.9375);
        }
        x -= 2.625 / d1;
        return (float)(n1 * x * x + 0.984375);
    }
}
