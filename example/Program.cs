// The start: where Unity would load the first scene, this starts the server stand-in, registers the scene and prefab
// tables, loads "Login" (or the scene named on the command line) and runs frames in real time, reading typed commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var server = new GameServer.Server();
        // The port comes from GAME_SERVER_PORT, or 17171 when it is unset; a value that is not an
        // integer makes int.Parse throw before any scene loads.
        server.Start(int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "17171"));
        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? args[0] : "Login");

        var commands = new BlockingCollection<string>();
        // Console input is read on its own thread so that the frame loop never blocks on ReadLine.
        // When input ends, ReadLine gives null and "quit" is queued, so closing standard input
        // stops the program. IsBackground keeps this thread from holding the process open.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) commands.Add(l); commands.Add("quit"); }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0;
        // Each frame sleeps 15 ms, then advances the engine by the real time since the last frame,
        // capped at 0.1 s. For example, after a 0.5 s stall the engine sees 0.1. The frames run
        // inside wait and drag share `last` with these.
        Action frame = () =>
        {
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)Math.Min(now - last, 0.1));
            last = now;
        };
        // Each pass runs one frame and takes at most one queued command, so commands are handled
        // one per frame.
        while (!Application.quitRequested)
        {
            frame();
            if (!commands.TryTake(out string line)) continue;
            // The line is split into at most three words, so the TEXT of `type PATH TEXT` keeps
            // its spaces: "type a/b hello world" gives "type", "a/b" and "hello world".
            string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Any failure prints as "word: message" and the loop goes on. Failures include a
            // missing argument, a number that does not parse, or a null object reaching
            // GetComponent.
            try
            {
                switch (w[0])
                {
                    case "quit": server.Stop(); return 0;
                    case "show": Show(); break;
                    case "click":
                        GameObject tapped = Found(w[1]);
                        // A found object with a disabled collider gets only a notice. A missing
                        // object sends nothing, since Found has already printed why.
                        if (tapped != null && !Tappable(tapped)) Console.WriteLine("click: " + w[1] + " has its collider off, the tap does nothing");
                        else tapped?.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                        break;
                    // `type PATH` with no text sets the value to the empty string.
                    case "type": Found(w[1]).GetComponent<UIInput>().value = w.Length > 2 ? w[2] : ""; break;
                    case "wait":
                        double until = clock.Elapsed.TotalSeconds + double.Parse(w[1], CultureInfo.InvariantCulture);
                        while (clock.Elapsed.TotalSeconds < until) frame();
                        break;
                    case "message":
                        // The line is split again into four words so that ARG keeps its spaces;
                        // without an ARG, null is sent.
                        string[] m = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                        Found(m[1])?.SendMessage(m[2], m.Length > 3 ? m[3] : null, SendMessageOptions.DontRequireReceiver);
                        break;
                    case "drag":
                        // drag PATH X Y [HOLD]: press the object with the pointer at the screen's centre, hold HOLD seconds, move the
                        // pointer to screen point (X, Y), let go
                        string[] d = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        GameObject target = Found(d[1]);
                        if (target == null) break;
                        // Integer division sets the centre: for an 800x600 screen the press starts
                        // at (400, 300).
                        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                        Input.SetMouseButton(0, true);
                        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                        double held = clock.Elapsed.TotalSeconds + (d.Length > 4 ? double.Parse(d[4], CultureInfo.InvariantCulture) : 0);
                        // The do-while runs at least one frame between press and drag, even when
                        // HOLD is absent and so is 0.
                        do frame(); while (clock.Elapsed.TotalSeconds < held);
                        Vector3 to = new Vector3(float.Parse(d[2], CultureInfo.InvariantCulture), float.Parse(d[3], CultureInfo.InvariantCulture), 0);
                        // The drag delta is measured from the press point: with the pointer at
                        // (400, 300) and "drag P 500 300", OnDrag gets (100, 0).
                        Vector3 delta = to - Input.mousePosition;
                        Input.mousePosition = to;
                        target.SendMessage("OnDrag", new Vector2(delta.x, delta.y), SendMessageOptions.DontRequireReceiver);
                        // One frame runs with the pointer at its new place before the button is
                        // released.
                        frame();
                        Input.SetMouseButton(0, false);
                        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                        break;
                    default: Console.WriteLine("commands: show, click PATH, type PATH TEXT, drag PATH X Y [HOLD], wait SECONDS, message OBJECT METHOD [ARG], quit"); break;
                }
            }
            catch (Exception e) { Console.WriteLine(w[0] + ": " + e.Message); }
        }
        // This line is reached when Application.quitRequested ends the loop, as opposed to the
        // quit command.
        server.Stop();
        return 0;
    }

    // An active object by its path as `show` prints it; "name[2]" is the third active child of that name.
    public static GameObject Find(string path)
    {
        GameObject found = null;
        IEnumerable<Transform> level = Engine.Roots().Select(r => r.transform);
        // Each path part is looked up only among the children of the previous match, starting from
        // the scene roots. A missing part stops the search with null.
        foreach (string part in path.Split('/'))
        {
            var m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
            string name = m.Success ? m.Groups[1].Value : part;
            // Inactive objects are skipped and not counted, matching how Show numbers them. For
            // example, "Panel/btn[1]" picks the second active "btn" under the first active root
            // "Panel", and an index past the end gives null.
            found = level.Where(t => t.name == name && t.gameObject.activeSelf).Select(t => t.gameObject).ElementAtOrDefault(m.Success ? int.Parse(m.Groups[2].Value) : 0);
            if (found == null) break;
            level = found.transform.Cast<Transform>();
        }
        return found;
    }

    // A device's tap reaches an object only through its collider: one whose collider is off takes no tap.
    public static bool Tappable(GameObject go) { return go.GetComponents<Collider>().All(c => c.enabled); }

    /// <summary>
    /// Found is the same as Find, but it prints a notice when nothing matches.
    /// </summary>
    static GameObject Found(string path)
    {
        GameObject go = Find(path);
        if (go == null) Console.WriteLine("no active object " + path);
        return go;
    }

    /// <summary>
    /// Returns null when the object has none of that component.
    /// </summary>
    static T First<T>(T[] found) where T : Component { return found.Length > 0 ? found[0] : null; }

    // The active objects by path, with each label's text, input's value, toggle's value and sprite's name.
    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject root in Engine.Roots()) Show(root, root.name);
    }

    static void Show(GameObject go, string path)
    {
        // An inactive object hides its whole subtree, just as Find cannot reach it.
        if (!go.activeSelf) return;
        string line = path;
        UILabel label = First(go.GetComponents<UILabel>());
        // Labels and sprites are printed only while enabled; inputs and toggles are printed either
        // way.
        if (label != null && label.enabled) line += "  label=\"" + label.text + "\"";
        UIInput input = First(go.GetComponents<UIInput>());
        if (input != null) line += "  input=\"" + input.value + "\"";
        UIToggle toggle = First(go.GetComponents<UIToggle>());
        if (toggle != null) line += "  toggle=" + toggle.value;
        UISprite sprite = First(go.GetComponents<UISprite>());
        if (sprite != null && sprite.enabled) line += "  sprite=" + sprite.spriteName;
        Console.WriteLine(line);
        var seen = new Dictionary<string, int>();
        foreach (Transform c in go.transform)
        {
            if (!c.gameObject.activeSelf) continue;
            // The first active child of a name counts 0 and gets no suffix; the next gets "[1]".
            // This gives the same paths that Find resolves.
            seen[c.name] = seen.TryGetValue(c.name, out int n) ? n + 1 : 0;
            Show(c.gameObject, path + "/" + c.name + (seen[c.name] > 0 ? "[" + seen[c.name] + "]" : ""));
        }
    }
}
