// A stand-in of Unity's engine for running the game here: time, input, screen, application,
// resources, lights, colliders and the attributes.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {

public static class Time {
    internal static long frames;
    /// <summary>
    /// Every frame here lasts exactly 0.02 seconds, unlike Unity, where deltaTime is the measured
    /// length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    // Counted in frames, so that no rounding builds up over a long run.
    public static float time => (float)(frames * 0.02);
}

public enum KeyCode { None, Space, Escape, Return, Tab, Backspace }

public static class Input {
    internal static readonly Dictionary<string, float> held = new Dictionary<string, float>();
    internal static KeyCode? pressed;
    public static Vector3 mousePosition { get; internal set; }
    public static float GetAxis(string axisName) => held.TryGetValue(axisName, out float v) ? v : 0;
    public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
    public static bool GetKey(KeyCode key) => pressed == key;
    /// <summary>
    /// GetKeyDown, GetKeyUp and GetKey all report the same pressed key here, whereas Unity reports
    /// KeyDown only in the frame the key goes down and KeyUp only in the frame it is released.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => pressed == key;
    public static bool GetKeyUp(KeyCode key) => pressed == key;
}

public static class Screen {
    /// <summary>
    /// The screen size is fixed at 1024 by 768 here, unlike Unity, which reports the real window
    /// size.
    /// </summary>
    public static int width => 1024;
    public static int height => 768;
}

public static class Application {
    internal static bool quit;
    public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
    public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
    public static void Quit() => quit = true;

    // Nothing is drawn here, so the screenshot is a black PNG of the screen's size.
    public static void CaptureScreenshot(string filename) {
        var pixels = new MemoryStream();
        using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            z.Write(new byte[(Screen.width * 3 + 1) * Screen.height]);
        var header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
        header[8] = 8;
        header[9] = 2;
        using FileStream file = File.Create(filename);
        file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        WriteChunk(file, "IHDR", header);
        WriteChunk(file, "IDAT", pixels.ToArray());
        WriteChunk(file, "IEND", new byte[0]);
    }

    static void WriteChunk(Stream file, string type, byte[] data) {
        var bytes = new byte[data.Length + 12];
        BinaryPrimitives.WriteInt32BigEndian(bytes, data.Length);
        for (int i = 0; i < 4; i++) bytes[4 + i] = (byte)type[i];
        data.CopyTo(bytes, 8);
        uint crc = 0xFFFFFFFF;
        for (int i = 4; i < data.Length + 8; i++) {
            crc ^= bytes[i];
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        BinaryPrimitives.WriteUInt32BigEndian(bytes.AsSpan(data.Length + 8), ~crc);
        file.Write(bytes);
    }
}

public static class Resources {
    internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    public static Object Load(string path) => prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;

    // Stand-in only: the start registers each prefab it builds; it leaves the scene and stays an asset.
    public static void Register(string path, GameObject prefab) {
        prefab.transform.siblings.Remove(prefab.transform);
        prefab.transform.parentTransform = null;
        prefab.isAsset = true;
        prefabs[path] = prefab;
    }
}

public static class RectTransformUtility {
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
        // This ignores the camera and the rectangle's rotation, scale and pivot and always returns
        // true, whereas Unity projects the point through the camera onto the rectangle's plane.
        localPoint = screenPoint - (Vector2)rect.position;
        return true;
    }
}

public class Camera : Behaviour { }
public class Light : Behaviour { public Color color = Color.white; }
public class Renderer : Component { public Material material = new Material(); }
public class Material { public Color color = Color.white; }
public static class RenderSettings { public static Color ambientLight { get; set; } = Color.black; }
public class Collider : Component { }
public class SphereCollider : Collider { public float radius = 0.5f; }
public class CanvasGroup : Behaviour { public bool blocksRaycasts = true; }

[AttributeUsage(AttributeTargets.Field)]
public class SerializeFieldAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponentAttribute : Attribute {
    internal readonly Type type;
    public RequireComponentAttribute(Type requiredComponent) { type = requiredComponent; }
}
}
