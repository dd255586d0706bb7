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

    /// <summary>Runs the typed commands, one a line, until quit or the end of input. A name may be
    /// followed by a number n: the n-th active object of that name, in the order `screen` prints them.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            var words = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "": break;
                case "quit": return;
                case "wait": EngineLoop.RunSeconds(Number(arg)); break;
                case "screen": output.Write(Screen()); break;
                case "tap":
                    if (!Tap(arg)) output.WriteLine(Covered(arg) ?? "no active object named " + arg);
                    break;
                case "drag":
                    var names = new List<string>();
                    foreach (var word in words)
                        if (int.TryParse(word, out _) && names.Count > 0) names[names.Count - 1] += " " + word; else names.Add(word);
                    if (names.Count != 3 || !Drag(names[0], names[1], names[2])) output.WriteLine((names.Count == 3 ? Covered(names[0]) : null) ?? "drag PANEL FROM TO: each an active object");
                    break;
                case "hold":
                    var held = string.Join(" ", words.Take(words.Length - 1));
                    if (words.Length < 2 || !Hold(held, Number(words.Last()))) output.WriteLine(Covered(held) ?? "hold NAME SECONDS: no such active object");
                    break;
                case "set":
                    int n = words.Length > 2 && int.TryParse(words[1], out _) ? 2 : 1;
                    if (words.Length < 2 || !Set(string.Join(" ", words.Take(n)), string.Join(" ", words.Skip(n)))) output.WriteLine("set NAME VALUE: no active InputField or Slider of that name");
                    break;
                case "pause": EngineLoop.Pause(true); break;
                case "resume": EngineLoop.Pause(false); EngineLoop.Step(); break;
                default: output.WriteLine("commands: tap NAME, drag PANEL FROM TO, hold NAME SECONDS, set NAME VALUE, wait SECONDS, screen, pause, resume, quit"); break;
            }
        }
    }

    static float Number(string text) => float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>The active objects as indented names, with the text of each Text or TextMeshPro.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var root in ActiveRoots()) Print(root.transform, 0, text);
        return text.ToString();
    }

    /// <summary>Clicks the active object of that name (a name may end in " n": the n-th of that name):
    /// its pointer handlers, Button or Toggle. As on a device, the touch goes down in one frame and up in
    /// the next, where the click comes; Input sees both. Like a drag or a hold, it is refused (false) when
    /// an open popup covers the object.</summary>
    public static bool Tap(string name)
    {
        var target = Find(name);
        if (target == null || Covered(name) != null) return false;
        Press(target, ScreenPoint(target));
        Release(target, ScreenPoint(target), true);
        return true;
    }

    /// <summary>Presses on the panel at FROM's screen point, drags to TO's and lets go there.</summary>
    public static bool Drag(string panel, string from, string to)
    {
        Transform target = Find(panel), start = Find(from), end = Find(to);
        if (target == null || start == null || end == null || Covered(panel) != null) return false;
        Vector2 a = ScreenPoint(start), b = ScreenPoint(end), at = a;
        Press(target, a);
        Each<IBeginDragHandler>(target, h => h.OnBeginDrag(Pointer(a, Vector2.zero)));
        const int steps = 5;
        for (int i = 1; i <= steps; i++)
        {
            Vector2 next = a + (b - a) * ((float)i / steps), delta = next - at;
            at = next;
            Input.Feed(new Touch { position = at, phase = TouchPhase.Moved });
            Each<IDragHandler>(target, h => h.OnDrag(Pointer(at, delta)));
            EngineLoop.Step();
        }
        Each<IEndDragHandler>(target, h => h.OnEndDrag(Pointer(b, Vector2.zero)));
        Release(target, b, false);
        return true;
    }

    /// <summary>Presses the object, keeps the finger there that many seconds and lets go.</summary>
    public static bool Hold(string name, float seconds)
    {
        var target = Find(name);
        if (target == null || Covered(name) != null) return false;
        Vector2 at = ScreenPoint(target);
        Press(target, at);
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++) // 60 frames a second
        {
            Input.Feed(new Touch { position = at, phase = TouchPhase.Stationary });
            EngineLoop.Step();
        }
        Release(target, at, true);
        return true;
    }

    /// <summary>Enters a value: an InputField's text, as typed, or a Slider's value, as dragged.</summary>
    public static bool Set(string name, string value)
    {
        var target = Find(name);
        var field = target?.GetComponent<UnityEngine.UI.InputField>();
        var slider = target?.GetComponent<UnityEngine.UI.Slider>();
        if (field != null)
        {
            field.text = value;
            field.onEndEdit.Invoke(field.text);
        }
        else if (slider != null) slider.value = Number(value);
        else return false;
        EngineLoop.Step();
        return true;
    }

    // In Unity an open popup's full-screen background takes every touch outside the popup: the line that
    // says so when the named object is not inside the topmost open popup (an overlay canvas draws above
    // the others, then the higher sorting order, then the later popup), else null.
    static string Covered(string name)
    {
        var target = Find(name);
        var top = Object.FindObjectsOfType<BaseAnimator>().Where(p => p is BasePopup || p is BasePopupTMPro)
            .OrderBy(p => p.transform.root.GetComponent<Canvas>() is Canvas c ? (c.renderMode == RenderMode.ScreenSpaceOverlay, c.sortingOrder) : (false, 0))
            .LastOrDefault();
        return target == null || top == null || top.GetComponentsInChildren<Transform>().Contains(target) ? null : name + ": under the open popup " + top.name;
    }

    // The active object of that name: the last one, or the n-th (from 1) when the name ends in " n".
    static Transform Find(string name)
    {
        var all = ActiveRoots().SelectMany(r => Active(r.transform)).ToList();
        int space = name.LastIndexOf(' ');
        if (space > 0 && int.TryParse(name.Substring(space + 1), out int n))
        {
            var named = all.Where(t => t.name == name.Substring(0, space)).ToList();
            return n >= 1 && n <= named.Count ? named[n - 1] : null;
        }
        return all.LastOrDefault(t => t.name == name);
    }

    static IEnumerable<Transform> Active(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return t;
        foreach (Transform child in t)
            foreach (var each in Active(child)) yield return each;
    }

    // Where the object is on the screen: a UI object of an overlay canvas is placed in screen pixels,
    // anything else is seen through its canvas's camera or the main camera.
    static Vector2 ScreenPoint(Transform t)
    {
        var canvas = t.GetComponentInParent<Canvas>();
        var camera = canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas?.worldCamera ?? Camera.main;
        return camera == null ? (Vector2)t.position : (Vector2)camera.WorldToScreenPoint(t.position);
    }

    static PointerEventData Pointer(Vector2 position, Vector2 delta) => new PointerEventData(EventSystem.current) { position = position, delta = delta };

    // The finger goes down on the object: its frame sees the touch begin.
    static void Press(Transform target, Vector2 at)
    {
        Input.Feed(new Touch { position = at, phase = TouchPhase.Began });
        Each<IPointerDownHandler>(target, h => h.OnPointerDown(Pointer(at, Vector2.zero)));
        EngineLoop.Step();
    }

    // The finger leaves the screen: its frame sees the touch end; a tap or hold also clicks.
    static void Release(Transform target, Vector2 at, bool click)
    {
        Input.Feed(new Touch { position = at, phase = TouchPhase.Ended });
        Each<IPointerUpHandler>(target, h => h.OnPointerUp(Pointer(at, Vector2.zero)));
        if (click) Each<IPointerClickHandler>(target, h => h.OnPointerClick(Pointer(at, Vector2.zero)));
        EngineLoop.Step();
    }

    static void Each<T>(Transform target, Action<T> call)
    {
        foreach (var handler in target.GetComponents<T>()) Guard(() => call(handler));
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
