// Stand-in for the Unity engine (see README): the frame loop that calls the scripts, physics, input,
// sound, picture and scenes, and what the host calls to drive them.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    // The host registers each scene's builder by name.
    public static readonly Dictionary<string, Action> scenes = new();
    public static string scene;
    public static bool quit;
    internal static string nextScene;
    internal static double time;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<(MonoBehaviour by, string method, double at)> invokes = new();
    internal static readonly List<(GameObject obj, double at)> destroys = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static IEnumerable<GameObject> Active() => objects.Where(o => o.activeSelf).ToList();

    public static IEnumerable<T> Live<T>() => Active().SelectMany(o => o.GetComponents<T>());

    public static GameObject Prefab(string name, params Type[] components) => new GameObject(name, false, components);

    // Disables and destroys every object of the old scene, then builds the new one.
    public static void Load(string name)
    {
        foreach (var o in objects.ToList()) Remove(o);
        invokes.Clear();
        destroys.Clear();
        touching.Clear();
        (scene, nextScene) = (name, null);
        scenes[name]();
    }

    public static void Frame()
    {
        time += Time.deltaTime;
        var behaviours = Live<MonoBehaviour>().ToList();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Send(b, "Start");
        }
        foreach (var b in behaviours.Where(b => b.gameObject.activeSelf)) Send(b, "Update");

        foreach (var i in invokes.Where(i => Due(i.at)).ToList())
        {
            invokes.Remove(i);
            if (!i.by.gameObject.destroyed) Send(i.by, i.method);
        }
        Physics();
        foreach (var d in destroys.Where(d => Due(d.at)).ToList())
        {
            destroys.Remove(d);
            if (!d.obj.destroyed) Remove(d.obj);
        }
        Input.keysDown.Clear();
        if (nextScene != null) Load(nextScene);
    }

    // Frame times are sums of 1/60 s, so a due time is met within a small margin.
    static bool Due(double at) => at <= time + 1e-6;

    static void Physics()
    {
        foreach (var body in Live<Rigidbody2D>().Where(b => b.simulated)) body.transform.position += body.velocity * Time.deltaTime;

        // A collider on an unsimulated body touches nothing; one without a body touches only bodies.
        var colliders = Live<Collider2D>().Where(c => c.GetComponent<Rigidbody2D>()?.simulated != false).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                var d = a.transform.position - b.transform.position;
                float r = a.radius + b.radius;
                if ((a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) == null || d.x * d.x + d.y * d.y >= r * r) continue;
                now.Add((a, b));
                if (touching.Contains((a, b))) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
        }
        touching = now;
    }

    static void Remove(GameObject o)
    {
        if (o.activeSelf) Send(o, "OnDisable");
        o.destroyed = true;
        objects.Remove(o);
        o.transform.parent?.children.Remove(o.transform);
    }

    internal static void Send(GameObject o, string message, object arg = null)
    {
        foreach (var c in o.components.ToList()) Send(c, message, arg);
    }

    // Calls the script's own method of that name, private or not, where it has one.
    internal static void Send(Component c, string message, object arg = null)
    {
        var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
    }
}

public static class Application
{
    public static void Quit()
    {
        foreach (var o in Engine.Active()) Engine.Send(o, "OnApplicationQuit");
        Engine.quit = true;
    }
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, float> floats = new();

    public static float GetFloat(string key) => floats.GetValueOrDefault(key);

    public static void SetFloat(string key, float value) => floats[key] = value;
}

// What the host holds: the keys w, a, s, d and "fire"; the keys pressed this frame; the mouse in pixels.
public static class Input
{
    public static readonly HashSet<string> held = new();
    public static readonly HashSet<KeyCode> keysDown = new();
    public static Vector3 mousePosition;

    static string Keys(string name) => name == "Horizontal" ? "da" : name == "Vertical" ? "ws" : "";

    public static float GetAxis(string name) =>
        (held.Contains(Keys(name)[..1]) ? 1 : 0) - (held.Contains(Keys(name)[1..]) ? 1 : 0);

    public static bool GetButton(string name) =>
        name == "Fire1" ? held.Contains("fire") : Keys(name).Any(k => held.Contains(k.ToString()));

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

// A nominal 800×600 screen that shows 10 units of height, centred on the camera.
public class Camera : Component
{
    public static Camera main => FindObjectOfType(typeof(Camera)) as Camera;

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool simulated = true;
}

// A circle.
public class Collider2D : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class Collision2D
{
    public GameObject gameObject;
}

// Keeps the triggers that are set: what the host shows of the picture.
public class Animator : Component
{
    public ImmutableSortedSet<string> triggers = ImmutableSortedSet<string>.Empty;

    public void SetTrigger(string name) => triggers = triggers.Add(name);

    public void ResetTrigger(string name) => triggers = triggers.Remove(name);
}

// Counts its plays: what the host shows of the sound.
public class AudioSource : Component
{
    public int plays;

    public void Play() => plays++;
}
