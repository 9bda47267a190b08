// Stand-in for the Unity engine: objects, components, messages and the frame loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object {
    internal bool destroyed;
    public string name;

    // Due t seconds on; the earliest call wins.
    public static void Destroy(Object obj, float t = 0f)
    {
        if (!Engine.dues.TryGetValue(obj, out float due) || Time.time + t < due)
        {
            Engine.dues[obj] = Time.time + t;
        }
    }

    /// <summary>
    /// Copies only the object's own components, each by a shallow MemberwiseClone, and keeps the
    /// name; Unity also clones the child objects and adds (Clone) to the name.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
}

public class GameObject : Object {
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    bool active = true;

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent?.gameObject.activeInHierarchy ?? true);

    // An inactive object, a prefab, gets no frames or physics.
    public void SetActive(bool value) => active = value;

    public T AddComponent<T>() where T : Component, new()
    {
        // Awake is not called here but on the first frame the object is live; Unity calls Awake at
        // once when a component is added to an active object.
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.objects.Find(o => o.activeInHierarchy && o.name == name);

    /// <summary>
    /// A method that no script has is skipped silently; Unity's SendMessage by default logs an
    /// error when nothing receives it.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => !destroyed))
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    internal void Kill()
    {
        destroyed = true;
        Engine.objects.Remove(this);
        transform.children.ForEach(c => c.gameObject.Kill());
    }
}

public class Component : Object {
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class MonoBehaviour : Component {
    public static void print(object message) => System.Console.WriteLine(message);
}

// Keeps the world pose; a parent's moves and turns carry its children along.
public class Transform : Component {
    Vector3 _position;
    Quaternion _rotation = Quaternion.identity;

    public Transform parent { get; set; }
    internal List<Transform> children => Engine.objects.Select(o => o.transform).Where(t => t.parent == this).ToList();

    public Vector3 position
    {
        get => _position;
        set
        {
            Vector3 delta = value - _position;
            _position = value;
            children.ForEach(c => c.position += delta);
        }
    }

    public Quaternion rotation
    {
        get => _rotation;
        set
        {
            Quaternion turn = value * new Quaternion(-_rotation.x, -_rotation.y, -_rotation.z, _rotation.w);
            _rotation = value;
            foreach (Transform c in children)
            {
                c.position = _position + turn * (c.position - _position);
                c.rotation = turn * c.rotation;
            }
        }
    }

    public Vector3 up => _rotation * new Vector3(0, 1, 0);

    public Transform GetChild(int index) => children[index];
}

public static class Engine {
    public static readonly List<GameObject> objects = new();
    internal static readonly Dictionary<Object, float> dues = new();
    static readonly HashSet<GameObject> started = new();

    // The host sets Input, then calls Frame.
    public static void Frame()
    {
        List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
        List<GameObject> fresh = live.Where(started.Add).ToList();
        fresh.ForEach(o => o.SendMessage("Awake"));
        fresh.ForEach(o => o.SendMessage("Start"));
        live.ForEach(o => o.SendMessage("FixedUpdate"));
        Physics2D.Step(live);
        live.ForEach(o => o.SendMessage("Update"));
        foreach (GameObject due in dues.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
        {
            dues.Remove(due);
            due.Kill();
        }
        LoadPendingScene();
        Time.time += Time.deltaTime;
        Input.last = new(Input.held);
    }

    public static void LoadPendingScene()
    {
        if (SceneManager.pending is int index)
        {
            SceneManager.pending = null;
            objects.ToList().ForEach(o => o.Kill());
            dues.Clear();
            started.Clear();
            SceneManager.active.buildIndex = index;
            SceneManager.sceneBuilders[index]();
        }
    }
}
