// The start: the host's part. Builds each scene's objects in code (Scenes.cs) and plays them from
// commands typed one a line, as a player would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Scene builders are registered before Main runs, so the first "scene" command already finds
    /// its builder.
    /// </summary>
    static Program() => Scenes.Register();

    public static void Main()
    {
        // ReadLine gives null at end of input; a failed line does not stop the loop, since Run
        // catches its own errors.
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    /// <summary>Runs one command; all but wait play one frame after it.</summary>
    public static void Run(string line)
    {
        // Text after '#' is dropped; a blank or comment-only line returns before any frame is
        // played.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    break;
                case "wait":
                    // wait, click and key play their own frames and skip the trailing one; "wait
                    // 0.5" plays 30 frames at 60 per second.
                    Host.Play(Number(words[1]));
                    return;
                case "click":
                    Tap(KeyCode.Mouse0);
                    return;
                case "key":
                    Tap(Enum.Parse<KeyCode>(words[1]));
                    return;
                case "send":
                    Send(Find(words[1]), words[2], words.ElementAtOrDefault(3));
                    break;
                case "point":
                    Point(Find(words[1]), words[2]);
                    break;
                case "drag":
                    Find(words[1]).transform.SetParent(Find(words[2]).transform);
                    break;
                case "move":
                    var t = Find(words[1]).transform;
                    t.position = new Vector3(Number(words[2]), Number(words[3]), t.position.z);
                    break;
                case "pick":
                    // Picks the first in-scene inventory cell whose item ID equals the word, then
                    // selects it.
                    var cell = UnityEngine.Object.FindObjectsOfType<InventoryItem>().FirstOrDefault(i => i.item.ID == words[1]);
                    (cell ?? throw new ArgumentException($"no inventory cell shows {words[1]}")).Select();
                    break;
                default:
                    throw new ArgumentException($"unknown command {words[0]}");
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a script's exception, so the inner one carries the real message; a
            // failed command plays no frame.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine($"[error] {line.Trim()}: {e.Message}");
            return;
        }
        Host.Frame();
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same in every locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string path) => Host.Find(path) ?? throw new ArgumentException($"no active object {path}");

    /// <summary>Pressed for one frame, released the next.</summary>
    static void Tap(KeyCode key)
    {
        // The press is seen by Update in the first frame and the release in the second, since Host
        // clears both sets after each frame.
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
        Host.Frame();
    }

    /// <summary>A UI event: calls the public method of the object's component that has it.</summary>
    static void Send(GameObject target, string method, string argument)
    {
        // Takes the first matching method across the components in order; its parameter count must
        // equal the number of arguments given, zero or one.
        var found = target.GetComponents<MonoBehaviour>()
            .SelectMany(c => c.GetType().GetMethods().Where(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1)).Select(m => (c, m)))
            .FirstOrDefault();
        if (found.m == null) throw new ArgumentException($"{target.name} has no method {method}");
        // A float parameter gets the parsed number and any other gets the string as typed; a
        // non-void result is printed.
        var arguments = argument == null ? null : new object[] { found.m.GetParameters()[0].ParameterType == typeof(float) ? Number(argument) : argument };
        var result = found.m.Invoke(found.c, arguments);
        if (found.m.ReturnType != typeof(void)) Console.WriteLine(result);
    }

    static void Point(GameObject target, string kind)
    {
        // Every handler of the kind on this object is called with one fresh event; its children
        // get nothing.
        var data = new PointerEventData();
        if (kind == "down") foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        else if (kind == "enter") foreach (var h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        else if (kind == "up") foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        else throw new ArgumentException($"no pointer event {kind}");
    }
}
