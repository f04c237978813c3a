// Runs the start's commands, one a line: each stands for a part that Unity (its editor, player,
// physics or input) plays around the scripts. The tests drive the scenes through the same runner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// Reads one command per line, splits it into words and dispatches on the first word, either to
/// Host or to inspectors that print through the shared writer. A failing command prints an error
/// line and the run goes on.
/// </summary>
public class CommandRunner
{
    /// <summary>
    /// Everything is printed here, and the constructor hands the same writer to Host.Output so
    /// Host's own lines are interleaved in order.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Once true, Execute ignores every further line and Program's read loop stops.
    /// </summary>
    public bool Finished { get; private set; }

    public CommandRunner(TextWriter output) { this.output = output; Host.Output = output; }

    /// <summary>
    /// Invariant culture, so "1.5" parses and prints the same whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Splits on whitespace outside double quotes, and the quotes themselves are dropped. For
    /// example, set Car "Car Controller.speed" 5 gives set, Car, Car Controller.speed and 5. An
    /// unclosed quote runs to the end of the line.
    /// </summary>
    public static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line)
        {
            // Marking a word as begun on a quote is what lets "" stand for an empty word, so send
            // X Msg "" passes an empty string.
            if (c == '"') { quoted = !quoted; any = true; continue; }
            if (char.IsWhiteSpace(c) && !quoted)
            {
                // A word is only added once one has begun, so runs of spaces make no empty words.
                if (any) words.Add(word.ToString());
                word.Clear(); any = false;
                continue;
            }
            word.Append(c); any = true;
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    public void Execute(string line)
    {
        var trimmed = line.Trim();
        // Lines that are blank or start with # are skipped, and trimming first lets indented ones
        // count too. What remains starts with a non-space character, so Split always yields at
        // least one word and w[0] exists.
        if (trimmed.Length == 0 || trimmed.StartsWith("#") || Finished) return;
        var w = Split(trimmed);
        // The command name is matched case-insensitively, but the arguments keep their case. Only
        // CommandError and InvalidOperationException are turned into error lines here.
        try { Run(w[0].ToLowerInvariant(), w); }
        catch (CommandError e) { output.WriteLine("error: " + e.Message); }
        catch (InvalidOperationException e) { output.WriteLine("error: " + e.Message); }
        // This is checked after every line, even one that failed, so a quit raised while the
        // command ran ends the run.
        if (Host.QuitRequested) Finished = true;
    }

    class CommandError : Exception { public CommandError(string message) : base(message) { } }

    // As the editor's hierarchy reaches them: an inactive object by its path from a root.
    static GameObject Inactive(string path)
    {
        // Splits into at most two parts, the root's name and the rest of the path. "/Level/Door"
        // gives Level and Door, while "Level" gives just Level.
        var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
        // Several roots may share a name; the first one whose rest of path resolves wins.
        foreach (var root in Host.Roots().Where(r => r.name == parts[0]))
        {
            var t = parts.Length == 1 ? root : root.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Word i, or a CommandError such as "move: missing argument 3".
    /// </summary>
    static string Arg(List<string> w, int i)
    {
        if (i >= w.Count) throw new CommandError(w[0] + ": missing argument " + i);
        return w[i];
    }

    static GameObject Obj(string path)
    {
        // Host.Find is tried first, and walking the hierarchy by path is the fallback that also
        // reaches inactive objects.
        var go = Host.Find(path) ?? Inactive(path);
        if (go == null) throw new CommandError("no object " + path);
        return go;
    }

    static float Number(string s)
    {
        float f;
        // NumberStyles.Float accepts a sign, a decimal point and an exponent, but no thousands
        // separators.
        if (!float.TryParse(s, NumberStyles.Float, Inv, out f)) throw new CommandError("not a number: " + s);
        return f;
    }

    /// <summary>
    /// Only lowercase "on" and "off" are accepted; "On" or "true" is an error.
    /// </summary>
    static bool OnOff(string s)
    {
        if (s == "on") return true;
        if (s == "off") return false;
        throw new CommandError("say on or off, not " + s);
    }

    void Run(string command, List<string> w)
    {
        switch (command)
        {
            case "load": Host.Load(Arg(w, 1)); break;
            case "run": Host.Run(Number(Arg(w, 1))); break;
            // The count is optional and defaults to 1. It is parsed as a float and truncated, so
            // "2.9" steps 2 frames.
            case "step": Host.Step(w.Count > 1 ? (int)Number(w[1]) : 1); break;
            case "press": Host.Press(Arg(w, 1)); break;
            case "hold": Host.Hold(Arg(w, 1)); break;
            case "release": Host.Release(Arg(w, 1)); break;
            case "axis": Host.Axis(Arg(w, 1), Number(Arg(w, 2))); break;
            case "joystick": Host.Joystick(Arg(w, 1)); break;
            case "touch": Host.Touch(Obj(Arg(w, 1)), Obj(Arg(w, 2))); break;
            case "stay": Host.Stay(Obj(Arg(w, 1)), Obj(Arg(w, 2))); break;
            case "leave": Host.Leave(Obj(Arg(w, 1)), Obj(Arg(w, 2))); break;
            case "seen": Host.Seen(Obj(Arg(w, 1)), true); break;
            case "unseen": Host.Seen(Obj(Arg(w, 1)), false); break;
            // The third object, the ground being stood on, is optional and is null when omitted.
            case "ground": Host.Ground(Obj(Arg(w, 1)), OnOff(Arg(w, 2)), w.Count > 3 ? Obj(w[3]) : null); break;
            case "move":
                {
                    var t = Obj(Arg(w, 1)).transform;
                    // The z coordinate is optional: move Car 10 2 gives (10, 2, the old z).
                    t.position = new Vector3(Number(Arg(w, 2)), Number(Arg(w, 3)), w.Count > 4 ? Number(w[4]) : t.position.z);
                    break;
                }
            case "active": Obj(Arg(w, 1)).SetActive(OnOff(Arg(w, 2))); break;
            case "set": Set(Obj(Arg(w, 1)), Arg(w, 2), Arg(w, 3)); break;
            // The optional message argument is typed by ParseArg, and null is passed when there is
            // none.
            case "send": Host.Send(Obj(Arg(w, 1)), Arg(w, 2), w.Count > 3 ? ParseArg(w[3]) : null); break;
            case "click": Host.Click(Arg(w, 1)); break;
            case "slider": Host.Slider(Number(Arg(w, 1))); break;
            case "show": Show(Obj(Arg(w, 1))); break;
            case "list": List(); break;
            case "gui": Gui(); break;
            case "audio": Audio(); break;
            case "prefs": Prefs(); break;
            case "screen": ScreenState(); break;
            case "quit": Finished = true; break;
            default: throw new CommandError("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// Tried in order: bool, then int, then float, then the string itself. "3" gives int 3, "3.5"
    /// gives float 3.5 and "abc" stays a string, so a receiver expecting a float gets an int for
    /// "3".
    /// </summary>
    static object ParseArg(string s)
    {
        int i; float f;
        if (s == "true" || s == "false") return s == "true";
        if (int.TryParse(s, NumberStyles.Integer, Inv, out i)) return i;
        if (float.TryParse(s, NumberStyles.Float, Inv, out f)) return f;
        return s;
    }

    /// <summary>
    /// Members of every visibility, both instance and static.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    // The inspector: COMPONENT.FIELD on the object, a field or a property, static ones too.
    static void Set(GameObject go, string member, string value)
    {
        // The last dot splits the words, so "A.B.speed" means component "A.B" and member "speed".
        int dot = member.LastIndexOf('.');
        if (dot < 0) throw new CommandError("say COMPONENT.FIELD, not " + member);
        var component = go.GetComponent(member.Substring(0, dot));
        if (component == null) throw new CommandError(go.name + " has no " + member.Substring(0, dot));
        string name = member.Substring(dot + 1);
        // Walks up the base types with DeclaredOnly, so private members declared in base classes
        // are found too. At each level a field wins over a property, and a property without a
        // setter is passed over.
        for (var type = component.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, All | BindingFlags.DeclaredOnly);
            if (field != null) { field.SetValue(field.IsStatic ? null : component, Convert(value, field.FieldType)); return; }
            var property = type.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (property != null && property.CanWrite)
            {
                // GetSetMethod(true) also returns a non-public setter, and a static setter gets a
                // null target.
                property.SetValue(property.GetSetMethod(true).IsStatic ? null : component, Convert(value, property.PropertyType));
                return;
            }
        }
        throw new CommandError(member + " is no field or property");
    }

    /// <summary>
    /// Unity object types take an object path, or "null" to clear the reference. A GameObject is
    /// returned as is; any other type is that component on the named object.
    /// </summary>
    static object Convert(string value, Type type)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            if (value == "null") return null;
            var go = Obj(value);
            if (type == typeof(GameObject)) return go;
            var c = go.GetComponent(type);
            if (c == null) throw new CommandError(value + " has no " + type.Name);
            return c;
        }
        // Only "true", "on" and "1" give true; any other text gives false rather than an error.
        if (type == typeof(bool)) return value == "true" || value == "on" || value == "1";
        // Names are matched case-insensitively, and Enum.Parse also takes numeric values.
        if (type.IsEnum) return Enum.Parse(type, value, true);
        if (type == typeof(Vector3))
        {
            var p = value.Split(',');
            // Takes "x,y[,z]": "1,2" gives (1, 2, 0).
            return new Vector3(Number(p[0]), Number(p[1]), p.Length > 2 ? Number(p[2]) : 0);
        }
        if (type == typeof(string)) return value;
        // Any other type goes through ChangeType in invariant culture, and a format error becomes
        // a CommandError.
        try { return System.Convert.ChangeType(value, type, Inv); }
        catch (FormatException) { throw new CommandError("not a " + type.Name + ": " + value); }
    }

    static string Format(object v)
    {
        if (v == null) return "null";
        // A material is shown as its color followed by each texture offset Host reports for it.
        if (v is Material) return "Material " + ((Material)v).color + string.Concat(Host.TextureOffsets((Material)v).Select(o => ", " + o.Key + " offset " + o.Value));
        // The cast comparison uses UnityEngine.Object's own ==, so an object it counts as null
        // prints as null.
        if (v is UnityEngine.Object) return ((UnityEngine.Object)v) == null ? "null" : ((UnityEngine.Object)v).name;
        // Strings must be handled before IEnumerable, or they would print as a list of characters.
        if (v is string) return "\"" + v + "\"";
        // At most three decimals: 1.23456 prints as 1.235 and 2 prints as 2.
        if (v is float) return ((float)v).ToString("0.###", Inv);
        if (v is double) return ((double)v).ToString("0.###", Inv);
        if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
        // A script's serializable class, as the inspector unfolds it.
        if (v.GetType().IsClass && v.GetType().IsSerializable && v.GetType().Assembly == typeof(CarController).Assembly)
            return "{" + string.Join(", ", v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + " = " + Format(f.GetValue(v)))) + "}";
        return System.Convert.ToString(v, Inv);
    }

    /// <summary>
    /// "active" is yes when the object is active in the hierarchy, self when it is active itself
    /// under an inactive parent, and no otherwise.
    /// </summary>
    void Show(GameObject go)
    {
        var t = go.transform;
        output.WriteLine("{0}: active {1}, tag {2}, layer {3}", go.name, go.activeInHierarchy ? "yes" : go.activeSelf ? "self" : "no", go.tag, go.layer);
        output.WriteLine("  position {0}, euler {1}, scale {2}, parent {3}", t.position, t.eulerAngles, t.localScale, t.parent == null ? "none" : t.parent.name);
        foreach (var c in Host.Components(go)) ShowComponent(c);
    }

    /// <summary>
    /// Transform is skipped because Show has already printed it. Components from Host's assembly
    /// show only public fields and properties, while script components show every declared field,
    /// static ones included. The walk stops at Component, Behaviour or MonoBehaviour, so their
    /// members are not listed.
    /// </summary>
    void ShowComponent(Component c)
    {
        if (c is Transform) return;
        output.WriteLine("  " + c.GetType().Name);
        bool engine = c.GetType().Assembly == typeof(Host).Assembly;
        for (var type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var f in type.GetFields(All | BindingFlags.DeclaredOnly))
                if (!f.Name.Contains("<") && (!engine || f.IsPublic))
                    output.WriteLine("    {0}{1} = {2}", f.IsStatic ? "static " : "", f.Name, Format(f.GetValue(f.IsStatic ? null : c)));
            if (engine)
                foreach (var p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0)
                        output.WriteLine("    {0} = {1}", p.Name, Format(p.GetValue(c)));
        }
        // enabled is printed separately because the walk never reaches Behaviour's own members.
        if (c is Behaviour) output.WriteLine("    enabled = " + Format(((Behaviour)c).enabled));
    }

    void List()
    {
        foreach (var root in Host.Roots()) ListTree(root, 0);
    }

    /// <summary>
    /// Indents two spaces per depth. Only an object's own flag is marked, so a child under an
    /// inactive parent shows no "(inactive)".
    /// </summary>
    void ListTree(Transform t, int depth)
    {
        output.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
        foreach (Transform child in t) ListTree(child, depth + 1);
    }

    void Gui()
    {
        foreach (var d in Host.Drawn()) output.WriteLine(d);
    }

    void Audio()
    {
        foreach (var line in Host.AudioState()) output.WriteLine(line);
    }

    void Prefs()
    {
        foreach (var line in Host.Prefs()) output.WriteLine(line);
    }

    void ScreenState()
    {
        // Prints the engine's static screen, quality, time and render settings; it needs no
        // object.
        output.WriteLine("screen {0} x {1}, fullscreen {2}, cursor {3}", Screen.width, Screen.height, Format(Screen.fullScreen), Screen.showCursor ? "shown" : "hidden");
        output.WriteLine("antialiasing {0}, vsync {1}, time scale {2}", QualitySettings.antiAliasing, QualitySettings.vSyncCount, Format(Time.timeScale));
        output.WriteLine("fog {0}, color {1}, density {2}, skybox {3}", Format(RenderSettings.fog), RenderSettings.fogColor, Format(RenderSettings.fogDensity), Format(RenderSettings.skybox));
    }
}
