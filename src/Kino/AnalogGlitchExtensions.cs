namespace Kino
{
    /// <summary>
    /// The game's additions to AnalogGlitch: set or animate all four values from one AnalogGlitchValues.
    /// </summary>
    public static class AnalogGlitchExtensions
    {
        public static void SetValues(this AnalogGlitch glitch, AnalogGlitchValues values)
        {
            glitch.SetValues(values.scanLineJitter, values.verticalJump, values.horizontalShake, values.colorDrift);
        }

        public static void AnimateTo(this AnalogGlitch glitch, AnalogGlitchValues target, float time)
        {
            glitch.AnimateTo(target.scanLineJitter, target.verticalJump, target.horizontalShake, target.colorDrift, time);
        }
    }
}
