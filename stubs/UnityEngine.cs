// Stand-in for the Unity engine, not Unity: only the members that the game's scripts and example/
// call, on a plain loop of fixed 0.02 s frames with box-shaped colliders. It draws nothing and plays
// no sound: audio prints what starts and stops.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public void Normalize() { this = normalized; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && v == this;
    /// <summary>
    /// Every vector hashes to 0 here, so a hashed set of vectors puts them all in one bucket; Unity
    /// hashes the three components.
    /// </summary>
    public override int GetHashCode() => 0;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
    public static Vector3 MoveTowards(Vector3 a, Vector3 b, float step) => (b - a).magnitude <= step ? b : a + (b - a).normalized * step;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    internal N.Vector3 N => new N.Vector3(x, y, z);
}

/// <summary>Unity's left-handed rotations have the same numbers as System.Numerics' quaternions.</summary>
public struct Quaternion
{
    N.Quaternion q;
    Quaternion(N.Quaternion q) { this.q = q; }
    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
    // Unity's order: roll about z, then pitch about x, then yaw about y.
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
    public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized.N, angle * Mathf.Deg2Rad));
    public static Quaternion LookRotation(Vector3 forward)
    {
        forward.Normalize();
        return Euler(-Degrees(System.Math.Asin(forward.y)), Degrees(System.Math.Atan2(forward.x, forward.z)), 0);
    }
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
    public static Vector3 operator *(Quaternion a, Vector3 v)
    {
        var r = N.Vector3.Transform(v.N, a.q);
        return new Vector3(r.X, r.Y, r.Z);
    }
    /// <summary>Each angle in [0, 360); an x under 180 pitches forward downward.</summary>
    public Vector3 eulerAngles
    {
        get
        {
            double yawSin = 2 * (q.X * q.Z + q.W * q.Y), yawCos = 1 - 2 * (q.X * q.X + q.Y * q.Y);
            return new Vector3(Degrees(System.Math.Atan2(2 * (q.W * q.X - q.Y * q.Z), System.Math.Sqrt(yawSin * yawSin + yawCos * yawCos))),
                Degrees(System.Math.Atan2(yawSin, yawCos)), Degrees(System.Math.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z))));
        }
    }
    static float Degrees(double radians)
    {
        float d = (float)(radians * 180 / System.Math.PI);
        return (d + 360) % 360;
    }
}

public static class Mathf
{
    public const float PI = (float)System.Math.PI, Rad2Deg = 180f / PI, Deg2Rad = PI / 180f;
    public static float Cos(float f) => (float)System.Math.Cos(f);
    public static float Sin(float f) => (float)System.Math.Sin(f);
    public static float Max(float a, float b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    /// <summary>The shortest turn from one angle to another, in (-180, 180].</summary>
    public static float DeltaAngle(float from, float to) => 180 - ((180 - (to - from)) % 360 + 360) % 360;
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    /// <summary>
    /// NextDouble stays below 1, so max itself never comes back here; Unity's float Range can
    /// return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

/// <summary>
/// deltaTime stays 0.02 in Update as well as in FixedUpdate, with one FixedUpdate a frame; in
/// Unity, Update's deltaTime is the measured length of each frame.
/// </summary>
public static class Time { public static float time, deltaTime = 0.02f; }
public static class Screen { public static int width = 1920, height = 1080; }
public static class Cursor { public static bool visible = true; }
public static class Debug { public static void Log(object message) => System.Console.WriteLine(message); }
public enum KeyCode { Space, Escape }
public enum Space { World, Self }

/// <summary>What example/ holds: axes and keys until it lets go, the mouse click for one frame.</summary>
public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<KeyCode> keys = new();
    public static bool mouseDown;
    public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    /// <summary>
    /// Only button 0 can read as pressed here; Unity also reports buttons 1 and 2.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
}

public class Object
{
    public string name;
    public override string ToString() => name ?? GetType().Name;
    /// <summary>
    /// Only a GameObject is removed, at the frame's end; destroying a component does nothing here,
    /// while Unity removes that component.
    /// </summary>
    public static void Destroy(Object o) { if (o is GameObject g) Engine.doomed.Add(g); }
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = original.Copy(position - original.transform.position, null);
        copy.name += "(Clone)";
        copy.transform.rotation = rotation;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
    /// <summary>
    /// Any tag string is accepted here; Unity throws for a tag not defined in the project.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();
    internal GameObject Copy(Vector3 offset, Transform parent)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = transform.position + offset;
        g.transform.rotation = transform.rotation;
        g.transform.parent = parent;
        foreach (var c in components.Skip(1))
        {
            // MemberwiseClone copies every field, the internal started flag included, so a clone
            // of a script that has run Start never gets Start again. Unity calls Start on every
            // clone and points references within the copied hierarchy at the copy, which this
            // shallow copy does not.
            var copy = c.Clone();
            copy.gameObject = g;
            g.components.Add(copy);
        }
        foreach (var child in transform.children) child.gameObject.Copy(offset, g.transform);
        return g;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

/// <summary>World position and rotation; a parent is only a link.</summary>
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    Transform up;
    internal readonly List<Transform> children = new();
    public Transform parent
    {
        get => up;
        set { up?.children.Remove(this); up = value; up?.children.Add(this); }
    }
    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public void Rotate(Vector3 axis, float angle, Space relativeTo)
    {
        var turn = Quaternion.AngleAxis(angle, axis);
        rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
    }
    public void LookAt(Vector3 target, Vector3 worldUp)
    {
        // worldUp is ignored and the turn never rolls, which agrees with Unity only when worldUp
        // is (0, 1, 0).
        if (target != position) rotation = Quaternion.LookRotation(target - position);
    }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine { routine = routine, owner = this };
        Engine.coroutines.Add(c);
        c.Step();
        return c;
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Coroutine
{
    internal IEnumerator routine;
    internal MonoBehaviour owner;
    internal bool done;
    object waitingFor;
    float resumeAt;
    int frame;
    internal void Step()
    {
        frame = Engine.frame;
        done = !routine.MoveNext();
        waitingFor = done ? null : routine.Current;
        resumeAt = Time.time + (waitingFor is WaitForSeconds w ? w.seconds : 0);
    }
    internal bool Ready => !done && frame < Engine.frame && (waitingFor is Coroutine c ? c.done : Time.time + 1e-4f >= resumeAt);
}

public class Rigidbody : Component { public Vector3 velocity; }

/// <summary>Every collider is an axis-aligned box of this size around its object's position.</summary>
public class Collider : Component
{
    public bool enabled = true, isTrigger;
    public Vector3 size = new Vector3(1, 1, 1);
}
public class BoxCollider : Collider { }
public class SphereCollider : Collider { }
public class Collision { public Collider collider; }
public struct RaycastHit { public Collider collider; }
public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public static class Physics
{
    internal static HashSet<(Collider, Collider)> touching = new();
    static List<Collider> Colliders() => Engine.scene.SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
    static bool Touch(Collider a, Collider b)
    {
        Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) * 0.5f;
        return System.Math.Abs(d.x) <= reach.x + 1e-3f && System.Math.Abs(d.y) <= reach.y + 1e-3f && System.Math.Abs(d.z) <= reach.z + 1e-3f;
    }

    /// <summary>Gravity, standing on the highest solid collider overlapped, then the new contacts' messages.</summary>
    internal static void Step()
    {
        var colliders = Colliders();
        foreach (var body in Engine.scene.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
        {
            var own = body.GetComponent<Collider>();
            body.velocity.y -= 9.81f * Time.deltaTime;
            body.transform.position += body.velocity * Time.deltaTime;
            var under = colliders.Where(c => c.gameObject != body.gameObject && !c.isTrigger && Touch(own, c)).ToList();
            if (under.Count > 0)
            {
                // Any overlap, sideways ones too, lifts the body onto the top of the tallest solid
                // collider it touches; Unity's solver pushes it out along the shallowest side, so
                // a wall stops it instead.
                body.transform.position.y = under.Max(c => c.transform.position.y + c.size.y / 2) + own.size.y / 2;
                body.velocity.y = 0;
            }
        }
        var now = new HashSet<(Collider, Collider)>();
        foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
            foreach (var b in colliders)
                if (b.gameObject != a.gameObject && !now.Contains((b, a)) && Touch(a, b)) now.Add((a, b));
        foreach (var (a, b) in now.Except(touching).ToList())
        {
            Enter(a, b);
            Enter(b, a);
        }
        touching = now;
    }

    static void Enter(Collider self, Collider other)
    {
        object message = self.isTrigger || other.isTrigger ? other : new Collision { collider = other };
        foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            Engine.Send(script, message is Collision ? "OnCollisionEnter" : "OnTriggerEnter", message);
    }

    /// <summary>The nearest enabled collider that the ray enters ahead of its origin.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = default;
        float best = float.MaxValue;
        foreach (var c in Colliders())
        {
            // The slabs of the box: where the ray crosses its faces on each axis.
            N.Vector3 from = (ray.origin - c.transform.position).N, half = (c.size * 0.5f).N;
            N.Vector3 t1 = (-half - from) / ray.direction.N, t2 = (half - from) / ray.direction.N;
            N.Vector3 near = N.Vector3.Min(t1, t2), far = N.Vector3.Max(t1, t2);
            float enter = System.Math.Max(near.X, System.Math.Max(near.Y, near.Z)), exit = System.Math.Min(far.X, System.Math.Min(far.Y, far.Z));
            if (enter > 0 && enter <= exit && enter < best)
            {
                best = enter;
                hit.collider = c;
            }
        }
        return hit.collider != null;
    }
}

public class Camera : Behaviour
{
    public static Camera main => Engine.scene.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    /// <summary>Through a point of the screen, with a 60-degree vertical field of view.</summary>
    public Ray ScreenPointToRay(Vector3 point)
    {
        float t = (float)System.Math.Tan(System.Math.PI / 6);
        var d = new Vector3((point.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height, (point.y / Screen.height * 2 - 1) * t, 1);
        return new Ray(transform.position, transform.rotation * d);
    }
}

/// <summary>A named blank placeholder for a sound.</summary>
public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public void Play() => Debug.Log("Audio: playing " + clip);
    public void Stop() => Debug.Log("Audio: stopped " + clip);
}

/// <summary>The stand-in's own player loop, one call of Frame a frame.</summary>
public static class Engine
{
    public static readonly List<GameObject> scene = new();
    internal static readonly List<GameObject> doomed = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static int frame;
    internal static bool unloading;

    /// <summary>An empty scene at time 0 with nothing held.</summary>
    public static void Reset()
    {
        scene.Clear(); doomed.Clear(); coroutines.Clear(); Physics.touching.Clear();
        Input.axes.Clear(); Input.keys.Clear();
        Input.mouseDown = unloading = false;
        Cursor.visible = true;
        frame = 0;
        Time.time = 0;
    }

    /// <summary>Takes an object and its children out of the scene, as a prefab or a destroyed object.</summary>
    public static void KeepOut(GameObject g)
    {
        scene.Remove(g);
        foreach (var child in g.transform.children) KeepOut(child.gameObject);
    }

    public static void Frame()
    {
        frame++;
        Time.time = frame * Time.deltaTime;
        foreach (var script in Scripts(false))
        {
            script.started = true;
            Send(script, "Start");
        }
        foreach (var script in Scripts(true)) Send(script, "FixedUpdate");
        Physics.Step();
        foreach (var script in Scripts(true)) Send(script, "Update");
        foreach (var c in coroutines.ToList())
            if (c.Ready && scene.Contains(c.owner.gameObject)) c.Step();
        coroutines.RemoveAll(c => c.done);
        doomed.ForEach(KeepOut);
        doomed.Clear();
        if (unloading) scene.Clear();
        unloading = false;
        Input.mouseDown = false;
    }

    static List<MonoBehaviour> Scripts(bool started) =>
        scene.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(s => s.enabled && s.started == started).ToList();

    internal static void Send(MonoBehaviour script, string message, object argument = null)
    {
        var m = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
    }
}
