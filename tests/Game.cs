using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the host's scenes and runs frames on them.</summary>
static class Game
{
    static Game() => Scenes.Register();

    internal static void Load(string scene, int seed = 1)
    {
        Random.InitState(seed);
        Engine.quit = false;
        Engine.Load(scene);
    }

    internal static void Run(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++) Engine.Frame(keys);
    }

    internal static void Seconds(float seconds, params KeyCode[] keys) => Run((int)System.Math.Round(seconds / Engine.FrameTime), keys);

    internal static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

    internal static T Find<T>(string name) => Find(name).GetComponent<T>();
}
