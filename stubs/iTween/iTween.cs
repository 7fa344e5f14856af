// Stands in for the iTween animation plug-in: the tweens this game's scripts start, run on the engine's clock.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutSine, easeOutBack }

    public enum LoopType { none, loop, pingPong }

    static readonly List<iTween> running = new List<iTween>();

    static iTween()
    {
        Engine.onReset += running.Clear;
    }

    string type;    // what Stop, Pause and Resume match: value, move, scale, color, rotate
    string method;  // valueto, moveto, moveby, scaleto, fadeto, colorto, rotateto
    Hashtable args;
    float time, delay, elapsed;
    EaseType ease;
    LoopType loop;
    bool isLocal, started, paused, stopped;

    // One leg runs from the "from" values to the "to" values; a ping-pong swaps them after each leg.
    float fromValue, toValue, value;
    Vector3 from, to, moved;
    readonly List<Component> painted = new List<Component>();
    List<Color> fromColors = new List<Color>(), toColors = new List<Color>();

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        // An unpaired last argument is dropped silently, whereas iTween's own Hash logs an error
        // for an odd count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", "valueto", args); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "moveto", args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "move", "moveby", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "scaleto", args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "color", "fadeto", args); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", "colorto", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", "rotateto", args); }

    /// <summary>Stops the target's tweens, all of them or those of one type.</summary>
    public static void Stop(GameObject target, string type = null)
    {
        foreach (iTween tween in Matching(target, type)) tween.Finish();
    }

    public static void Pause(GameObject target, string type = null)
    {
        foreach (iTween tween in Matching(target, type)) tween.paused = true;
    }

    public static void Resume(GameObject target, string type = null)
    {
        foreach (iTween tween in Matching(target, type)) tween.paused = false;
    }

    static List<iTween> Matching(GameObject target, string type)
    {
        running.RemoveAll(t => t == null);
        return running.FindAll(t => !t.stopped && t.gameObject == target
            && (type == null || t.type == type));
    }

    static void Launch(GameObject target, string type, string method, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.method = method;
        tween.args = args;
        tween.time = tween.Number("time", 1f);
        tween.delay = tween.Number("delay", 0f);
        // Only an EaseType value is taken, so a name given as a string falls back to linear here.
        // iTween itself parses such names, and its own default is easeOutExpo, not linear.
        tween.ease = Choice(args["easetype"], EaseType.linear);
        tween.loop = Choice(args["looptype"], LoopType.none);
        tween.isLocal = tween.Flag("islocal", false);
        running.Add(tween);
    }

    void Update()
    {
        if (paused || stopped) return;
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            Begin();
        }

        elapsed += dt;
        bool legDone = elapsed >= time - 1e-4f; // tolerates the rounding of summed frame times
        Apply(Ease(legDone ? 1f : elapsed / time));
        Send("onupdate", method == "valueto" ? value : null);
        if (stopped || !legDone) return;

        Send("oncomplete");
        if (stopped) return;
        if (loop == LoopType.none)
        {
            Finish();
            return;
        }
        elapsed = Math.Max(elapsed - time, 0f);
        if (loop == LoopType.pingPong)
        {
            (fromValue, toValue) = (toValue, fromValue);
            (from, to) = (to, from);
            (fromColors, toColors) = (toColors, fromColors);
        }
    }

    // Takes the start values when the delay is over.
    void Begin()
    {
        switch (method)
        {
            case "valueto":
                // A missing from or to falls back to 0 or 1 here, whereas iTween's ValueTo logs an
                // error and does not start unless both are given.
                fromValue = Number("from", 0f);
                toValue = Number("to", 1f);
                break;
            case "moveto":
                from = isLocal ? transform.localPosition : transform.position;
                to = Target(from, "position");
                break;
            case "moveby":
                // MoveBy moves by the change of offset each frame, so other moves still add up.
                from = Vector3.zero;
                to = Target(Vector3.zero, "amount");
                if (!(args["space"] is Space space && space == Space.World))
                {
                    // Space.Self, the default: along the object's own (z-rotated) axes.
                    float a = transform.eulerAngles.z * Mathf.Deg2Rad;
                    to = new Vector3(to.x * Mathf.Cos(a) - to.y * Mathf.Sin(a), to.x * Mathf.Sin(a) + to.y * Mathf.Cos(a), to.z);
                }
                break;
            case "scaleto":
                from = transform.localScale;
                to = Target(from, "scale");
                break;
            case "rotateto":
                from = new Vector3(0f, 0f, isLocal ? transform.localEulerAngles.z : transform.eulerAngles.z);
                float z = Target(from, "rotation").z;
                to = new Vector3(0f, 0f, from.z + Mathf.DeltaAngle(from.z, z));
                break;
            default: // fadeto, colorto
                bool children = Flag("includechildren", true);
                painted.AddRange(children ? GetComponentsInChildren<SpriteRenderer>() : new[] { GetComponent<SpriteRenderer>() });
                painted.AddRange(children ? GetComponentsInChildren<Graphic>() : new[] { GetComponent<Graphic>() });
                painted.RemoveAll(c => c == null);
                foreach (Component c in painted)
                {
                    Color color = c is SpriteRenderer sr ? sr.color : ((Graphic)c).color;
                    fromColors.Add(color);
                    if (method == "fadeto")
                        toColors.Add(new Color(color.r, color.g, color.b, Number("alpha", 0f)));
                    else
                        toColors.Add(args["color"] is Color target ? target : color);
                }
                break;
        }
    }

    void Apply(float e)
    {
        switch (method)
        {
            case "valueto":
                value = fromValue + (toValue - fromValue) * e;
                break;
            case "moveto":
                if (isLocal) transform.localPosition = Lerp(from, to, e);
                else transform.position = Lerp(from, to, e);
                break;
            case "moveby":
                Vector3 offset = Lerp(from, to, e);
                transform.position = transform.position + (offset - moved);
                moved = offset;
                break;
            case "scaleto":
                transform.localScale = Lerp(from, to, e);
                break;
            case "rotateto":
                Vector3 angles = Lerp(from, to, e);
                if (isLocal) transform.localEulerAngles = angles;
                else transform.eulerAngles = angles;
                break;
            default:
                for (int i = 0; i < painted.Count; i++)
                {
                    Color a = fromColors[i], b = toColors[i];
                    var color = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
                    if (painted[i] == null) continue;
                    if (painted[i] is SpriteRenderer sr) sr.color = color;
                    else ((Graphic)painted[i]).color = color;
                }
                break;
        }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine:
                return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            default:
                return t;
        }
    }

    void Send(string key, object arg = null)
    {
        // Messages go only to this tween's own object. Keys such as oncompletetarget, which iTween
        // uses to send to another object, are ignored.
        if (!(args[key] is string message)) return;
        gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    void Finish()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    // A Vector3 under key, else the current value with any "y" given replacing its y.
    Vector3 Target(Vector3 current, string key)
    {
        if (args[key] is Vector3 v) return v;
        // Only y is read here, and iTween's x and z keys are ignored.
        return new Vector3(current.x, Number("y", current.y), current.z);
    }

    float Number(string key, float fallback)
    {
        return args[key] == null ? fallback : Convert.ToSingle(args[key]);
    }

    bool Flag(string key, bool fallback)
    {
        return args[key] == null ? fallback : Convert.ToBoolean(args[key]);
    }

    static T Choice<T>(object value, T fallback) where T : struct, Enum
    {
        return value is T choice ? choice : fallback;
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }
}
