// Replacement for iTween, the tweening library the game calls; only what src/ uses. A tween is a component
// on its target that runs by frames, so it ends with its object. The screen fade is an object of the scene
// whose amount (0 clear, 1 black) is iTween.cameraFade.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static float cameraFade;
    string what;//position, rotation or fade
    Vector3 from, to, last;
    float time, elapsed;
    bool pingPong;
    string ease, oncomplete;
    GameObject oncompletetarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    // To "position", or to "x" and/or "y"
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 p = target.transform.position;
        Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), p.z);
        Launch(target, "position", p, to, args);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 e = target.transform.eulerAngles;
        Launch(target, "rotation", e, new Vector3(e.x, Get(args, "y", e.y), e.z), args);
    }

    public static GameObject CameraFadeAdd()
    {
        return GameObject.Find("iTween Camera Fade") ?? new GameObject("iTween Camera Fade");
    }

    public static void CameraFadeFrom(float amount, float time)
    {
        Launch(CameraFadeAdd(), "fade", new Vector3(amount, 0, 0), Vector3.zero, Hash("time", time));
    }

    public static void CameraFadeTo(Hashtable args)
    {
        Launch(CameraFadeAdd(), "fade", new Vector3(cameraFade, 0, 0), new Vector3(Get(args, "amount", 1), 0, 0), args);
    }

    static float Get(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    static void Launch(GameObject target, string what, Vector3 from, Vector3 to, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.what = what;
        t.from = t.last = from;
        t.to = to;
        t.time = args.ContainsKey("speed") ? (to - from).magnitude / Get(args, "speed", 1) : Get(args, "time", 1);
        t.pingPong = "pingPong".Equals(args["looptype"]);
        t.ease = args["easetype"] as string;
        t.oncomplete = args["oncomplete"] as string;
        t.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
        if (what == "fade") cameraFade = from.x;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;
        Vector3 now = from + (to - from) * Ease(t);
        // Moves by steps, so the axes it doesn't tween stay free and a parent still carries the object
        if (what == "position") transform.position += now - last;
        else if (what == "rotation") transform.eulerAngles += now - last;
        else cameraFade = now.x;
        last = now;
        if (t < 1) return;
        if (pingPong)
        {
            to = from;
            from = last;
            elapsed = 0;
            return;
        }
        Destroy(this);
        if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case "easeInOutQuad": return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            case "easeOutQuad": return 1 - (1 - t) * (1 - t);
            case "easeOutBack": t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
            default: return t;
        }
    }
}
