// A stand-in of Unity's engine for running the game here: objects, components, transforms and the
// scene they live in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

public class Object {
    string objectName;
    public virtual string name { get => objectName; set => objectName = value; }
    internal virtual bool destroyed => false;

    // Unity's "fake null": a destroyed object equals null.
    public static bool operator ==(Object a, Object b) {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public override string ToString() => name;

    public static void Destroy(Object obj) { if (!(obj is null)) Scene.pending.Add(obj); }

    public static T FindObjectOfType<T>() where T : Object {
        foreach (GameObject g in Scene.Active())
            foreach (Component c in g.components) if (c is T t) return t;
        return null;
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
        T copy = Instantiate(original);
        Transform root = (copy as GameObject ?? ((Component)(Object)copy).gameObject).transform;
        root.localPosition = position;
        root.localRotation = rotation;
        return copy;
    }

    public static T Instantiate<T>(T original) where T : Object {
        GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
        var copies = new Dictionary<Object, Object>();
        GameObject root = CopyObject(source, copies);
        root.name = source.name + "(Clone)";
        Scene.roots.Add(root.transform);
        foreach (var pair in copies)
            if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, copies);
        return (T)copies[original];
    }

    static GameObject CopyObject(GameObject source, Dictionary<Object, Object> copies) {
        var copy = new GameObject(source.name, false) { tag = source.tag, activeSelf = source.activeSelf };
        RectTransform from = source.rectTransform, to = copy.rectTransform;
        copies[source] = copy;
        copies[from] = to;
        to.localPosition = from.localPosition;
        to.localRotation = from.localRotation;
        to.localScale = from.localScale;
        to.sizeDelta = from.sizeDelta;
        foreach (Component c in source.components)
            if (c != from) copies[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
        foreach (Transform child in from.children) {
            Transform t = CopyObject(child.gameObject, copies).transform;
            t.parentTransform = to;
            to.children.Add(t);
        }
        return copy;
    }

    static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // Copies the serialized fields: public or [SerializeField], not static, readonly or [NonSerialized].
    static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies) {
        if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        for (Type type = from.GetType(); Array.IndexOf(engineBases, type) < 0; type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(Fields))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))))
                    f.SetValue(to, CopyValue(f.GetValue(from), copies));
    }

    static object CopyValue(object value, Dictionary<Object, Object> copies) {
        switch (value) {
            case null: return null;
            case string: return value;
            case Object o: return copies.TryGetValue(o, out Object copy) ? copy : o;
            case Array array:
                Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                return newArray;
        }
        Type type = value.GetType();
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value) list.Add(CopyValue(item, copies));
            return list;
        }
        // Any public field whose type is neither a value type nor [Serializable], such as a
        // Dictionary, ends up sharing one instance between original and copy. Unity does not
        // serialize such fields, so its clone keeps the fresh value from its own field
        // initializer.
        if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
        object deep = RuntimeHelpers.GetUninitializedObject(type);
        for (Type t = type; t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(deep, CopyValue(f.GetValue(value), copies));
        return deep;
    }
}

// The scene: its roots in order, and the destroys waiting for the end of the frame.
internal static class Scene {
    internal static readonly List<Transform> roots = new List<Transform>();
    internal static readonly List<Object> pending = new List<Object>();

    // The active objects in hierarchy order: each root, then its children depth-first.
    internal static List<GameObject> Active() {
        var list = new List<GameObject>();
        foreach (Transform root in roots) Walk(root, list);
        return list;
    }

    static void Walk(Transform t, List<GameObject> list) {
        if (!t.gameObject.activeSelf) return;
        list.Add(t.gameObject);
        foreach (Transform child in t.children) Walk(child, list);
    }

    internal static void Flush() {
        Object[] queued = pending.ToArray();
        pending.Clear();
        foreach (Object o in queued) {
            if (o is GameObject g && !g.isDestroyed) {
                g.transform.siblings.Remove(g.transform);
                MarkDestroyed(g);
            } else if (o is Component c) {
                c.removed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    static void MarkDestroyed(GameObject g) {
        g.isDestroyed = true;
        foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
    }
}

public class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal readonly RectTransform rectTransform;
    internal bool isDestroyed, isAsset;

    public GameObject(string name) : this(name, true) { }

    internal GameObject(string name, bool inScene) {
        this.name = name;
        // Every object gets a RectTransform here, while in Unity a plain GameObject gets an
        // ordinary Transform.
        rectTransform = (RectTransform)Attach(new RectTransform());
        if (inScene) Scene.roots.Add(rectTransform);
    }

    internal override bool destroyed => isDestroyed;
    public string tag { get; set; } = "Untagged";
    public Transform transform => rectTransform;
    public bool activeSelf { get; internal set; } = true;
    /// <summary>
    /// Only the flag changes here. Unity's SetActive also sends OnEnable or OnDisable to the
    /// object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public bool activeInHierarchy {
        get {
            Transform parent = transform.parent;
            return activeSelf && !isDestroyed && (parent is null ? !isAsset : parent.gameObject.activeInHierarchy);
        }
    }

    internal Component Attach(Component c) {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component, new() {
        foreach (RequireComponentAttribute r in typeof(T).GetCustomAttributes(typeof(RequireComponentAttribute), true))
            if (!components.Exists(r.type.IsInstanceOfType)) Attach((Component)Activator.CreateInstance(r.type));
        return (T)Attach(new T());
    }

    public T GetComponent<T>() {
        foreach (Component c in components) if (c is T t) return t;
        return default;
    }

    public T[] GetComponents<T>() {
        var found = new List<T>();
        foreach (Component c in components) if (c is T t) found.Add(t);
        return found.ToArray();
    }

    public T[] GetComponentsInChildren<T>() {
        var found = new List<T>(GetComponents<T>());
        foreach (Transform child in transform.children)
            if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
        return found.ToArray();
    }

    public T GetComponentInChildren<T>() {
        T[] found = GetComponentsInChildren<T>();
        return found.Length > 0 ? found[0] : default;
    }

    public static GameObject FindWithTag(string tag) => Scene.Active().Find(g => g.tag == tag);
}

public class Component : Object {
    internal bool removed;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    internal override bool destroyed => removed || gameObject.isDestroyed;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class Behaviour : Component {
    /// <summary>
    /// A plain flag in this stub, unlike Unity, where enabling or disabling a Behaviour sends it
    /// OnEnable or OnDisable.
    /// </summary>
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour {
    internal bool started;
    public void Invoke(string methodName, float time) => ConsoleHost.invokes.Add((this, methodName, Time.time + time));
}

public class Transform : Component {
    internal Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    internal List<Transform> siblings => parentTransform?.children ?? Scene.roots;

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;

    /// <summary>
    /// World position here uses only the parents' positions and rotations. Unity also applies each
    /// parent's scale, so a child of a scaled parent ends up at a different place than in Unity.
    /// </summary>
    public Vector3 position {
        get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
        set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
    }

    public Quaternion rotation {
        get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

    public Transform parent { get => parentTransform; set => SetParent(value); }

    // Keeps the world position and rotation; the object becomes the new parent's last child.
    public void SetParent(Transform parent) {
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        siblings.Remove(this);
        parentTransform = parent;
        siblings.Add(this);
        position = worldPosition;
        rotation = worldRotation;
    }

    public Transform GetChild(int index) => children[index];
    public int childCount => children.Count;
    public int GetSiblingIndex() => siblings.IndexOf(this);

    public void SetSiblingIndex(int index) {
        List<Transform> list = siblings;
        list.Remove(this);
        if (index < 0 || index >= list.Count) list.Add(this);
        else list.Insert(index, this);
    }

    public void SetAsLastSibling() => SetSiblingIndex(-1);
}

public class RectTransform : Transform {
    public Vector2 sizeDelta { get; set; }
    /// <summary>
    /// The rect is always centred on the pivot and exactly sizeDelta in size, as if the pivot were
    /// in the middle and the anchors met at one point. Unity's rect also depends on the pivot and
    /// on the span between the anchors.
    /// </summary>
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
}
}
