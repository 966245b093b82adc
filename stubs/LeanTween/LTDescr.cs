// Stand-in for the LeanTween tween library (outside code, not served): one running tween, its settings and its callbacks.
using System;
using UnityEngine;

public class LTDescr
{
    private static int lastId;

    // The object the tween belongs to (cancel by object); null for tweens that belong to none.
    internal GameObject target;
    internal bool hasTarget = true;
    internal bool alive = true;
    internal float createdAt;

    // Reads the start value when the tween starts (after its delay); null when the start is given.
    internal Func<Vector3> readFrom;
    // Writes the tweened value each frame.
    internal Action<Vector3> apply;
    internal Vector3 from;
    internal Vector3 to;
    internal bool isColor;
    internal Color fromColor;
    internal Color toColor;
    internal Func<Color> readFromColor;
    internal Action<Color> applyColor;

    private float time;
    private float delay;
    private float passed;
    private bool started;
    private bool forward = true;
    private LeanTweenType ease = LeanTweenType.linear;
    private LeanTweenType loopType = LeanTweenType.once;
    // Passes still to run when looping (one pass is start to end, or end back to start); 0 = for good.
    private int passesLeft;
    private bool onCompleteOnRepeat;

    private Action onStart;
    private Action onComplete;
    private Action<object> onCompleteObject;
    private Action<float> onUpdateFloat;
    private Action<Color> onUpdateColor;

    internal LTDescr(GameObject target, float time)
    {
        this.target = target;
        this.time = time;
        id = ++lastId;
    }

    public int id { get; private set; }

    public int uniqueId
    {
        get { return id; }
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setEaseInOutBounce()
    {
        return setEase(LeanTweenType.easeInOutBounce);
    }

    public LTDescr setEaseSpring()
    {
        return setEase(LeanTweenType.easeSpring);
    }

    // There and back counts as one loop; no count means for good.
    public LTDescr setLoopPingPong()
    {
        loopType = LeanTweenType.pingPong;
        passesLeft = 0;
        return this;
    }

    public LTDescr setLoopPingPong(int loops)
    {
        loopType = LeanTweenType.pingPong;
        passesLeft = loops > 0 ? loops * 2 : 0;
        return this;
    }

    public LTDescr setLoopType(LeanTweenType loopType)
    {
        this.loopType = loopType;
        return this;
    }

    // The number of passes; a tween that does not loop yet restarts from the start each pass.
    public LTDescr setRepeat(int repeat)
    {
        passesLeft = repeat > 0 ? repeat : 0;
        if (loopType == LeanTweenType.once)
        {
            loopType = LeanTweenType.clamp;
        }
        return this;
    }

    public LTDescr setOnStart(Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        onCompleteObject = null;
        return this;
    }

    internal LTDescr SetOnCompleteObject(Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        this.onComplete = null;
        return this;
    }

    // The complete callback also runs at the end of every loop pass.
    public LTDescr setOnCompleteOnRepeat(bool isOn)
    {
        onCompleteOnRepeat = isOn;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        onUpdateColor = onUpdate;
        return this;
    }

    internal void SetOnUpdateFloat(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
    }

    internal bool TargetGone
    {
        get { return hasTarget && target == null; }
    }

    internal void Kill(bool callOnComplete)
    {
        if (!alive)
        {
            return;
        }
        alive = false;
        if (callOnComplete)
        {
            FireComplete();
        }
    }

    // Moves the tween on by dt seconds.
    internal void Step(float dt)
    {
        if (!alive)
        {
            return;
        }
        if (TargetGone)
        {
            alive = false;
            return;
        }
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return;
            }
            dt = -delay;
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            if (readFrom != null)
            {
                from = readFrom();
            }
            if (readFromColor != null)
            {
                fromColor = readFromColor();
            }
            if (onStart != null)
            {
                onStart();
            }
            if (!alive || TargetGone)
            {
                return;
            }
        }

        passed += dt;
        // Frame steps of 1/60 s add up with float error; a pass within 0.1 ms of its end has ended.
        float ratio = time > 0f && passed < time - 0.0001f ? passed / time : 1f;
        Show(forward ? ratio : 1f - ratio);
        if (ratio < 1f || !alive)
        {
            return;
        }

        // One pass is over.
        bool last = loopType == LeanTweenType.once || loopType == LeanTweenType.notUsed || passesLeft == 1;
        if (last)
        {
            alive = false;
            FireComplete();
            return;
        }
        if (passesLeft > 1)
        {
            passesLeft--;
        }
        passed = time > 0f ? passed - time : 0f;
        if (loopType == LeanTweenType.pingPong)
        {
            forward = !forward;
        }
        if (onCompleteOnRepeat)
        {
            FireComplete();
        }
    }

    // The value at time fraction t; the ends land exactly on the start and target values.
    private void Show(float t)
    {
        bool relative = LeanTweenEase.IsRelative(ease);
        float e = LeanTweenEase.Evaluate(ease, t);
        if (isColor)
        {
            Color c = new Color(
                fromColor.r + (toColor.r - fromColor.r) * e,
                fromColor.g + (toColor.g - fromColor.g) * e,
                fromColor.b + (toColor.b - fromColor.b) * e,
                fromColor.a + (toColor.a - fromColor.a) * e);
            if (t <= 0f || (t >= 1f && relative))
            {
                c = fromColor;
            }
            else if (t >= 1f)
            {
                c = toColor;
            }
            if (applyColor != null)
            {
                applyColor(c);
            }
            if (onUpdateColor != null)
            {
                onUpdateColor(c);
            }
            return;
        }

        Vector3 v = relative
            ? new Vector3(from.x + to.x * e, from.y + to.y * e, from.z + to.z * e)
            : new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        if (t <= 0f || (t >= 1f && relative))
        {
            v = from;
        }
        else if (t >= 1f)
        {
            v = to;
        }
        if (apply != null)
        {
            apply(v);
        }
        if (onUpdateFloat != null)
        {
            onUpdateFloat(v.x);
        }
    }

    private void FireComplete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
        else if (onCompleteObject != null)
        {
            onCompleteObject(null);
        }
    }
}
