// Stand-in for the LeanTween tweening plug-in (global namespace): a plain stand-in. Tweens advance every
// frame by Time.deltaTime from a hidden runner object, apply the ease types the game uses, call onUpdate
// with the value, then set the final value and call onComplete. A tween whose GameObject is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stub's enum has only eleven ease types, while the LeanTween plug-in defines many more, such
/// as sine, expo, elastic and bounce curves; any of those must be added to this enum and to Ease
/// before the game can use it. Tweens here are kept in an open-ended list with plain increasing
/// ids.
/// </summary>
public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInBack, easeOutBack, easeInOutBack
}

public class LTDescr
{
    internal enum Kind { Move, MoveLocal, Scale, ScaleX, Value }

    internal Kind kind;
    internal GameObject target;          // null for value tweens
    internal Vector3 from, to;           // ScaleX and Value use x only
    internal bool fromSet, started;
    internal float time, delay, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;

    public int id { get; internal set; }
    public LeanTweenType tweenType => ease;

    public LTDescr setDelay(float delay) { this.delay = delay > 0f ? delay : 0f; return this; }
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType == LeanTweenType.notUsed ? LeanTweenType.linear : easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
}

public static class LeanTween
{
    /// <summary>
    /// This list grows without limit, unlike LeanTween, which holds a fixed pool of tween slots
    /// (400 unless set otherwise at init) and logs an error when they run out.
    /// </summary>
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenRunner runner;
    private static int lastId;

    /// <summary>Number of tweens not yet finished or cancelled.</summary>
    public static int tweensRunning => tweens.Count;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Add(LTDescr.Kind.Move, gameObject, to, time);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Add(LTDescr.Kind.MoveLocal, gameObject, to, time);
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(LTDescr.Kind.Scale, gameObject, to, time);
    public static LTDescr scaleX(GameObject gameObject, float to, float time) => Add(LTDescr.Kind.ScaleX, gameObject, new Vector3(to, 0f, 0f), time);

    public static LTDescr value(float from, float to, float time)
    {
        var d = Add(LTDescr.Kind.Value, null, new Vector3(to, 0f, 0f), time);
        d.from = new Vector3(from, 0f, 0f);
        d.fromSet = true;
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        var d = value(from, to, time);
        d.target = gameObject;
        return d;
    }

    /// <summary>Drops the tween with that id without calling onComplete; unknown ids are ignored.</summary>
    public static void cancel(int id)
    {
        tweens.RemoveAll(t => t.id == id);
    }

    public static void cancel(GameObject gameObject)
    {
        // Value tweens are skipped even when value(GameObject, ...) gave them a target, so this
        // cancel leaves them running; LeanTween matches them by that GameObject and cancels them
        // too.
        tweens.RemoveAll(t => t.kind != LTDescr.Kind.Value && ReferenceEquals(t.target, gameObject));
    }

    public static bool isTweening(int id) => tweens.Exists(t => t.id == id);

    private static LTDescr Add(LTDescr.Kind kind, GameObject target, Vector3 to, float time)
    {
        if (kind != LTDescr.Kind.Value && target == null) throw new ArgumentNullException(nameof(target), "LeanTween: no GameObject to tween");
        EnsureRunner();
        var d = new LTDescr { kind = kind, target = target, to = to, time = time, id = ++lastId };
        tweens.Add(d);
        return d;
    }

    private static void EnsureRunner()
    {
        if (runner == null)
        {
            tweens.Clear();   // tweens of a destroyed runner (e.g. an engine reset) are gone with it
            var go = new GameObject("~LeanTween");
            runner = go.AddComponent<LeanTweenRunner>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
    }

    /// <summary>Advances every tween by dt seconds (called by the runner each frame).</summary>
    internal static void Advance(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;                       // cancelled by an earlier callback
            if (t.kind != LTDescr.Kind.Value && t.target == null)     // its GameObject was destroyed
            {
                tweens.Remove(t);
                continue;
            }
            t.elapsed += dt;
            if (t.elapsed < t.delay) continue;
            if (!t.fromSet) { t.from = Read(t); t.fromSet = true; }
            t.started = true;

            float ratio = t.time <= 0f ? 1f : Math.Min(1f, (t.elapsed - t.delay) / t.time);
            bool done = ratio >= 1f;
            float e = done ? 1f : Ease(t.ease, ratio);
            Vector3 v = done ? t.to : t.from + (t.to - t.from) * e;
            Write(t, v);
            t.onUpdate?.Invoke(t.kind == LTDescr.Kind.Value || t.kind == LTDescr.Kind.ScaleX ? v.x : e);
            if (done)
            {
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    private static Vector3 Read(LTDescr t)
    {
        var tr = t.target.transform;
        switch (t.kind)
        {
            case LTDescr.Kind.Move: return tr.position;
            case LTDescr.Kind.MoveLocal: return tr.localPosition;
            case LTDescr.Kind.Scale: return tr.localScale;
            case LTDescr.Kind.ScaleX: return new Vector3(tr.localScale.x, 0f, 0f);
            default: return t.from;
        }
    }

    private static void Write(LTDescr t, Vector3 v)
    {
        if (t.kind == LTDescr.Kind.Value) return;
        var tr = t.target.transform;
        switch (t.kind)
        {
            case LTDescr.Kind.Move: tr.position = v; break;
            case LTDescr.Kind.MoveLocal: tr.localPosition = v; break;
            case LTDescr.Kind.Scale: tr.localScale = v; break;
            case LTDescr.Kind.ScaleX: var s = tr.localScale; tr.localScale = new Vector3(v.x, s.y, s.z); break;
        }
    }

    /// <summary>Eased progress for a ratio 0..1 (Back overshoots).</summary>
    public static float Ease(LeanTweenType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return -t * (t - 2f);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case LeanTweenType.easeInOutBack:
            {
                const float s2 = s * 1.525f;
                float u = t * 2f;
                if (u < 1f) return 0.5f * (u * u * ((s2 + 1f) * u - s2));
                u -= 2f;
                return 0.5f * (u * u * ((s2 + 1f) * u + s2) + 2f);
            }
            default: return t;
        }
    }

    internal sealed class LeanTweenRunner : MonoBehaviour
    {
        void Update() => Advance(Time.deltaTime);
    }
}
