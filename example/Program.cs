// The host: does the Unity player's part. `dotnet run --project example -- SCENE` builds the scene
// (Scenes.cs) and reads one command a line from standard input; it prints what the game logs, every
// sound started and each scene load, and on request the recorded screen and an object's state.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game scripts from a text console. Main registers the scene builders, loads the scene
/// named by the first argument (default "Language") and then reads standard input one line at a
/// time. Each line is echoed with "&gt; ", split into words and handed to Command, until Command
/// returns false or input ends. Command turns each verb into Input changes followed by Engine
/// frames, or into printed output. Find resolves object names, and Show, Members and Format render
/// a GameObject's components through reflection.
/// </summary>
public static class Program
{
    const string HELP = "commands: wait SECONDS | mouse X Y | click X Y | press KEY | hold KEY | release KEY | screen | show NAME | send NAME METHOD | gizmos NAME | scene NAME | quit";

    public static void Main(string[] args)
    {
        // Builders are registered under their names before the first load, so LoadScene can look
        // the name up.
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Language");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines whose first non-space character is '#' are skipped without
            // being echoed, so a command file can carry comments.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // RemoveEmptyEntries drops repeated spaces, so "click  10 20" still gives
            // ["click","10","20"]; the loop ends only when Command returns false.
            if (!Command(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) break;
        }
    }

    /// <summary>
    /// Invariant culture means "0.5" parses the same on any system locale; "0,5" throws
    /// FormatException, which Command turns into the help text.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static bool Command(string[] c)
    {
        try
        {
            // c[0] always exists because blank lines never reach here; a missing argument such as
            // "click 10" fails on c[2] and prints the help. Extra words are ignored.
            switch (c[0])
            {
                case "wait": Engine.Run(F(c[1])); break;
                // Every input change is followed by at least one 1/60 s frame, so the scripts see
                // the new state before the next command.
                case "mouse": Input.SetMousePosition(F(c[1]), F(c[2])); Engine.Frame(1 / 60f); break;
                // The button is down for one frame and up for the next, so press and release fall
                // in separate frames.
                case "click":
                    Input.SetMousePosition(F(c[1]), F(c[2]));
                    Input.SetMouseButton(0, true);
                    Engine.Frame(1 / 60f);
                    Input.SetMouseButton(0, false);
                    Engine.Frame(1 / 60f);
                    break;
                // Like click, the key is down for exactly one frame. Hold and release split this
                // in two, and the key stays down across any waits in between.
                case "press": Input.SetKey(c[1], true); Engine.Frame(1 / 60f); Input.SetKey(c[1], false); Engine.Frame(1 / 60f); break;
                case "hold": Input.SetKey(c[1], true); Engine.Frame(1 / 60f); break;
                case "release": Input.SetKey(c[1], false); Engine.Frame(1 / 60f); break;
                case "screen": foreach (Drawing d in Engine.Screen) Console.WriteLine("  " + d); break;
                case "show": Show(Find(c[1])); break;
                case "send": Engine.SendMessage(Find(c[1]), c[2]); break;
                case "gizmos": foreach (string g in Engine.DrawGizmos(Find(c[1]))) Console.WriteLine("  " + g); break;
                case "scene": Engine.LoadScene(c[1]); break;
                case "quit": return false;
                default: Console.WriteLine(HELP); break;
            }
        }
        catch (ArgumentException e)
        {
            // Find reports an unknown name this way ("no object NAME"), and the loop carries on
            // with the next line.
            Console.WriteLine(e.Message);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine(HELP);
        }
        return true;
    }

    /// <summary>A scene object by name or path, else the first whose name starts with it.</summary>
    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        // Used only when the exact lookup fails: it takes the first object in Engine.Objects order
        // whose name starts with the text, case-sensitively. For example, "Blend" finds
        // "Blendimal" if no object is called "Blend".
        if (!go) go = Engine.Objects.FirstOrDefault(g => g.name.StartsWith(name, StringComparison.Ordinal));
        if (!go) throw new ArgumentException("no object " + name);
        return go;
    }

    static void Show(GameObject go)
    {
        Transform t = go.transform;
        Camera cam = Camera.main;
        // The parent is printed only when there is one, and the screen position only when
        // Camera.main exists; the Vector2 cast drops the depth.
        Console.WriteLine("  " + go.name + " at " + t.position + " scale " + t.localScale + " tag " + go.tag + " layer " + go.layer
                          + (t.parent ? " parent " + t.parent.name : "") + (cam ? " screen " + (Vector2)cam.WorldToScreenPoint(t.position) : ""));
        foreach (Component c in go.GetComponents<Component>())
        {
            // Transform is skipped because its position, scale and parent are already on the
            // header line.
            if (c is Transform) continue;
            Console.WriteLine("    " + c.GetType().Name + ": " + string.Join(", ", Members(c)));
        }
    }

    /// <summary>Fields and readable properties of the component's own classes, below the engine's base types.</summary>
    static string[] Members(Component c)
    {
        // DeclaredOnly, together with walking the type chain, lists each member once, under the
        // class that declares it, starting from the most derived type.
        const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        string[] skip = { "material", "materials", "mesh", "gameObject", "transform" };
        // Names containing '<' (auto-property backing fields) are left out, so those values appear
        // only once, as properties. Non-public members are listed only for types outside Engine's
        // assembly.
        return c.GetType().GetTypeChain()
            .SelectMany(type => type.GetFields(FLAGS).Where(f => !f.Name.Contains("<") && (f.IsPublic || type.Assembly != typeof(Engine).Assembly))
                                    .Select(f => f.Name + "=" + Format(f.GetValue(c)))
                                    .Concat(type.GetProperties(FLAGS).Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !skip.Contains(p.Name)
                                                                               && (p.GetMethod.IsPublic || type.Assembly != typeof(Engine).Assembly))
                                                .Select(p => p.Name + "=" + Format(p.GetValue(c)))))
            .ToArray();
    }

    static System.Collections.Generic.IEnumerable<Type> GetTypeChain(this Type type)
    {
        // Stops at the first of MonoBehaviour, Behaviour or Component. A game script therefore
        // lists only its own classes, and a BoxCollider lists BoxCollider and Collider.
        for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) yield return type;
    }

    static string Format(object v)
    {
        switch (v)
        {
            case null: return "null";
            // Only textures with an empty name are described this way; named textures fall through
            // to the object case below. A 64x64 texture whose pixels all have alpha 0 prints
            // "64x64, 4096 clear".
            case Texture2D t when string.IsNullOrEmpty(t.name): // a texture the game draws: its size and its clear pixels
                return t.width + "x" + t.height + ", " + Enumerable.Range(0, t.width * t.height).Count(i => t.GetPixel(i % t.width, i / t.width).a == 0) + " clear";
            // Uses Unity's object truth test, so a destroyed object prints "null" instead of its
            // name.
            case UnityEngine.Object o: return o ? o.name : "null";
            // At most two decimals, trailing zeros dropped: 2f prints "2" and 1.234f prints
            // "1.23".
            case float f: return f.ToString("0.##", CultureInfo.InvariantCulture);
            case string s: return s;
            // Shows at most the first eight elements, each formatted recursively, and adds " ..."
            // when there are more.
            case Array a: return "[" + string.Join(" ", a.Cast<object>().Take(8).Select(Format)) + (a.Length > 8 ? " ..." : "") + "]";
            // Collections other than arrays show only their count.
            case ICollection col: return "(" + col.Count + " items)";
            default: return v.ToString();
        }
    }
}
