// Stand-in for Kino's DigitalGlitch image effect (renderer; nothing is drawn): its intensity, and AnimateTo,
// which moves it to the target over the time.
using UnityEngine;

namespace Kino
{
    public class DigitalGlitch : MonoBehaviour
    {
        [SerializeField, Range(0, 1)]
        private float _intensity;

        private float animFrom;
        private float animTo;
        private float animTime;
        private float animPassed;
        private bool animating;

        // Setting it stops any animation.
        public float intensity
        {
            get { return _intensity; }
            set
            {
                animating = false;
                _intensity = value;
            }
        }

        public void AnimateTo(float target, float time)
        {
            if (time <= 0f)
            {
                intensity = target;
                return;
            }
            animFrom = _intensity;
            animTo = target;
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
            _intensity = animFrom + (animTo - animFrom) * t;
            if (t >= 1f)
            {
                animating = false;
            }
        }
    }
}
