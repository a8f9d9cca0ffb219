// Stand-in for iTween: just the calls Paper Lotus makes, on the simulated clock (linear, easeOutQuad and easeOutBack easing).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
    enum Kind { Move, Scale, Value }

    static List<iTween> tweens = new List<iTween>();

    Kind kind;
    Hashtable args;
    string tweenName;
    float wait, time, elapsed;
    bool begun, stopped;
    Vector3 from, to;
    float fromValue, toValue;

    public static void MoveTo(GameObject target, Hashtable args) { launch(target, args, Kind.Move); }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, point(position, time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { launch(target, args, Kind.Scale); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, point(scale, time)); }
    public static void ValueTo(GameObject target, Hashtable args) { launch(target, args, Kind.Value); }

    public static int Count(GameObject target) {
        tweens.RemoveAll(t => t == null);
        return tweens.FindAll(t => !t.stopped && t.gameObject == target).Count;
    }

    public static void StopByName(string name) {
        tweens.RemoveAll(t => t == null);
        foreach (iTween t in tweens.FindAll(t => !t.stopped && t.tweenName == name)) {
            t.stop();
        }
    }

    static Hashtable point(Vector3 v, float time) {
        Hashtable args = new Hashtable();
        args.Add("x", v.x);
        args.Add("y", v.y);
        args.Add("z", v.z);
        args.Add("time", time);
        return args;
    }

    static void launch(GameObject target, Hashtable args, Kind kind) {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.tweenName = args["name"] as string;
        t.wait = number("delay", args, 0f);
        tweens.Add(t);
    }

    static float number(string key, Hashtable args, float otherwise) {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    void stop() {
        stopped = true;
        Destroy(this);
    }

    void begin() {
        begun = true;
        time = number("time", args, 1f);
        if (kind == Kind.Value) {
            fromValue = number("from", args, 0f);
            toValue = number("to", args, 0f);
            return;
        }
        from = kind == Kind.Move ? transform.position : transform.localScale;
        to = new Vector3(number("x", args, from.x), number("y", args, from.y), number("z", args, from.z));
        if (args.Contains("speed")) {
            float dx = to.x - from.x, dy = to.y - from.y, dz = to.z - from.z;
            time = MathF.Sqrt(dx * dx + dy * dy + dz * dz) / number("speed", args, 1f);
        }
    }

    void Update() {
        if (stopped) {
            return;
        }
        if (wait > 0f) {
            wait -= Time.deltaTime;
            if (wait > 0f) {
                return;
            }
        }
        if (!begun) {
            begin();
        }
        elapsed += Time.deltaTime;
        bool done = time <= 0f || elapsed >= time - 0.0001f;
        float p = done ? 1f : ease((args["easetype"] ?? args["easeType"]) as string, elapsed / time);
        if (kind == Kind.Value) {
            send("onupdate", fromValue + (toValue - fromValue) * p);
        } else {
            Vector3 v = new Vector3(from.x + (to.x - from.x) * p, from.y + (to.y - from.y) * p, from.z + (to.z - from.z) * p);
            if (kind == Kind.Move) {
                // Always sets the world position here; iTween moves localPosition when islocal is
                // true.
                transform.position = v;
            } else {
                transform.localScale = v;
            }
            // onupdateparams is ignored here; iTween passes it to the onupdate method.
            send("onupdate", null);
        }
        if (done && !stopped) {
            stop();
            send("oncomplete", args.Contains("oncompleteparams") ? args["oncompleteparams"] : null);
        }
    }

    static float ease(string type, float p) {
        if (type == "easeOutQuad") {
            return p * (2f - p);
        }
        if (type == "easeOutBack") {
            p -= 1f;
            return p * p * (2.70158f * p + 1.70158f) + 1f;
        }
        // Any other or missing ease type is linear here, including EaseType enum values, since
        // only strings match; iTween has many more curves and defaults to easeOutExpo.
        return p;
    }

    void send(string key, object value) {
        string method = args[key] as string;
        if (method == null) {
            return;
        }
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        if (value == null) {
            target.SendMessage(method);
        } else {
            target.SendMessage(method, value);
        }
    }
}
