// Stand-in for the iTween tween library: ValueTo tweens stepped each frame by their own component, and the path helpers.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeOutCirc, easeOutExpo }

    float from;
    float to;
    float time;
    float delay;
    float elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    object onUpdate;
    GameObject onUpdateTarget;
    object onComplete;
    GameObject onCompleteTarget;
    object onCompleteParams;
    bool done;

    /// <summary>Builds the argument table from name/value pairs; names are kept lower-case, as iTween reads them.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return table;
    }

    /// <summary>Tweens a float from "from" to "to" over "time" seconds, handing each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        var a = new Hashtable();
        foreach (DictionaryEntry e in args) a[((string)e.Key).ToLowerInvariant()] = e.Value;
        var tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(a["from"]);
        tween.to = Convert.ToSingle(a["to"]);
        tween.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
        tween.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
        if (a["easetype"] is EaseType ease) tween.easeType = ease;
        else if (a["easetype"] is string easeName && Enum.TryParse(easeName, true, out EaseType parsed)) tween.easeType = parsed;
        tween.onUpdate = a["onupdate"];
        tween.onUpdateTarget = a["onupdatetarget"] as GameObject ?? target;
        tween.onComplete = a["oncomplete"];
        tween.onCompleteTarget = a["oncompletetarget"] as GameObject ?? target;
        tween.onCompleteParams = a["oncompleteparams"];
    }

    /// <summary>Resumes the paused (disabled) tweens on the object.</summary>
    public static void Resume(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>()) tween.enabled = true;
    }

    void Update()
    {
        if (done) return;
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        elapsed += Time.deltaTime;
        float percent = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        Send(onUpdate, onUpdateTarget, percent >= 1f ? to : Ease(easeType, from, to, percent));
        if (percent < 1f) return;
        done = true;
        Send(onComplete, onCompleteTarget, onCompleteParams);
        Destroy(this);
    }

    static void Send(object callback, GameObject target, object value)
    {
        if (callback is string method)
        {
            if (target != null) target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
        else if (callback is Action<object> action)
        {
            action(value);
        }
    }

    static float Ease(EaseType type, float start, float end, float t)
    {
        float d = end - start;
        switch (type)
        {
            case EaseType.easeOutCubic:
                t--;
                return d * (t * t * t + 1f) + start;
            case EaseType.easeOutCirc:
                t--;
                return d * (float)Math.Sqrt(1f - t * t) + start;
            case EaseType.easeOutExpo:
                return d * (1f - (float)Math.Pow(2f, -10f * t)) + start;
            default:
                return start + d * t;
        }
    }

    // paths: a Catmull-Rom curve through the given points ------------------------------------------
    /// <summary>Length of the curve through the points, summed over short straight pieces.</summary>
    public static float PathLength(Vector3[] path)
    {
        if (path == null || path.Length < 2) return 0f;
        int steps = path.Length * 20;
        float length = 0f;
        Vector3 previous = PointOnPath(path, 0f);
        for (int i = 1; i <= steps; i++)
        {
            Vector3 next = PointOnPath(path, (float)i / steps);
            length += Vector3.Distance(previous, next);
            previous = next;
        }
        return length;
    }

    /// <summary>The point at the given fraction (0 to 1) of the curve; each span between two points takes an equal share.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1) return path[0];
        int sections = path.Length - 1;
        int i = Math.Min(Math.Max((int)Math.Floor(percent * sections), 0), sections - 1);
        float u = percent * sections - i;
        Vector3 b = path[i];
        Vector3 c = path[i + 1];
        Vector3 a = i > 0 ? path[i - 1] : b + (b - c);
        Vector3 d = i + 2 < path.Length ? path[i + 2] : c + (c - b);
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    /// <summary>Moves the object to the point at the given fraction of the curve.</summary>
    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }
}
