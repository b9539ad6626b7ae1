// The host example: does the Unity player's part and no more. It points Application at src/ and a save
// folder, creates the start scene's one GameObject with GameManager, runs frames and reads typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : FindDataRoot();
        string save = args.Length > 1 ? args[1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "renrinex-save");
        Start(data, save);
        Console.WriteLine("commands: tree | click <path> | type <path> <text> | wait <seconds> | key <KeyCode> | quit");
        string line;
        while (!Application.IsQuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ', 2);
            switch (parts[0])
            {
                case "tree": Console.Write(Tree()); break;
                case "click": Console.WriteLine(Click(parts.Length > 1 ? parts[1] : "") ? "clicked" : "no such object"); break;
                case "type": Console.WriteLine(Type(parts.Length > 1 ? parts[1] : "") ? "typed" : "no such field"); break;
                case "wait": Wait(parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f); break;
                case "key": Console.WriteLine(Enum.TryParse(parts.Length > 1 ? parts[1] : "", out KeyCode key) ? Press(key) : "no such key"); break;
                case "quit": Application.Quit(); break;
                case "": break;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }
        return 0;
    }

    /// <summary>Sets the paths and creates the scene's GameObject with GameManager, whose Awake starts the game.</summary>
    public static GameObject Start(string dataRoot, string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        Application.SetPaths(dataRoot, Path.Combine(dataRoot, "StreamingAssets"), saveFolder);
        GameObject go = new GameObject("GameManager");
        go.AddComponent<RENRINEX.GameManager>();
        return go;
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !Application.IsQuitRequested; t += FrameTime)
            PlayerLoop.RunFrame(FrameTime);
    }

    /// <summary>A tap on the active object at the path, at its position: pointer down, up and click, as the input module sends them; then one frame.</summary>
    public static bool Click(string path) => Click(Find(path));

    public static bool Click(GameObject go)
    {
        if (go == null) return false;
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.position = go.transform.position;
        data.pointerCurrentRaycast.gameObject = go;
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrame(FrameTime);
        return true;
    }

    /// <summary>Presses the key: down on one frame, up on the next.</summary>
    public static string Press(KeyCode key)
    {
        Input.PressKey(key);
        PlayerLoop.RunFrame(FrameTime);
        PlayerLoop.RunFrame(FrameTime);
        return "pressed " + key;
    }

    /// <summary>Types into the active InputField at the path ("&lt;path&gt; &lt;text&gt;"; no text empties it), as the keyboard does.</summary>
    public static bool Type(string pathAndText)
    {
        string[] parts = pathAndText.Split(' ', 2);
        GameObject go = Find(parts[0]);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        if (field == null) return false;
        field.text = parts.Length > 1 ? parts[1] : "";
        return true;
    }

    /// <summary>The screen: every active object as a path-indented line, with its text where it has one.</summary>
    public static string Tree()
    {
        StringBuilder sb = new StringBuilder();
        Print(Roots(), 0, sb);
        return sb.ToString();
    }

    static void Print(IEnumerable<Transform> level, int depth, StringBuilder sb)
    {
        foreach ((string label, Transform t) in Labelled(level))
        {
            sb.Append(' ', depth * 2).Append(label);
            Text text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            if (t.GetComponent<Button>() != null) sb.Append(" [button]");
            sb.AppendLine();
            Print(Children(t), depth + 1, sb);
        }
    }

    /// <summary>The active object at a path as the tree prints it: a segment "name#n" is the n-th active child of that name.</summary>
    public static GameObject Find(string path)
    {
        Transform found = null;
        IEnumerable<Transform> level = Roots();
        foreach (string segment in path.Trim('/').Split('/'))
        {
            found = Labelled(level).FirstOrDefault(c => c.Label == segment).T;
            if (found == null) return null;
            level = Children(found);
        }
        return found.gameObject;
    }

    /// <summary>The active ones of one level, each labelled by its name, with "#n" from the second of a name on.</summary>
    static IEnumerable<(string Label, Transform T)> Labelled(IEnumerable<Transform> level)
    {
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform t in level)
        {
            if (!t.gameObject.activeSelf) continue;
            int n = seen[t.name] = seen.GetValueOrDefault(t.name) + 1;
            yield return (n == 1 ? t.name : t.name + "#" + n, t);
        }
    }

    static IEnumerable<Transform> Roots() => SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform);

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    public static string FindDataRoot()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "StreamingAssets"))) return Path.Combine(d.FullName, "src");
        return Path.Combine(Directory.GetCurrentDirectory(), "src");
    }
}
