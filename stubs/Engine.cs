// Stand-in for the Unity engine (UnityEngine), not Unity: the members the scripts and the host in
// example/ call, over a scene list, a frame loop and sphere triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;

    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();
    static bool Dead(Object o) => o is null || (o as GameObject ?? ((Component)o).gameObject).destroyed;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Unlike Unity, the copy keeps the original's name without "(Clone)". It is always active,
        // even when the original is inactive.
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        copy.components.AddRange(original.components.Skip(1).Select(c => (Component)Activator.CreateInstance(c.GetType())));
        // Fields pointing at the original or its components point at the copy's own.
        for (int i = 0; i < copy.components.Count; i++)
        {
            foreach (var f in copy.components[i].GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = f.GetValue(original.components[i]);
                int at = original.components.IndexOf(value as Component);
                f.SetValue(copy.components[i], ReferenceEquals(value, original) ? copy : at >= 0 ? copy.components[at] : value);
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(GameObject obj, float t = 0) => Engine.Later(t, obj, () => Engine.doomed.Add(obj));

    public static T[] FindObjectsOfType<T>() => GameObject.Live().SelectMany(g => g.components).OfType<T>().ToArray();
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    internal bool destroyed;
    public string tag = "Untagged";
    public int layer;
    public Transform transform;

    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    internal static IEnumerable<GameObject> Live() => scene.Where(g => g.activeSelf && !g.destroyed);

    /// <summary>
    /// A tag no live object carries gives null here; Unity throws for a tag that is not defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Live().FirstOrDefault(g => g.tag == tag);

    /// <summary>
    /// Only sets the flag; unlike Unity, no OnEnable or OnDisable is called.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    /// <summary>
    /// A method no behaviour has is skipped without a message, whereas Unity's default SendMessage
    /// logs an error for a missing receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, methodName, value));

    // Calls the method, private ones too, where the behaviour's class declares it.
    internal static void Call(MonoBehaviour b, string methodName, object value = null)
    {
        var m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (!b.gameObject.destroyed)
        {
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Runs to the first yield now, then on in game time until it ends or its object is destroyed.
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            // A yield that is not WaitForSeconds resumes at delay 0, which the current frame's
            // timer step can already run; Unity waits for the next frame.
            Engine.Later((routine.Current as WaitForSeconds)?.seconds ?? 0, gameObject, () => StartCoroutine(routine));
        }
    }

    public void Invoke(string methodName, float time) => Engine.Later(time, gameObject, () => GameObject.Call(this, methodName));
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Vector3 forward => rotation * new Vector3(0, 0, 1);

    public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    /// <summary>
    /// Stored only: nothing here turns an object by it. Unlike Unity's default Rigidbody, no
    /// gravity acts on velocity either.
    /// </summary>
    public Vector3 angularVelocity;

    public Vector3 position { get => transform.position; set => transform.position = value; }
    public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
}

// A sphere around its object's position.
public class Collider : Component
{
    public float radius = 0.5f;
}

public class AudioSource : Component
{
    // No sound device here: nothing to play.
    public void Play() { }
}

public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    /// <summary>
    /// Unlike Unity, there is no projection or pixel mapping: the point is only rotated by the
    /// camera and offset by its position.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * position;
}

public static class Physics
{
    internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

    public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.UnionWith(new[] { (layer1, layer2), (layer2, layer1) });
}

public static class Time
{
    public static float time;
    public static float deltaTime;
    public static float timeScale = 1;
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;

    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Random
{
    static System.Random generator = new System.Random();

    public static void InitState(int seed) => generator = new System.Random(seed);

    public static float Range(float min, float max) => min + (max - min) * generator.Next(0x1000001) / 0x1000000;
    public static int Range(int min, int max) => generator.Next(min, max);

    public static Vector3 insideUnitSphere => Inside(new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)));

    static Vector3 Inside(Vector3 v) => v.magnitude > 1 ? insideUnitSphere : v;
}

public enum TouchPhase { Began, Moved }

public struct Touch
{
    public TouchPhase phase;
    public Vector2 position;
}

public static class Input
{
    // Set by the host.
    public static List<Touch> touches = new List<Touch>();

    public static int touchCount => touches.Count;

    public static Touch GetTouch(int index) => touches[index];
}

// Kept in memory for the program's run.
public static class PlayerPrefs
{
    static Dictionary<string, int> values = new Dictionary<string, int>();

    public static int GetInt(string key) => values.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => values[key] = value;
}

public static class Application
{
    // Read by the host.
    public static bool quitAsked;

    public static void Quit() => quitAsked = true;
    public static void LoadLevel(string name) => SceneManager.LoadScene(name);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }

// The host's part of the engine: one frame of the game.
public static class Engine
{
    internal static List<GameObject> doomed = new List<GameObject>();
    static List<(float at, GameObject owner, Action act)> timers = new List<(float, GameObject, Action)>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    internal static void Later(float delay, GameObject owner, Action act) => timers.Add((Time.time + delay, owner, act));

    public static void Frame(float dt)
    {
        Time.deltaTime = dt * Time.timeScale;
        Time.time += Time.deltaTime;
        var parts = GameObject.Live().SelectMany(g => g.components).ToList();
        var behaviours = parts.OfType<MonoBehaviour>().ToList();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            GameObject.Call(b, "Start");
        }
        // Physics stops at timeScale 0.
        if (Time.deltaTime > 0)
        {
            // FixedUpdate runs once per frame with that frame's deltaTime, not on Unity's separate
            // fixed timestep.
            behaviours.ForEach(b => GameObject.Call(b, "FixedUpdate"));
            foreach (var r in parts.OfType<Rigidbody>())
            {
                r.position += r.velocity * Time.deltaTime;
            }
            var colliders = parts.OfType<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Every pair of colliders on live objects is tested as spheres and reported as
                    // triggers, with no Rigidbody or isTrigger needed as in Unity.
                    if (!Physics.ignored.Contains((a.gameObject.layer, b.gameObject.layer)) && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Trigger("OnTriggerEnter", a, b);
                        }
                    }
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null))
            {
                Trigger("OnTriggerExit", a, b);
            }
            touching = now;
        }
        behaviours.ForEach(b => GameObject.Call(b, "Update"));
        var due = timers.FindAll(t => t.at <= Time.time);
        timers.RemoveAll(due.Contains);
        due.Where(t => !t.owner.destroyed).ToList().ForEach(t => t.act());
        string load = SceneManager.pending;
        SceneManager.pending = null;
        if (load != null)
        {
            doomed.AddRange(GameObject.scene);
        }
        doomed.ForEach(g => g.destroyed = true);
        doomed.Clear();
        GameObject.scene.RemoveAll(g => g.destroyed);
        if (load != null)
        {
            SceneManager.builders[load]();
        }
    }

    static void Trigger(string methodName, Collider a, Collider b)
    {
        a.gameObject.SendMessage(methodName, b);
        b.gameObject.SendMessage(methodName, a);
    }
}
