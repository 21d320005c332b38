// The host's part: builds the scenes, runs the frame loop at 60 frames a second of game time and
// takes typed commands, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Turns typed lines into held or released keys, a mouse position, runs of 1/60-second frames or
// uses of a named UI control, then reports a failed line and reads on. The invariant culture makes
// float.Parse read, and Show print, a dot as the decimal point on any machine. Scenes are
// registered before Load, which finds each builder by name.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Engine.Load("StartScreen");
// Starts at the screen's middle: integer halves of 1280 x 720 give (640, 360).
Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
Console.WriteLine("Commands: down KEY, up KEY, press KEY, mouse X Y, wait SECONDS, click NAME [VALUE], show");
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
{
    try { Run(line.Trim()); }
    catch (Exception e) { Console.WriteLine($"? {line}: {e.Message}"); }
}

static void Run(string line)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) return;
    // This is everything after the command word, so names with spaces survive: "click Skip wave"
    // gives "Skip wave".
    string rest = line.Substring(words[0].Length).Trim();
    switch (words[0])
    {
        case "down": Input.SetKey(Key(rest), true); break;
        case "up": Input.SetKey(Key(rest), false); break;
        // The key is held for exactly one frame, so that frame sees it as newly pressed.
        case "press":
            Input.SetKey(Key(rest), true);
            Frames(1);
            Input.SetKey(Key(rest), false);
            break;
        case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0); break;
        // Seconds become whole frames: 0.5 gives 30, and 0.01 rounds 0.6 up to 1.
        case "wait": Frames((int)Math.Round(float.Parse(rest) * 60)); break;
        case "click": Click(rest); break;
        case "show": Show(); break;
        default: throw new FormatException("unknown command");
    }
}

// A leading letter is required because Enum.TryParse also accepts numbers such as "5". The match
// is case-sensitive, so "a" fails.
static KeyCode Key(string name) =>
    name.Length > 0 && char.IsLetter(name[0]) && Enum.TryParse(name, out KeyCode key) ? key : throw new FormatException("no key " + name);

static void Frames(int count)
{
    for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame(1 / 60f);
}

// Uses an active control, shown for a frame first, as its onClick or onValueChanged would; a last
// word is the value to set first.
static void Click(string rest)
{
    Frames(1);
    var controls = UnityEngine.Object.FindObjectsOfType<Selectable>();
    var control = controls.FirstOrDefault(c => c.name == rest);
    int cut = rest.LastIndexOf(' ');
    // The last word is split off as a value only when the whole text names no control. For
    // example, "Volume 0.5" sets slider Volume to 0.5 before its handler runs.
    if (control == null && cut > 0 && (control = controls.FirstOrDefault(c => c.name == rest.Substring(0, cut))) != null)
    {
        string value = rest.Substring(cut + 1);
        if (control is Slider slider) slider.value = float.Parse(value);
        if (control is Toggle toggle) toggle.isOn = bool.Parse(value);
        if (control is Dropdown dropdown) dropdown.value = int.Parse(value);
    }
    if (control == null) throw new FormatException("no active control of that name");
    control.onChange();
}

static void Show()
{
    foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine($"{text.name}: {text.text}");
    foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>()) Console.WriteLine($"{slider.name}: {slider.value:0.#}/{slider.maxValue:0.#}");
    foreach (var box in UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled))
        Console.WriteLine($"{box.name} {box.transform.position.x:0.##} {box.transform.position.y:0.##}");
}
