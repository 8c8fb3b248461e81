// The start: does the Unity player's part and no more. It builds the main scene (or, with the argument
// "Sample", the sample scene) in code, runs its first frame, then reads typed commands, one a line,
// each followed by one frame. After each command it prints a line "--".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// One PointerEventData is shared by every simulated pointer call; nothing here sets its
    /// position or button, so each handler receives the same default event data.
    /// </summary>
    static readonly PointerEventData pointer = new PointerEventData();

    [STAThread]
    public static void Main(string[] args) {
        // Both streams use UTF-8 without a byte-order mark, so no mark is written before the first
        // output line or read in front of the first command.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        // The invariant culture makes float.Parse in scroll and wait, and every number Show
        // prints, use a dot as the decimal separator whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        var root = args.Length > 0 && args[0] == "Sample" ? Scene.BuildSample() : Scene.BuildMain();
        // Scene returns the canvas inactive; only from here, after every field has been set, is
        // any of its objects active in the hierarchy.
        root.SetActive(true);
        // The first frame runs before any command is read, so start-up output comes before the
        // first "--".
        Host.Frame();
        Console.WriteLine("--");
        string line;
        // End of input leaves the loop just as "quit" does, so Host.Quit runs in both cases.
        while ((line = Console.ReadLine()) != null) {
            var words = Split(line);
            if (words.Count == 0) continue;
            if (words[0] == "quit") break;
            // Only these three exception types are printed and the loop goes on: an unknown path,
            // an inactive target, a bad key name from Enum.Parse or a bad number from float.Parse.
            // Any other exception ends the program.
            try { Command(words); }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException) { Console.WriteLine(e.Message); }
            // The frame runs after every command, including one that failed or was unknown.
            Host.Frame();
            Console.WriteLine("--");
        }
        Host.Quit();
    }

    static void Command(List<string> words) {
        // A missing argument reads as an empty word instead of throwing an index error.
        string Arg(int i) => i < words.Count ? words[i] : "";
        switch (words[0]) {
            case "show": Show(words.Count > 1 ? Find(Arg(1)) : null); break;
            case "click": Click(Active(Arg(1)), 0); break;
            // Same as click, but with 1.1 seconds of frames between pointer down and up.
            case "hold": Click(Active(Arg(1)), 1.1f); break;
            // After the enter event, 1.1 seconds of frames run, so whatever the hovered object
            // times on its own has advanced by the next command.
            case "hover": Send<IPointerEnterHandler>(Active(Arg(1)), h => h.OnPointerEnter(pointer)); Wait(1.1f); break;
            // Find, not Active, so leaving an inactive object is no error; Send then does nothing.
            case "leave": Send<IPointerExitHandler>(Find(Arg(1)), h => h.OnPointerExit(pointer)); break;
            // The text is set directly; no key events are simulated.
            case "type": Find(Arg(1)).GetComponent<InputField>().text = Arg(2); break;
            case "key":
                // "LeftControl+S" holds LeftControl and presses S: every key before the last goes
                // into Input.held, the last into Input.pressed, ahead of the frame that follows
                // the command.
                var keys = Arg(1).Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToList();
                foreach (var k in keys.Take(keys.Count - 1)) Input.held.Add(k);
                Input.pressed.Add(keys.Last());
                break;
            case "drop":
                var at = Point(Find(Arg(2)));
                // An empty first word ("") drops an empty list of files.
                var files = Arg(1) == "" ? new List<string>() : new List<string> { Arg(1) };
                // Point's top-left coordinates are truncated to whole pixels; the stub hook raises
                // OnDroppedFiles only while it is installed.
                B83.Win32.UnityDragAndDropHook.Drop(files, new B83.Win32.POINT((int)at.x, (int)at.y));
                break;
            case "scroll":
                var rect = (RectTransform)Find(Arg(1)).transform;
                // The number is added to anchoredPosition.y: "scroll Path 35" moves an object at
                // (0, 0) to (0, 35).
                rect.anchoredPosition = rect.anchoredPosition + new Vector2(0, float.Parse(Arg(2)));
                break;
            case "wait": Wait(float.Parse(Arg(1))); break;
            default: Console.WriteLine("Unknown command: " + words[0]); break;
        }
    }

    /// <summary>Words split at spaces; "double quotes" keep spaces, and "" is an empty word.</summary>
    static List<string> Split(string line) {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        // The appended space flushes the last word. A quote only toggles quoting and marks the
        // word as present, so "" yields an empty word and a"b c" yields ab c; type Input "a b"
        // gives type, Input and a b.
        foreach (var c in line + " ") {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) {
                if (any) words.Add(word.ToString());
                word.Clear();
                any = false;
            } else { word.Append(c); any = true; }
        }
        return words;
    }

    /// <summary>
    /// A path of names from a root, "/" between levels; a part "Name[text]" takes the child of that
    /// name that shows exactly this text, in itself or below.
    /// </summary>
    static GameObject Find(string path) {
        // Starting from the scene roots, each part is looked up among the children of the previous
        // match, in order.
        IEnumerable<GameObject> level = Host.Roots;
        GameObject found = null;
        foreach (var part in path.Split('/')) {
            string name = part, text = null;
            int open = part.IndexOf('[');
            // open > 0 keeps a leading '[' as part of the name. "L3[4]" gives name L3 and text 4.
            if (open > 0 && part.EndsWith("]")) {
                name = part.Substring(0, open);
                text = part.Substring(open + 1, part.Length - open - 2);
            }
            // The first match wins, so of two siblings with one name only the first is reachable
            // without a text filter. Inactive objects are found too.
            found = level.FirstOrDefault(g => g.name == name && (text == null || Shows(g, text)));
            if (found == null) throw new ArgumentException("No object at " + path);
            level = Children(found);
        }
        return found;
    }
    /// <summary>Only objects active in the hierarchy can be pointed at.</summary>
    static GameObject Active(string path) {
        var g = Find(path);
        if (!g.activeInHierarchy) throw new InvalidOperationException(path + " is not active");
        return g;
    }
    static IEnumerable<GameObject> Children(GameObject g) {
        return Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject).ToList();
    }
    static bool Shows(GameObject g, string text) {
        // Exact match against a Text or InputField on the object or any descendant, active or not,
        // so "Row[Create]" matches a row whose label reads Create.
        return g.GetComponent<Text>()?.text == text || g.GetComponent<InputField>()?.text == text || Children(g).Any(c => Shows(c, text));
    }

    /// <summary>The object's screen point, counted from the top-left as Win32 and the GUI count it.</summary>
    static Vector2 Point(GameObject g) {
        var p = g.transform.position;
        // transform.position is taken as pixels with y up and flipped: on a screen 720 high, y 600
        // becomes 120.
        return new Vector2(p.x, Screen.height - p.y);
    }

    /// <summary>To the first object from g upward that handles the event: every handler on it.</summary>
    static void Send<T>(GameObject g, Action<T> call) {
        // Nothing happens for an inactive object.
        if (!g.activeInHierarchy) return;
        // Set so that code reading the mouse during the call sees the target's point.
        Event.current.mousePosition = Point(g);
        // Bubbles upward: the first of g and its ancestors that has any T component gets the call
        // on all of them, and higher levels are not reached.
        for (var t = g.transform; t != null; t = t.parent) {
            var handlers = t.gameObject.GetComponents<T>();
            if (handlers.Length == 0) continue;
            // Through Host.Run, a handler that throws is printed and the remaining handlers still
            // run.
            foreach (var h in handlers) Host.Run(() => call(h));
            return;
        }
    }

    static void Click(GameObject g, float holdSeconds) {
        Send<IPointerEnterHandler>(g, h => h.OnPointerEnter(pointer));
        Send<IPointerDownHandler>(g, h => h.OnPointerDown(pointer));
        Wait(holdSeconds);
        Send<IPointerUpHandler>(g, h => h.OnPointerUp(pointer));
        Send<IPointerExitHandler>(g, h => h.OnPointerExit(pointer));
        // Checked after the up and exit events, because their handlers may deactivate g; only the
        // nearest UnityEngine.UI Button at or above g has onClick invoked.
        for (var t = g.transform; t != null && g.activeInHierarchy; t = t.parent) {
            var button = t.GetComponent<Button>();
            if (button != null) { button.onClick.Invoke(); return; }
        }
    }

    static void Wait(float seconds) {
        // Seconds divided by deltaTime, rounded: with deltaTime 0.02, 1.1 seconds gives 55 frames,
        // and 0 gives none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Host.Frame();
    }

    static void Show(GameObject from) {
        foreach (var g in from == null ? Host.Roots : new[] { from }) Show(g, 0);
    }
    static void Show(GameObject g, int depth) {
        // An inactive object is left out together with its whole subtree.
        if (!g.activeInHierarchy) return;
        // Every object must carry a RectTransform, as Scene.Make also assumes.
        var rect = (RectTransform)g.transform;
        var line = new StringBuilder(new string(' ', depth * 2) + g.name);
        line.Append(" @" + rect.anchoredPosition + " [" + rect.sizeDelta.x + "x" + rect.sizeDelta.y + "]");
        var text = g.GetComponent<Text>();
        // Newlines are written as \n so each object stays on one output line.
        if (text != null) line.Append(" text=\"" + text.text.Replace("\n", "\\n") + "\" color=" + text.color);
        var input = g.GetComponent<InputField>();
        if (input != null) line.Append(" input=\"" + input.text.Replace("\n", "\\n") + "\"");
        var image = g.GetComponent<Image>();
        if (image != null) {
            line.Append(" sprite=" + (image.sprite == null ? "none" : image.sprite.name) + " color=" + image.color);
            // Printed only below 1, with up to two decimals: 0.456 prints fill=0.46.
            if (image.fillAmount < 1) line.Append(" fill=" + image.fillAmount.ToString("0.##"));
            if (!image.enabled) line.Append(" hidden");
        }
        var raw = g.GetComponent<RawImage>();
        if (raw != null) line.Append(" texture=" + (raw.texture == null ? "none" : raw.texture.width + "x" + raw.texture.height));
        var slider = g.GetComponent<Slider>();
        if (slider != null) line.Append(" slider=" + slider.value.ToString("0.##") + "/" + slider.maxValue.ToString("0.##"));
        Console.WriteLine(line);
        foreach (var child in Children(g)) Show(child, depth + 1);
    }
}
