using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the host's scenes, runs frames on them and reaches into the scripts' private members.</summary>
static class Game
{
    /// <summary>
    /// NonPublic lets the tests reach the scripts' private fields and methods.
    /// </summary>
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static Game() => Scenes.Register();

    internal static void Load(string scene, int seed = 1)
    {
        // Reseeded on every load so random drop times repeat from test to test.
        Random.InitState(seed);
        Engine.quit = false;
        Engine.Load(scene);
    }

    internal static void Run(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++) Engine.Frame(keys);
    }

    /// <summary>
    /// Rounded to whole frames: 0.98 s at 0.02 s a frame gives 49 frames.
    /// </summary>
    internal static void Seconds(float seconds, params KeyCode[] keys) => Run((int)System.Math.Round(seconds / Engine.FrameTime), keys);

    /// <summary>Presses a key for one frame and lets it go for one.</summary>
    internal static void Press(KeyCode key)
    {
        Run(1, key);
        Run(1);
    }

    internal static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

    internal static T Find<T>(string name) => Find(name).GetComponent<T>();

    internal static GameObject[] Named(string name) => Engine.objects.Where(g => g.name == name).ToArray();

    internal static object Call(object target, string method, params object[] args)
    {
        // Walks the base types, since GetMethod on a derived type does not return a base class's
        // private members.
        for (var t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetMethod(method, Members | BindingFlags.DeclaredOnly) is MethodInfo m) return m.Invoke(target, args);
        throw new System.MissingMethodException(method);
    }

    internal static T Field<T>(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, Members | BindingFlags.DeclaredOnly) is FieldInfo f) return (T)f.GetValue(target);
        throw new System.MissingFieldException(field);
    }

    /// <summary>
    /// Unlike Field, a field that cannot be found is ignored here rather than throwing.
    /// </summary>
    internal static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, Members | BindingFlags.DeclaredOnly) is FieldInfo f)
            {
                f.SetValue(target, value);
                return;
            }
    }

    /// <summary>
    /// A parameter that was never set gives null.
    /// </summary>
    internal static object Parameter(Animator animator, string name) => animator.parameters.GetValueOrDefault(name);
}
