// Stand-in for the LeanTween tween library (outside code, not served): the hidden object's script that moves every tween each frame.
using UnityEngine;

internal sealed class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }
}
