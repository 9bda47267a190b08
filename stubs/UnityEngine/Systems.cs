// Stand-in for the Unity engine: input set by the host, an 800x600 screen, 2D bodies seen from
// above, box overlaps with no response, and components that only hold values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum ForceMode2D { Force, Impulse }

public class Rigidbody2D : Component {
    public Vector2 velocity;
    public float angularVelocity, drag;
    public bool isKinematic;

    public Vector2 position => transform.position;

    public void MovePosition(Vector2 position) => transform.position = position;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
        velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;

    public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) =>
        angularVelocity += (mode == ForceMode2D.Impulse ? torque : torque * Time.deltaTime) * Mathf.Rad2Deg;

    internal void Step(float dt)
    {
        // No gravity acts here, whereas Unity's default gravity scale of 1 pulls a dynamic body
        // down.
        if (!isKinematic)
        {
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
        velocity = velocity * (1 / (1 + dt * drag));
        angularVelocity /= 1 + dt * drag;
    }
}

public class Collider2D : Component {
    public bool enabled = true, isTrigger;
}

// Centred on its object; rotation is ignored.
public class BoxCollider2D : Collider2D {
    public Vector2 size = new Vector2(1, 1);

    internal bool Overlaps(Vector2 centre, Vector2 otherSize)
    {
        Vector2 gap = (Vector2)transform.position - centre, reach = (size + otherSize) * 0.5f;
        return System.Math.Abs(gap.x) < reach.x && System.Math.Abs(gap.y) < reach.y;
    }
}

public class Collision2D {
    public Collider2D collider;
    public GameObject gameObject => collider.gameObject;
}

public struct RaycastHit2D {
    public Collider2D collider;
}

public static class Physics2D {
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    static List<BoxCollider2D> Colliders(IEnumerable<GameObject> objects) =>
        objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

    // Only the zero-length ray: the colliders under origin.
    public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
        Colliders(Engine.objects).Where(c => c.Overlaps(origin, Vector2.zero)).Select(c => new RaycastHit2D { collider = c }).ToArray();

    // Trigger enter and exit for pairs with a trigger, collision stay for solid pairs.
    internal static void Step(List<GameObject> live)
    {
        live.ForEach(o => o.GetComponent<Rigidbody2D>()?.Step(Time.deltaTime));
        List<BoxCollider2D> colliders = Colliders(live);
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                BoxCollider2D a = colliders[i], b = colliders[j];
                if (a.gameObject != b.gameObject && a.Overlaps(b.transform.position, b.size))
                {
                    now.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        // Solid pairs get only OnCollisionStay2D, on every overlapping frame, with
                        // or without a Rigidbody2D; Unity also sends enter and exit messages,
                        // needs a Rigidbody2D on one side and pushes dynamic bodies apart.
                        Send(a, b, "OnCollisionStay2D", true);
                    }
                    else if (!touching.Contains((a, b)))
                    {
                        Send(a, b, "OnTriggerEnter2D", false);
                    }
                }
            }
        }
        foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger))
        {
            Send(a, b, "OnTriggerExit2D", false);
        }
        touching = now;
    }

    static void Send(Collider2D a, Collider2D b, string message, bool collision)
    {
        a.gameObject.SendMessage(message, collision ? new Collision2D { collider = b } : b);
        b.gameObject.SendMessage(message, collision ? new Collision2D { collider = a } : a);
    }
}

public enum KeyCode { A, D, E, S, W, LeftControl, Mouse0, Mouse1 }

// A key is down in the first frame it is held.
public static class Input {
    public static HashSet<KeyCode> held = new();
    internal static HashSet<KeyCode> last = new();
    public static Vector3 mousePosition = new Vector3(400, 300, 0);

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

    /// <summary>
    /// Returns exactly -1, 0 or 1 at once; Unity's default keyboard axes ramp smoothly toward these
    /// values.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Horizontal"
        ? (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0)
        : (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
}

// Orthographic with half-height 5: pixel (400, 300) is the camera's x, y.
public class Camera : Component {
    public static Camera main => Engine.objects.Find(o => o.activeInHierarchy && o.tag == "MainCamera")?.GetComponent<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
}

public class Sprite : Object { }

public class Texture2D : Object { }

public class SpriteRenderer : Component {
    public Sprite sprite;
    public string sortingLayerName = "Default";
}

public enum CursorMode { Auto }

public static class Cursor {
    public static Texture2D current;

    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
}

public class AudioSource : Component {
    public bool isPlaying;

    /// <summary>
    /// isPlaying stays true from then on; in Unity it turns false when playback ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class Animator : Component {
    readonly Dictionary<string, bool> bools = new();

    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}
