using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test's world: a fresh engine, a copy of example/backend that the test may change, its own
/// storage, and the output captured. The scene is built by the example's GameScene.
/// </summary>
public sealed class World : IDisposable
{
    public const string Check = "GMediationApi/v1.1/api/CheckChanges/check";
    public readonly string root = Directory.CreateTempSubdirectory("adskit").FullName;
    public GameScene scene;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    int read;

    public World()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "example", "backend"))) dir = Path.GetDirectoryName(dir);
        foreach (string file in Directory.GetFiles(Path.Combine(dir, "example", "backend"), "*", SearchOption.AllDirectories))
        {
            string copy = Backend(Path.GetRelativePath(Path.Combine(dir, "example", "backend"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "file://" + Backend(""));
        Engine.Reset();
        Application.identifier = "com.example.game";
        Application.persistentDataPath = Path.Combine(root, "files");
        ServerManager.isECPMAccessed = false;
        Console.SetOut(output);
    }

    public AdsManager Ads { get { return AdsManager.Instance; } }
    public string Backend(string path) { return Path.Combine(root, "backend", path); }
    public T Get<T>() { return scene.ads.GetComponent<T>(); }

    /// <summary>Builds the scene and runs the frames of the start-up work.</summary>
    public World Start(Action<AdsManager> inspector = null)
    {
        scene = GameScene.Build("KEY", inspector);
        Frames(20);
        return this;
    }

    /// <summary>Quits, then starts again on the same storage, as the game's next launch.</summary>
    public World Restart()
    {
        Engine.Quit();
        Engine.Reset();
        return Start();
    }

    public void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }

    public void Edit(string path, string from, string to) { File.WriteAllText(Backend(path), File.ReadAllText(Backend(path)).Replace(from, to)); }

    /// <summary>The output since the last call.</summary>
    public string Output()
    {
        string all = output.ToString(), recent = all.Substring(read);
        read = all.Length;
        return recent;
    }

    public static GameObject Find(GameObject parent, string name)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
            if (parent.transform.GetChild(i).gameObject.name == name) return parent.transform.GetChild(i).gameObject;
        return null;
    }

    /// <summary>The dialog of that name under the canvas, or null.</summary>
    public GameObject Dialog(string name) { return Find(scene.canvas, name); }

    /// <summary>Clicks a dialog's button as the engine does, a frame after the dialog appeared.</summary>
    public void Press(string dialog, string button)
    {
        Frames(1);
        Find(Dialog(dialog), button).GetComponent<Button>().onClick.Invoke();
        Frames(1);
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Directory.Delete(root, true);
    }
}
