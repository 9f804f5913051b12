// Stand-in for Unity's player loop and 2D physics (not Unity itself): fixed-step frames with Start,
// Update, coroutines and overlap tests, driven by the commands that README.md lists, one a line.
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;

namespace UnityEngine;

public static class Engine
{
    internal class Routine { public MonoBehaviour owner; public IEnumerator e; }
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Routine> routines = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();
    static int waitFrames;

    public static void Reset()
    {
        foreach (var g in objects.ToArray()) Remove(g);
        PlayerPrefs.values.Clear();
        Time.time = 0;
    }

    internal static void Remove(GameObject g)
    {
        if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) GameObject.Enable(c, false);
        objects.Remove(g);
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator e)
    {
        var r = new Routine { owner = owner, e = e };
        routines.Add(r);
        Step(r);
    }

    static void Step(Routine r)
    {
        if (!r.e.MoveNext()) routines.Remove(r);
    }

    static bool Live(Component c) => objects.Contains(c.gameObject) && c.gameObject.activeInHierarchy;

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        var running = routines.ToArray();
        var behaviours = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        foreach (var m in behaviours)
            if (!m.started && Live(m)) { m.started = true; m.Call("Start"); }
        foreach (var m in behaviours)
            if (Live(m)) m.Call("Update");
        foreach (var r in running)
            if (routines.Contains(r) && !(r.e.Current is WWW w && !w.isDone)) Step(r);
        // Contacts are tested once a frame, after Update and coroutines; Unity runs its physics
        // step and trigger messages before Update, on its own fixed step.
        Physics();
        Input.touchCount = 0;
        Input.space = false;
    }

    static void Physics()
    {
        var cs = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < cs.Length; i++)
            for (int j = i + 1; j < cs.Length; j++)
            {
                Collider2D a = cs[i], b = cs[j];
                if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                now.Add((a, b));
                // Solid pairs get OnCollisionStay2D on every frame they overlap, and trigger pairs
                // get OnTriggerEnter2D only on the first. No rigidbody is needed here, unlike
                // Unity, and no Exit messages are sent.
                foreach (var (x, y) in new[] { (a, b), (b, a) })
                    if (!a.isTrigger && !b.isTrigger) x.gameObject.SendMessage("OnCollisionStay2D", new Collision2D { transform = y.transform });
                    else if (!touching.Contains((a, b))) x.gameObject.SendMessage("OnTriggerEnter2D", y);
            }
        touching = now;
    }

    public static void Command(string line)
    {
        var w = line.Trim().Split(' ', 2);
        var target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "": case "space": Input.space = true; break;
            case "touch": Input.touchCount = 1; break;
            case "click" when target != null: target.SendMessage("OnMouseDown"); target.SendMessage("OnClick"); break;
            case "pause": case "resume":
                foreach (var g in objects.ToArray()) g.SendMessage("OnApplicationPause", w[0] == "pause");
                break;
            case "wait": waitFrames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.deltaTime); break;
            case "look": Look(); break;
            default: Console.WriteLine("nothing to do for: " + line); break;
        }
    }

    static void Look()
    {
        Console.WriteLine($"time {Time.time:0.00}");
        foreach (var g in objects.Where(g => g.activeInHierarchy))
        {
            var t = g.transform;
            Console.WriteLine(FormattableString.Invariant($"{g.name} ({t.position.x:0.00}, {t.position.y:0.00}) {(t.rotation.angle % 360 + 360) % 360:0}° ")
                + g.GetComponent<UILabel>()?.text + g.GetComponent<UITexture>()?.mainTexture?.name);
        }
    }

    public static void Step(string line)
    {
        if (line != null) Command(line);
        Frame();
    }

    public static void Do(string line)
    {
        Step(line);
        for (; waitFrames > 0; waitFrames--) Frame();
    }

    public static void Run()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string l; (l = Console.ReadLine()) != null;) lines.Add(l);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        var clock = Stopwatch.StartNew();
        for (long frame = 1; ; frame++)
        {
            string line = null;
            if (waitFrames > 0) waitFrames--;
            else if (!lines.TryTake(out line) && lines.IsCompleted || line == "quit") return;
            Step(line);
            Thread.Sleep((int)Math.Max(0, frame * 1000 / 60 - clock.ElapsedMilliseconds));
        }
    }
}

public static class Time
{
    public static float time;
    /// <summary>
    /// Fixed at 1/60 s; Unity's deltaTime is the measured frame time.
    /// </summary>
    public const float deltaTime = 1 / 60f;
}

public enum KeyCode { Space }
public enum TouchPhase { Began }
public struct Touch { public TouchPhase phase; }

public static class Input
{
    public static int touchCount;
    internal static bool space;
    /// <summary>
    /// Any index gives a touch in phase Began; Unity throws for an index past touchCount.
    /// </summary>
    public static Touch GetTouch(int index) => new() { phase = TouchPhase.Began };
    public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && space;
}

public class Collision2D
{
    public Transform transform;
}

// Each collider is taken as a capsule: a segment (a point for a circle) and a radius.
public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector3 offset;

    (Vector3, Vector3, float) Capsule()
    {
        Vector3 half = default;
        float r = (this as CircleCollider2D)?.radius ?? 0;
        if (this is BoxCollider2D b)
        {
            half = b.size.y > b.size.x ? new Vector3(0, b.size.y / 2) : new Vector3(b.size.x / 2, 0);
            r = MathF.Min(b.size.x, b.size.y) / 2;
        }
        return (transform.TransformPoint(offset - half), transform.TransformPoint(offset + half), r * MathF.Abs(transform.lossyScale.x));
    }

    internal bool Overlaps(Collider2D other)
    {
        var (p1, q1, r1) = Capsule();
        var (p2, q2, r2) = other.Capsule();
        Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
        float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), b = Vector3.Dot(d1, d2);
        float c = Vector3.Dot(d1, r), f = Vector3.Dot(d2, r), s = 0, t = 0, eps = 1e-6f;
        if (a > eps && e > eps && a * e - b * b > eps) s = Mathf.Clamp01((b * f - c * e) / (a * e - b * b));
        if (e > eps) t = (b * s + f) / e;
        if (t < 0 || t > 1 || e <= eps)
        {
            t = Mathf.Clamp01(t);
            s = a > eps ? Mathf.Clamp01((b * t - c) / a) : 0;
        }
        return (p1 + d1 * s - (p2 + d2 * t)).magnitude < r1 + r2;
    }
}

public class CircleCollider2D : Collider2D
{
    public float radius;
}

public class BoxCollider2D : Collider2D
{
    public Vector3 size;
}
