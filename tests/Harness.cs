// Test harness: each test starts the app afresh (statics as at launch, empty PlayerPrefs) on a scene of
// the host, with WWW pointed at an in-process stand-in server.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using StandInServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness
{
    static WebServer server;

    static Harness()
    {
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Scenes.Install();
    }

    protected static WebServer Server => server;

    // The statics of the game and its plug-ins as they stand at launch, before any scene ran; with those of the
    // singleton bases closed over them (SA_Singleton<T>, Service<T>).
    static readonly (FieldInfo Field, object Value)[] launchStatics = new[] { typeof(Game).Assembly, typeof(Facebook.FB).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => new[] { t, t.BaseType }.Where(b => b == t || b != null && b.IsConstructedGenericType)).Distinct()
        .SelectMany(t =>
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        })
        .Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>A fresh launch: the statics of the game and its plug-ins back to their launch values, no saved prefs, and
    /// a new stand-in server unless the device's server is kept.</summary>
    protected static void Launch(string scene = "Prototype", bool sameServer = false)
    {
        Engine.Reset();
        foreach (var (field, value) in launchStatics)
        {
            bool collection = value != null && !(value is Array) && value.GetType().GetInterfaces()
                .Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>));
            if (field.IsInitOnly)
            {
                if (collection) value.GetType().GetMethod("Clear").Invoke(value, null);
            }
            else if (collection)
                field.SetValue(null, Activator.CreateInstance(value.GetType(), value));
            else
                field.SetValue(null, value is Array array ? array.Clone() : value);
        }
        if (!sameServer)
        {
            server?.Stop();
            server = new WebServer();
            server.Start(0);
            Environment.SetEnvironmentVariable("WWW_BASE_URL", server.BaseUrl);
        }
        Application.RegisterLogCallback(null);
        PlayerPrefs.DeleteAll();
        Engine.Logs.Clear();
        Engine.OpenedUrls.Clear();
        Scenes.Load(scene);
    }

    protected static void Frames(int n) => Engine.Frames(n);

    /// <summary>A click on the named object (rows made from one prefab share a name: NAME#N is the Nth), then a frame.</summary>
    protected static void Click(string name)
    {
        Assert.True(Engine.Click(Report.Find(name)), name + " is not clickable");
        Engine.Frame();
    }

    protected static void Until(Func<bool> done, int max = 600)
    {
        for (int i = 0; i < max && !done(); i++) Frames(1);
        Assert.True(done(), "still waiting after " + max + " frames");
    }

    protected static GameObject Named(string name) => Engine.SceneObjects.First(g => g.name == name);
    protected static string TextOf(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static int Coins => Get<CoinsManager>().coinsAmount;
    protected static int Pref(CTE.PPref key) => PlayerPrefs.GetInt(key.ToString());

    protected static T Get<T>() where T : MonoBehaviour => UnityEngine.Object.FindObjectOfType<T>();

    protected static bool Logged(string part) => Engine.Logs.Any(l => l.Message.Contains(part));
}
