using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ximmerse.InputSystem;

/// <summary>
/// The Unity player's part: builds the scene, then runs the frame loop from typed commands.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            // A flag takes the next argument through ++i, so a flag in last place throws. Any
            // other argument is a command file, and the last one wins.
            if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
            else if (args[i] == "--data") Application.persistentDataPath = Directory.CreateDirectory(args[++i]).FullName;
            else input = new StreamReader(args[i]);
        }
        Scene.Build();
        // Stops on Application.quit, at the end of input, or on a "quit" line.
        for (string line; !Application.quit && (line = input.ReadLine()) != null; )
        {
            if (line.Trim() == "quit") break;
            // A failing command prints "? " and its message, and the loop goes on.
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    /// <summary>
    /// Invariant culture, so "1.5" parses the same under any locale.
    /// </summary>
    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>An object by its path from a root, active or not; a showing one first.</summary>
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> level = Engine.Objects.Where(o => o.transform.parent == null).Select(o => o.transform);
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            // Among same-named siblings an active one wins. OrderBy is stable, so ties keep list
            // order.
            t = level.Where(c => c.name == part).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (t == null) throw new ArgumentException("no object " + path);
            // Enumerating a Transform yields its direct children, which form the next level to
            // search.
            level = t.Cast<Transform>();
        }
        return t.gameObject;
    }

    public static void Execute(string line)
    {
        // At most three parts, so the third keeps its spaces: the text for type, or method plus
        // argument for send.
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        ControllerInput joy = ControllerInputManager.instance.left;
        switch (w[0])
        {
            case "run":
                Engine.Run(Num(w[1]));
                break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(w[1], true));
                Engine.Frame();
                break;
            case "click":
                // Two numbers are a screen point. Otherwise the named object's position is
                // projected through the main camera.
                Input.Click(w.Length == 3 ? new Vector3(Num(w[1]), Num(w[2]), 0) : Camera.main.WorldToScreenPoint(Find(w[1]).transform.position));
                Engine.Frame();
                break;
            case "ui":
                GameObject target = Find(w[1]);
                if (!target.activeInHierarchy) throw new ArgumentException(w[1] + " is not showing");
                // A Button is clicked directly. Otherwise an EventTrigger gets a fresh
                // PointerEventData, and a target with neither throws.
                if (target.GetComponent<Button>() != null) target.GetComponent<Button>().onClick.Invoke();
                else target.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData());
                Engine.Frame();
                break;
            case "type":
                // Only the text changes; no frame runs.
                Find(w[1]).GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                break;
            case "joy":
                // Split again without a limit, since rotation takes any number of name/value
                // pairs.
                string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (a[1] == "press" || a[1] == "release")
                {
                    // trigger and thumb are shorthand for the left buttons. Other names parse
                    // case-insensitively.
                    ControllerRawButton b = a[2] == "trigger" ? ControllerRawButton.LeftTrigger : a[2] == "thumb" ? ControllerRawButton.LeftThumb : Enum.Parse<ControllerRawButton>(a[2], true);
                    if (a[1] == "press") joy.Press(b);
                    else joy.Release(b);
                    Engine.Frame();
                    break;
                }
                // Starting from the current angles keeps any axis not named. A trailing word
                // without a value is ignored, and shake sets acceleration z while zeroing x and y.
                Vector3 e = joy.rotation.eulerAngles;
                for (int i = 1; i + 1 < a.Length; i += 2)
                {
                    if (a[i] == "yaw") e.y = Num(a[i + 1]);
                    else if (a[i] == "pitch") e.x = Num(a[i + 1]);
                    else if (a[i] == "shake") joy.acceleration = new Vector3(0, 0, Num(a[i + 1]));
                }
                joy.rotation = Quaternion.Euler(e);
                break;
            case "send":
                // The rest splits once into a method name and at most one string argument, which
                // is null when absent.
                string[] m = w[2].Split(new[] { ' ' }, 2);
                Find(w[1]).SendMessage(m[0], m.Length > 1 ? m[1] : null);
                break;
            case "active":
                // Any word other than "on" turns the object off.
                Find(w[1]).SetActive(w[2] == "on");
                break;
            case "gaze":
                GameObject.Find("EventSystem").GetComponent<GvrPointerInputModule>().target = w[1] == "none" ? null : Find(w[1]);
                break;
            case "status":
                Status();
                break;
            case "objects":
                foreach (GameObject go in Engine.Objects.Where(o => o.tag == w[1] && o.activeInHierarchy))
                {
                    Console.WriteLine("  " + go.name + " " + go.transform.position);
                }
                break;
            case "inspect":
                Inspect(Find(w[1]));
                break;
            default:
                Console.WriteLine("? commands: run S, key NAME, click X Y|PATH, ui PATH, type PATH TEXT, joy yaw D pitch D shake N, joy press|release BUTTON, send PATH METHOD [ARG], active PATH on|off, gaze PATH|none, status, objects TAG, inspect PATH, quit");
                break;
        }
    }

    /// <summary>
    /// Goes through Find, so a missing menu path fails the whole status command.
    /// </summary>
    static string Shown(string path) { return path.Split('/').Last() + (Find(path).activeInHierarchy ? " on" : " off"); }

    static void Status()
    {
        MoveListener move = MoveListener.Instance;
        Console.WriteLine("state " + GameManager.gameStante + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        Console.WriteLine("hero " + Hero.hero.transform.position + " lane " + move.OnLine + " move " + move.MoveState
            + " HP " + Hero.HP + " gold " + Hero.Gold + " heroSpeed " + move.heroSpeed + " shield " + Hero.Defend + " camera " + Camera.main.transform.position);
        Console.WriteLine("level " + GameManager.Instance.currentLevel + " step " + MoveListener.step
            + " hud: hp " + Hero.hero.hpSlider.value + ", " + Hero.hero.distanceTxt.text + ", gold " + Hero.hero.goldTxt.text + ", shield " + Hero.hero.time_ui.fillAmount);
        Console.WriteLine("menus: " + string.Join(", ", new[] { "Canvas/play_btn", "Canvas/clearing", "Canvas/loginWindow", "MainCamera/Canvas/pause",
            "MainCamera/Canvas/Tutorials", "MainCamera/Canvas/levelt", "MainCamera/Canvas/ctiem" }.Select(Shown)));
    }

    static void Inspect(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + " rotation " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Public instance fields only, leaving out those declared on Component itself.
            var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(Component));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", fields.Select(f => f.Name + "=" + Show(f.GetValue(c)))));
        }
    }

    static string Show(object v)
    {
        if (v is Vector3 p) return string.Format(CultureInfo.InvariantCulture, "({0:0.####}, {1:0.####}, {2:0.####})", p.x, p.y, p.z);
        // A destroyed object compares equal to null through Unity's == and shows as "null".
        if (v is UnityEngine.Object o) return o == null ? "null" : o.name;
        // Collections print their items recursively, space-separated, in brackets.
        if (v is System.Collections.ICollection list) return "[" + string.Join(" ", list.Cast<object>().Select(Show)) + "]";
        return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
