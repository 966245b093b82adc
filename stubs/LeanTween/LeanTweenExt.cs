// Stand-in for the LeanTween tween library (outside code, not served): its extension methods, and the complete
// callback that takes an object (an extension, so a parameterless `delegate { }` picks the Action form).
using System;
using UnityEngine;

public static class LeanTweenExt
{
    public static LTDescr LeanAlpha(this CanvasGroup canvas, float to, float time)
    {
        return LeanTween.alphaCanvas(canvas, to, time);
    }

    public static LTDescr setOnComplete(this LTDescr descr, Action<object> onComplete)
    {
        return descr.SetOnCompleteObject(onComplete);
    }
}
