/*
 * Moves the main camera between fixed reference cameras. While activeLerp is on, Update blends
 * from the following camera toward the full-table camera as the followed ball drops lower, easing
 * position and field of view each frame. CameraTo instead tweens position, rotation and field of
 * view to one target camera over a set time.
 */
using UnityEngine;

public class PinballCamera : MonoBehaviour
{
    public Camera fullPinballCamera;
    public Camera startingPinballCamera;
    public Camera followingPinballCamera;

    public Transform pinballFollowTarget;

    public bool activeLerp;

    float minPinballY = -4f;
    float maxPinballY = 15.8f;

    LeanTweenType cameraEase = LeanTweenType.easeInSine;

    void Start()
    {
        activeLerp = true;
    }

    void Update()
    {
        if (activeLerp)
        {
            // Height maps to a clamped blend; y 15.8 gives 0, y -4 gives 19.8 / 19.8 / 1.5 = 0.67,
            // and 1 is reached only at y -13.9.
            float lerp = ((maxPinballY - pinballFollowTarget.transform.localPosition.y) / (maxPinballY - minPinballY)) / 1.5f;
            if (lerp < 0f)
            {
                lerp = 0f;
            }
            else if (lerp > 1f)
            {
                lerp = 1f;
            }
            CameraLerp(followingPinballCamera, fullPinballCamera, lerp, Vector3.one);
        }
    }

    public void CameraLerp(Camera _camA, Camera _camB, float _percentage, Vector3 _weight)
    {
        // Blends A and B by the percentage, then averages in B weighted by _weight.x, the only
        // weight component used; with weight one and percentage 0 this is the midpoint of A and B,
        // and at percentage 1 it is B.
        Vector3 pos = new Vector3(
                            ((_camA.transform.position.x * (1 - _percentage) + _camB.transform.position.x * _percentage) + (_camB.transform.position.x * _weight.x)) / (1 + _weight.x),
                            ((_camA.transform.position.y * (1 - _percentage) + _camB.transform.position.y * _percentage) + (_camB.transform.position.y * _weight.x)) / (1 + _weight.x),
                            ((_camA.transform.position.z * (1 - _percentage) + _camB.transform.position.z * _percentage) + (_camB.transform.position.z * _weight.x)) / (1 + _weight.x)
                        );

        float fieldOfView = _camA.fieldOfView * (1 - _percentage) + _camB.fieldOfView * _percentage;
        // Velocities start at zero on each call, so SmoothDamp carries no momentum between frames
        // and just steps toward the target.
        Vector3 velocity = Vector3.zero;
        float velF = 0f;
        Camera.main.transform.position = Vector3.SmoothDamp(
            Camera.main.transform.position,
            pos,
            ref velocity,
            0.025f
        );
        Camera.main.fieldOfView = Mathf.SmoothDamp(
            Camera.main.fieldOfView,
            fieldOfView,
            ref velF,
            0.025f
        );
    }

    public void CameraTo(Camera _targetCam, float _time)
    {
        // Cancelling first stops earlier camera tweens from fighting the new ones.
        LeanTween.cancel(Camera.main.gameObject);

        Vector3 pos = _targetCam.transform.position;

        // A zero or negative time only cancels tweens and leaves the camera where it is.
        if (_time > 0f)
        {
            LeanTween.move(Camera.main.gameObject, pos, _time).setEase(cameraEase);
            LeanTween.rotate(Camera.main.gameObject, _targetCam.transform.eulerAngles, _time).setEase(cameraEase);

            float startFOV = Camera.main.fieldOfView;
            LeanTween.value(Camera.main.gameObject, startFOV, _targetCam.fieldOfView, _time).setOnUpdate((float newVal) =>
            {
                Camera.main.fieldOfView = newVal;
            }
            ).setEase(cameraEase);
        }
    }

}
