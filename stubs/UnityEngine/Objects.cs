// Plain stand-in for Unity, written from what the game's scripts call: objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // References into the copied tree point into the copy
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        Dictionary<object, object> map = new();
        GameObject copy = Copy(original, map);
        foreach (object c in map.Values) if (c is Component && !(c is Transform)) RemapFields(c, map);
        copy.SetActive(true);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (object c in map.Values) if (c is MonoBehaviour) Engine.Call(c, "Awake");
        return copy;
    }

    private static GameObject Copy(GameObject src, Dictionary<object, object> map)
    {
        // The copy keeps the original's name, while Unity appends (Clone).
        GameObject go = (GameObject)src.MemberwiseClone();
        go.components = new();
        map[src] = go;
        Engine.objects.Add(go);
        foreach (Component c in src.components)
        {
            // This clones every field of the component, private and non-serialized ones too.
            // Unity's Instantiate copies only serialized fields and leaves the rest at their
            // initial values.
            Component k = (Component)c.MemberwiseClone();
            k.gameObject = go;
            map[c] = k;
            go.components.Add(k);
        }
        go.transform = (Transform)map[src.transform];
        go.transform.children = new();
        foreach (Transform child in src.transform.children)
        {
            Transform t = Copy(child.gameObject, map).transform;
            t.parentT = go.transform;
            go.transform.children.Add(t);
        }
        return go;
    }

    private static void RemapFields(object o, Dictionary<object, object> map)
    {
        for (Type t = o.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Engine.AnyMember | BindingFlags.DeclaredOnly)) f.SetValue(o, Remap(f.GetValue(o), map));
    }

    // Arrays and [Serializable] classes are copied, as Unity's serializer would
    private static object Remap(object v, Dictionary<object, object> map)
    {
        if (v is Object) return map.TryGetValue(v, out object mapped) ? mapped : v;
        if (v is Array a)
        {
            Array b = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
            return b;
        }
        if (v == null || v is string || !v.GetType().IsClass || !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
        object copy = typeof(object).GetMethod("MemberwiseClone", Engine.AnyMember).Invoke(v, null);
        RemapFields(copy, map);
        return copy;
    }

    /// <summary>
    /// The cast means passing a component throws InvalidCastException, whereas Unity's Destroy also
    /// removes a single component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f) { Engine.Destroy((GameObject)obj, t); }
}

public class GameObject : Object
{
    public Transform transform;
    public string tag = "Untagged";
    public int layer;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        activeSelf = true;
        Engine.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public bool activeSelf { get; private set; }
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only sets the flag. Unity also calls OnEnable or OnDisable on the object's scripts.
    /// </summary>
    public void SetActive(bool value) { activeSelf = value; }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        // Awake is called here even on an inactive object. Unity waits until the object becomes
        // active.
        Engine.Call(c, "Awake");
        return c;
    }

    public T GetComponent<T>() where T : Component
    {
        foreach (Component c in components) if (c is T found) return found;
        return null;
    }

    public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

    /// <summary>
    /// The options argument is ignored here. With RequireReceiver, Unity logs an error when no
    /// component has the method.
    /// </summary>
    public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
    {
        for (Transform t = transform; t != null; t = t.parent)
            foreach (Component c in t.gameObject.components.ToArray()) if (c is Behaviour b && b.enabled) Engine.Call(c, methodName, value);
    }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

    public T GetComponentInParent<T>() where T : Component
    {
        for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<T>() != null) return t.GetComponent<T>();
        return null;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    public void StartCoroutine(string methodName, object value) { StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.AnyMember).Invoke(this, new[] { value })); }
    public void StopAllCoroutines() { Engine.StopCoroutines(this); }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    internal Transform parentT;
    internal List<Transform> children = new();

    public Transform parent => parentT;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    public Transform GetChild(int index) { return children[index]; }

    public void SetParent(Transform p)
    {
        Vector3 pos = position;
        Quaternion rot = rotation;
        parent?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        position = pos;
        rotation = rot;
    }
}
