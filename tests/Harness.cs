// Test harness: each test starts the app afresh (statics as at launch, empty PlayerPrefs) on a scene of
// the host, with WWW pointed at an in-process stand-in server.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandInServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness
{
    static readonly WebServer server = StartServer();

    static WebServer StartServer()
    {
        var s = new WebServer();
        s.Start(0);
        Environment.SetEnvironmentVariable("WWW_BASE_URL", s.BaseUrl);
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Scenes.Install();
        return s;
    }

    protected static WebServer Server => server;

    /// <summary>A fresh launch: the statics of the game and its plug-ins back to their initial values, no saved prefs.</summary>
    protected static void Launch(string scene = "Prototype")
    {
        Engine.Reset();
        foreach (var asm in new[] { typeof(Game).Assembly, typeof(FB).Assembly })
            foreach (var type in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                type.TypeInitializer?.Invoke(null, null);
            }
        PlayerPrefs.DeleteAll();
        Engine.Logs.Clear();
        Engine.OpenedUrls.Clear();
        Scenes.Load(scene);
    }

    protected static void Frames(int n) => Engine.Frames(n);

    protected static void Click(string name)
    {
        Assert.True(Engine.Click(GameObject.Find(name)), name + " is not clickable");
        Engine.Frame();
    }

    protected static T Get<T>() where T : MonoBehaviour => UnityEngine.Object.FindObjectOfType<T>();

    protected static bool Logged(string part) => Engine.Logs.Any(l => l.Message.Contains(part));
}
