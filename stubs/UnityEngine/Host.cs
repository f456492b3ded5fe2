// A stand-in of Unity's engine for running the game here: the console host that plays Unity's part.
// It runs the frames (scripts' messages, triggers, Invoke calls, destroys) and reads one command a
// line that stands for the player's mouse and keys.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {

public static class ConsoleHost {
    public static TextWriter output = Console.Out;

    internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
    static List<GameObject> hovered = new List<GameObject>();
    static GameObject dragged;

    class CommandError : Exception { public CommandError(string message) : base(message) { } }

    public static void Run(TextReader input) {
        Frame();
        string line;
        while (!Application.quit && (line = input.ReadLine()) != null)
            if (line.Trim().Length > 0) Execute(line);
    }

    public static void Execute(string line) {
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|\\S+")
            .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        if (words.Count == 0) return;
        try {
            Command(words);
        } catch (CommandError e) {
            output.WriteLine("error: " + e.Message);
        } catch (Exception e) {
            Report(e);
        }
        if (Application.quit) return;
        Scene.Flush();
        if (words[0] != "wait") Frame();
    }

    static void Command(List<string> w) {
        switch (w[0]) {
            case "click": Click(Get(w[1])); break;
            case "key": Input.pressed = Enum.Parse<KeyCode>(w[1], true); break;
            case "hold": Input.held[w[1]] = Number(w[2]); break;
            case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
            case "drag": Drag(Get(w[1]), Get(w[2]), w.Count > 4 ? new Vector2(Number(w[3]), Number(w[4])) : Vector2.zero); break;
            case "select": Select(Get(w[1]), w[2]); break;
            case "wait":
                for (long n = (long)Math.Round(Number(w[1]) / 0.02); n > 0 && !Application.quit; n--) Frame();
                break;
            case "show":
                if (w.Count > 1) Show(Get(w[1]), 0);
                else {
                    output.WriteLine("ambient light " + RenderSettings.ambientLight);
                    foreach (Transform root in Scene.roots.ToArray()) if (root.gameObject.activeSelf) Show(root.gameObject, 0);
                }
                break;
            default: throw new CommandError("unknown command " + w[0]);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    static GameObject Get(string name) => Find(name) ?? throw new CommandError("no active object " + name);

    // The active object called NAME, first in hierarchy order; NAME#2 is the second one.
    public static GameObject Find(string name) {
        int hash = name.LastIndexOf('#'), count = 1;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out count)) name = name.Substring(0, hash);
        else count = 1;
        foreach (GameObject g in Scene.Active()) if (g.name == name && --count == 0) return g;
        return null;
    }

    public static void Reset() {
        Scene.roots.Clear();
        Scene.pending.Clear();
        Resources.prefabs.Clear();
        invokes.Clear();
        touching.Clear();
        hovered.Clear();
        dragged = null;
        Input.held.Clear();
        Input.pressed = null;
        Input.mousePosition = Vector3.zero;
        Time.frames = 0;
        Application.quit = false;
        Application.persistentDataPath = Application.dataPath = Directory.GetCurrentDirectory();
        RenderSettings.ambientLight = Color.black;
    }

    // One frame: Start, FixedUpdate, triggers, Update, due Invoke calls, then the destroys.
    public static void Frame() {
        Time.frames++;
        // Each frame runs exactly one FixedUpdate pass before Update. Unity instead runs
        // FixedUpdate on its own fixed time step, so a frame can have none or several.
        foreach (MonoBehaviour b in Behaviours()) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
        Phase("FixedUpdate");
        Physics();
        Phase("Update");
        Predicate<(MonoBehaviour, string, float due)> isDue = i => i.due <= Time.time + 1e-4f;
        var due = invokes.FindAll(isDue);
        invokes.RemoveAll(isDue);
        foreach (var (target, method, _) in due) {
            if (!target) continue;
            if (Method(target.GetType(), method) == null) output.WriteLine($"Trying to Invoke method: {target.GetType().Name}.{method} couldn't be called.");
            else Send(target, method);
        }
        Input.pressed = null;
        Scene.Flush();
    }

    static List<MonoBehaviour> Behaviours() => Scene.Active().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
    static bool Live(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;
    static bool Live(Collider c) => c && c.gameObject.activeInHierarchy;

    static void Phase(string message) {
        foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Send(b, message);
    }

    // Sends a message to every started, enabled script on the object.
    static void SendAll(GameObject g, string message, object argument) {
        foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) if (b.started && Live(b)) Send(b, message, argument);
    }

    static void Send(Component target, string message, object argument = null) {
        MethodInfo m = Method(target.GetType(), message);
        if (m == null) return;
        object[] arguments = m.GetParameters().Length == 0 ? null : new[] { argument };
        Safe(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null));
    }

    // A message by name on the type or its bases, private ones too.
    static MethodInfo Method(Type type, string name) {
        if (!methods.TryGetValue((type, name), out MethodInfo m)) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; m == null && t != null; t = t.BaseType) m = t.GetMethod(name, flags);
            methods[(type, name)] = m;
        }
        return m;
    }

    // A script's exception is printed, as Unity's console does, and the run goes on.
    static void Safe(Action action) {
        try { action(); } catch (Exception e) { Report(e); }
    }

    static void Report(Exception e) {
        // Only one line is printed: the message plus the first method on the stack that lies
        // outside the core library and this host's assembly. Unity's console also shows the full
        // stack trace.
        MethodBase where = new StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m =>
            m?.DeclaringType != null && m.DeclaringType.Assembly != typeof(object).Assembly && m.DeclaringType.Assembly != typeof(ConsoleHost).Assembly);
        output.WriteLine("exception: " + e.Message + (where == null ? "" : $" ({where.DeclaringType.Name}.{where.Name})"));
    }

    // Trigger messages for sphere colliders that start to overlap, go on overlapping, or part.
    static void Physics() {
        // Only sphere colliders are checked for overlap here, and no Rigidbody is needed. In
        // Unity, trigger messages need a Rigidbody on at least one collider of the pair. The
        // radius is also used as given here, without the object's scale, while Unity scales a
        // sphere collider's radius with its transform.
        var colliders = Scene.Active().SelectMany(g => g.GetComponents<SphereCollider>()).ToList();
        List<Vector3> positions = colliders.Select(c => c.transform.position).ToList();
        var now = new HashSet<(SphereCollider, SphereCollider)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
                if (Vector3.Distance(positions[i], positions[j]) < colliders[i].radius + colliders[j].radius)
                    now.Add(touching.Contains((colliders[j], colliders[i])) ? (colliders[j], colliders[i]) : (colliders[i], colliders[j]));
        var before = touching;
        touching = now;
        foreach (var (a, b) in now) Trigger(a, b, before.Remove((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
        foreach (var (a, b) in before) if (Live(a) && Live(b)) Trigger(a, b, "OnTriggerExit");
    }

    static void Trigger(Collider a, Collider b, string message) {
        if (Live(a)) SendAll(a.gameObject, message, b);
        if (Live(b)) SendAll(b.gameObject, message, a);
    }

    // Pointer events go to every enabled handler on an active object.
    static void Pointer<T>(GameObject g, Action<T, PointerEventData> handle) {
        if (!g || !g.activeInHierarchy) return;
        foreach (T handler in g.GetComponents<T>()) {
            if (handler is Behaviour b && !b.enabled) continue;
            var data = new PointerEventData { position = Input.mousePosition, pointerDrag = dragged };
            Safe(() => handle(handler, data));
        }
    }

    // The pointer moves onto X: exit for the objects it left, enter for those it entered, deepest first.
    static void MoveTo(GameObject x, Vector2 offset) {
        Input.mousePosition = (Vector2)x.transform.position + offset;
        var chain = new List<GameObject>();
        for (Transform t = x.transform; t != null; t = t.parent) chain.Add(t.gameObject);
        List<GameObject> old = hovered;
        hovered = chain;
        foreach (GameObject g in old) if (!chain.Contains(g)) Pointer<IPointerExitHandler>(g, (h, d) => h.OnPointerExit(d));
        foreach (GameObject g in chain) if (!old.Contains(g)) Pointer<IPointerEnterHandler>(g, (h, d) => h.OnPointerEnter(d));
    }

    // The first object from g upward that carries a T.
    static GameObject Up<T>(GameObject g) {
        for (Transform t = g.transform; t != null; t = t.parent) if (t.GetComponent<T>() != null) return t.gameObject;
        return null;
    }

    // A click goes to the first object from X upward with a Button or a click handler.
    static void Click(GameObject x) {
        MoveTo(x, Vector2.zero);
        for (Transform t = x.transform; t != null; t = t.parent) {
            Button button = t.GetComponent<Button>();
            if (button == null && t.GetComponent<IPointerClickHandler>() == null) continue;
            if (button != null && button.enabled && button.interactable) Safe(button.onClick.Invoke);
            Pointer<IPointerClickHandler>(t.gameObject, (h, d) => h.OnPointerClick(d));
            return;
        }
    }

    static void Drag(GameObject from, GameObject to, Vector2 offset) {
        dragged = null;
        MoveTo(from, Vector2.zero);
        dragged = Up<IBeginDragHandler>(from) ?? throw new CommandError("nothing to drag at " + from.name);
        GameObject source = dragged;
        Pointer<IBeginDragHandler>(source, (h, d) => h.OnBeginDrag(d));
        MoveTo(to, offset);
        Pointer<IDragHandler>(source, (h, d) => h.OnDrag(d));
        GameObject target = Up<IDropHandler>(to);
        if (target != null) Pointer<IDropHandler>(target, (h, d) => h.OnDrop(d));
        Pointer<IEndDragHandler>(source, (h, d) => h.OnEndDrag(d));
        dragged = null;
    }

    static void Select(GameObject g, string option) {
        Dropdown dropdown = g.GetComponent<Dropdown>() ?? throw new CommandError("no dropdown on " + g.name);
        int index = dropdown.options.FindIndex(o => o.text == option);
        if (index < 0) throw new CommandError("no option " + option + " in " + g.name);
        dropdown.value = index;
    }

    // One line an object: name, tag, world position, rotation, and what it shows; its active children below.
    static void Show(GameObject g, int depth) {
        string line = new string(' ', 2 * depth) + g.name + (g.tag == "Untagged" ? "" : " [" + g.tag + "]") + " " + g.transform.position;
        Quaternion r = g.transform.rotation;
        if (r.x != 0 || r.y != 0 || r.z != 0) line += " rotation " + r;
        foreach (Component c in g.components) {
            switch (c) {
                case Text text: line += $" text \"{text.text}\""; break;
                case Button button: line += button.enabled && button.interactable ? " button interactable" : " button disabled"; break;
                case Dropdown dropdown: line += $" dropdown \"{Caption(dropdown)}\""; break;
                case Light light: line += (light.enabled ? " light on " : " light off ") + light.color; break;
            }
        }
        output.WriteLine(line);
        foreach (Transform child in g.transform.children.ToArray()) if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }

    static string Caption(Dropdown d) =>
        d.captionText != null ? d.captionText.text : d.value >= 0 && d.value < d.options.Count ? d.options[d.value].text : "";
}
}
