// The start: does the engine's part. Builds the scene named on the command line (Intro by default), then reads
// one command a line from standard input: "N [KEY ...]" runs N frames holding those keys, "click NAME" clicks a
// button of the scene, "show [TEXT]" prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using EZCameraShake;
using TMPro;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Intro");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
        return 0;
    }

    internal static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "show")
        {
            Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : "");
        }
        else if (words[0] == "click")
        {
            if (Scenes.buttons.TryGetValue(words.Length > 1 ? words[1] : "", out var onClick)) onClick();
            else Console.WriteLine($"no button {string.Join(" ", words.Skip(1))}");
            Engine.Frame(Array.Empty<KeyCode>());
        }
        else if (int.TryParse(words[0], out var frames))
        {
            var keys = words.Skip(1).Select(k => Enum.Parse<KeyCode>(k, true)).ToList();
            for (var i = 0; i < frames && !Engine.quit; i++) Engine.Frame(keys);
        }
        else
        {
            Console.WriteLine($"unknown command: {line}");
        }
    }

    static void Show(string filter)
    {
        Console.WriteLine($"-- {Engine.scene} at {Time.time.ToString("F2", CultureInfo.InvariantCulture)} s");
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy && g.name.Contains(filter)))
        {
            var text = $"{g.name} [{g.tag}] {g.transform.position}";
            var yaw = g.transform.rotation.Yaw;
            if (Math.Abs(yaw) > 0.5f) text += $" turned {yaw:F0}";
            if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label) text += $" \"{label.text}\"";
            if (g.GetComponent<MeshFilter>()?.mesh is Mesh mesh) text += $" mesh {mesh.name}";
            if (g.GetComponent<Renderer>() is Renderer renderer && !renderer.enabled) text += " hidden";
            if (g.GetComponent<Animator>() is Animator animator && animator.parameters.Count > 0)
                text += " {" + string.Join(", ", animator.parameters.Select(p => $"{p.Key}={p.Value}")) + "}";
            if (g.GetComponent<AudioSource>() is AudioSource sound && sound.isPlaying) text += $" sound {sound.volume:F1}";
            if (g.GetComponent<CameraShaker>() is CameraShaker shaker) text += $" shake {g.transform.position - shaker.RestPosition}";
            Console.WriteLine(text);
        }
    }
}
