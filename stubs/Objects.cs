// Stand-in for the Unity engine (see README): scene objects, their components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;

    // Clones a prefab or scene object into the scene, with copies of its components and their fields.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        // The clone is always active in this stub; in Unity the clone of an inactive object stays
        // inactive.
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
        clone.components.AddRange(original.components.Select(c => c.CopyTo(clone)));
        clone.transform.SetParent(parent);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        Engine.Send(clone, "OnEnable");
        return clone;
    }

    public static void Destroy(GameObject obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));

    public static Object FindObjectOfType(Type type) =>
        Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool activeSelf = true, destroyed;
    readonly bool inScene;

    public GameObject(string name, params Type[] components) : this(name, true, components)
    {
    }

    // A prefab is not in the scene until it is instantiated.
    internal GameObject(string name, bool inScene, params Type[] components)
    {
        this.name = name;
        this.inScene = inScene;
        transform = new Transform { gameObject = this };
        if (inScene) Engine.objects.Add(this);
        foreach (var type in components) AddComponent(type);
    }

    public Component AddComponent(Type type)
    {
        // Unity also sends Awake to a new component; this stub sends only OnEnable.
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        if (inScene && activeSelf) Engine.Send(c, "OnEnable");
        return c;
    }

    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();

    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        // Only this object changes here; in Unity, deactivating a parent also deactivates its
        // children in the hierarchy.
        activeSelf = value;
        Engine.Send(this, value ? "OnEnable" : "OnDisable");
    }

    public bool CompareTag(string tag) => this.tag == tag;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();

    internal Component CopyTo(GameObject obj)
    {
        var c = (Component)MemberwiseClone();
        c.gameObject = obj;
        return c;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
}

// A child keeps its place and turn relative to its parent.
public class Transform : Component
{
    internal Transform parent;
    internal readonly List<Transform> children = new();
    Vector3 localPosition;
    float localAngle;

    float parentAngle => parent == null ? 0 : parent.rotation.eulerAngles.z;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : new Quaternion(-parentAngle) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => new Quaternion(parentAngle + localAngle);
        set => localAngle = value.eulerAngles.z - parentAngle;
    }

    public Vector3 right => rotation * new Vector3(1, 0);

    public int childCount => children.Count;

    public void Rotate(Vector3 eulers) => localAngle += eulers.z;

    // Keeps the place and turn in the world, as Unity's SetParent does.
    public void SetParent(Transform p)
    {
        var (place, turn) = (position, rotation);
        parent?.children.Remove(this);
        parent = p;
        parent?.children.Add(this);
        position = place;
        rotation = turn;
    }
}
