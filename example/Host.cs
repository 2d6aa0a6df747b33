/*
 * Sets up the player settings, the save folder and the two scenes, then turns each typed line into
 * one action on the running game: frames, a text dump of the visible UI, clicks, touches, keys,
 * slider moves, damage or app pause events. Command strips '#' comments and splits the line into
 * words, and Run dispatches on the first word. For input commands Run then steps one frame so the
 * game can react. Press, Drag and Release share the pressed object and a finger counter between
 * calls. Objects are addressed by path suffix through Find, and Start must run before any command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the engine stand-in as a player's device would: builds the scenes, runs frames and
/// turns typed commands into touches, clicks, keys and app events.
/// </summary>
public class Host
{
    /// <summary>
    /// Absolute path, fixed at construction; Start hands it to the game as persistentDataPath.
    /// </summary>
    private readonly string saveDir;
    /// <summary>
    /// Object from the last Press, kept so Release can send it onPress false; null while no touch
    /// is held.
    /// </summary>
    private GameObject pressed;
    /// <summary>
    /// Raised on each Press, so each new touch gets a fresh id; it starts at 0, so the first press
    /// uses finger 1.
    /// </summary>
    private int fingerId;

    public Host(string saveDir)
    {
        // A relative argument such as "save" is resolved against the working directory now, so a
        // later directory change does not move the saves.
        this.saveDir = Path.GetFullPath(saveDir);
    }

    /// <summary>Player settings, the save folder and the scenes, then the Login scene and its first frames.</summary>
    public void Start()
    {
        // Cleared before anything is registered, so objects and state from an earlier start do not
        // carry over.
        Engine.Reset();
        // Made before the game can read persistentDataPath; CreateDirectory does nothing when the
        // folder already exists.
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
        Application.bundleIdentifier = "com.example.shooter";
        Application.version = "1.0.0";
        Screen.width = 1280;
        Screen.height = 720;
        // Scene names map to builders; a scene is only built when the game loads it by this exact
        // name.
        SceneManager.Register("Login", Scenes.BuildLogin);
        SceneManager.Register("Map_00", Scenes.BuildMap);
        SceneManager.LoadFirst("Login");
        // Lets the Login objects run their first frames before the first typed command is read.
        Engine.Frames(5);
    }

    /// <summary>Runs one typed command; input commands are followed by one frame.</summary>
    public void Command(string line)
    {
        // Everything from '#' on is dropped, so a line holding only a comment becomes empty, is
        // not echoed and does nothing.
        int comment = line.IndexOf('#');
        if (comment >= 0)
        {
            line = line.Substring(0, comment);
        }
        // RemoveEmptyEntries makes repeated spaces or tabs yield no empty words, so words[1] is
        // always the first real argument.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        try
        {
            Run(words);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only these three errors are reported and skipped: a missing argument gives
            // IndexOutOfRangeException, a bad number FormatException, and an unknown key name or a
            // path Find cannot match ArgumentException; any other exception leaves Command.
            Console.WriteLine("cannot " + line.Trim() + ": " + e.Message);
        }
    }

    private void Run(string[] words)
    {
        // "frames", "show", "quit" and unknown words return at once; every other case breaks to
        // the single frame at the end.
        switch (words[0])
        {
            case "frames":
                Engine.Frames(int.Parse(words[1]));
                return;
            case "show":
                Console.Write(Show());
                return;
            case "click":
                Click(words[1]);
                break;
            case "press":
                Press(words[1], Number(words[2]), Number(words[3]));
                break;
            case "drag":
                Drag(Number(words[1]), Number(words[2]));
                break;
            case "release":
                Release();
                break;
            case "tap":
                Input.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0), true);
                break;
            case "key":
                // Enum.Parse matches the KeyCode name exactly, e.g. "key Escape"; an unknown name
                // throws ArgumentException, which Command reports.
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "slide":
                Slide(words[1], Number(words[2]));
                break;
            case "hurt":
                // Damages the player found through the main camera, so it works only once a scene
                // with that camera is loaded.
                Player().ApplyDamage(Number(words[1]));
                break;
            case "kill":
                Kill();
                break;
            case "pause":
                // The same pause message a device sends, with true for going to the background and
                // false (below) for coming back.
                Engine.SendToAll("OnApplicationPause", true);
                break;
            case "resume":
                Engine.SendToAll("OnApplicationPause", false);
                break;
            case "quit":
                // Returns without stepping a frame.
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // The input set above is read during this frame, and listeners' effects show up before the
        // next command.
        Engine.Frame();
    }

    private static float Number(string text)
    {
        // Invariant culture, so "0.5" parses the same whatever the system locale uses as decimal
        // mark.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static string PathOf(GameObject go)
    {
        // Walks up the parents, prefixing each name: "Label" under "panel" under "Root" gives
        // "Root/panel/Label".
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    /// <summary>The active object whose path ends with the given path.</summary>
    public static GameObject Find(string path)
    {
        // Objects are tried in Engine.Objects order and the first active match wins; the suffix
        // must start at a '/', so "Btn" matches ".../Btn" but not ".../goBtn".
        foreach (GameObject go in Engine.Objects)
        {
            string full = PathOf(go);
            if (go.activeInHierarchy && (full == path || full.EndsWith("/" + path)))
            {
                return go;
            }
        }
        throw new ArgumentException("no active object at " + path);
    }

    public void Click(string path)
    {
        GameObject go = Find(path);
        UIEventListener listener = go.GetComponent<UIEventListener>();
        // Set to -1, which NGUI uses for the left mouse button, so the handler sees a mouse click
        // rather than a touch; with no listener or no onClick nothing happens.
        UICamera.currentTouchID = -1;
        if (listener != null && listener.onClick != null)
        {
            listener.onClick(go);
        }
    }

    public void Press(string path, float x, float y)
    {
        // Find throws before fingerId changes, so a failed press leaves the finger counter and the
        // held object untouched.
        pressed = Find(path);
        fingerId++;
        // The touch is in place before onPress runs, so the handler can read the finger's
        // position.
        SetFinger(x, y);
        UIEventListener listener = pressed.GetComponent<UIEventListener>();
        if (listener != null && listener.onPress != null)
        {
            listener.onPress(pressed, true);
        }
    }

    public void Drag(float x, float y)
    {
        // Moves the current finger only; no press event is sent, and before any Press it uses
        // finger 0.
        SetFinger(x, y);
    }

    public void Release()
    {
        // The touch list is emptied first, so the finger is already gone when onPress false runs.
        Input.SetTouches(new List<Touch>());
        UIEventListener listener = pressed == null ? null : pressed.GetComponent<UIEventListener>();
        if (listener != null && listener.onPress != null)
        {
            listener.onPress(pressed, false);
        }
        // Cleared so a second Release sends no further event.
        pressed = null;
    }

    private void SetFinger(float x, float y)
    {
        Vector2 position = new Vector2(x, y);
        // NGUI's current touch and Input's touches get the same id and position, so code reading
        // either sees one finger.
        UICamera.currentTouchID = fingerId;
        UICamera.lastEventPosition = position;
        Input.SetTouches(new List<Touch> { new Touch { fingerId = fingerId, position = position } });
    }

    public void Slide(string path, float value)
    {
        UIProgressBar bar = Find(path).GetComponent<UIProgressBar>();
        // Sets the value and then calls onDragFinished, as the end of a real slider drag would.
        bar.value = value;
        if (bar.onDragFinished != null)
        {
            bar.onDragFinished();
        }
    }

    private static FPSPlayer Player()
    {
        // Main camera's CameraControl points at the player object; this holds only in the map
        // scene.
        return Camera.main.GetComponent<CameraControl>().playerObj.GetComponent<FPSPlayer>();
    }

    /// <summary>The nearest live NPC takes damage equal to its hit points.</summary>
    private static void Kill()
    {
        Vector3 at = Player().transform.position;
        CharacterDamage nearest = null;
        foreach (GameObject go in Engine.Objects)
        {
            CharacterDamage npc = go.GetComponent<CharacterDamage>();
            // Skips inactive and dead NPCs; with equal distances the one met first is kept.
            if (npc != null && go.activeInHierarchy && npc.hitPoints > 0
                && (nearest == null || Vector3.Distance(at, go.transform.position) < Vector3.Distance(at, nearest.transform.position)))
            {
                nearest = npc;
            }
        }
        if (nearest == null)
        {
            Console.WriteLine("no live NPC");
            return;
        }
        // Damage equals the NPC's current hitPoints, e.g. 35 for an NPC at 35.
        nearest.ApplyDamage(nearest.hitPoints);
    }

    /// <summary>Each active panel with its labels' texts, sprites' names, textures' sizes and toggles' values.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject go in Engine.Objects)
        {
            // Skips hidden objects and those with a shown ancestor, so each top shown object
            // prints one block and nested shown panels appear inside it.
            if (!IsShown(go) || Above(go.transform.parent))
            {
                continue;
            }
            string root = PathOf(go);
            text.AppendLine("[" + root + "]");
            foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>())
            {
                // Path relative to the block's root, so it starts with "/", e.g.
                // "/goWidgetRoot/title".
                string name = PathOf(widget.gameObject).Substring(root.Length);
                UILabel label = widget as UILabel;
                UISprite sprite = widget as UISprite;
                if (label != null)
                {
                    text.AppendLine("  " + name + " = \"" + label.text + "\"");
                }
                else if (sprite != null)
                {
                    text.AppendLine("  " + name + " sprite=" + sprite.spriteName + Extra(widget));
                }
                else if (widget is UITexture)
                {
                    Texture texture = ((UITexture)widget).mainTexture;
                    text.AppendLine("  " + name + " texture=" + texture.width + "x" + texture.height + Extra(widget));
                }
                else if (widget.alpha < 1f)
                {
                    text.AppendLine("  " + name + Extra(widget));
                }
            }
            foreach (UIToggle toggle in go.GetComponentsInChildren<UIToggle>())
            {
                text.AppendLine("  " + PathOf(toggle.gameObject).Substring(root.Length) + " toggle=" + toggle.value);
            }
            foreach (UIProgressBar bar in go.GetComponentsInChildren<UIProgressBar>())
            {
                // Two decimals, invariant, e.g. 0.5 prints as "0.50".
                text.AppendLine("  " + PathOf(bar.gameObject).Substring(root.Length) + " value=" + bar.value.ToString("F2", CultureInfo.InvariantCulture));
            }
        }
        return text.ToString();
    }

    /// <summary>A panel that is not a stack, or a widget whose root is showing.</summary>
    private static bool IsShown(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            return false;
        }
        PanelBase panel = go.GetComponent<PanelBase>();
        WidgetBase widget = go.GetComponent<WidgetBase>();
        // A panel stack is never a root of its own, so its panels become the roots; a widget
        // counts only while its goWidgetRoot is active, so a dialogue with its root off stays out.
        return (panel != null && !(panel is PanelStackBase)) || (widget != null && widget.goWidgetRoot != null && widget.goWidgetRoot.activeInHierarchy);
    }

    private static bool Above(Transform t)
    {
        // Starts at the given transform, which Show passes as the parent, so the object itself
        // never counts as above itself.
        for (; t != null; t = t.parent)
        {
            if (IsShown(t.gameObject))
            {
                return true;
            }
        }
        return false;
    }

    private static string Extra(UIWidget widget)
    {
        // World position, in Vector3's own text form.
        string extra = " at " + widget.transform.position;
        if (widget.alpha < 1f)
        {
            extra += " alpha=" + widget.alpha.ToString("F2", CultureInfo.InvariantCulture);
        }
        // Colour and alpha are printed only when they differ from opaque white, keeping ordinary
        // widgets short.
        if (widget.color != Color.white)
        {
            extra += " color=" + widget.color;
        }
        // A width other than UIWidget's default, e.g. the crosshair's spread.
        if (widget.width != 100)
        {
            extra += " width=" + widget.width;
        }
        return extra;
    }
}
