// The program's start: a short host that does the engine's part and no more. It loads a scene
// built in code (Scenes.cs), runs frames at 60 a second in real time, and hands the commands read
// from standard input, one a line, to the scripts. See README.md for the commands.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Frames and commands share one thread, and the class's static state (the clock and the frame
/// count) belongs to it alone.
/// </summary>
public static class Program
{
    /// <summary>
    /// Started when the class is first used; Frame sets the game time, frames / 60 seconds, against
    /// this real time to pace the run.
    /// </summary>
    static readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Counts every frame run by the host, including those inside the wait and load commands, so
    /// real-time pacing counts them too.
    /// </summary>
    static long frames;

    static void Main(string[] args)
    {
        Scenes.Register();
        // LoadScene only queues the scene, so Register must come first; the scene is built by the
        // first Frame below. With no argument, the scene is "Menu".
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Menu");
        var commands = new BlockingCollection<string>();
        // ReadLine blocks, so input is read on its own thread; as a background thread it does not
        // keep the process alive when Main returns.
        new Thread(() =>
        {
            for (string input; (input = Console.ReadLine()) != null;)
            {
                commands.Add(input);
            }
            // At end of input the collection is marked complete, and once its last queued line is
            // taken IsCompleted ends the loop in Main.
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        // The scene is built before any command runs, so the first command can find its objects.
        Frame();
        while (!commands.IsCompleted)
        {
            // Lines already queued run one after another with no frame between them; frames run
            // only while the queue is empty.
            if (commands.TryTake(out var line))
            {
                Run(line);
            }
            else
            {
                Frame();
            }
        }
    }

    /// <summary>
    /// One frame of 1/60 s, then a sleep until the clock catches up with game time.
    /// </summary>
    static void Frame()
    {
        Engine.Frame(1f / 60);
        frames++;
        // After 120 frames game time is 2000 ms; if the clock reads 1990 ms, the frame sleeps 10.
        // A negative value, when the clock is ahead, means no sleep and no skipped frames.
        long ahead = frames * 1000 / 60 - clock.ElapsedMilliseconds;
        if (ahead > 0)
        {
            Thread.Sleep((int)ahead);
        }
    }

    static void Run(string line)
    {
        // Repeated spaces give no empty words; a missing word throws an index error, which the
        // catch below reports.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "click":
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "type":
                    // Splitting into at most three parts keeps spaces inside the typed text; with
                    // no text the field is emptied.
                    var typed = line.Trim().Split(' ', 3);
                    Get(words[1]).GetComponent<InputField>().text = typed.Length > 2 ? typed[2] : "";
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    // Seconds become whole frames: 0.5 gives 30 frames, and anything under 1/60 s
                    // gives none.
                    for (int n = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); n > 0; n--)
                    {
                        Frame();
                    }
                    break;
                case "trigger":
                    if (words[1] != "enter" && words[1] != "exit")
                    {
                        throw new ArgumentException("say enter or exit");
                    }
                    // The scripts on the first named object get the message, with the second
                    // object's collider as the other.
                    Engine.Touch(Get(words[2]).GetComponent<Collider2D>(), Get(words[3]).GetComponent<Collider2D>(), words[1] == "enter");
                    break;
                case "rotate":
                    Get(words[1]).GetComponent<Rigidbody2D>().rotation = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "show":
                    Show();
                    break;
                case "set":
                    var (receiver, type, member) = Resolve(words[1]);
                    var field = type.GetField(member) ?? throw new ArgumentException("no public field " + member);
                    field.SetValue(receiver, Argument(words[2], field.FieldType));
                    break;
                case "load":
                    SceneManager.LoadScene(words[1]);
                    // One frame builds the new scene, so the next command sees it.
                    Frame();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a script's exception, so its inner message is shown when there is
            // one.
            Console.WriteLine("cannot run \"" + line + "\": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// What a button does: calls the public method on the scene's component of that type, or on
    /// the object of that name; an IEnumerator it returns is started as a coroutine.
    /// </summary>
    static void Click(string target, string arg)
    {
        var (receiver, type, member) = Resolve(target);
        // Methods are matched by name and argument count alone; among overloads with the same
        // count, the first found is used.
        var method = type.GetMethods().FirstOrDefault(m => m.Name == member && m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new ArgumentException("no public " + member + " taking " + (arg == null ? "no" : "one") + " argument");
        var result = method.Invoke(receiver, arg == null ? null : new[] { Argument(arg, method.GetParameters()[0].ParameterType) });
        if (result is IEnumerator routine)
        {
            ((MonoBehaviour)receiver).StartCoroutine(routine);
        }
    }

    /// <summary>
    /// TYPE.MEMBER: a component in the scene, an object by name, or a static class such as
    /// GlobalData.
    /// </summary>
    static (object, Type, string) Resolve(string target)
    {
        // For "Shop_Manager.SelectWindow" the name is "Shop_Manager" and the member
        // "SelectWindow"; with no dot the name is empty and the member is the whole target.
        string name = target.Substring(0, Math.Max(0, target.LastIndexOf('.')));
        // A component whose type name matches wins over an object of that name.
        object receiver = Engine.objects.SelectMany(obj => obj.components).FirstOrDefault(c => c.GetType().Name == name) ?? (object)Scenes.Find(name);
        // A class is looked up by its full name in the assembly of GlobalData; its receiver stays
        // null, so only static members work.
        var type = receiver?.GetType() ?? typeof(GlobalData).Assembly.GetType(name) ?? throw new ArgumentException("no component, object or class named " + name);
        return (receiver, type, target.Substring(target.LastIndexOf('.') + 1));
    }

    static object Argument(string arg, Type type)
    {
        // An Image argument names an object; any other text is converted with the invariant
        // culture, so "0.5" becomes a float.
        return type == typeof(Image) ? Get(arg).GetComponent<Image>() : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static GameObject Get(string name)
    {
        return Scenes.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>
    /// The screen as text: each active object by its path, with what its components show.
    /// </summary>
    static void Show()
    {
        // Only root objects start a path; their children are reached by the recursion.
        foreach (var obj in Engine.objects.Where(obj => obj.transform.parent == null))
        {
            Show(obj.transform, obj.name);
        }
    }

    static void Show(Transform transform, string path)
    {
        // An inactive object is left out together with all its children.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        var line = path;
        foreach (var component in transform.gameObject.components)
        {
            line += component switch
            {
                Text text => " text=\"" + text.text + "\"",
                InputField input => " input=\"" + input.text + "\"",
                Image image => " sprite=" + image.sprite?.name + " color=" + image.color + " fill=" + image.fillAmount.ToString(CultureInfo.InvariantCulture) + (image.enabled ? "" : " (disabled)"),
                SpriteRenderer sprite => " color=" + sprite.color,
                Rigidbody2D body => " body=" + body.bodyType + " rotation=" + body.rotation.ToString(CultureInfo.InvariantCulture) + " force=" + body.totalForce,
                Collider2D collider => " collider" + (collider.enabled ? "" : " (disabled)") + (collider.isTrigger ? " trigger" : ""),
                Fall crate => " roll=" + crate.xiangzi,
                _ => ""
            };
        }
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
        {
            // A child's path is its parent's path, a slash and its own name.
            Show(transform.GetChild(i), path + "/" + transform.GetChild(i).gameObject.name);
        }
    }
}
