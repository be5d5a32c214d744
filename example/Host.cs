// The example host: does the engine's part of a run. It builds the scene, runs the frame loop at
// 60 frames a second and takes typed commands as the player's taps.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the engine's frame loop for a timed number of frames and replays text commands as the
/// player's taps, clicks and field edits.
/// </summary>
public class Host
{
    /// <summary>
    /// Fixed step for every frame this host runs. Wait(0.5f) runs 0.5 / (1/60) = 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    /// <summary>
    /// Scene root built once in the constructor. Find, Show and PathOf search only beneath it.
    /// </summary>
    private readonly GameObject root;

    public Host()
    {
        root = Scene.Build();
    }

    /// <summary>Runs frames for the given seconds of play.</summary>
    public void Wait(float seconds)
    {
        // The frame count is rounded to the nearest whole frame, so Wait(0.01f) gives 0.6, which
        // rounds to 1 frame. Zero or negative seconds run no frames.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
        {
            EngineLoop.Frame(FrameTime);
        }
    }

    /// <summary>Runs one command line; every command but wait and show is followed by one frame.</summary>
    public void Run(string line)
    {
        // Text after '#' is dropped before splitting. A blank or comment-only line yields no words
        // and returns without running a frame.
        int hash = line.IndexOf('#');
        string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Null for one-word commands. Commands that parse it then throw, and Program's loop
        // reports that as a bad command.
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                // wait runs its own frames and show only prints, so both return here and skip the
                // shared frame at the end.
                Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
            case "click":
                // click needs both an object and a method. Without them it prints the usage and
                // runs no frame.
                if (words.Length < 3)
                {
                    Console.WriteLine("usage: click OBJECT METHOD");
                    return;
                }
                Click(arg, words[2]);
                break;
            case "type":
                // Words after the object name are joined with single spaces, so runs of spaces or
                // tabs collapse. No text gives an empty string.
                Type(arg, string.Join(" ", words.Skip(2)));
                break;
            case "press":
            case "release":
                Touch(words[0] == "press");
                break;
            case "key":
                // Enum.Parse ignores case here, so "key space" and "key Space" give the same
                // KeyCode. An unknown name throws.
                EngineLoop.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "pause":
            case "resume":
                EngineLoop.ApplicationPause(words[0] == "pause");
                break;
            case "platform":
                Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), arg, true);
                break;
            case "language":
                Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), arg, true);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // One frame after each accepted command lets the engine react before the next line is
        // read.
        EngineLoop.Frame(FrameTime);
    }

    /// <summary>The scene object of that name that is on screen, or null.</summary>
    public GameObject Find(string name)
    {
        // Without includeInactive, GetComponentsInChildren skips inactive objects, so hidden
        // panels are not found. The root itself is included, and when names repeat the first match
        // in hierarchy order wins.
        return root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    private void Click(string name, string method)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine(name + " is not on screen");
        }
        else if (!EngineLoop.Send(target, method, null))
        {
            // A false result from Send is reported as the object having no such method.
            Console.WriteLine(name + " has no " + method);
        }
    }

    private void Type(string name, string text)
    {
        GameObject target = Find(name);
        // The components are tried in a fixed order: input field, then toggle, then slider. An
        // object with an InputField always takes the raw text.
        InputField field = target == null ? null : target.GetComponent<InputField>();
        Toggle toggle = target == null ? null : target.GetComponent<Toggle>();
        Slider slider = target == null ? null : target.GetComponent<Slider>();
        bool isOn;
        float value;
        if (field != null)
        {
            field.text = text;
        }
        else if (toggle != null && bool.TryParse(text, out isOn))
        {
            // bool.TryParse accepts "true" or "false" in any case. Any other text falls through to
            // the slider test.
            toggle.isOn = isOn;
        }
        else if (slider != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            // The number is parsed with the invariant culture, so "0.5" works and "0,5" does not.
            slider.value = value;
        }
        else
        {
            // Also reached when the object is not on screen at all.
            Console.WriteLine(name + " is not an input field, toggle (true or false) or slider (a number) on screen");
        }
    }

    private void Touch(bool down)
    {
        // GamePanel is found only while it is active, so press and release report an error outside
        // the game screen.
        GameObject panel = Find("GamePanel");
        if (panel == null)
        {
            Console.WriteLine("the game screen is not shown");
            return;
        }
        EngineLoop.Send(panel, down ? "OnTouchDown" : "OnTouchUp", null);
    }

    /// <summary>The state, then each active Text as "path: text" and each active Image as "path [image]".</summary>
    public void Show()
    {
        Console.WriteLine("state: " + GameStatus.currentState + "  score: " + GameStatus.score + "  gold: " + GameStatus.gold);
        foreach (Transform t in root.GetComponentsInChildren<Transform>())
        {
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                // An object with both an active Text and an active Image prints two lines.
                Console.WriteLine(PathOf(t) + ": " + text.text);
            }
            Image image = t.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                Console.WriteLine(PathOf(t) + " [image]");
            }
        }
    }

    private string PathOf(Transform t)
    {
        // Builds the path by walking up the parents until a direct child of the root is reached.
        // An object at Scene/UI/GamePanel/Score prints as "UI/GamePanel/Score".
        return t.parent == root.transform ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
