// The start: plays the Unity player's part. It registers the scenes and prefabs that the missing
// .unity and .prefab files would hold, loads the first scene, runs the frame loop on game time and
// reads commands from standard input in place of the touch screen (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Start(Application.persistentDataPath);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Run(line);
        }
        Engine.Quit();
        return 0;
    }

    // Registers the scenes and prefabs, starts a fresh player on the given save folder and loads the first scene.
    public static void Start(string persistentDataPath)
    {
        Scenes.Register();
        Prefabs.Register();
        Engine.Reset(persistentDataPath);
        Engine.LoadFirstScene(Scenes.First);
        Engine.Frame();
    }

    // Carries out one typed command; the input is delivered within a frame, as the touch screen's would be.
    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "show":
                Show(rest);
                return;
            case "load":
                Application.LoadLevel(rest);
                Engine.Frame();
                return;
            case "click":
                Input(rest, go =>
                {
                    // The touch screen reaches a button through its collider: a switched-off one takes no touch.
                    if ((go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled) || !OnScreen(go.transform)) { Console.WriteLine(rest + " takes no touch"); return; }
                    UICamera.Notify(go, "OnPress", true);
                    UICamera.Notify(go, "OnPress", false);
                    UICamera.Notify(go, "OnClick", null);
                });
                return;
            case "send":
            {
                string[] p = rest.Split(new[] { ' ' }, 3);
                if (p.Length < 2) { Console.WriteLine("usage: send PATH MESSAGE [VALUE]"); return; }
                object value = p.Length > 2 ? Value(p[2]) : null;
                Input(p[0], go => UICamera.Notify(go, p[1], value));
                return;
            }
            case "type":
            {
                string[] p = rest.Split(new[] { ' ' }, 2);
                Input(p[0], go =>
                {
                    string text = p.Length > 1 ? p[1] : "";
                    UIInput input = go.GetComponent<UIInput>();
                    UIPopupList list = go.GetComponent<UIPopupList>();
                    if (input != null) input.value = text;
                    else if (list != null) list.value = text;
                    else Console.WriteLine("no input field or list at " + p[0]);
                });
                return;
            }
            default:
                Console.WriteLine("unknown command: " + words[0] + " (click, send, type, wait, show, load, quit)");
                return;
        }
    }

    static void Input(string path, Action<GameObject> deliver)
    {
        GameObject go = Find(path);
        if (go == null) { Console.WriteLine("no active object at " + path); return; }
        Engine.RunOnLoop(() => deliver(go));
        Engine.Frame();
    }

    // PATH as GameObject.Find takes it, or PATH#N: the N-th active object at PATH, where a list holds
    // several of one name (in the order `show` lists them).
    static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#'), n;
        if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out n)) return GameObject.Find(path);
        string tail = "/" + path.Substring(0, hash).TrimStart('/');
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => ("/" + PathOf(g.transform)).EndsWith(tail)).ElementAtOrDefault(n - 1);
    }

    // A number, true/false, x,y (a drag's Vector2), or else the text itself.
    static object Value(string text)
    {
        int i; float f; bool b;
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (bool.TryParse(text, out b)) return b;
        string[] xy = text.Split(',');
        float x, y;
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            return new Vector2(x, y);
        return text;
    }

    // The screen: every active label with text, under PATH or in the whole scene.
    public static void Show(string path)
    {
        Console.WriteLine("[" + Application.loadedLevelName + "]");
        GameObject root = path.Length > 0 ? GameObject.Find(path) : null;
        if (path.Length > 0 && root == null) { Console.WriteLine("no active object at " + path); return; }
        UILabel[] labels = root != null ? root.GetComponentsInChildren<UILabel>() : UnityEngine.Object.FindObjectsOfType<UILabel>();
        foreach (UILabel label in labels.Where(l => l.enabled && !string.IsNullOrEmpty(l.text) && OnScreen(l.transform)))
            Console.WriteLine(PathOf(label.transform) + ": " + label.text);
        // The input fields with text in them, as the screen shows what was typed.
        UIInput[] inputs = root != null ? root.GetComponentsInChildren<UIInput>() : UnityEngine.Object.FindObjectsOfType<UIInput>();
        foreach (UIInput input in inputs.Where(i => i.value.Length > 0))
            Console.WriteLine(PathOf(input.transform) + ": [" + input.value + "]");
    }

    // A panel shrunk to nothing (as the game hides some) is not on the screen.
    static bool OnScreen(Transform t)
    {
        Vector3 s = t.lossyScale;
        return s.x != 0f && s.y != 0f;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
