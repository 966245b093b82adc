// Stand-in for the LeanTween tween library (outside code, not served): a tween engine written from the game's calls,
// driven by the engine's frames through a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenRunner runner;

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        LTDescr d = Add(canvasGroup.gameObject, time);
        d.readFrom = () => new Vector3(canvasGroup.alpha, 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        d.apply = v => canvasGroup.alpha = v.x;
        return d;
    }

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.isColor = true;
        d.toColor = to;
        d.readFromColor = () => ReadColor(gameObject);
        d.applyColor = c => WriteColor(gameObject, c);
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr d = Add(null, delayTime);
        d.hasTarget = false;
        return d.setOnComplete(callback);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.readFrom = () => gameObject.transform.position;
        d.to = to;
        d.apply = v => gameObject.transform.position = v;
        return d;
    }

    // A RectTransform moves by its anchored position.
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        LTDescr d = Add(rectTrans.gameObject, time);
        d.readFrom = () => rectTrans.anchoredPosition;
        d.to = to;
        d.apply = v => rectTrans.anchoredPosition = new Vector2(v.x, v.y);
        return d;
    }

    // Along a Bézier path: each four points are start, first control, second control, end.
    public static LTDescr move(GameObject gameObject, Vector3[] to, float time)
    {
        Vector3[] path = (Vector3[])to.Clone();
        LTDescr d = Add(gameObject, time);
        d.to = new Vector3(1f, 0f, 0f);
        d.apply = v => gameObject.transform.position = PointOnPath(path, v.x);
        return d;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.readFrom = () => gameObject.transform.localPosition;
        d.to = to;
        d.apply = v => gameObject.transform.localPosition = v;
        return d;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Single(gameObject, to, time, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Single(gameObject, to, time, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Single(gameObject, to, time, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z));
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        return Single(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.y, y => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, y));
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Angles(gameObject, to, time, () => t.eulerAngles, v => t.eulerAngles = v);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Angles(gameObject, to, time, () => t.localEulerAngles, v => t.localEulerAngles = v);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.readFrom = () =>
        {
            float f = gameObject.transform.localEulerAngles.z;
            d.to = new Vector3(f + DeltaAngle(f, to), 0f, 0f);
            return new Vector3(f, 0f, 0f);
        };
        d.apply = v =>
        {
            Vector3 e = gameObject.transform.localEulerAngles;
            gameObject.transform.localEulerAngles = new Vector3(e.x, e.y, v.x);
        };
        return d;
    }

    // Turns by add degrees about a world axis.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion start = Quaternion.identity;
        LTDescr d = Add(gameObject, time);
        d.readFrom = () =>
        {
            start = Quaternion.Euler(gameObject.transform.eulerAngles);
            return Vector3.zero;
        };
        d.to = new Vector3(add, 0f, 0f);
        d.apply = v => gameObject.transform.eulerAngles = (Quaternion.AngleAxis(v.x, axis) * start).eulerAngles;
        return d;
    }

    // Turns by add degrees about an axis of the object's own.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion start = Quaternion.identity;
        LTDescr d = Add(gameObject, time);
        d.readFrom = () =>
        {
            start = Quaternion.Euler(gameObject.transform.localEulerAngles);
            return Vector3.zero;
        };
        d.to = new Vector3(add, 0f, 0f);
        d.apply = v => gameObject.transform.localEulerAngles = (start * Quaternion.AngleAxis(v.x, axis)).eulerAngles;
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.readFrom = () => gameObject.transform.localScale;
        d.to = to;
        d.apply = v => gameObject.transform.localScale = v;
        return d;
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return scale(rectTrans.gameObject, to, time);
    }

    public static LTDescr size(RectTransform rectTrans, Vector2 to, float time)
    {
        LTDescr d = Add(rectTrans.gameObject, time);
        d.readFrom = () => rectTrans.sizeDelta;
        d.to = to;
        d.apply = v => rectTrans.sizeDelta = new Vector2(v.x, v.y);
        return d;
    }

    // Value tweens hand the value to the onUpdate callback.
    public static LTDescr value(float from, float to, float time)
    {
        LTDescr d = Add(null, time);
        d.hasTarget = false;
        d.from = new Vector3(from, 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.from = new Vector3(from, 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = value(gameObject, from, to, time);
        d.SetOnUpdateFloat(callOnUpdate);
        return d;
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.isColor = true;
        d.fromColor = from;
        d.toColor = to;
        return d;
    }

    // Stops every tween of the object without its complete callback.
    public static void cancel(GameObject gameObject)
    {
        cancel(gameObject, false);
    }

    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        if ((object)gameObject == null)
        {
            return;
        }
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.alive && d.hasTarget && ReferenceEquals(d.target, gameObject))
            {
                d.Kill(callOnComplete);
            }
        }
        tweens.RemoveAll(d => !d.alive);
    }

    public static void cancel(int uniqueId)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.alive && d.uniqueId == uniqueId)
            {
                d.Kill(false);
            }
        }
        tweens.RemoveAll(d => !d.alive);
    }

    // One frame: every tween made before this frame moves on by dt. Called by the runner's Update.
    internal static void Advance(float dt)
    {
        float now = Time.time;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.alive && d.createdAt < now)
            {
                d.Step(dt);
            }
        }
        tweens.RemoveAll(d => !d.alive);
    }

    // Euler angles turn the short way round to the target.
    private static LTDescr Angles(GameObject target, Vector3 to, float time, Func<Vector3> read, Action<Vector3> write)
    {
        LTDescr d = Add(target, time);
        d.readFrom = () =>
        {
            Vector3 f = read();
            d.to = NearestAngles(f, to);
            return f;
        };
        d.apply = write;
        return d;
    }

    // A tween of one value that is read from the object when it starts and written back each frame.
    private static LTDescr Single(GameObject target, float to, float time, Func<float> read, Action<float> write)
    {
        LTDescr d = Add(target, time);
        d.readFrom = () => new Vector3(read(), 0f, 0f);
        d.to = new Vector3(to, 0f, 0f);
        d.apply = v => write(v.x);
        return d;
    }

    private static LTDescr Add(GameObject target, float time)
    {
        // The runner is gone after the engine is reset; its tweens went with it.
        if (runner == null)
        {
            tweens.Clear();
            GameObject holder = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<LeanTweenRunner>();
        }
        LTDescr d = new LTDescr(target, time);
        d.createdAt = Time.time;
        // There is no cap on the number of live tweens here, while LeanTween keeps a fixed pool
        // and logs an error when it runs out of spaces.
        tweens.Add(d);
        return d;
    }

    private static Color ReadColor(GameObject gameObject)
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            return sprite.color;
        }
        Renderer renderer = gameObject.GetComponent<Renderer>();
        return renderer != null ? renderer.material.color : Color.white;
    }

    private static void WriteColor(GameObject gameObject, Color c)
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            sprite.color = c;
            return;
        }
        Renderer renderer = gameObject.GetComponent<Renderer>();
        if (renderer != null)
        {
            renderer.material.color = c;
        }
    }

    private static float DeltaAngle(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    private static Vector3 NearestAngles(Vector3 from, Vector3 to)
    {
        return new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
    }

    private static Vector3 PointOnPath(Vector3[] path, float t)
    {
        int segments = path.Length / 4;
        if (segments == 0)
        {
            return path.Length > 0 ? path[path.Length - 1] : Vector3.zero;
        }
        float s = t * segments;
        int i = Math.Max(0, Math.Min(segments - 1, (int)Math.Floor(s)));
        float u = s - i;
        float a = 1f - u;
        Vector3 p0 = path[i * 4];
        Vector3 p1 = path[i * 4 + 1];
        Vector3 p2 = path[i * 4 + 2];
        Vector3 p3 = path[i * 4 + 3];
        return p0 * (a * a * a) + p1 * (3f * a * a * u) + p2 * (3f * a * u * u) + p3 * (u * u * u);
    }
}
