// Replacement for the iTween tweening script: Hash, MoveTo, ScaleTo, RotateTo, Stop, Pause and Resume as
// the game calls them. Every tween is linear and ends at its target. A tween is a component of the object
// it moves, run by the frame loop, so it ends with that object; a new tween of the same kind replaces it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    bool local, paused;
    float time, elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // "position", or "x" and "y"; in world space unless "islocal".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args["islocal"] is true;
        var now = local ? target.transform.localPosition : target.transform.position;
        Begin(target, "move", local, args, now, args["position"] is Vector3 p ? p : With(now, args));
    }

    public static void ScaleTo(GameObject target, Hashtable args) =>
        Begin(target, "scale", true, args, target.transform.localScale, With(target.transform.localScale, args));

    public static void RotateTo(GameObject target, Hashtable args)
    {
        bool local = args["islocal"] is true;
        var now = local ? target.transform.localEulerAngles : target.transform.eulerAngles;
        Begin(target, "rotate", local, args, now, With(now, args));
    }

    public static void Stop(GameObject target) => target.components.RemoveAll(c => c is iTween);
    public static void Pause(GameObject target) => Set(target, true);
    public static void Resume(GameObject target) => Set(target, false);

    static void Set(GameObject target, bool pause)
    {
        foreach (var c in target.components) if (c is iTween tween) tween.paused = pause;
    }

    static Vector3 With(Vector3 v, Hashtable args) => new Vector3(Get(args, "x", v.x), Get(args, "y", v.y), v.z);
    static float Get(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    static void Begin(GameObject target, string kind, bool local, Hashtable args, Vector3 from, Vector3 to)
    {
        target.components.RemoveAll(c => c is iTween tween && tween.kind == kind);
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        t.local = local;
        t.from = from;
        t.to = to;
        t.time = Get(args, "time", 1f);
    }

    void Update()
    {
        if (paused || !gameObject.components.Contains(this)) return;
        elapsed += Time.deltaTime;
        float k = Math.Min(1f, elapsed / time);
        var v = Vector3.Lerp(from, to, k);
        if (kind == "scale") transform.localScale = v;
        else if (kind == "rotate" && local) transform.localEulerAngles = v;
        else if (kind == "rotate") transform.eulerAngles = v;
        else if (local) transform.localPosition = v;
        else transform.position = v;
        if (k >= 1f) gameObject.components.Remove(this);
    }
}
