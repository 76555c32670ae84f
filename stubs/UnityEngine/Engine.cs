// A plain stand-in for the Unity engine, written for this project: the frame loop, time, input, sprites,
// the animator, vectors and a plain 2D physics of boxes.
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Application
{
    // Host: Quit was asked for
    public static bool quitRequested { get; private set; }
    public static void Quit() => quitRequested = true;

    // Host: a frame of 0.02 s
    public static void RunFrame()
    {
        Time.frame++;
        var behaviours = SceneManager.All().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
        foreach (var b in behaviours.Where(b => b.enabled && !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        void Each(string message) => behaviours.Where(b => b.enabled && b.started).ToList().ForEach(b => b.Send(message));
        Each("FixedUpdate");
        Physics2D.Step();
        Each("Update");
        foreach (var r in MonoBehaviour.routines.Where(r => r.owner.destroyed || r.time <= Time.time).ToList())
        {
            MonoBehaviour.routines.Remove(r);
            if (!r.owner.destroyed)
                MonoBehaviour.Resume(r.owner, r.routine);
        }
        // the camera sees 9 × 5 around it
        var camera = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault();
        foreach (var r in SceneManager.All().SelectMany(g => g.GetComponents<SpriteRenderer>()))
        {
            var p = r.transform.position;
            bool seen = camera != null && Math.Abs(p.x - camera.transform.position.x) <= 9 && Math.Abs(p.y - camera.transform.position.y) <= 5;
            if (seen != r.visible)
                r.gameObject.Message((r.visible = seen) ? "OnBecameVisible" : "OnBecameInvisible");
        }
        Object.Bury();
        Input.last = new(Input.held);
        if (SceneManager.pending != null)
            SceneManager.Load();
    }
}

public static class Time
{
    internal static int frame;
    /// <summary>
    /// deltaTime is a fixed 0.02 here, and each frame runs FixedUpdate exactly once. In Unity
    /// deltaTime follows the real frame time, and FixedUpdate may run zero or several times a
    /// frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time => frame * deltaTime;
}

public enum KeyCode
{
    A,
    D,
    F,
    S,
    W,
}

public static class Input
{
    internal static HashSet<KeyCode> held = new(), last = new();

    // Host: the keys held from the next frame on
    public static void Hold(IEnumerable<KeyCode> keys)
    {
        held = new(keys);
        last.IntersectWith(held);
    }

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public bool flipX;
    public Color color = new(1, 1, 1, 1);
    internal bool visible;
}

public class Animator : Behaviour
{
    public Dictionary<string, object> parameters { get; internal set; } = new();
    public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
    public void SetInteger(string name, int value) => parameters[name] = value;
    public void SetBool(string name, bool value) => parameters[name] = value;
}

// colliders are boxes
public class Collider2D : Behaviour
{
    public bool isTrigger;
    public Vector2 size = new(1, 1);
    /// <summary>
    /// These bounds ignore the collider's offset and the transform's scale, both of which Unity
    /// includes.
    /// </summary>
    public Bounds bounds => new() { center = transform.position, size = size };
}

public class BoxCollider2D : Collider2D
{
}

public enum ForceMode2D
{
    Impulse,
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // a body's mass is 1
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity = new(velocity.x + force.x, velocity.y + force.y);
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    static readonly HashSet<(int, int)> ignored = new();
    internal static HashSet<(Collider2D, Collider2D)> contacts = new();

    public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.UnionWith(new[] { (layer1, layer2), (layer2, layer1) });

    // the nearest collider that the ray's box runs into, not one whose edge it only starts on
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        var ray = new Bounds { center = origin + (Vector3)(direction * (distance / 2)), size = new Vector2(Math.Abs(direction.x), Math.Abs(direction.y)) * distance };
        var hits = Colliders().Select(c => (c, within: Overlap(ray, c.bounds), gap: Overlap(new() { center = origin }, c.bounds)));
        return new() { collider = hits.Where(h => h.within.x >= 0 && h.within.y >= 0 && h.within.x + h.within.y > 0).OrderBy(h => -h.gap.x - h.gap.y).FirstOrDefault().c };
    }

    static List<Collider2D> Colliders() => SceneManager.All().SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

    static Vector2 Overlap(Bounds p, Bounds q) => new(Overlap(p.center.x, p.size.x, q.center.x, q.size.x), Overlap(p.center.y, p.size.y, q.center.y, q.size.y));
    static float Overlap(float c1, float s1, float c2, float s2) => Math.Min(c1 + s1 / 2, c2 + s2 / 2) - Math.Max(c1 - s1 / 2, c2 - s2 / 2);

    static bool Meet(Collider2D a, Collider2D b, out Vector2 o)
    {
        o = Overlap(a.bounds, b.bounds);
        return a != b && o.x > 0 && o.y > 0 && !ignored.Contains((a.gameObject.layer, b.gameObject.layer));
    }

    internal static void Step()
    {
        var colliders = Colliders();
        foreach (var body in SceneManager.All().SelectMany(g => g.GetComponents<Rigidbody2D>()))
        {
            var own = body.GetComponent<Collider2D>();
            // A body whose collider is a trigger, or that has none, is not moved here at all. In
            // Unity such a body still falls under gravity and moves with its velocity.
            if (own is null || own.isTrigger)
                continue;
            body.velocity.y -= 9.81f * Time.deltaTime;
            body.transform.position += body.velocity * Time.deltaTime;
            foreach (var c in colliders.Where(c => !c.isTrigger))
            {
                if (!Meet(own, c, out var o))
                    continue;
                var away = own.bounds.center + -c.bounds.center;
                if (o.x < o.y)
                    (body.transform.position, body.velocity.x) = (body.transform.position + new Vector3(Math.Sign(away.x) * o.x, 0), 0);
                else
                    (body.transform.position, body.velocity.y) = (body.transform.position + new Vector3(0, Math.Sign(away.y) * o.y), 0);
            }
        }
        // Only pairs with a trigger are tracked, so OnCollisionEnter2D and its kin are never sent
        // here, unlike Unity.
        var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b => (a.isTrigger || b.isTrigger)
            && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && Meet(a, b, out _)).Select(b => (a, b))).ToHashSet();
        Tell(now.Except(contacts), "OnTriggerEnter2D");
        Tell(contacts.Except(now), "OnTriggerExit2D");
        contacts = now;
    }

    static void Tell(IEnumerable<(Collider2D, Collider2D)> pairs, string message)
    {
        foreach (var (a, b) in pairs.ToList())
        {
            a.gameObject.Message(message, b);
            b.gameObject.Message(message, a);
        }
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 right => new(1, 0);
    public static Vector2 left => new(-1, 0);
    public static Vector2 down => new(0, -1);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = target + -current;
        float m = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
    }
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new(0, 0, 0, 1);

    // v rotated by q / |q|
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = Cross(u, v) * 2;
        return v + (t * q.w + Cross(u, t)) * (1 / (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w));
    }
    static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color green => new(0, 1, 0, 1);
}

public struct Bounds
{
    public Vector3 center, size;
}
