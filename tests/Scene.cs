using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene of the example afresh, its output captured, and runs the engine stand-in.
/// </summary>
static class Scene
{
    public static StringWriter Output;

    public static void Start(int index, int seed = 1)
    {
        Engine.Reset();
        // The game's statics start again as in a new process: no fight listening to the ends of
        // fights, and card ids from 0.
        typeof(Player_BoardView).GetField("EventEndFight", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(Server_Deck).GetField("cardUniqueId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
        Output = new StringWriter();
        Engine.Output = Output;
        Random.InitState(seed);
        Scenes.Register();
        Engine.LoadScene(index);
        Engine.Frame();
    }

    public static T Get<T>(string name) where T : class
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Visible(string panel)
    {
        return Get<CanvasGroup>(panel).alpha == 1;
    }

    public static void Click(string name)
    {
        Assert.True(Engine.Click(name), "nothing to click named " + name);
        Engine.Frame();
    }

    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame();
    }
}
