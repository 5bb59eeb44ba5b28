// The player: the engine's part in starting the program. It builds scene 0 (log-in) and scene 1 (editor) in code as
// the scenes hold them, runs the player loop in real time and takes the user's input commands (see README).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Battlehub.UIControls;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the log-in and editor scenes in code and drives them from text commands, at most one
/// command per frame. Main takes the endpoint and the prefs path from the arguments. Start then
/// makes Build the builder SceneManager uses for later scenes, resets the loop, clears the list of
/// objects add made and builds scene 0. Run reads input on a background thread so a blocking read
/// never stalls frames, and between frames hands Do a line only once any wait deadline has passed.
/// Do acts on controls found by Find, on the stub Input, or on objects made by Add and wired by
/// reflection in Wire, while Show prints the active canvases, those objects and the drawing's
/// state. The madeByAdd list is shared by add, set and show, and set always acts on its newest
/// object.
/// </summary>
public static class Player
{
    // Usage: Player [--endpoint URL] [--prefs FILE] [INPUTFILE]; the endpoint may also come from CLOUD_ENDPOINT.
    public static void Main(string[] args)
    {
        var rest = new List<string>();
        string endpoint = System.Environment.GetEnvironmentVariable("CLOUD_ENDPOINT");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--endpoint" && i + 1 < args.Length) endpoint = args[++i];
            else if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.path = args[++i];
            else rest.Add(args[i]);
        }
        if (!string.IsNullOrEmpty(endpoint)) cloud.endpoint = endpoint;
        Start();
        Run(rest.Count > 0 ? new StreamReader(rest[0]) : System.Console.In);
    }

    // Loads scene 0 as the engine does at start; later scenes come through SceneManager.LoadScene.
    public static void Start()
    {
        SceneManager.sceneBuilder = Build;
        PlayerLoop.Reset();
        madeByAdd.Clear();
        Build(0);
    }

    // Runs frames in real time, taking one input line per frame once the last "wait" is over, until quit or end of input.
    public static void Run(TextReader input)
    {
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (true)
        {
            PlayerLoop.Frame();
            Thread.Sleep(5);
            if (clock.ElapsedMilliseconds < waitUntil) continue;
            if (lines.TryTake(out var line))
                try { if (!Do(line)) return; }
                catch (System.Exception e) { System.Console.Out.WriteLine("? " + line + ": " + e.Message); }
            else if (lines.IsCompleted) return;
        }
    }

    static readonly Stopwatch clock = Stopwatch.StartNew();
    static long waitUntil;

    // One input command; false on quit.
    public static bool Do(string line)
    {
        // command, name (may be "quoted"), rest of the line
        var w = Regex.Match(line.Trim(), "^(\\S*)\\s*(\"[^\"]*\"|\\S*)\\s*(.*)$").Groups.Values.Skip(1).Select(g => g.Value.Trim('"')).ToArray();
        if (w[0].Length == 0 || w[0].StartsWith("#")) return true;
        string arg = w[2];
        switch (w[0])
        {
            case "quit": return false;
            case "show": System.Console.Out.Write(Show()); break;
            case "wait": waitUntil = clock.ElapsedMilliseconds + long.Parse(w[1]); break;
            case "key": Input.PressKey(System.Enum.Parse<KeyCode>(w[1], true)); break;
            case "wheel": Input.SetMouseScroll(Num(w[1])); break;
            case "mouse":
                var m = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
                Input.SetMousePosition(new Vector3(Num(m[1]), Num(m[2]), 0));
                if (m.Length > 4) Input.SetMouseButton(m[3] == "right" ? 1 : m[3] == "middle" ? 2 : 0, m[4] == "down");
                break;
            case "click":
                var target = Find<Component>(arg.Length > 0 ? w[1] + " " + arg : w[1], c => c is Button || c is Toggle || c is Pointer);
                // A click here calls onClick or flips isOn directly, with no check of interactable
                // or of what covers the control. In Unity, a click through the event system does
                // nothing on a Button or Toggle that is not interactable.
                if (target is Button b) b.onClick.Invoke();
                else if (target is Toggle t) t.isOn = !t.isOn;
                else if (target is Pointer p) { p.down.Invoke(); p.up.Invoke(); }
                else if (UnityEngine.Object.FindObjectsOfType<TreeViewControl>().SelectMany(v => Items(v.Items)).FirstOrDefault(x => x.item.Header == w[1]).item is TreeViewItem item)
                    item.ParentControl.Select(item);
                else if (Elements().OfType<UnityEngine.UIElements.Button>().FirstOrDefault(x => x.name == w[1]) is UnityEngine.UIElements.Button db) db.clickable.Click();
                else if (Elements().OfType<UnityEngine.UIElements.TreeView>().SelectMany(v => v.children.Select((r, k) => (v, r, k)))
                    .FirstOrDefault(x => x.r != null && Elements(x.r).OfType<UnityEngine.UIElements.TextElement>().Any(t => t.text == w[1])) is var row && row.v != null)
                    row.v.SetSelection(row.k);
                else Missing(w[1]);
                break;
            case "type":
                var f = Find<Component>(w[1], c => c is InputField || c is TMP_InputField);
                // Unity's InputField raises onEndEdit only when an edit ends, not when its text is
                // set. The command therefore raises it itself with the new text, as a user leaving
                // the field would.
                if (f is InputField i) { i.Select(); i.text = arg; i.onEndEdit.Invoke(i.text); }
                else if (f is TMP_InputField ti) { ti.text = arg; ti.onEndEdit.Invoke(ti.text); }
                else Missing(w[1]);
                break;
            case "choose":
                var d = Find<Component>(w[1], c => c is Dropdown || c is TMP_Dropdown);
                if (d is Dropdown dd) dd.value = int.Parse(arg);
                else if (d is TMP_Dropdown td) td.value = int.Parse(arg);
                else Missing(w[1]);
                break;
            case "toggle":
                if (Find<Toggle>(w[1]) is Toggle tg) tg.isOn = arg == "on"; else Missing(w[1]);
                break;
            case "slide":
                if (Find<Slider>(w[1]) is Slider s) s.value = Num(arg); else Missing(w[1]);
                break;
            case "add": Add(w[1], arg.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)); break;
            case "set":
                var last = madeByAdd.LastOrDefault(); // the object the inspector shows: the one add made last
                var set = last?.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == last).Select(c => (c, f: c.GetType().GetField(w[1], InstanceFields))).FirstOrDefault(x => x.f?.FieldType == typeof(string));
                if (set?.f != null) set.Value.f.SetValue(set.Value.c, arg); else Missing(w[1]);
                break;
            case "touch":
                var xy = line.Trim().Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(Num).ToArray();
                Input.SetTouches(Enumerable.Range(0, xy.Length / 2).Select(k => new Vector2(xy[2 * k], xy[2 * k + 1])).ToArray());
                break;
            case "console": RTC.Core.RTConsole.Instance.Execute(line.Trim().Substring(7).Trim()); break;
            default: System.Console.Out.WriteLine("? " + line); break;
        }
        return true;
    }

    // ---------------------------------------------------------------- add
    // An object holding the behaviour CLASS, after the components it expects beside it, wired as a scene would: each reference
    // field left empty gets the scene's own object of a project type, or a new child holding what the field asks for.
    public static GameObject Add(string cls, params string[] beside)
    {
        var g = new GameObject(cls, typeof(RectTransform));
        madeByAdd.Add(g);
        var added = beside.Append(cls).Select(name => g.AddComponent(new[] { typeof(mainasi2), typeof(Component) }
            .Select(a => a.Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))).First(t => t != null))).ToList();
        added.ForEach(Wire);
        return g;
    }

    const System.Reflection.BindingFlags InstanceFields = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

    static void Wire(Component c)
    {
        foreach (var f in c.GetType().GetFields(InstanceFields).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null))
        {
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            object One(int k)
            {
                if (f.Name == "filebrowsercanvas") return c.gameObject; // a browser shows on its own object, beside the editor's canvas
                if (f.Name == "maincanvas" && GameObject.Find("maincanvas") is GameObject editor) return editor;
                var own = t.Assembly == typeof(mainasi2).Assembly ? UnityEngine.Object.FindObjectsOfType<Component>(true).FirstOrDefault(t.IsInstanceOfType) : null;
                if (own != null) return own;
                if (t == typeof(GameObject)) return UI(f.Name + k, c.gameObject);
                if (t == typeof(UnityEngine.UIElements.VisualTreeAsset)) return Document(f.Name);
                if (!typeof(Component).IsAssignableFrom(t)) return null;
                var same = c.GetComponentsInChildren<Component>(true).FirstOrDefault(x => x.name == f.Name + k && t.IsInstanceOfType(x));
                if (same != null) return same; // the behaviours of one object that name the same field share it (the tree view's saveif)
                var made = UI(f.Name + k, c.gameObject).AddComponent(t);
                if (made is AwesomeCharts.LineChart chart) chart.data.DataSets.Add(new AwesomeCharts.LineDataSet("")); // as the scene sets a chart up
                if (made is Button button && c.GetType().GetMethod("on" + f.Name.Replace("m_", "")) is System.Reflection.MethodInfo click)
                    button.onClick.AddListener(() => click.Invoke(c, null)); // m_ok calls onok, as the scene wires it
                return made;
            }
            var first = One(0);
            if (!f.FieldType.IsArray) f.SetValue(c, first);
            else if (first != null)
            {
                var a = System.Array.CreateInstance(t, 3);
                for (int k = 0; k < 3; k++) a.SetValue(k == 0 ? first : One(k), k);
                f.SetValue(c, a);
            }
        }
    }

    // The UI documents of the old file browser: its layout, and its entry template (vta and m_EntryTemplate).
    static UnityEngine.UIElements.VisualTreeAsset Document(string field) => new UnityEngine.UIElements.VisualTreeAsset
    {
        build = () => field == "vta"
            ? new UnityEngine.UIElements.VisualElement[] { new UnityEngine.UIElements.TreeView { name = "Treeview" }, new UnityEngine.UIElements.Button { name = "cancel" }, new UnityEngine.UIElements.Button { name = "ok" } }
            : new UnityEngine.UIElements.VisualElement[] { new UnityEngine.UIElements.Label { name = "name" }, new UnityEngine.UIElements.Label { name = "date" }, new UnityEngine.UIElements.Label { name = "len" } }
    };

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static void Missing(string name) => System.Console.Out.WriteLine("? no " + name + " on the screen");

    // The active UI object named NAME, else the one whose shown text is NAME (the control around that text).
    static T Find<T>(string name, System.Func<Component, bool> ok = null) where T : Component
    {
        ok ??= c => c is T;
        var all = UnityEngine.Object.FindObjectsOfType<Component>().Where(ok).ToList();
        var named = all.FirstOrDefault(c => c.gameObject.name == name);
        if (named != null) return named as T;
        foreach (var g in UnityEngine.Object.FindObjectsOfType<Graphic>().Where(g => TextOf(g) == name))
            for (var t = g.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponentsInChildren<Component>().FirstOrDefault(ok) is T found) return found;
        return null;
    }

    static string TextOf(Component c) => c is Text t ? t.text : c is TMP_Text tm ? tm.text : null;

    // ---------------------------------------------------------------- show
    // The objects made by add, walked after the canvases.
    static readonly List<GameObject> madeByAdd = new List<GameObject>();

    public static string Show()
    {
        var o = new StringBuilder();
        var m = UnityEngine.Object.FindObjectsOfType<mainasi2>().FirstOrDefault();
        var shown = UnityEngine.Object.FindObjectsOfType<Canvas>().Select(c => c.gameObject).Concat(madeByAdd).Append(m?.LIB.previewobj);
        foreach (var g in shown.Where(g => g && g.activeInHierarchy)) ShowUI(o, g, 0);
        var a = m?.myasi;
        if (a == null) return o.ToString();
        o.AppendLine($"drawing: {a.asiobjs.Count} components, {(a.runing ? "running" : "stopped")}, {(a.modified ? "modified" : "not modified")}, zoom {mainasi.zoom:0.##}");
        for (int i = 0; i < a.asiobjs.Count; i++)
        {
            var obj = a.asiobjs[i];
            int x = 0, y = 0, flags = 0;
            a.GetObjectPos(i, ref x, ref y, ref flags);
            o.Append($"  {i} {obj.GetType().Name} at {x},{y} rotation {(flags & 3) * 90} flags {flags:X}{(a.IsSelectedObject((uint)i) ? " selected" : "")}");
            var mvs = new List<lorvenor.asi.asiobj.monotoringvariable>();
            obj.getmonitoringvariables___(ref mvs);
            for (int k = 0; k < mvs.Count; k++) o.Append($"; {mvs[k].name} {Measure(a, i, k, mvs[k].techno) * mvs[k].coef:0.###} {mvs[k].unitname}");
            if (obj.linkedo != null)
                foreach (var t in obj.linkedo.GetComponentsInChildren<TMP_Text>().Where(t => t.text.Length > 0)) o.Append($"; \"{t.text}\"");
            o.AppendLine();
        }
        return o.ToString();
    }

    // A monitored value as the graph reads it: while running, an electric (2) or hydraulic (3) value comes from the engine
    // element built for the component, unless the component measures it itself.
    static double Measure(lorvenor.asi a, int i, int k, int techno)
    {
        var e = SharpCircuit.Program_e.yelms;
        var h = SharpCircuit.Program.yelms;
        int tech = techno & 0x3FFFFFFF, p = -1;
        if (a.runing && (techno & lorvenor.asi.notitfromitech) == 0)
            p = tech == 2 && e != null ? e.FindIndex(y => (long)y.userparam == i) : tech == 3 && h != null ? h.FindIndex(y => (long)y.userparam == i) : -1;
        if (p < 0) return a.asiobjs[i].getmeasure(k);
        if (tech == 2) { int sign = e[p].replacedby != -1 && e[p].replaceinverted ? -1 : 1; while (e[p].replacedby != -1) p = e[p].replacedby; return sign * SharpCircuit.Program_e.geatmeasure(p, k); }
        { int sign = h[p].replacedby != -1 && h[p].replaceinverted ? -1 : 1; while (h[p].replacedby != -1) p = h[p].replacedby; return sign * SharpCircuit.Program.geatmeasure(p, k); }
    }

    // A text of the button itself, not of something on it that has buttons of its own (a help bubble).
    static bool OnButton(GameObject button, Component text)
    {
        for (var t = text.transform; t != button.transform; t = t.parent) if (t.gameObject.GetComponentsInChildren<Button>().Any()) return false;
        return true;
    }

    // A tree's items, each before its own, with their depths.
    static IEnumerable<(TreeViewItem item, int depth)> Items(List<TreeViewItem> items, int depth = 0) => items.SelectMany(i => Items(i.Items, depth + 1).Prepend((i, depth)));

    static void ShowUI(StringBuilder o, GameObject g, int depth)
    {
        string pad = new string(' ', 2 * depth), line = null;
        var rt = g.transform as RectTransform;
        string at = "";
        if (rt != null && (g.GetComponent<Button>() || g.GetComponent<Pointer>()))
        {
            var c = new Vector3[4];
            rt.GetWorldCorners(c);
            at = $" @{(c[0].x + c[2].x) / 2:0},{(c[0].y + c[2].y) / 2:0}";
        }
        if (g.GetComponent<Button>())
            line = $"button {g.name} \"{string.Join(" ", g.GetComponentsInChildren<Graphic>().Where(x => OnButton(g, x)).Select(TextOf).Where(s => !string.IsNullOrEmpty(s)))}\"{at}";
        else if (g.GetComponent<InputField>() is InputField i)
            line = $"input {g.name} = \"{(i.inputType == InputField.InputType.Password ? new string('*', i.text.Length) : i.text)}\"";
        else if (g.GetComponent<TMP_InputField>() is TMP_InputField ti) line = $"input {g.name} = \"{ti.text}\"";
        else if (g.GetComponent<Toggle>() is Toggle t) line = $"toggle {g.name} = {(t.isOn ? "on" : "off")}";
        else if (g.GetComponent<Dropdown>() is Dropdown d) line = $"dropdown {g.name} = {d.value}{(d.value < d.options.Count ? " " + d.options[d.value].text : "")}";
        else if (g.GetComponent<TMP_Dropdown>() is TMP_Dropdown td) line = $"dropdown {g.name} = {td.value}{(td.value < td.options.Count ? " " + td.options[td.value].text : "")}";
        else if (g.GetComponent<Slider>() is Slider s) line = $"slider {g.name} = {s.value:0.###}";
        else if (g.GetComponent<AwesomeCharts.LineChart>() is AwesomeCharts.LineChart lc)
            line = $"chart {g.name}: " + string.Join(", ", lc.GetChartData().DataSets.Select(d => $"{d.Entries.Count} points" + (d.Entries.Count > 0 ? $", last {d.Entries[^1].Value:0.###}" : "")));
        else if (g.GetComponent<Graphic>() is Graphic gr && !string.IsNullOrEmpty(TextOf(gr))) line = $"text \"{TextOf(gr)}\"";
        else if (g.GetComponent<AwesomeCharts.BarChart>() is AwesomeCharts.BarChart bc)
            line = $"chart {g.name}: vertical axis \"{bc.CustomVerticalAxisValueFormatter?.FormatAxisValue(0, 100, 0, 100) ?? "100"}\"";
        else if (g.GetComponent<Pointer>() || g.GetComponent<Canvas>() || madeByAdd.Contains(g) || g.GetComponent<MonoBehaviour>()?.GetType().Assembly == typeof(mainasi2).Assembly)
            line = g.name + ":" + at;
        int? vertices = g.GetComponent<MeshFilter>()?.mesh?.vertices.Length ?? g.GetComponent<SpriteRenderer>()?.sprite?.vertices.Length;
        if (vertices != null) line = (line ?? g.name + ":") + $" {vertices} vertices";
        if (line == null && madeByAdd.Contains(g.transform.parent?.gameObject)) line = $"{g.name}: at {Where(g)}";
        if (line != null) o.AppendLine(pad + line);
        if (g.GetComponent<UnityEngine.UIElements.UIDocument>() is UnityEngine.UIElements.UIDocument doc) ShowDocument(o, doc.rootVisualElement, depth + 1);
        if (g.GetComponent<TreeViewControl>() is TreeViewControl tv)
            foreach (var (i, d) in Items(tv.Items, depth + 1))
                o.AppendLine(new string(' ', 2 * d) + string.Join(" ", new[] { $"item \"{i.Header}\"", i.Date, i.Length, i == tv.SelectedItem ? "selected" : "" }.Where(s => s != "")));
        if (g.GetComponent<Button>() && !g.GetComponentsInChildren<Button>().Skip(1).Any()) return;
        bool made = madeByAdd.Contains(g); // the hidden children of an object made by add show too
        foreach (var child in Enumerable.Range(0, g.transform.childCount).Select(k => g.transform.GetChild(k).gameObject).Where(c => c.activeSelf || made))
            if (child.activeSelf) ShowUI(o, child, line != null ? depth + 1 : depth);
            else o.AppendLine($"{pad}  {child.name}: hidden at {Where(child)}");
    }

    static string Where(GameObject g) => $"{g.transform.position.x:0},{g.transform.position.y:0}";

    // The elements of the active UI documents, or of one element, each before its own.
    static IEnumerable<UnityEngine.UIElements.VisualElement> Elements(UnityEngine.UIElements.VisualElement e = null) => e == null
        ? UnityEngine.Object.FindObjectsOfType<UnityEngine.UIElements.UIDocument>().SelectMany(d => Elements(d.rootVisualElement))
        : e.children.SelectMany(c => Elements(c)).Prepend(e);

    // A UI document: its tree's rows by depth with the texts bound to each, its buttons with whether they are enabled.
    static void ShowDocument(StringBuilder o, UnityEngine.UIElements.VisualElement e, int depth)
    {
        string pad = new string(' ', 2 * depth);
        if (e is UnityEngine.UIElements.TreeView tv)
            for (int k = 0; k < tv.rows.Count; k++)
                o.AppendLine(pad + new string(' ', 2 * tv.rows[k].depth) + "row " + string.Join(" ", Elements(tv.children[k]).OfType<UnityEngine.UIElements.TextElement>()
                    .Where(t => !string.IsNullOrEmpty(t.text)).Select(t => $"\"{t.text}\"")));
        else if (e is UnityEngine.UIElements.Button b) o.AppendLine($"{pad}button {b.name}{(b.enabledSelf ? "" : " disabled")}");
        else foreach (var c in e.children) ShowDocument(o, c, depth);
    }

    // ---------------------------------------------------------------- scenes
    public static void Build(int scene)
    {
        var es = new GameObject("EventSystem");
        EventSystem.current = es.AddComponent<EventSystem>();
        es.AddComponent<PointerInput>();
        var cl = new GameObject("cloud").AddComponent<cloud>();
        if (scene == 0) Scene0(cl); else Scene1(cl);
    }

    static void Scene0(cloud cl)
    {
        var canvas = Canvas("Canvas");
        var l = UI("login", canvas).AddComponent<login>();
        var p = l.gameObject;
        l.cloud = cl;
        l.ddlanguage = Choice(p, "language", v => l.onddlanguage(), "EN", "FR");
        l.id = Field(p, "id", v => l.onidchange());
        l.password = Field(p, "password", v => l.onpasswordchange());
        l.password.inputType = InputField.InputType.Password;
        Btn(p, "showpassword", l.onvisiblepassword, "Show password");
        l.remembermetoggle = UI("rememberme", p, false).AddComponent<Toggle>();
        Label(l.remembermetoggle.gameObject, "remember me");
        l.loginbutton = Btn(p, "loginbutton", l.onlogin, "Login");
        l.loginbutton.gameObject.SetActive(false);
        l.badcredential = UI("badcredential", p, false);
        Label(l.badcredential, "Bad id or password, please retry");
        l.waitpanel = Wait(canvas);
    }

    static void Scene1(cloud cl)
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        var textmodel = new GameObject("textmodel", typeof(RectTransform));
        textmodel.AddComponent<MeshRenderer>();
        textmodel.AddComponent<TextMeshPro>();
        textmodel.SetActive(false);
        var main = Canvas("maincanvas");
        var fbc = Canvas("filebrowsercanvas");
        var dlgc = Canvas("dlgcanvas");
        fbc.SetActive(false);
        dlgc.SetActive(false);

        var ma = new GameObject("mainasi").AddComponent<mainasi>();
        ma.maincanvas = main;
        ma.filebrowsercanvas = fbc;
        var m = Drawing("mainasi2", textmodel, false).gameObject.AddComponent<mainasi2>();
        m.cloud = cl;
        m.maincanvas = main;
        m.filebrowsercanvas = fbc;
        m.parentasiobjs = new GameObject("asiobjs");
        m.regularmaterial = new Material(null) { name = "regular" };
        m.highlightmaterial = new Material(null) { name = "highlight" };
        var model = new GameObject("asiobjmodel").AddComponent<asiobj>();
        model.d2ddrawstatic = Drawing("drawstatic", textmodel, true, model.gameObject, m.regularmaterial);
        model.d2ddrawdynamic = Drawing("drawdynamic", textmodel, true, model.gameObject, m.regularmaterial);
        model.d2dvisudrawstatic = Drawing("visudrawstatic", textmodel, true, model.gameObject, m.regularmaterial);
        model.d2dvisudrawdynamic = Drawing("visudrawdynamic", textmodel, true, model.gameObject, m.regularmaterial);
        model.d2ddrawmisc = Drawing("drawmisc", textmodel, true, model.gameObject, m.regularmaterial);
        m.asiobjmodel = model.gameObject;
        Drawing("displayhelper", textmodel, true).gameObject.AddComponent<displayhelper>();
        Drawing("displayhelper2", textmodel, true).gameObject.AddComponent<displayhelper2>();
        Textures(m);

        // the editor canvas: drawing surface, toolbar, title, help bubbles
        var surface = UI("drawing", main).AddComponent<Pointer>();
        surface.down.AddListener(m.pointerdown);
        surface.up.AddListener(m.pointerup);
        m.menusurface = UI("menusurface", main);
        Place(m.menusurface, 0, 1, 0, 1, 120, -80, 240, 160); // a narrow toolbar: a long row scrolls behind its arrows
        var bar = m.menusurface;
        m.loadbutton = Tool(bar, "loadbutton", m.onload, "LOAD");
        m.savebutton = Tool(bar, "savebutton", m.onsave, "SAVE");
        m.saveasbutton = Tool(bar, "saveasbutton", m.onsaveas, "SAVE AS");
        m.newbutton = Tool(bar, "newbutton", m.onnew, "NEW");
        m.playbutton = Tool(bar, "playbutton", m.onrunstopbutton, "RUN");
        m.playimage = UI("playimage", m.playbutton).AddComponent<Image>();
        m.monitoringbutton = Tool(bar, "monitoringbutton", m.onmonitor, "MONITOR");
        m.bestfitbutton = Tool(bar, "bestfitbutton", m.onbestfit, "CENTER VIEW");
        m.editlinksbutton = Tool(bar, "editlinksbutton", m.oneditlinks, "EDIT LINKS");
        m.deletebutton = Tool(bar, "deletebutton", m.ondeletebutton, "DELETE");
        m.undobutton = Tool(bar, "undobutton", m.onundo, "UNDO");
        m.copybutton = Tool(bar, "copybutton", m.oncopybutton, "COPY");
        m.pastebutton = Tool(bar, "pastebutton", m.onpastebutton, "PASTE");
        m.rotatebutton = Tool(bar, "rotatebutton", m.onrotatebutton, "ROTATE");
        m.mirrorhbutton = Tool(bar, "mirrorhbutton", m.onfliph, "FLIP HOR.");
        m.mirrorvbutton = Tool(bar, "mirrorvbutton", m.onflipv, "FLIP VERT.");
        m.leftmask = new GameObject[3];
        m.rightmask = new GameObject[3];
        for (int row = 0; row < 3; row++)
        {
            int r = row;
            m.leftmask[r] = Tool(bar, "leftarrow" + r, () => m.scrollright(r), null);
            m.rightmask[r] = Tool(bar, "rightarrow" + r, () => m.scrollleft(r), null);
        }
        m.libbutton = Btn(main, "libbutton", m.onlibrary, "<LIB").gameObject;
        m.libbuttonbubblehelp = Bubble(main, "libbubble", "<LIB to open the components library", true);
        m.graphicbutton = Btn(main, "graphicbutton", m.ongraphic, "GRAPH").gameObject;
        m.logoutbutton = Btn(main, "logoutbutton", m.onlogout, "LOGOUT").gameObject;
        m.setupbutton = Btn(main, "setupbutton", m.onsetup, "SETUP").gameObject;
        m.fullcurrentopenfiletext = Label(main, "", "filetitle");
        m.openornewbubblehelp = Bubble(main, "openornewbubble", "Create a new project or open one", true);
        m.runbuttonbubblehelp = Bubble(m.playbutton, "runbubble", "Launch the simulation", false, true);
        var holder = UI("adjust", main);
        var slider = UI("sliderforasiobj", holder).AddComponent<Slider>();
        slider.gameObject.tag = "sliderforasiobj";
        Label(main, "", "debugtext").gameObject.tag = "debugtext";

        // dialog boxes
        var dlg = new GameObject("dlgbox").AddComponent<dlgbox>();
        m.dlgbox = dlg;
        dlg.dlgcanvas = dlgc;
        dlg.okcanceldlg = Box(dlgc, "okcanceldlg", out dlg.okcanceldlgtxt, ("OK", () => dlg.onokcancelresult(0)), ("Cancel", () => dlg.onokcancelresult(1)));
        dlg.errdlg = Box(dlgc, "errdlg", out dlg.errdlgtxt, ("OK", () => dlg.onerrresult(0)));
        dlg.yesnocanceldlg = Box(dlgc, "yesnocanceldlg", out dlg.yesnocanceldlgtxt, ("YES", () => dlg.ontyesnocancelresult(0)), ("no", () => dlg.ontyesnocancelresult(1)), ("Cancel", () => dlg.ontyesnocancelresult(2)));
        var wait = Wait(main);

        Library(m, cl, main, textmodel, wait);
        Properties(m, main);
        Graph(m, main);
        var st = UI("setup", main, false).AddComponent<setup>();
        st.ufpneu = Units(st.gameObject, "ufpneu", st.onvaluechangeufpneu);
        st.ufhydr = Units(st.gameObject, "ufhydr", st.onvaluechangeufhydr);
        Btn(st.gameObject, "setupback", st.onbackbutton, "<BACK");
        m.setup = st.gameObject;
        FileBrowser(m, cl, fbc, main);
    }

    static void Library(mainasi2 m, cloud cl, GameObject main, GameObject textmodel, GameObject wait)
    {
        var lib = UI("library", main, false).AddComponent<library>();
        var g = lib.gameObject;
        m.LIB = lib;
        m.thelibrary = g;
        lib.mainasi2 = m;
        lib.cloud = cl;
        lib.dlgbox = m.dlgbox;
        lib.waitpanel = wait;
        lib.libpanelrt = Place(g, 0, 0, 1, 1, 0, 0, 0, 0);
        lib.libpanelrt.offsetMin = new Vector2(800, 0);
        var panel = UI("libpanel", g);
        lib.panelrt = (RectTransform)panel.transform;
        var over = panel.AddComponent<Pointer>();
        over.enter.AddListener(lib.onpointerenter);
        over.exit.AddListener(lib.onpointerexit);
        m.srlib = lib.srlib = UI("srlib", panel).AddComponent<ScrollRect>();
        lib.content = UI("libcontent", lib.srlib.gameObject);
        lib.treeview = UI("treeview", lib.content).AddComponent<TreeView>();
        lib.treeviewrt = (RectTransform)lib.treeview.transform;
        var tv = lib.treeview;
        tv.gameObject.AddComponent<Pointer>().drag.AddListener(() => { if (tv.SelectedItem != null) tv.BeginDrag(tv.SelectedItem); });
        var preview = UI("libpreview", panel);
        lib.previewpanelrt = (RectTransform)preview.transform;
        lib.previewimage = UI("previewimage", preview, false);
        lib.previewimage.AddComponent<RawImage>();
        lib.camerapreview = new GameObject("camerapreview");
        lib.camerapreview.AddComponent<Camera>();
        lib.camerapreview.SetActive(false);
        lib.d2dpreview = Drawing("previewobj", textmodel, true);
        lib.previewobj = lib.d2dpreview.gameObject;
        lib.previewobj.SetActive(false);
        lib.addbutton = Btn(panel, "libadd", lib.onadd, "Add").gameObject;
        lib.addbutton.SetActive(false);
        Btn(panel, "libclose", lib.onclose, "LIB>");
    }

    static void Properties(mainasi2 m, GameObject main)
    {
        var ap = UI("properties", main, false).AddComponent<asiproperties>();
        var g = ap.gameObject;
        m.AP = ap;
        ap.refcanvas = main.GetComponent<Canvas>();
        ap.confpanelrt = Place(g, 0, 0, 1, 1, 0, 0, 0, 0);
        ap.confpanelrt.offsetMin = new Vector2(800, 0);
        var over = g.AddComponent<Pointer>();
        over.enter.AddListener(ap.onpointerenter);
        over.exit.AddListener(ap.onpointerexit);
        ap.validatebutton = Btn(g, "validate", ap.onvalidatebutton, "Validate").gameObject;
        ap.cancelbutton = Btn(g, "cancel", ap.OnCancel, "Cancel").gameObject;
        ap.closebutton = Btn(g, "close", ap.OnClose, "PROP>").gameObject;
        ap.modeldropdown = Choice(g, "model", ap.onmodelselected);
        ap.selectedimg = UI("selectedimg", ap.modeldropdown.gameObject).AddComponent<RawImage>();
        ap.modeldropdownitem = UI("modelitem", ap.modeldropdown.gameObject, false);
        ap.cylinderdlg = UI("cylinderdlg", g, false);
        ap.typepistondd = Choice(ap.cylinderdlg, "typepiston", ap.onmodelselectedtypepiston);
        ap.typeroddd = Choice(ap.cylinderdlg, "typerod", ap.onmodelselectedtyperod);
        ap.typeendroddd = Choice(ap.cylinderdlg, "typeendrod", ap.onmodelselectedtypeendrod);
        ap.selectedimgtypepiston = UI("img", ap.typepistondd.gameObject).AddComponent<RawImage>();
        ap.selectedimgtyperod = UI("img", ap.typeroddd.gameObject).AddComponent<RawImage>();
        ap.selectedimgtypeendrod = UI("img", ap.typeendroddd.gameObject).AddComponent<RawImage>();
        ap.valvedlg = UI("valvedlg", g, false);
        ap.typevalvemodeldd = Choice(ap.valvedlg, "typevalvemodel", ap.onvalvemodedelselected);
        ap.selectedimgtypevalvemodel = UI("img", ap.typevalvemodeldd.gameObject).AddComponent<RawImage>();
        UnityAction<int>[] valve = { ap.ontypevalve1selected, ap.ontypevalve2selected, ap.ontypevalve3selected, ap.ontypevalve4selected };
        UnityAction<int>[] drive = { ap.ondrvvalvea1selected, ap.ondrvvalvea2selected, ap.ondrvvalveb1selected, ap.ondrvvalveb2selected };
        ap.typevalvedd = valve.Select((h, k) => Choice(ap.valvedlg, "typevalve" + (k + 1), h)).ToArray();
        ap.typevalvedrvdd = drive.Select((h, k) => Choice(ap.valvedlg, "typedrive" + (k + 1), h)).ToArray();
        ap.selectedimgtypevalve = ap.typevalvedd.Select(d => UI("img", d.gameObject).AddComponent<RawImage>()).ToArray();
        ap.selectedimgtypedrvvalve = ap.typevalvedrvdd.Select(d => UI("img", d.gameObject).AddComponent<RawImage>()).ToArray();
        ap.content = UI("fields", g);
        var f = UI("field", g, false).AddComponent<fieldoptions>();
        f.AP = ap;
        Label(f.gameObject, "", "value");
        Label(f.gameObject, "", "label");
        Label(f.gameObject, "", "separator");
        UI("input", f.gameObject).AddComponent<InputField>();
        UI("check", f.gameObject).AddComponent<Toggle>();
        UI("slider", f.gameObject).AddComponent<Slider>();
        f.colorimg = UI("color", f.gameObject, false).AddComponent<Image>();
        Btn(f.colorimg.gameObject, "colorbutton", f.oncolorclick);
        ap.fieldmodel = f.gameObject;
        var cp = ap.cp = UI("colorpicker", main, false).AddComponent<RuntimeInspectorNamespace.ColorPicker>();
        Field(cp.gameObject, "colorvalue", null).onEndEdit.AddListener(v =>
        {
            uint c = uint.Parse(v, NumberStyles.HexNumber);
            cp.Pick(new Color32((byte)(c >> 16), (byte)(c >> 8), (byte)c, 255));
        });
        Btn(cp.gameObject, "colorok", cp.Confirm, "OK");
        Textures(ap);
    }

    static void Graph(mainasi2 m, GameObject main)
    {
        var gr = UI("graph", main, false).AddComponent<graph>();
        var g = gr.gameObject;
        m.graph = g;
        gr.mainasi2 = m;
        gr.panelrt = Place(g, 0, 0, 1, 1, 0, 0, 0, 0);
        gr.panelrt.offsetMin = new Vector2(800, 0);
        var over = g.AddComponent<Pointer>();
        over.enter.AddListener(gr.onpointerenter);
        over.exit.AddListener(gr.onpointerexit);
        gr.content = UI("charts", g);
        var model = UI("chart", gr.content, false).AddComponent<graphmodelref>();
        model.title = UI("title", model.gameObject).AddComponent<TextMeshProUGUI>();
        model.lc = UI("linechart", model.gameObject).AddComponent<AwesomeCharts.LineChart>();
        gr.model = model.gameObject;
        gr.Scale = UI("Scale", g).AddComponent<Slider>();
        Label(gr.Scale.gameObject, "Scale");
        Btn(g, "graphclose", gr.hide);
    }

    static void FileBrowser(mainasi2 m, cloud cl, GameObject fbc, GameObject main)
    {
        var fb = fbc.AddComponent<filebrowser3>();
        fb.cloud = cl;
        fb.dlgbox = m.dlgbox;
        fb.mainasi2 = m;
        fb.maincanvas = main;
        fb.filebrowsercanvas = fbc;
        fb.selecteditemcolor = new Color(0.6f, 0.8f, 1, 1);
        fb.normalitemcolor = Color.white;
        fb.waitpanel = Wait(fbc);
        fb.openfiletitle = Label(fbc, "Open a file from the cloud", "openfiletitle").gameObject;
        fb.savefiletitle = Label(fbc, "Save a file to the cloud", "savefiletitle").gameObject;
        Label(fbc, "Directories", "dirtitle");
        Label(fbc, "Files", "filestitle");
        fb.saveif = Field(fbc, "saveif", null);
        fb.directoriescontent = UI("directories", fbc);
        Place(fb.directoriescontent, 0, 0, 0.4f, 0.8f, 0, 0, 0, 0);
        var dir = Row(fb.directoriescontent, "dir");
        var dr = dir.AddComponent<dirmodelref>();
        dr.fb3 = fb;
        dr.treeicon = Tmp(dir, "treeicon");
        dr.treeicon.gameObject.AddComponent<Button>().onClick.AddListener(dr.oniconclick);
        dr.name = Tmp(dir, "name");
        dr.setname = Tmp<TMP_InputField>(dir, "setname", false);
        Relay(dr.setname, dr.onendsetname);
        dir.GetComponent<Button>().onClick.AddListener(dr.onclick);
        fb.directoriesmodel = dir;
        fb.filescontent = UI("files", fbc);
        Place(fb.filescontent, 0.4f, 0, 1, 0.8f, 0, 0, 0, 0);
        var file = Row(fb.filescontent, "file");
        var fr = file.AddComponent<filemodelref>();
        fr.fb3 = fb;
        fr.name = Tmp(file, "name");
        fr.dt = Tmp(file, "date");
        fr.size = Tmp(file, "size");
        fr.setname = Tmp<TMP_InputField>(file, "setname", false);
        Relay(fr.setname, fr.onendsetname);
        file.GetComponent<Button>().onClick.AddListener(fr.onclick);
        file.AddComponent<Pointer>().drag.AddListener(fr.ondrag);
        fb.filesmodel = file;
        fb.openbutton = Btn(fbc, "fbopen", fb.onopen, "Open").gameObject;
        fb.savebutton = Btn(fbc, "fbsave", fb.onsave, "Save").gameObject;
        fb.renamebutton = Btn(fbc, "fbrename", fb.onrename, "Rename").gameObject;
        fb.deletebutton = Btn(fbc, "fbdelete", fb.ondelete, "DELETE").gameObject;
        fb.importbutton = Btn(fbc, "fbimport", fb.onimport, "Import").gameObject;
        fb.renamedirbutton = Btn(fbc, "fbrenamedir", fb.onrenamedir, "Rename").gameObject;
        fb.deletedirbutton = Btn(fbc, "fbdeletedir", fb.ondeletedir, "DELETE").gameObject;
        fb.createdirbutton = Btn(fbc, "fbcreatedir", fb.onadddir, "Create directory").gameObject;
        Btn(fbc, "fbrefresh", fb.onrefresh, "Refresh");
        Btn(fbc, "fbcancel", fb.oncancel, "Cancel");
        fb.dragged = Tmp(fbc, "dragged").gameObject;
        fb.dragged.SetActive(false);
        fb.filescrollbarvert = UI("filescrollbar", fbc, false);
        fb.dirscrollbarvert = UI("dirscrollbar", fbc, false);
        fb.filescrolliconvert = UI("filescrollicon", fbc, false);
        fb.dirscrolliconvert = UI("dirscrollicon", fbc, false);
        var imp = UI("import", fbc).AddComponent<import>();
        fb.import = imp;
        imp.cloud = cl;
        imp.fb3 = fb;
        imp.waitpanel = fb.waitpanel;
        imp.disablemask = UI("disablemask", fbc, false);
        imp.progress = UI("progress", imp.disablemask).AddComponent<Slider>();
        var dialog = UI("importdialog", fbc, false);
        Label(dialog, "Import Automsim files or folders");
        Field(dialog, "importpaths", null).onEndEdit.AddListener(v => SimpleFileBrowser.FileBrowser.answers.Enqueue(v.Split(';', System.StringSplitOptions.RemoveEmptyEntries)));
        Btn(dialog, "importcancel", () => SimpleFileBrowser.FileBrowser.answers.Enqueue(null), "Cancel");
        var shown = fbc.AddComponent<ShowWhile>();
        shown.target = dialog;
        shown.condition = () => SimpleFileBrowser.FileBrowser.IsOpen;
    }

    // ---------------------------------------------------------------- scene-building helpers
    static GameObject UI(string name, GameObject parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        Place(g, 0, 0, 1, 1, 0, 0, 0, 0);
        g.SetActive(active);
        return g;
    }

    // Anchors (fractions of the parent), then position from the anchors and size beyond them, in pixels.
    static RectTransform Place(GameObject g, float x0, float y0, float x1, float y1, float x, float y, float w, float h)
    {
        var rt = (RectTransform)g.transform;
        rt.anchorMin = new Vector2(x0, y0);
        rt.anchorMax = new Vector2(x1, y1);
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        return rt;
    }

    // A screen canvas laid out for 800 units of width and scaled to the screen (world units = screen pixels).
    static GameObject Canvas(string name)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.AddComponent<Canvas>();
        var rt = (RectTransform)g.transform;
        float scale = Screen.width / 800f;
        rt.sizeDelta = new Vector2(800, Screen.height / scale);
        rt.localScale = new Vector3(scale, scale, 1);
        rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return g;
    }

    static Text Label(GameObject parent, string text, string name = "label")
    {
        var t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static T Tmp<T>(GameObject parent, string name, bool active = true) where T : Component => UI(name, parent, active).AddComponent<T>();
    static TMP_Text Tmp(GameObject parent, string name) => Tmp<TextMeshProUGUI>(parent, name);

    static Button Btn(GameObject parent, string name, UnityAction click, string label = null)
    {
        var g = UI(name, parent);
        Place(g, 0.5f, 0.5f, 0.5f, 0.5f, 0, 0, 80, 30);
        g.AddComponent<Image>();
        var b = g.AddComponent<Button>();
        b.onClick.AddListener(click);
        if (label != null) Label(g, label);
        return b;
    }

    // A toolbar button, placed by the program's flexmenu from the top-left corner of the menu surface.
    static GameObject Tool(GameObject bar, string name, UnityAction click, string label)
    {
        var g = Btn(bar, name, click, label).gameObject;
        Place(g, 0, 1, 0, 1, 0, 0, 36, 36);
        g.SetActive(false);
        return g;
    }

    static InputField Field(GameObject parent, string name, UnityAction<string> changed)
    {
        var f = UI(name, parent).AddComponent<InputField>();
        if (changed != null) f.onValueChanged.AddListener(changed);
        return f;
    }

    static Dropdown Choice(GameObject parent, string name, UnityAction<int> changed, params string[] options)
    {
        var d = UI(name, parent).AddComponent<Dropdown>();
        d.options = options.Select(o => new Dropdown.OptionData(o)).ToList();
        d.onValueChanged.AddListener(changed);
        return d;
    }

    static TMP_Dropdown Units(GameObject parent, string name, UnityAction changed)
    {
        var d = UI(name, parent).AddComponent<TMP_Dropdown>();
        d.options = new[] { "mPa", "hPa", "bar", "psi" }.Select(o => new TMP_Dropdown.OptionData(o)).ToList();
        d.onValueChanged.AddListener(v => changed());
        return d;
    }

    static GameObject Bubble(GameObject parent, string name, string text, bool active, bool once = false)
    {
        var g = UI(name, parent);
        Label(g, text);
        Btn(g, name + "ok", once ? g.AddComponent<onlyonetimebubble>().onclick : () => g.SetActive(false), "Got it");
        g.SetActive(active);
        return g;
    }

    static GameObject Box(GameObject canvas, string name, out Text text, params (string label, UnityAction click)[] buttons)
    {
        var g = UI(name, canvas, false);
        text = Label(g, "", "message");
        foreach (var b in buttons) Btn(g, name + b.label.ToLower(), b.click, b.label);
        return g;
    }

    static GameObject Wait(GameObject parent)
    {
        var g = UI("waitpanel", parent, false);
        g.AddComponent<rotatewaiticon>();
        return g;
    }

    // A list row template (child 0 of its content, as the browser's clearing loops expect).
    static GameObject Row(GameObject content, string name)
    {
        var rt = (RectTransform)content.transform;
        rt.pivot = new Vector2(0.5f, 1);
        rt.anchoredPosition = Vector2.zero;
        var model = UI(name, content, false);
        Place(model, 0, 1, 1, 1, 0, 0, 0, 30);
        model.AddComponent<Image>();
        model.AddComponent<Button>();
        return model;
    }

    // A handler without argument on an end-of-edit event, through a relay so that a copy of the row calls its own handler.
    static void Relay(TMP_InputField field, UnityAction handler)
    {
        var relay = field.gameObject.AddComponent<Relay>();
        relay.call.AddListener(handler);
        field.onEndEdit.AddListener(relay.Pass);
    }

    // A mesh drawing (draw2d) in the world, as the components and helpers draw into.
    static draw2d Drawing(string name, GameObject textmodel, bool renderer, GameObject parent = null, Material material = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.AddComponent<MeshFilter>();
        if (renderer) g.AddComponent<MeshRenderer>().material = material ?? new Material(null);
        var d = g.AddComponent<draw2d>();
        d.textmodel = textmodel;
        return d;
    }

    // The image assets the scene assigns (cursors, model strips): one texture per field left empty.
    static void Textures(Component c)
    {
        foreach (var f in c.GetType().GetFields())
            if (f.FieldType == typeof(Texture2D) && f.GetValue(c) == null) f.SetValue(c, new Texture2D(640, 64));
            else if (f.FieldType == typeof(Texture2D[]) && f.GetValue(c) == null) f.SetValue(c, Enumerable.Range(0, 5).Select(k => new Texture2D(640, 64)).ToArray());
    }
}

// The scene's pointer wiring (what an EventTrigger holds): pointer down/up, enter/exit and begin-drag handlers.
public class Pointer : MonoBehaviour
{
    /// <summary>
    /// Each handler takes no event data. In Unity's EventTrigger, each entry's callback receives a
    /// BaseEventData that carries the pointer's details.
    /// </summary>
    public UnityEvent down = new UnityEvent(), up = new UnityEvent(), enter = new UnityEvent(), exit = new UnityEvent(), drag = new UnityEvent();
}

// The event system's pointer part: enter/exit to every active Pointer under the mouse, press, release and drag to the topmost.
public class PointerInput : MonoBehaviour
{
    List<Pointer> over = new List<Pointer>();
    Pointer pressed;
    Vector3 pressedAt;
    bool dragging;

    void Update()
    {
        var p = Input.mousePosition;
        // A Pointer counts as under the mouse by its rectangle alone. Unity's GraphicRaycaster
        // hits only Graphics that have raycastTarget set, and skips those clipped by masks or
        // blocked by objects in front.
        var under = FindObjectsOfType<Pointer>().Where(t => Contains(t, p)).ToList();
        foreach (var t in over.Except(under).Where(t => t)) t.exit.Invoke();
        foreach (var t in under.Except(over)) t.enter.Invoke();
        over = under;
        // The press target is the last of these in FindObjectsOfType order, not the front one by
        // the depth sort Unity's raycasters apply. It is the topmost only where that order matches
        // the drawing order.
        var hit = under.LastOrDefault();
        for (int b = 0; b < 3; b++)
        {
            // All three buttons share one pressed target, where Unity's input module keeps a
            // separate press for each button. A second button going down retargets the press, and
            // the first release that follows sends up to that target and clears it.
            if (Input.GetMouseButtonDown(b)) { pressed = hit; pressedAt = p; dragging = false; if (hit) hit.down.Invoke(); }
            if (Input.GetMouseButtonUp(b) && pressed) { pressed.up.Invoke(); pressed = null; }
        }
        if (pressed && !dragging && Input.GetMouseButton(0) && System.Math.Abs(p.x - pressedAt.x) + System.Math.Abs(p.y - pressedAt.y) > 5) { dragging = true; pressed.drag.Invoke(); }
    }

    static bool Contains(Pointer t, Vector3 p)
    {
        var c = new Vector3[4];
        ((RectTransform)t.transform).GetWorldCorners(c);
        return p.x >= c[0].x && p.x <= c[2].x && p.y >= c[0].y && p.y <= c[2].y;
    }
}

// Calls its handlers, without the value, when the event it listens to passes one.
public class Relay : MonoBehaviour
{
    public UnityEvent call = new UnityEvent();
    public void Pass(string value) { call.Invoke(); }
}

// Shows an object while a condition holds (the file dialog while it is open).
public class ShowWhile : MonoBehaviour
{
    public GameObject target;
    public System.Func<bool> condition;
    void Update() { target.SetActive(condition()); }
}
