// The start: does the Unity player's part. It builds the start scene, runs frames, takes commands from
// standard input as a person's clicks, swipes and pinches, and prints the screen after each one.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Builds and shows the start scene, then reads commands until standard input ends. The screen
    /// is printed again only when Run returns true, so a rejected command leaves just its message.
    /// </summary>
    public static void Main ()
    {
        Start ();
        Print ();
        string line;
        while ((line = Console.ReadLine ()) != null)
            if (Run (line))
                Print ();
    }

    public static void Start ()
    {
        // This must be set before any frame, because Engine.Frame calls BuildScene when a scene
        // load finishes. Scripts added while the scene is built are awoken then, and the next
        // frame runs their Start and first Update.
        Engine.BuildScene = Scenes.Build;
        Scenes.Build ("start");
        Engine.Frame ();
    }

    // one command, then its frames; false when it is not understood
    public static bool Run (string line)
    {
        var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        Action act = null;
        if (words.Length == 0)
            return false;
        // A missing word or an unparsable number or bool lands in the catch below. For example,
        // "swipe PanelQuestion 1 2" fails on p[2] and prints "cannot read".
        try
        {
            switch (words[0])
            {
                case "click":
                    // a public method of the object itself (SetActive) or of one of its components
                    var target = Engine.Objects.FirstOrDefault (o => o.name == words[1]);
                    if (target == null)
                        return Say ("no object " + words[1]);
                    // Each word after the method name is a bool argument, and the lookup wants
                    // exactly that many bool parameters. "SetActive true" finds SetActive(bool),
                    // and a bare name finds the parameterless overload.
                    var args = words.Skip (3).Select (word => (object)bool.Parse (word)).ToArray ();
                    var types = args.Select (a => typeof (bool)).ToArray ();
                    // Only public methods are found. The GameObject is tried before its
                    // components, in their order, and the first receiver with a match wins.
                    var call = new object[] { target }.Concat (target.GetComponents<Component> ())
                        .Select (r => (receiver: r, method: r.GetType ().GetMethod (words[2], types)))
                        .FirstOrDefault (c => c.method != null);
                    if (call.method == null)
                        return Say ("no method " + words[2] + " on " + words[1]);
                    // Deferred so that a throw inside the called method is logged below rather
                    // than reported as an unreadable command.
                    act = () => call.method.Invoke (call.receiver, args);
                    break;
                case "swipe":
                    var swiped = GameObject.Find (words[1]);
                    if (swiped == null)
                        return Say ("no object " + words[1]);
                    var p = words.Skip (2).Select (float.Parse).ToArray ();
                    // Press and release both go to every handler on the object, in one step with
                    // no frame between them.
                    var down = new PointerEventData { position = new Vector2 (p[0], p[1]) };
                    var up = new PointerEventData { position = new Vector2 (p[2], p[3]) };
                    act = () =>
                    {
                        foreach (var handler in swiped.GetComponents<IPointerDownHandler> ())
                            handler.OnPointerDown (down);
                        foreach (var handler in swiped.GetComponents<IPointerUpHandler> ())
                            handler.OnPointerUp (up);
                    };
                    break;
                case "pinch":
                    // Two touches 400 apart each move out by d, so their distance changes by 2d,
                    // the number given. "pinch 100" gives d = 50, a distance of 500 now against
                    // 400 before, so a delta of 100. A negative number brings them together.
                    float d = float.Parse (words[1]) / 2;
                    Input.touches = new[] {
                        new Touch { position = new Vector2 (300 - d, 800), deltaPosition = new Vector2 (-d, 0), phase = TouchPhase.Moved },
                        new Touch { position = new Vector2 (700 + d, 800), deltaPosition = new Vector2 (d, 0), phase = TouchPhase.Moved } };
                    break;
                case "frames":
                    frames = int.Parse (words[1]);
                    break;
                default:
                    return Say ("unknown command: " + line);
            }
        }
        catch (Exception)
        {
            return Say ("cannot read: " + line);
        }
        // logged as Unity logs what an event handler throws
        try
        {
            act?.Invoke ();
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps the called method's exception, so the inner one is logged to
            // show its own type and message.
            Debug.LogException (e is TargetInvocationException ? e.InnerException : e);
        }
        // One frame follows each command unless "frames N" asks for N; zero or less runs none.
        for (int i = 0; i < frames; i++)
            Engine.Frame ();
        // Touches last only for this command's frames.
        Input.touches = new Touch[0];
        return true;
    }

    static bool Say (string message)
    {
        Console.WriteLine (message);
        return false;
    }

    static void Print ()
    {
        Console.WriteLine ("---");
        foreach (var root in Engine.Objects.Where (o => o.transform.parent == null).ToArray ())
            Print (root, "");
    }

    // an active object, indented under its parent, with what it shows
    static void Print (GameObject gameObject, string indent)
    {
        // An inactive object is left out together with everything under it.
        if (!gameObject.activeSelf)
            return;
        var rect = gameObject.GetComponent<RectTransform> ();
        var line = indent + gameObject.name;
        // Each script prints as [TypeName flag ...], listing its public bool fields that are true,
        // e.g. [GameControl HasClickOption].
        foreach (var script in gameObject.GetComponents<MonoBehaviour> ())
            line += " [" + string.Join (" ", new[] { script.GetType ().Name }.Concat (script.GetType ().GetFields ()
                .Where (f => f.FieldType == typeof (bool) && (bool)f.GetValue (script)).Select (f => f.Name))) + "]";
        var text = gameObject.GetComponent<Text> ();
        if (text != null)
            line += " \"" + text.text.Replace ("\n", " | ") + "\"";
        var sprite = gameObject.GetComponent<Image> ()?.sprite;
        if (sprite != null)
            line += " sprite=" + sprite.name;
        var slider = gameObject.GetComponent<Slider> ();
        if (slider != null)
            line += " value=" + slider.value;
        line += Show (" position=", rect.localPosition, 0) + Show (" size=", rect.sizeDelta, 0)
            + Show (" scale=", rect.localScale, 1) + Show (" offsetMax=", rect.offsetMax, 0);
        Console.WriteLine (line);
        for (int i = 0; i < rect.childCount; i++)
            Print (rect.GetChild (i).gameObject, indent + "  ");
    }

    static string Show (string label, Vector2 v, float unset)
    {
        // Omitted only when both parts equal the default. Scale (1, 1) prints nothing, (1.5, 1.5)
        // prints " scale=(1.5, 1.5)", and (1, 2) prints both numbers.
        return v.x == unset && v.y == unset ? "" : label + "(" + v.x + ", " + v.y + ")";
    }
}
