// The host: does the Unity player's part (stand-in servers, the scene, the player loop) and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using Stubs.Servers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The phone's locale: the game parses the dates it formats (TimerCenter, FreeTimeSlot)
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        StubServers.StartMissing(Application.persistentDataPath);
        try
        {
            Scene.Build();
            var commands = new Commands();
            commands.Frames(Commands.After);
            string line;
            while ((line = Console.ReadLine()) != null && commands.Execute(line, Console.Out))
            {
            }
            if (line == null)
                commands.Execute("quit", Console.Out);
        }
        finally
        {
            StubServers.StopAll();
        }
    }
}

/// <summary>
/// The typed commands: screen, tap NAME, hold NAME SECONDS, type NAME TEXT, key KEY, wait SECONDS, quit. After
/// each one a few frames run, so that its immediate effects show. NAME is an object's name (a panel's button also
/// by the part before ':') or the end of its path; the first visible one in hierarchy order is taken.
/// </summary>
public class Commands
{
    // One frame of game time, and the frames run after each command
    public const float Step = 1f / 30;
    public const int After = 5;

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Player.Frame(Step);
    }

    /// <summary>
    /// Runs one command line, writing what it shows or its error to output; false once the game has quit.
    /// </summary>
    public bool Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        output.WriteLine("> " + string.Join(" ", words));
        string error = null;
        float seconds = 0;
        GameObject target = null;
        switch (words[0])
        {
            case "screen":
                Show(output);
                return true;
            case "quit":
                Player.Quit();
                PlayerPrefs.Save();
                return false;
            case "wait" when words.Length == 2 && Seconds(words[1], out seconds):
                Frames((int)Math.Round(seconds / Step));
                break;
            case "key" when words.Length == 2:
                if (Enum.TryParse(words[1], true, out KeyCode key))
                    Input.Press(key);
                else
                    error = "no key " + words[1];
                break;
            case "tap" when words.Length == 2:
            case "hold" when words.Length == 3 && Seconds(words[2], out seconds):
                target = Find(words[1], Pressable);
                if (target == null)
                {
                    error = "nothing active and interactable named " + words[1];
                    break;
                }
                Input.Click();
                Pointer.Down(target);
                Frames((int)Math.Round(seconds / Step));
                Pointer.Up(target);
                Pointer.Click(target);
                break;
            case "type" when words.Length == 3:
                target = Find(words[1], go => go.GetComponent<InputField>() != null);
                if (target == null)
                    error = "no input field named " + words[1];
                else
                    target.GetComponent<InputField>().text = words[2];
                break;
            default:
                error = "unknown command or arguments; use screen, tap NAME, hold NAME SECONDS, type NAME TEXT, key KEY, wait SECONDS, quit";
                break;
        }
        if (error != null)
            output.WriteLine("error: " + error);
        Frames(After);
        return true;
    }

    static bool Seconds(string text, out float seconds)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;
    }

    /// <summary>
    /// The first visible object, in hierarchy order, named name (or that part of it before ':') or whose path ends
    /// with name, for which fits holds; null where there is none.
    /// </summary>
    public static GameObject Find(string name, Func<GameObject, bool> fits)
    {
        foreach (var (go, path) in Visible())
        {
            string shortPath = string.Join("/", path.Split('/').Select(n => n.Split(':')[0]));
            if ((go.name.Split(':')[0] == name || ("/" + path).EndsWith("/" + name) || ("/" + shortPath).EndsWith("/" + name)) && fits(go))
                return go;
        }
        return null;
    }

    /// <summary>
    /// The objects a person sees, in hierarchy order, with their paths: active, not scaled to nothing, not faded out.
    /// </summary>
    public static IEnumerable<(GameObject, string)> Visible()
    {
        foreach (GameObject root in Player.Roots.ToList())
            foreach (var seen in Visible(root.transform, root.name))
                yield return seen;
    }

    static IEnumerable<(GameObject, string)> Visible(Transform t, string path)
    {
        var group = t.GetComponent<CanvasGroup>();
        if (!t.gameObject.activeSelf || t.localScale.x == 0 || t.localScale.y == 0 || (group != null && group.alpha == 0))
            yield break;
        yield return (t.gameObject, path);
        for (int i = 0; i < t.childCount; i++)
            foreach (var seen in Visible(t.GetChild(i), path + "/" + t.GetChild(i).name))
                yield return seen;
    }

    // A pointer press reaches it: a pointer handler on the object, enabled, and interactable where it is a Selectable
    static bool Pressable(GameObject go)
    {
        return go.GetComponents<Behaviour>().Any(c => c.isActiveAndEnabled
            && (c is Selectable s ? s.IsInteractable() : c is IPointerDownHandler || c is IPointerClickHandler));
    }

    // What a person sees of each visible object: its texts, controls, pictures and fills, reels, web page and what it plays
    static void Show(TextWriter output)
    {
        foreach (var (go, path) in Visible())
        {
            var parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                // A disabled or transparent graphic shows nothing; a disabled control shows as not pressable
                if ((c is Behaviour b && !b.enabled && !(c is Selectable)) || (c is Graphic g && g.color.a == 0))
                    continue;
                switch (c)
                {
                    case Text text when text.text != "":
                        parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
                        break;
                    case Button _:
                    case Toggle _:
                        string state = c is Toggle toggle ? (toggle.isOn ? " on" : " off") : "";
                        parts.Add("[" + c.GetType().Name.ToLowerInvariant() + state + (Pressable(go) ? "" : ", not pressable") + "]");
                        break;
                    case Slider slider:
                        parts.Add("[slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
                        break;
                    case InputField input:
                        parts.Add("[input \"" + input.text + "\"]");
                        break;
                    case Line line:
                        // The reel's symbols from top to bottom
                        parts.Add("[reel " + string.Join(" ", line.items.OrderByDescending(t => t.transform.localPosition.y).Select(t => t.TileType)) + "]");
                        break;
                    case Image _ when go.GetComponent<Tile>() != null:
                        break;
                    case Image image:
                        // A button's or toggle's picture is the control itself
                        if (image.fillAmount < 1 || go.GetComponent<Selectable>() == null)
                            parts.Add("[picture" + (image.fillAmount < 1 ? ", fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + "]");
                        break;
                    case RawImage raw when raw.texture != null:
                        parts.Add("[picture " + raw.texture.width + "x" + raw.texture.height + "]");
                        break;
                    case UniWebView web when web.Shown:
                        parts.Add("[web page " + web.Url + "]");
                        break;
                    case Animator animator when animator.lastTrigger != null:
                        parts.Add("[trigger " + animator.lastTrigger + "]");
                        break;
                    case Animation animation when animation.lastPlayed != null:
                        parts.Add("[animation " + animation.lastPlayed + "]");
                        break;
                    case SkeletonGraphic spine:
                        parts.AddRange(spine.AnimationState.Tracks.Values.Select(a => "[spine " + a.Name + (a.Loop ? " looping" : "") + "]"));
                        break;
                    case AudioSource audio when audio.lastPlayed != null:
                        parts.Add("[sound " + audio.lastPlayed + "]");
                        break;
                }
            }
            if (parts.Count > 0)
                output.WriteLine(path + " " + string.Join(" ", parts));
        }
    }
}
