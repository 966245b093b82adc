// Stand-in for Kino's AnalogGlitch image effect (renderer; nothing is drawn): its four values, setting them at once,
// and moving them to a target over a time. The game's AnalogGlitchValues lives in src, so these take the four
// numbers; src's extension methods SetValues/AnimateTo(AnalogGlitchValues) hand them on.
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
        [SerializeField, Range(0, 1)]
        private float _scanLineJitter;
        [SerializeField, Range(0, 1)]
        private float _verticalJump;
        [SerializeField, Range(0, 1)]
        private float _horizontalShake;
        [SerializeField, Range(0, 1)]
        private float _colorDrift;

        private float[] animFrom;
        private float[] animTo;
        private float animTime;
        private float animPassed;
        private bool animating;

        public float scanLineJitter
        {
            get { return _scanLineJitter; }
            set { _scanLineJitter = value; }
        }

        public float verticalJump
        {
            get { return _verticalJump; }
            set { _verticalJump = value; }
        }

        public float horizontalShake
        {
            get { return _horizontalShake; }
            set { _horizontalShake = value; }
        }

        public float colorDrift
        {
            get { return _colorDrift; }
            set { _colorDrift = value; }
        }

        // Sets the four values at once and stops any animation.
        public void SetValues(float scanLineJitter, float verticalJump, float horizontalShake, float colorDrift)
        {
            animating = false;
            Apply(new float[] { scanLineJitter, verticalJump, horizontalShake, colorDrift });
        }

        // Moves the values in a straight line from where they are to the target over time seconds.
        public void AnimateTo(float scanLineJitter, float verticalJump, float horizontalShake, float colorDrift, float time)
        {
            if (time <= 0f)
            {
                SetValues(scanLineJitter, verticalJump, horizontalShake, colorDrift);
                return;
            }
            animFrom = new float[] { _scanLineJitter, _verticalJump, _horizontalShake, _colorDrift };
            animTo = new float[] { scanLineJitter, verticalJump, horizontalShake, colorDrift };
            animTime = time;
            animPassed = 0f;
            animating = true;
        }

        private void Update()
        {
            if (!animating)
            {
                return;
            }
            animPassed += Time.deltaTime;
            float t = animPassed >= animTime ? 1f : animPassed / animTime;
            float[] now = new float[4];
            for (int i = 0; i < 4; i++)
            {
                now[i] = animFrom[i] + (animTo[i] - animFrom[i]) * t;
            }
            Apply(now);
            if (t >= 1f)
            {
                animating = false;
            }
        }

        private void Apply(float[] values)
        {
            _scanLineJitter = values[0];
            _verticalJump = values[1];
            _horizontalShake = values[2];
            _colorDrift = values[3];
        }
    }
}
