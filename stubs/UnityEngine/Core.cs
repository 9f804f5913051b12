// Stand-in for the Unity engine (not Unity itself): the objects, components, transforms and math types
// that the game's scripts call, with Unity's names and meanings. The game turns only about z.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// Removes the object at once and only takes whole objects: a component fails the cast to
    /// GameObject. Unity also destroys components and waits until the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => Engine.Remove((GameObject)obj);
    public static void DontDestroyOnLoad(Object obj) { }
}

public class GameObject : Object
{
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        if (activeInHierarchy) Enable(c, true);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        activeSelf = value;
        if (was != activeInHierarchy) Switch(this, value);
    }

    static void Switch(GameObject g, bool on)
    {
        foreach (var c in g.components.ToArray()) Enable(c, on);
        foreach (var child in g.transform.children.ToArray())
            if (child.gameObject.activeSelf) Switch(child.gameObject, on);
    }

    internal static void Enable(Component c, bool on)
    {
        if (c is not MonoBehaviour m) return;
        if (on && !m.awake) { m.awake = true; m.Call("Awake"); }
        if (!on) m.StopAllCoroutines();
        m.Call(on ? "OnEnable" : "OnDisable");
    }

    public void SendMessage(string method, object value = null)
    {
        foreach (var m in components.OfType<MonoBehaviour>().ToArray()) m.Call(method, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class Behaviour : Component
{
    /// <summary>
    /// Setting this false neither calls OnDisable nor stops Update for a MonoBehaviour here; in
    /// Unity it does both.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awake, started;
    public static void print(object message) => Debug.Log(message);
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

    internal void Call(string method, object value = null)
    {
        var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
    }
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion localRotation;
    public Transform parent { get; private set; }
    internal readonly List<Transform> children = new();

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.TransformPoint(localPosition);
        set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

    public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
        return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
    }

    public void SetParent(Transform p)
    {
        Vector3 pos = position;
        Quaternion rot = rotation;
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
        position = pos;
        rotation = rot;
    }

    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// Only z is used, added to the local angle; Unity rotates about all three axes.
    /// </summary>
    public void Rotate(float x, float y, float z) => localRotation.angle += z;
    public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
}

public struct Quaternion
{
    public float angle; // degrees about z
    public static Quaternion identity => new();
    public static Quaternion Inverse(Quaternion q) => new() { angle = -q.angle };
    public static Quaternion FromToRotation(Vector3 from, Vector3 to) =>
        new() { angle = (MathF.Atan2(to.y, to.x) - MathF.Atan2(from.y, from.x)) * Mathf.Rad2Deg };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new() { angle = a.angle + b.angle };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float r = q.angle * Mathf.Deg2Rad, c = MathF.Cos(r), s = MathF.Sin(r);
        return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
}

public struct Color
{
    public float r, g, b;
    public static Color white => new() { r = 1, g = 1, b = 1 };
    public static Color red => new() { r = 1 };
    public static Color green => new() { g = 1 };
}

public class Material
{
    public Color color = Color.white;
}

public struct Bounds
{
    public Vector3 center, extents;
    public Vector3 min => center - extents;
}

public class Renderer : Component
{
    public Vector3 size;
    public Material material = new();
    /// <summary>
    /// Extents ignore rotation, so a line of size (0.1, 2) turned 90° keeps extents (0.05, 1);
    /// Unity's bounds would enclose the turned shape.
    /// </summary>
    public Bounds bounds => new() { center = transform.position, extents = Vector3.Scale(size, transform.lossyScale) * 0.5f };
}
