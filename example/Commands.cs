/*
 * Reads one command line, splits it into words and dispatches on the first word, printing any
 * failure as a line starting with "! " so the read loop goes on. The input commands only queue
 * input in Input or GUILayout and then call Frames(1), because the queued input is handed over at
 * the start of the next frame. Frames keeps the last printed GUI text in m_LastGui across calls,
 * so a GUI change is printed once, by whichever command runs the frame where it shows. The call
 * command finds a component type and method by name through reflection, turns each word into its
 * parameter's type with Parse and prints the result with Format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The commands a person gives the running app; input commands run one frame with that input.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Starts empty, so frames that draw no GUI print nothing until something is drawn.
    /// </summary>
    private static string m_LastGui = "";

    public static void Run(string line)
    {
        // A quoted run is one word without its quotes (group 1), anything else splits on
        // whitespace (group 2); a literal backslash-n becomes a newline in either kind. Example:
        // click "Save file" gives ["click", "Save file"].
        List<string> a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)")
            .Select(m => (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).Replace("\\n", "\n")).ToList();
        // Blank lines and lines whose first word starts with # are skipped as comments.
        if (a.Count == 0 || a[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            Execute(a);
        }
        catch (Exception e)
        {
            // Methods run through reflection wrap their exception in TargetInvocationException, so
            // the inner message is printed. Too few words surface here too, as an index error.
            Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    public static void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
            string gui = string.Join(" | ", GUILayout.Drawn);
            // The drawn items are joined and compared as one string, so a GUI that stays the same
            // over many frames is printed only once.
            if (gui != m_LastGui)
            {
                Console.WriteLine("GUI: " + gui);
                m_LastGui = gui;
            }
        }
    }

    private static void Execute(List<string> a)
    {
        switch (a[0])
        {
            case "frames":
                Frames(int.Parse(a[1]));
                break;
            case "track":
                // The status name is matched case-insensitively; no frame is run, so the handlers
                // react before the next frames command.
                Find(a[1]).GetComponent<TrackableBehaviour>().OnTrackerUpdate((TrackableBehaviour.Status)Parse(a[2], typeof(TrackableBehaviour.Status)));
                break;
            case "touch":
                // The words after the command are read in triples of phase, x and y; integer
                // division drops an incomplete last triple. Example: "touch began 10 20 moved 30
                // 40" has 7 words, giving (7-1)/3 = 2 touches in the same frame.
                Input.SetTouches(Enumerable.Range(0, (a.Count - 1) / 3).Select(i => new Touch(
                    (TouchPhase)Parse(a[1 + 3 * i], typeof(TouchPhase)), new Vector2(Number(a[2 + 3 * i]), Number(a[3 + 3 * i])))).ToArray());
                Frames(1);
                break;
            case "mouse":
                // The second word "down" presses and "up" releases; any other word only moves the
                // mouse. An optional fifth word names the object told of the press or release.
                Input.SetMouse(new Vector3(Number(a[2]), Number(a[3]), 0), a[1] == "down", a[1] == "up", a.Count > 4 ? Find(a[4]) : null);
                Frames(1);
                break;
            case "key":
                Input.PressKey((KeyCode)Parse(a[1], typeof(KeyCode)));
                Frames(1);
                break;
            case "click":
                // The remaining words are joined with single spaces, so quote a button text that
                // holds other spacing.
                GUILayout.Click(string.Join(" ", a.Skip(1)));
                Frames(1);
                break;
            case "call":
                Call(Find(a[1]), a[2], a.Skip(3).ToList());
                break;
            case "end":
                Find(a[1]).GetComponent<MobileMovieTexture>().End();
                break;
            case "pause":
                Host.Pause(bool.Parse(a[1]));
                break;
            case "show":
                // The named object's subtree is printed, starting with no indent.
                Show(Find(a[1]).transform, "");
                break;
            default:
                throw new ArgumentException("unknown command " + a[0]);
        }
    }

    private static GameObject Find(string name)
    {
        // A missing object becomes an error naming it, rather than a null that fails later.
        GameObject go = Host.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return go;
    }

    private static float Number(string s)
    {
        // Invariant culture makes "1.5" read the same on any machine.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calls a public or message method of the object's component, with the arguments parsed by
    /// parameter type; parameters left out take their default.
    /// </summary>
    private static void Call(GameObject go, string target, List<string> args)
    {
        // The target is written Type.Method; without a dot, parts[1] throws and the error is
        // printed.
        string[] parts = target.Split('.');
        // The first type whose simple name matches wins, searched in this assembly order.
        Type type = new[] { typeof(Program).Assembly, typeof(App).Assembly, typeof(GameObject).Assembly }
            .SelectMany(asm => asm.GetTypes()).FirstOrDefault(t => t.Name == parts[0]);
        Component component = type == null ? null : go.GetComponent(type);
        MethodInfo method = null;
        // Each level lists only its own methods, so private methods of base classes are reached by
        // walking up. The first method with the name and at least as many parameters as words
        // given is taken.
        for (Type t = type; method == null && t != null; t = t.BaseType)
        {
            method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length >= args.Count);
        }
        if (component == null || method == null)
        {
            throw new ArgumentException(string.Format("{0} has no {1}", go.name, target));
        }
        ParameterInfo[] ps = method.GetParameters();
        // Given words are parsed to the parameter's type; the rest take their default or null.
        // Example: for M(float a, bool b = true) with the word "2", values are [2f, true].
        object[] values = ps.Select((p, i) => i < args.Count ? Parse(args[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
        object result = null;
        // The lambda stores the result so it can be printed after Host.Run returns.
        Host.Run(() => result = method.Invoke(component, values));
        // Void methods print nothing; a method that returns null prints "=> null".
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine("=> " + Format(result));
        }
    }

    private static object Parse(string s, Type type)
    {
        if (type == typeof(string))
        {
            return s;
        }
        if (type.IsEnum)
        {
            // Case-insensitive, so "began" and "Began" both work.
            return Enum.Parse(type, s, true);
        }
        if (type == typeof(Vector2))
        {
            // A Vector2 is one word "x,y" with no spaces.
            string[] xy = s.Split(',');
            return new Vector2(Number(xy[0]), Number(xy[1]));
        }
        if (type == typeof(GameObject))
        {
            return Find(s);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // The component comes from the named object and is null if it has none.
            return Find(s).GetComponent(type);
        }
        // Everything else, such as float, int or bool, goes through invariant culture.
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    private static string Format(object value)
    {
        if (value is UnityEngine.Object o)
        {
            // A Unity object prints its name, or null when it tests false.
            return o ? o.name : "null";
        }
        if (value is Array array)
        {
            // Arrays print element by element, each through Format, e.g. [tex_a, tex_b].
            return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
        }
        return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the object and its subtree: active, pose, layer, and each component's public
    /// properties and fields.
    /// </summary>
    private static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        Console.WriteLine(string.Format("{0}{1} active={2} pos={3} local={4} rot={5} scale={6} layer={7}",
            indent, go.name, go.activeSelf, t.position, t.localPosition, t.eulerAngles, t.localScale, go.layer));
        // The Transform is skipped because its pose is already on the object's line.
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Public instance fields and indexer-free properties, leaving out those declared on
            // Component and UnityEngine.Object.
            IEnumerable<string> members = c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => (m is PropertyInfo p && p.GetIndexParameters().Length == 0 || m is FieldInfo)
                    && m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))
                .Select(m => m.Name + "=" + Value(c, m));
            Console.WriteLine(string.Format("{0}  {1}: {2}", indent, c.GetType().Name, string.Join(", ", members)));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            // Each level of children is indented two more spaces.
            Show(t.GetChild(i), indent + "  ");
        }
    }

    private static string Value(Component c, MemberInfo m)
    {
        try
        {
            // A getter that throws prints "?" instead of stopping the whole listing.
            return Format(m is PropertyInfo p ? p.GetValue(c) : ((FieldInfo)m).GetValue(c));
        }
        catch (Exception)
        {
            return "?";
        }
    }
}
