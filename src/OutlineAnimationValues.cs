/*
 * Serializable settings for an outline animation: duration, scale range, step timing and delay,
 * colour gradient, looping and Z rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public struct OutlineAnimationValues
{
    public float duration;
    public Vector3 startScale;
    public Vector3 endScale;
    public float stepTiming;
    public float stepDelay;
    public Gradient colors;
    public bool loop;
    public float zRotation;
}
