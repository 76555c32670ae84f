// A plain stand-in for the Unity engine, written for this project: objects, components, behaviours.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;
    static readonly List<Object> dying = new();

    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static void Destroy(Object obj) => dying.Add(obj);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        var root = Copy(original as GameObject ?? (original as Component).gameObject, null, map);
        foreach (var c in map.Values.OfType<MonoBehaviour>())
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.GetValue(c) is Object o && map.ContainsKey(o)))
                f.SetValue(c, map[(Object)f.GetValue(c)]);
        }
        root.name += "(Clone)";
        // The clone is always made active here, while Unity keeps the original's active state.
        root.active = true;
        SceneManager.roots.Add(root.transform);
        (root.transform.position, root.transform.rotation) = (position, rotation);
        root.Awake();
        return (T)map[original];
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var g = (GameObject)(map[original] = (GameObject)original.MemberwiseClone());
        g.components = original.components.Select(c => (Component)(map[c] = (Component)c.MemberwiseClone())).ToList();
        g.components.ForEach(c => c.gameObject = g);
        g.transform.parent = parent;
        g.transform.children = original.transform.children.Select(t => Copy(t.gameObject, g.transform, map).transform).ToList();
        if (g.GetComponent<Animator>() is Animator a)
            a.parameters = new(a.parameters);
        return g;
    }

    internal static void Bury()
    {
        foreach (var o in dying.ToList())
        {
            if (o is Component c)
                c.gameObject.components.Remove(c);
            else if (!o.destroyed)
                ((GameObject)o).transform.Detach();
            o.Kill();
        }
        dying.Clear();
    }

    /// <summary>
    /// Destroying sends no OnDisable or OnDestroy here, unlike Unity, which calls both on a
    /// destroyed object's scripts.
    /// </summary>
    internal virtual void Kill() => destroyed = true;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal bool active = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        SceneManager.roots.Add(AddComponent<Transform>());
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => active;
    /// <summary>
    /// SetActive only sets a flag here, with no OnEnable or OnDisable. Changing Behaviour.enabled
    /// is likewise silent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => active = value;

    // Host: out of the scene, as a prefab
    public GameObject AsPrefab()
    {
        transform.Detach();
        return this;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components.Last();
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
    public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    public static GameObject[] FindGameObjectsWithTag(string tag) => SceneManager.All().Where(g => g.tag == tag).ToArray();

    internal IEnumerable<GameObject> Tree() => active ? transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this) : new GameObject[0];

    internal void Message(string method, params object[] args) => GetComponents<MonoBehaviour>().Where(b => b).ToList().ForEach(b => b.Send(method, args));
    internal void Awake() => Tree().ToList().ForEach(g => g.Message("Awake"));

    internal override void Kill()
    {
        destroyed = true;
        components.ForEach(c => c.Kill());
        transform.children.ForEach(t => t.gameObject.Kill());
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    internal static List<(MonoBehaviour owner, IEnumerator routine, float time)> routines = new();

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Call(methodName, time, repeatRate));
    public void StartCoroutine(IEnumerator routine) => Resume(this, routine);

    IEnumerator Call(string method, float time, float rate)
    {
        for (float wait = time; wait >= 0; wait = rate > 0 ? rate : -1)
        {
            yield return new WaitForSeconds(wait);
            Send(method);
        }
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    internal void Send(string method, params object[] args) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute
{
}

public class Transform : Component
{
    public Transform parent { get; internal set; }
    internal List<Transform> children = new();
    public Vector3 localPosition;
    public Vector3 localScale = new(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position
    {
        // World position here is the sum of the parents' local positions, ignoring their rotation
        // and scale, which Unity applies.
        get => parent is null ? localPosition : parent.position + localPosition;
        set => localPosition = parent is null ? value : value + -parent.position;
    }
    public Vector3 up => rotation * new Vector3(0, 1, 0);
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public void Translate(Vector3 translation) => position += rotation * translation;
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

    public void SetParent(Transform p)
    {
        var world = position;
        Detach();
        (parent = p).children.Add(this);
        position = world;
    }

    internal void Detach() => (parent?.children ?? SceneManager.roots).Remove(this);
}
