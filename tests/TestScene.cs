using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game and the stand-in keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh stand-in and fresh game singletons; with a scene, the real start's.
/// </summary>
public static class TestScene
{
    public static StringWriter output;

    public static void reset()
    {
        ConsoleHost.Reset();
        output = new StringWriter();
        ConsoleHost.output = output;
        setStatic(typeof(Settings), "INSTANCE", null);
        setStatic(typeof(Context), "INSTANCE", null);
        setStatic(typeof(Draggable), "currentDraggable", null);
        setStatic(typeof(CodeController), "VALUE_COUNTER", 0);
        string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Application.persistentDataPath = folder;
        Application.dataPath = folder;
    }

    /// <summary>
    /// The start's scene after its first frame, as `dotnet run --project src` begins.
    /// </summary>
    public static void start()
    {
        reset();
        typeof(Program).GetMethod("buildScene").Invoke(null, null);
        ConsoleHost.Frame();
    }

    public static void run(params string[] commands)
    {
        foreach (string command in commands)
        {
            ConsoleHost.Execute(command);
        }
    }

    public static GameObject find(string name)
    {
        return ConsoleHost.Find(name);
    }

    public static string text(string name)
    {
        return find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    private static void setStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
