// Stand-in for iTween: MoveTo/MoveBy, RotateTo/RotateBy (whole turns), ScaleTo, FadeTo and Stop,
// taking their arguments from a Hashtable (iTween.Hash or Boo's Hash; keys without regard to case):
// x, y, z, time, delay, easetype (linear, easeInOutQuad; others run as linear), looptype (none,
// loop, pingPong), space, alpha, oncomplete, oncompletetarget, oncompleteparams. Each tween is a
// component on its object that moves it frame by frame on scaled time; when a tween begins, it
// replaces the running one of the same kind unless the two are identical.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Rotate, Scale, Fade }

    Kind kind;
    bool relative, begun, reverse;
    Hashtable args;
    float time = 1f, delay, elapsed;
    /// <summary>
    /// With no easetype a tween runs linearly here. iTween's own default ease is easeOutExpo.
    /// </summary>
    string easeType = "linear", loopType = "none";
    Space space;
    Vector3 from, to, amount, applied;
    float fromAlpha, toAlpha;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // An odd last argument is silently dropped here. iTween's own Hash logs an error for an
        // odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false, Space.World); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true, Space.Self); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, Space.World); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true, Space.Self); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false, Space.Self); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false, Space.Self); }

    // Ends the object's tweens where they are.
    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponentsInChildren(typeof(iTween)))
            if (tween.gameObject == target) DestroyImmediate(tween);
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, bool relative, Space defaultSpace)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.relative = relative;
        tween.args = args;
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        tween.easeType = Text(args, "easetype") ?? "linear";
        tween.loopType = (Text(args, "looptype") ?? "none").ToLowerInvariant();
        var space = Get(args, "space");
        tween.space = space is Space ? (Space)space : space != null && space.ToString().ToLowerInvariant() == "world" ? Space.World : defaultSpace;
    }

    static object Get(Hashtable args, string key)
    {
        foreach (DictionaryEntry e in args)
            if (string.Equals(Convert.ToString(e.Key), key, StringComparison.OrdinalIgnoreCase)) return e.Value;
        return null;
    }
    static float Number(Hashtable args, string key, float fallback)
    {
        var v = Get(args, key);
        return v == null ? fallback : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }
    static string Text(Hashtable args, string key) { var v = Get(args, key); return v == null ? null : v.ToString(); }

    Vector3 Axes(Vector3 current)
    {
        return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
    }

    // When it begins (after its delay), a tween replaces the running one of its kind, or gives way
    // to it if the two are identical (one started every frame). Returns whether this one runs.
    bool Begin()
    {
        foreach (iTween old in GetComponentsInChildren(typeof(iTween)))
            if (old != this && old.gameObject == gameObject && old.begun && old.kind == kind)
            {
                if (old.relative == relative && old.args.Count == args.Count && args.Keys.Cast<object>().All(k => old.args.ContainsKey(k) && Equals(old.args[k], args[k])))
                {
                    DestroyImmediate(this);
                    return false;
                }
                DestroyImmediate(old);
            }
        begun = true;
        if (kind == Kind.Fade)
        {
            fromAlpha = renderer != null ? renderer.material.color.a : 1f;
            toAlpha = Number(args, "alpha", 0f);
            return true;
        }
        if (relative)
        {
            amount = Axes(Vector3.zero);
            if (kind == Kind.Rotate) amount *= 360f;
            return true;
        }
        from = kind == Kind.Move ? transform.position : kind == Kind.Scale ? transform.localScale : transform.eulerAngles;
        to = Axes(from);
        if (kind == Kind.Rotate)
            for (int i = 0; i < 3; i++) to[i] = from[i] + Mathf.Repeat(to[i] - from[i] + 180f, 360f) - 180f;
        return true;
    }

    float Ease(float t)
    {
        t = Mathf.Clamp01(t);
        if (easeType.Equals("easeInOutQuad", StringComparison.OrdinalIgnoreCase))
            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        return t;
    }

    void Update()
    {
        if (delay > 0) { delay -= Time.deltaTime; if (delay > 0) return; }
        if (!begun && !Begin()) return;
        elapsed += Time.deltaTime;
        float t = time > 0 ? elapsed / time : 1f;
        bool finished = t >= 1f;
        Apply(Ease(reverse ? 1f - Mathf.Clamp01(t) : t));
        if (!finished) return;
        if (loopType == "loop" || loopType == "pingpong")
        {
            elapsed = 0;
            if (loopType == "pingpong") reverse = !reverse;
            else if (relative) applied = Vector3.zero;
            else Apply(0f);
            return;
        }
        Destroy(this);
        var onComplete = Text(args, "oncomplete");
        if (onComplete == null) return;
        var target = Get(args, "oncompletetarget") as GameObject ?? gameObject;
        target.SendMessage(onComplete, Get(args, "oncompleteparams"), SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float f)
    {
        if (kind == Kind.Fade)
        {
            foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
            {
                var c = r.material.color; c.a = Mathf.Lerp(fromAlpha, toAlpha, f); r.material.color = c;
            }
            return;
        }
        if (relative)
        {
            var step = amount * f - applied;
            applied = amount * f;
            if (kind == Kind.Move)
                transform.position += space == Space.World ? step : transform.rotation * step;
            else if (space == Space.World) transform.rotation = Quaternion.Euler(step) * transform.rotation;
            else transform.localRotation = transform.localRotation * Quaternion.Euler(step);
            return;
        }
        var value = from + (to - from) * f;
        if (kind == Kind.Move) transform.position = value;
        else if (kind == Kind.Scale) transform.localScale = value;
        else transform.eulerAngles = value;
    }
}
