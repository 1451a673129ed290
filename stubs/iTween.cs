// Stand-in for iTween, a tween library that can't be had here. Not the library: MoveTo, MoveFrom,
// ScaleTo, ScaleFrom, PunchScale and PointOnPath run over game time with their easing, then send
// "oncomplete" to "oncompletetarget" (else the tweened object) with "oncompleteparams".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Punch }
    Kind kind;
    Vector3 from, to;
    float time = 1f, delay, elapsed;
    string ease = "easeOutExpo", oncomplete;
    GameObject oncompletetarget;
    object oncompleteparams;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Moves straight to "position"; "path", "x", "y" and "z" are ignored, whereas iTween honours
    /// them.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move, target.transform.position, Get(args, "position", target.transform.position));
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.position, start = Get(args, "position", end);
        target.transform.position = start;
        Launch(target, args, Kind.Move, start, end);
    }
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale, target.transform.localScale, Get(args, "scale", target.transform.localScale));
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.localScale, start = Get(args, "scale", end);
        target.transform.localScale = start;
        Launch(target, args, Kind.Scale, start, end);
    }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) => ScaleFrom(target, Hash("scale", scale, "time", time));
    public static void PunchScale(GameObject target, Hashtable args) =>
        Launch(target, args, Kind.Punch, target.transform.localScale, Get(args, "amount", Get(args, "scale", Vector3.one)));

    static Vector3 Get(Hashtable args, string key, Vector3 otherwise) =>
        args[key] is Vector3 v ? v : args[key] is Transform t ? t.position : otherwise;
    static float Number(Hashtable args, string key, float otherwise) => args[key] == null ? otherwise : Convert.ToSingle(args[key]);

    static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind; tween.from = from; tween.to = to;
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        tween.ease = args["easetype"]?.ToString() ?? tween.ease;
        tween.oncomplete = args["oncomplete"] as string;
        tween.oncompletetarget = args["oncompletetarget"] as GameObject;
        tween.oncompleteparams = args["oncompleteparams"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float t = time <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / time);
        Apply(t);
        if (t < 1f) return;
        Destroy(this);
        enabled = false;
        if (oncomplete != null) (oncompletetarget ? oncompletetarget : gameObject).SendMessage(oncomplete, oncompleteparams);
    }

    void Apply(float t)
    {
        if (kind == Kind.Punch)
        {
            float punch = t >= 1f ? 0f : (float)Math.Sin(t * Math.PI * 4) * (1f - t);
            transform.localScale = from + to * punch;
            return;
        }
        Vector3 v = Vector3.LerpUnclamped(from, to, Ease(ease, t));
        if (kind == Kind.Move) transform.position = v; else transform.localScale = v;
    }

    static float Ease(string name, float t)
    {
        const float s = 1.70158f;
        switch (name)
        {
            case "linear": return t;
            case "easeInBack": return t * t * ((s + 1) * t - s);
            case "easeOutBack": t -= 1; return t * t * ((s + 1) * t + s) + 1;
            case "easeInQuad": return t * t;
            case "easeOutQuad": return t * (2 - t);
            // Only these five names are eased as named. Any other, such as easeInOutSine, falls
            // back to exponential ease-out, whereas iTween has its own curve for each ease type.
            default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        }
    }

    // A point along a smooth curve through the path's points, from 0 (first) to 1 (last).
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        int n = path.Length;
        if (n == 1) return path[0].position;
        Vector3 P(int i) => path[Math.Clamp(i, 0, n - 1)].position;
        int sections = n - 1;
        percent = Mathf.Clamp01(percent);
        int i0 = Math.Min((int)Math.Floor(percent * sections), sections - 1);
        float u = percent * sections - i0;
        Vector3 a = P(i0 - 1), b = P(i0), c = P(i0 + 1), d = P(i0 + 2);
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}

public static class iTweenExtensions
{
    public static void PunchScale(this GameObject target, Vector3 amount, float time, float delay) =>
        iTween.PunchScale(target, iTween.Hash("amount", amount, "time", time, "delay", delay));
}
