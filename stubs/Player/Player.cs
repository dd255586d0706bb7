// Stand-in for the Unity player: builds the scenes from the scene table, starts the server
// stand-in, loads the boot scene and runs frames; typed commands play the person's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GameServerStub;

public static class Player
{
    static bool startedServer;

    /// <summary>Installs the game (streaming assets, scene table), starts the server stand-in
    /// unless GAME_SERVER_URL is set, and loads the boot scene.</summary>
    public static void Boot()
    {
        startedServer = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL"));
        // The server's state is kept beside the game's data, so a second start finds the account again.
        if (startedServer)
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", GameServer.Start(Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "server")));

        var shipped = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(Application.streamingAssetsPath, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }

        // As the Unity player does at start, the game's script assemblies and the plug-ins they use are
        // loaded, so the scene and prefab tables find every component by name.
        foreach (var name in typeof(GRGameManager).Assembly.GetReferencedAssemblies()) Assembly.Load(name);
        using (var table = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenes.json"))))
        {
            foreach (var scene in table.RootElement.EnumerateObject())
            {
                var roots = scene.Value.Clone();
                SceneManager.SceneTable[scene.Name] = () => ObjectTable.BuildScene(roots);
            }
        }
        SceneManager.LoadScene("Loading");
        EngineLoop.Step();
    }

    /// <summary>The person leaves the game: Android pauses the app before its process ends; the server
    /// stand-in that Boot started stops.</summary>
    public static void Quit()
    {
        EngineLoop.Pause(true);
        EngineLoop.Quit();
        if (!startedServer) return;
        GameServer.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
    }

    /// <summary>Runs the typed commands, one a line, until quit or the end of input.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "": break;
                case "quit": return;
                case "wait": EngineLoop.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "screen": output.Write(Screen()); break;
                case "tap":
                    if (!Tap(arg)) output.WriteLine("no active object named " + arg);
                    EngineLoop.Step();
                    break;
                default: output.WriteLine("commands: tap NAME, wait SECONDS, screen, quit"); break;
            }
        }
    }

    /// <summary>The active objects as indented names, with the text of each Text or TextMeshPro.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var root in ActiveRoots()) Print(root.transform, 0, text);
        return text.ToString();
    }

    /// <summary>Clicks the active object of that name: its Button, Toggle or pointer handlers.</summary>
    public static bool Tap(string name)
    {
        var target = ActiveRoots().SelectMany(r => r.GetComponentsInChildren<Transform>())
            .LastOrDefault(t => t.name == name && t.gameObject.activeInHierarchy);
        if (target == null) return false;
        var data = new PointerEventData(EventSystem.current);
        // As in the engine, an exception in a handler is logged and the game goes on.
        foreach (var handler in target.GetComponents<IPointerDownHandler>()) Guard(() => handler.OnPointerDown(data));
        foreach (var handler in target.GetComponents<IPointerUpHandler>()) Guard(() => handler.OnPointerUp(data));
        foreach (var handler in target.GetComponents<IPointerClickHandler>()) Guard(() => handler.OnPointerClick(data));
        return true;
    }

    static void Guard(Action action)
    {
        try { action(); }
        catch (Exception e) { UnityEngine.Debug.LogException(e); } // the game's own global Debug would drop it
    }

    static IEnumerable<GameObject> ActiveRoots()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
    }

    static void Print(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeInHierarchy) return;
        text.Append(' ', depth * 2).Append(t.name);
        foreach (var component in t.GetComponents<Component>())
        {
            var property = component.GetType().GetProperty("text", typeof(string));
            if (property != null && property.DeclaringType.Namespace != null
                && (property.DeclaringType.Namespace.StartsWith("UnityEngine.UI") || property.DeclaringType.Namespace == "TMPro"))
                text.Append(" \"").Append(property.GetValue(component)).Append('"');
        }
        text.AppendLine();
        foreach (Transform child in t) Print(child, depth + 1, text);
    }
}
