// The host example: it does Unity's part for the game. It knows the scenes in build order, loads
// scene 0, and runs the frame loop as the commands on stdin say:
//   frames N           run N frames (1/60 s each)
//   click PATH         tap the FairyGUI object at PATH
//   swipe PATH DX DY   swipe that object by DX, DY pixels
//   tree               print GRoot's display list (index, type, name, hidden, text)
//   quit
// A PATH walks GRoot's display list by child name or index, e.g. StartNode/0/logo.
// --test-tool turns on the developer test tool (CommonConfig.supportTestTool), as a non-production
// build has it.
using System;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>The scenes in build order: 0 the splash, 1 "Loading", 2 the education scene.</summary>
    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("Start", () =>
        {
            var go = new GameObject("Start");
            go.AddComponent<UIPanel>();
            go.AddComponent<StartController>();
        });
        EngineHost.RegisterScene("Loading", () => new GameObject("Loading").AddComponent<LoadingController>());
        EngineHost.RegisterScene("Education", () =>
        {
            var go = new GameObject("Education");
            go.AddComponent<UIPanel>();
            go.AddComponent<EducationController>();
            go.AddComponent<PretreatEducationController>();
        });
    }

    static void Main(string[] args)
    {
        if (Array.IndexOf(args, "--test-tool") >= 0) CommonConfig.supportTestTool = true;
        RegisterScenes();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"scene {scene.buildIndex}: {scene.name}");
        EngineHost.LoadSceneNow(0);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "frames":
                    EngineHost.Run(int.Parse(words[1]));
                    break;
                case "click":
                    Report(Find(words[1]), o => HostInput.Click(o), "clicked");
                    break;
                case "swipe":
                    Report(Find(words[1]), o => HostInput.Swipe(o, float.Parse(words[2]), float.Parse(words[3])), "swiped");
                    break;
                case "tree":
                    Print(GRoot.inst, "", false);
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }

    static GObject Find(string path)
    {
        GObject obj = GRoot.inst;
        foreach (string part in path.Split('/'))
        {
            var comp = obj as GComponent;
            if (comp == null) return null;
            obj = int.TryParse(part, out int index)
                ? (index >= 0 && index < comp.numChildren ? comp.GetChildAt(index) : null)
                : comp.GetChild(part);
            if (obj == null) return null;
        }
        return obj;
    }

    static void Report(GObject obj, Func<GObject, bool> act, string done)
    {
        if (obj == null) Console.WriteLine("no such object");
        else Console.WriteLine(act(obj) ? done : "not reachable");
    }

    static void Print(GComponent comp, string indent, bool hidden)
    {
        for (int i = 0; i < comp.numChildren; i++)
        {
            GObject child = comp.GetChildAt(i);
            bool childHidden = hidden || !child.visible || !child.onStage;
            string text = child.text == null ? "" : $" \"{child.text}\"";
            Console.WriteLine($"{indent}{i} {child.GetType().Name} {child.name}{(childHidden ? " (hidden)" : "")}{text}");
            if (child is GComponent sub) Print(sub, indent + "  ", childHidden);
        }
    }
}
