// Stand-in for UnityEngine objects, components and their lifecycle (not the real Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();
    internal Object Copy() => (Object)MemberwiseClone();

    public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent);
    /// <summary>
    /// The body is empty, so nothing changes here, while Unity keeps the object alive across scene
    /// loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object o) { }

    // Deferred as in Unity: the object goes at the end of the frame (Host.Frame).
    public static void Destroy(Object o)
    {
        if (o != null)
            Host.doomed.Add(o);
    }

    public static Object FindObjectOfType(Type type) =>
        GameObject.all.Find(go => go.activeInHierarchy && go.GetComponent(type) != null)?.GetComponent(type);

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
}

public class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> comps = new List<Component>();
    internal bool active = true;

    public GameObject(string name = "New Game Object")
    {
        this.name = name;
        all.Add(this);
        comps.Add(new Transform { gameObject = this });
    }

    public Transform transform => (Transform)comps[0];
    public GameObject gameObject => this;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type need in r.types)
                if (GetComponent(need) == null)
                    AddComponent(need);
        if (type == typeof(RectTransform))
            return MakeRect();
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        comps.Add(c);
        if (activeInHierarchy)
            Engine.Wake(c);
        return c;
    }

    // The transform becomes a RectTransform in place, keeping hierarchy and position.
    private Transform MakeRect()
    {
        Transform old = transform;
        if (old is RectTransform)
            return old;
        var r = new RectTransform { gameObject = this, parentT = old.parentT, children = old.children };
        (r.localPosition, r.localRotation, r.localScale) = (old.localPosition, old.localRotation, old.localScale);
        r.children.ForEach(ch => ch.parentT = r);
        if (!(old.parentT is null))
            old.parentT.children[old.parentT.children.IndexOf(old)] = r;
        old.destroyed = true;
        comps[0] = r;
        return r;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
    public Component[] GetComponents(Type type) => comps.FindAll(type.IsInstanceOfType).ToArray();

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        active = value;
        Engine.Changed(this, was);
    }
}

public class Component : Object
{
    internal bool awoken, started, on;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    internal bool Live => !destroyed && gameObject.activeInHierarchy && (!(this is Behaviour b) || b.enabled);

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
}

public class Behaviour : Component
{
    private bool isEnabled = true;

    public bool isActiveAndEnabled => Live;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            isEnabled = value;
            if (!value)
                Engine.Sleep(this, false);
            else if (awoken)
                Engine.Wake(this);
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = this };
        co.stack.Push(routine);
        if (co.Step())
            Host.routines.Add(co);
        return co;
    }

    public void StopAllCoroutines() => Host.routines.RemoveAll(co => ReferenceEquals(co.owner, this));
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal float wakeAt;
    internal int frame;

    // Runs to the next yield (null, WaitForSeconds, or a nested IEnumerator); false when it has ended.
    internal bool Step()
    {
        frame = Time.frameCount;
        wakeAt = 0;
        while (stack.Count > 0)
        {
            IEnumerator top = stack.Peek();
            try
            {
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            if (top.Current is IEnumerator inner)
                stack.Push(inner);
            else
            {
                wakeAt = top.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                return true;
            }
        }
        return false;
    }
}

internal static class Engine
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    // A Unity message: the most derived parameterless method of that name, of any access. Exceptions are logged.
    internal static void Send(Component c, string message)
    {
        Type type = c.GetType();
        if (!messages.TryGetValue((type, message), out MethodInfo m))
        {
            for (Type t = type; m == null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(message, Members, null, Type.EmptyTypes, null);
            messages[(type, message)] = m;
        }
        try
        {
            if (m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
                ((MonoBehaviour)c).StartCoroutine(routine);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    internal static void Wake(Component c)
    {
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (!c.on && c.Live)
        {
            c.on = true;
            Send(c, "OnEnable");
        }
    }

    internal static void Sleep(Component c, bool stopCoroutines)
    {
        if (stopCoroutines)
            (c as MonoBehaviour)?.StopAllCoroutines();
        if (c.on)
        {
            c.on = false;
            Send(c, "OnDisable");
        }
    }

    internal static void Changed(GameObject go, bool was)
    {
        if (go.activeInHierarchy && !was)
            Enable(go);
        else if (was && !go.activeInHierarchy)
            Disable(go);
    }

    internal static void Enable(GameObject go)
    {
        foreach (Component c in go.comps.ToArray())
            if (go.activeInHierarchy)
                Wake(c);
        foreach (Transform ch in go.transform.children.ToArray())
            if (ch.gameObject.activeInHierarchy)
                Enable(ch.gameObject);
    }

    internal static void Disable(GameObject go)
    {
        foreach (Component c in go.comps.ToArray())
            Sleep(c, true);
        foreach (Transform ch in go.transform.children.ToArray())
            Disable(ch.gameObject);
    }

    internal static void Kill(Object o)
    {
        // Destroying a Transform is silently ignored here, while Unity also refuses it but logs an
        // error.
        if (o.destroyed || o is Transform)
            return;
        if (o is GameObject go)
        {
            Disable(go);
            Bury(go);
            go.transform.parentT?.children.Remove(go.transform);
            go.transform.parentT = null;
        }
        else if (o is Component c)
        {
            Sleep(c, true);
            if (c.awoken)
                Send(c, "OnDestroy");
            c.gameObject.comps.Remove(c);
        }
        o.destroyed = true;
    }

    private static void Bury(GameObject go)
    {
        foreach (Transform ch in go.transform.children.ToArray())
            Bury(ch.gameObject);
        foreach (Component c in go.comps.ToArray())
        {
            if (c.awoken)
                Send(c, "OnDestroy");
            c.destroyed = true;
        }
        go.destroyed = true;
        GameObject.all.Remove(go);
    }

    // Copies the whole tree, re-points references inside it, then activates the copy (Awake, OnEnable).
    internal static T Clone<T>(T original, Transform parent) where T : Object
    {
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src is null)
            return (T)original.Copy();
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject copy = CloneTree(src, map, parent);
        copy.name = src.name + "(Clone)";
        if (parent is null)
            copy.transform.localPosition = src.transform.position;
        else
            parent.children.Add(copy.transform);
        foreach (object k in map.Values)
            if (k is Component c && !(k is Transform))
                Remap(c, map);
        if (copy.activeInHierarchy)
            Enable(copy);
        return (T)map[original];
    }

    private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, Transform parent)
    {
        var go = new GameObject(src.name) { active = src.active };
        go.comps.Clear();
        foreach (Component c in src.comps)
        {
            var k = (Component)c.Copy();
            (k.gameObject, k.awoken, k.started, k.on) = (go, false, false, false);
            go.comps.Add(k);
            map[c] = k;
        }
        map[src] = go;
        (go.transform.parentT, go.transform.children) = (parent, new List<Transform>());
        foreach (Transform ch in src.transform.children)
            go.transform.children.Add(CloneTree(ch.gameObject, map, go.transform).transform);
        return go;
    }

    // Object refs into the tree go to the copy; arrays and lists are copied; UnityEvents are fresh;
    // delegates and other unserializable objects take the value a fresh component starts with.
    private static void Remap(Component c, Dictionary<object, object> map)
    {
        object fresh = null;
        for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Members))
            {
                object v = f.GetValue(c);
                Type vt = v?.GetType();
                // Strings and value-type fields keep the source's values whether or not they are
                // serialized, while Unity's Instantiate copies only serialized fields and leaves
                // private unserialized ones at their initial values.
                if (v == null || v is string || vt.IsValueType)
                    continue;
                if (v is Object)
                    f.SetValue(c, Map(v, map));
                else if (v is Array a && a.Rank == 1)
                {
                    var b = (Array)a.Clone();
                    for (int i = 0; i < b.Length; i++)
                        b.SetValue(Map(b.GetValue(i), map), i);
                    f.SetValue(c, b);
                }
                else if (v is IList list && vt.IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(vt);
                    foreach (object e in list)
                        copy.Add(Map(e, map));
                    f.SetValue(c, copy);
                }
                else if (IsUnityEvent(vt))
                    f.SetValue(c, Activator.CreateInstance(vt));
                else if (v is Delegate || !vt.IsDefined(typeof(SerializableAttribute), false))
                    f.SetValue(c, f.GetValue(fresh ??= Activator.CreateInstance(c.GetType(), true)));
            }
    }

    private static object Map(object v, Dictionary<object, object> map) => v != null && map.TryGetValue(v, out object n) ? n : v;

    private static bool IsUnityEvent(Type t) =>
        t != null && (t.Name.StartsWith("UnityEvent") && t.Namespace == "UnityEngine.Events" || IsUnityEvent(t.BaseType));
}
