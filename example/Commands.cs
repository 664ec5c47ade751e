// Example host: the commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;

public static partial class Host
{
    /// <summary>
    /// Handles one typed line: the first word picks the command and the rest are its arguments by
    /// position, so a missing argument throws an index error, which Main prints.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces count as one, and a blank line gives no words and does nothing.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        switch (a[0])
        {
            case "click":
                Button button = Find(a[1]).GetComponent<Button>();
                // Only an object active in the hierarchy is pressed; its onClick listeners run at
                // once, without a frame.
                if (button.gameObject.activeInHierarchy) button.onClick.Invoke();
                else Console.WriteLine(a[1] + " is not active, not pressed");
                break;
            case "set":
                // Every word after the path is the value, rejoined by single spaces, so "set Obj
                // hello   world" sets "hello world".
                Set(Find(a[1]), string.Join(" ", a.Skip(2)));
                break;
            case "call":
                Call(Find(a[1]), a[2], a.Skip(3).ToArray());
                break;
            case "touch":
                // Arguments are the touch id, a TouchPhase member name such as Began (matched
                // case-sensitively), then x and y.
                Input.AddTouch(int.Parse(a[1]), Enum.Parse<TouchPhase>(a[2]), new Vector2(Number(a[3]), Number(a[4])));
                break;
            case "axis":
                CrossPlatformInputManager.SetAxis(a[1], Number(a[2]));
                break;
            case "frame":
                // Runs the given number of frames, one by default, and stops early once a frame
                // sets Player.Quitting; 0 or a negative count runs none.
                for (int i = a.Length > 1 ? int.Parse(a[1]) : 1; i > 0 && !Player.Quitting; i--) Player.Frame();
                break;
            case "show":
                Show(Find(a[1]));
                break;
            default:
                Console.WriteLine("unknown command " + a[0]);
                break;
        }
    }

    static float Number(string text)
    {
        // Invariant culture, so a dot is the decimal mark whatever the machine's locale is.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // Names from the scene root joined by '/', a number picks the child at that index
    public static GameObject Find(string path)
    {
        // For example, "Options/holder/2" takes the root named Options, its child named holder,
        // then that child's third child; a segment made of digits is always read as an index, so a
        // child with a numeric name can only be reached by position.
        string[] names = path.Split('/');
        // Only parentless objects are roots, and the first with the name wins when names repeat.
        GameObject go = Player.Roots.FirstOrDefault(r => r.name == names[0]);
        foreach (string name in names.Skip(1))
        {
            int index;
            Transform t = go.transform;
            go = int.TryParse(name, out index) ? t.GetChild(index).gameObject
                : Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).FirstOrDefault(c => c.name == name);
        }
        // A missing last segment ends here with ArgumentException; a missing earlier one fails
        // sooner, on go.transform in the next pass.
        return go ?? throw new ArgumentException("no object at " + path);
    }

    static void Set(GameObject go, string value)
    {
        // The first matching kind wins, in this order; an object with none of the first three is
        // treated as an InputField.
        if (go.GetComponent<Slider>()) go.GetComponent<Slider>().value = Number(value);
        else if (go.GetComponent<Toggle>()) go.GetComponent<Toggle>().isOn = bool.Parse(value);
        else if (go.GetComponent<Dropdown>()) go.GetComponent<Dropdown>().value = int.Parse(value);
        else go.GetComponent<InputField>().text = value;
    }

    // As an inspector-wired button or event would; two numbers make a Vector2
    static void Call(GameObject go, string method, string[] args)
    {
        // Components are tried in their order on the object; the first whose type has a public
        // method of that name is called, and the search stops.
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethod(method);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            // A single Vector2 parameter takes two words, so "call Obj Move 1 2.5" passes (1,
            // 2.5); otherwise word i is converted to parameter i's type, extra words are ignored
            // and too few throw.
            object[] values = ps.Length == 1 && ps[0].ParameterType == typeof(Vector2)
                ? new object[] { new Vector2(Number(args[0]), Number(args[1])) }
                : ps.Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            m.Invoke(c, values);
            return;
        }
        Console.WriteLine("no method " + method);
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " position=" + go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
        {
            // The (object) cast types the whole conditional chain as object, so the float, bool
            // and int values box into it; components of any other kind get null and print no
            // value.
            object value = c is Text ? ((Text)c).text : c is InputField ? ((InputField)c).text : c is Slider ? ((Slider)c).value
                : c is Toggle ? ((Toggle)c).isOn : c is Dropdown ? (object)((Dropdown)c).value : null;
            Console.WriteLine("  " + c.GetType().Name + (c is Behaviour ? " enabled=" + ((Behaviour)c).enabled : "") + (value != null ? " value=" + value : ""));
        }
    }
}
