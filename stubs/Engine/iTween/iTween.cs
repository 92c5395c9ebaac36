// Stand-in for the iTween plugin: MoveTo and RotateTo move an object over time on the frame clock, then send "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInExpo, easeOutExpo }

    string type;          // "move" or "rotate"
    Hashtable args;
    bool isLocal;
    float time = 1f, delay, elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    bool running;
    Vector3 from, to;

    // Builds the argument table from name, value pairs.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // Keys: position (Vector3 or Transform), x, y, z, time, delay, islocal, easetype, oncomplete, oncompletetarget, oncompleteparams.
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

    // Keys: rotation (Euler angles as a Vector3, or a Transform), x, y, z and the others as for MoveTo.
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }

    static void Launch(GameObject target, Hashtable args, string type)
    {
        // a new tween of a kind replaces the one of that kind still running on the object
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.type == type) { old.enabled = false; Destroy(old); }

        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("islocal")) tween.isLocal = (bool)args["islocal"];
        if (args["easetype"] is EaseType) tween.easeType = (EaseType)args["easetype"];
        else if (args["easetype"] is string) tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)args["easetype"]);
    }

    void Update()
    {
        if (args == null) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running) { running = true; Begin(); }

        float percent = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Apply(percent >= 1f ? to : Vector3.LerpUnclamped(from, to, Ease(percent)));
        if (percent >= 1f) Complete();
    }

    void Begin()
    {
        from = Current();
        to = from;
        object goal = args[type == "move" ? "position" : "rotation"];
        if (goal is Vector3) to = (Vector3)goal;
        else if (goal is Transform)
        {
            Transform t = (Transform)goal;
            if (type == "move") to = isLocal ? t.localPosition : t.position;
            else to = isLocal ? t.localEulerAngles : t.eulerAngles;
        }
        if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);

        if (type == "rotate")
        {
            // turn the short way round on each axis
            to.x = from.x + ShortAngle(from.x, to.x);
            to.y = from.y + ShortAngle(from.y, to.y);
            to.z = from.z + ShortAngle(from.z, to.z);
        }
    }

    Vector3 Current()
    {
        if (type == "move") return isLocal ? transform.localPosition : transform.position;
        return isLocal ? transform.localEulerAngles : transform.eulerAngles;
    }

    void Apply(Vector3 v)
    {
        if (type == "move")
        {
            if (isLocal) transform.localPosition = v; else transform.position = v;
        }
        else
        {
            if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
        }
    }

    void Complete()
    {
        enabled = false;
        Destroy(this);
        string method = args["oncomplete"] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject receiver = args["oncompletetarget"] as GameObject;
        if (receiver == null) receiver = gameObject;
        receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float p)
    {
        switch (easeType)
        {
            case EaseType.easeInExpo: return p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f));
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            default: return p;
        }
    }

    static float ShortAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }
}
