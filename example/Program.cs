/*
 * Drives the game from a console: it resets the host with a save folder under the working
 * directory and passes the first argument on as LaunchUrl. It then loads the Splash scene, runs
 * one frame, and reads commands line by line until input ends or a quit is requested. Each command
 * is echoed with "> " and run by Execute. An exception it throws is printed with "! " and the loop
 * goes on. Targets are found through Newest, which sees only objects active in the hierarchy, and
 * most commands step a frame so the game reacts before the next line is read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: sets the save folder and the clock, loads the first scene,
/// runs frames and takes typed commands from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.Reset(Path.Combine(Directory.GetCurrentDirectory(), "save"));
        // With no argument LaunchUrl is null.
        EngineHost.LaunchUrl = args.Length > 0 ? args[0] : null;
        EngineHost.LoadFirstScene("Splash");
        EngineHost.Step();

        string line;
        // QuitRequested is tested before reading, so a quit command ends the loop without waiting
        // for another line. ReadLine returns null at end of input, which also ends it.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines are skipped and not echoed.
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        // When input ran out without a quit command, the host is quit here, so both ways out of
        // the loop end with a quit.
        if (!EngineHost.QuitRequested)
        {
            EngineHost.Quit();
        }
    }

    /// <summary>
    /// Runs one typed command.
    /// </summary>
    public static void Execute(string line)
    {
        // At most four words, empty ones dropped: words[0] is the command and words[1] its first
        // argument. A missing argument throws IndexOutOfRangeException, which Main prints.
        var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same on every locale.
                EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                // The name is everything after the first space, so "click Play Again" works, and
                // clicking may also match a button by its shown text.
                Click(Newest(line.Split(' ', 2)[1].Trim(), true));
                EngineHost.Tap();
                EngineHost.Step();
                break;
            case "type":
                // The name is a single word, and the text is the rest after it with inner spaces
                // kept: "type Field hello world" types "hello world". No text gives an empty
                // string.
                TypeInto(Newest(words[1]), line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) ?? string.Empty);
                EngineHost.Step();
                break;
            case "back":
                EngineHost.PressKey(KeyCode.Escape);
                EngineHost.Step();
                break;
            case "list":
                List();
                break;
            case "quit":
                EngineHost.Quit();
                break;
            default:
                Console.WriteLine("! commands: wait SECONDS, click NAME, type NAME TEXT, back, list, quit");
                break;
        }
    }

    /// <summary>
    /// The newest active object of that name, or when clicking, the newest active interactable button that shows that text.
    /// </summary>
    public static GameObject Newest(string name, bool shown = false)
    {
        var live = EngineHost.AllGameObjects().Where(x => x.activeInHierarchy).ToArray();
        // An exact name match wins over shown text, and LastOrDefault takes the last match in
        // AllGameObjects order. The text fallback is used only for clicks and needs an
        // interactable Button on the object plus a Text on it or a child whose text equals the
        // name exactly.
        var found = live.LastOrDefault(x => x.name == name) ?? (shown ? live.LastOrDefault(x =>
            x.GetComponents<MonoBehaviour>().OfType<Button>().Any(b => b.interactable)
            && x.GetComponentsInChildren<Text>().Any(t => t.text == name)) : null);
        if (found == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return found;
    }

    private static void Click(GameObject target)
    {
        var components = target.GetComponents<MonoBehaviour>();
        // A Button takes precedence, and the object's pointer handlers are then not called.
        var button = components.OfType<Button>().FirstOrDefault();
        if (button != null)
        {
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
            else
            {
                // Execute still taps and steps after this message.
                Console.WriteLine("! " + target.name + " is not interactable");
            }
            return;
        }
        // Without a Button, pointer down, up and click go in that order to handlers on this object
        // only, not its children, with event data built on a null event system.
        var data = new PointerEventData(null);
        foreach (var handler in components.OfType<IPointerDownHandler>())
        {
            handler.OnPointerDown(data);
        }
        foreach (var handler in components.OfType<IPointerUpHandler>())
        {
            handler.OnPointerUp(data);
        }
        foreach (var handler in components.OfType<IPointerClickHandler>())
        {
            handler.OnPointerClick(data);
        }
    }

    /// <summary>
    /// Types into an InputField, or sets a Slider's value (a number) as dragging it would.
    /// </summary>
    private static void TypeInto(GameObject target, string text)
    {
        var components = target.GetComponents<MonoBehaviour>();
        // A Slider is checked before an InputField, and text that isn't a number throws
        // FormatException.
        var slider = components.OfType<Slider>().FirstOrDefault();
        if (slider != null)
        {
            slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            return;
        }
        // First throws when the object has neither a Slider nor an InputField, and Main prints
        // that.
        var field = components.OfType<InputField>().First();
        field.text = text;
        // The listeners get field.text, the value the field kept, rather than the raw argument,
        // first as a change and then as an end of edit.
        field.onValueChanged.Invoke(field.text);
        field.onEndEdit.Invoke(field.text);
    }

    private static void List()
    {
        // List reads only components on active objects themselves, and it shows texts as
        // name="text" and buttons that can't be clicked with " (off)".
        var live = EngineHost.AllGameObjects().Where(x => x.activeInHierarchy).ToList();
        Console.WriteLine("scene: " + EngineHost.CurrentScene);
        var dialogs = live.SelectMany(x => x.GetComponents<MonoBehaviour>().OfType<DialogBase>()).Select(x => x.DialogType.ToString());
        Console.WriteLine("dialogs: " + string.Join(", ", dialogs));
        var buttons = live.SelectMany(x => x.GetComponents<MonoBehaviour>().OfType<Button>())
            .Select(x => x.gameObject.name + (x.interactable ? string.Empty : " (off)"));
        Console.WriteLine("buttons: " + string.Join(", ", buttons));
        var texts = live.SelectMany(x => x.GetComponents<MonoBehaviour>().OfType<Text>())
            .Where(x => !string.IsNullOrEmpty(x.text)).Select(x => x.gameObject.name + "=\"" + x.text + "\"");
        Console.WriteLine("texts: " + string.Join(", ", texts));
    }
}
