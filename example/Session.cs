// The host's part of the Unity player: the scene's objects, the frame loop between typed commands, input and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using BelviNia.Tools;
using HyperCasual;
using HyperCasual.Store.Purchase;
using HyperCasual.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the scene by hand in the constructor and then drives it one command at a time: Run parses
/// a line, calls the matching handler, lets Host advance one frame if the game was touched, and
/// returns the new log lines plus any notes. Find, Get and Show read Host.Objects but leave out
/// everything under the inactive Assets root.
/// </summary>
public class Session
{
    /// <summary>
    /// DeclaredOnly makes GetFields and GetMethods return only the members declared on that exact
    /// type. This is why Fill and Methods walk BaseType themselves, and why Set can only reach
    /// fields declared on the object's own runtime type.
    /// </summary>
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// Root of the prefab-like objects. It is kept inactive, Scene skips it, and Find only looks
    /// inside it when the path starts with "Assets".
    /// </summary>
    readonly GameObject assets;
    /// <summary>
    /// Messages gathered during one Run. They come after that Run's log lines and are cleared
    /// before the next one.
    /// </summary>
    readonly List<string> notes = new List<string>();
    /// <summary>
    /// Number of Host.Log entries already handed out by Take.
    /// </summary>
    int logged;

    // Options, a fresh Host, the objects a scene file would hold (prefabs under the inactive "Assets"), the first frame.
    public Session(params string[] args)
    {
        string Opt(string name, string def) => Array.IndexOf(args, "--" + name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : def;
        Host.PrefsPath = Opt("prefs", "playerprefs.json");
        Host.Reset();
        // Enum.Parse is case-sensitive here and throws on a name that is not a RuntimePlatform
        // member, so a bad --platform stops the constructor.
        Application.platform = Enum.Parse<RuntimePlatform>(Opt("platform", "Android"));
        TJApp.channel = Opt("channel", "default");
        TJCfg.adOpen = Opt("ads", "on") != "off";

        Obj("StateManager").AddComponent<StateManager>();
        var rule = Obj("GameRuleController").AddComponent<GameRuleController>();
        rule.PlayerNum = 4;
        Obj("ScoreManager").AddComponent<ScoreManager>();
        Obj("SettingManager").AddComponent<SettingManager>();
        Obj("TJSDK").AddComponent<TJSDK>();
        var player = Obj("Player").AddComponent<BallHolderController>();
        player.transform.position = Vector3.up;
        // Set writes fields by name whatever their access, so private references such as "player"
        // can be wired before the first frame.
        Set(rule, "player", player);
        Fill(Obj("RescueArm", player.transform).AddComponent<RescueArm>());

        // SetActive(false) on the root makes every child inactive in the hierarchy, so the
        // templates under it never show up as usable buttons.
        assets = Obj("Assets");
        assets.SetActive(false);
        var order = Obj("Order", assets.transform, true).AddComponent<Order>();
        Fill(order);
        GameObject color = Obj("ColorButton", assets.transform, true);
        color.AddComponent<Image>();
        Obj("Lock", color.transform, true);
        // The pool's prefab lives under Assets, but Get instantiates with a null parent, so the
        // copy sits at the scene root. The copy is renamed "Trail" so that Show reports its
        // position under "world".
        var pool = new ComponentPool<TrailForPool>(Obj("TrailPrefab", assets.transform).AddComponent<TrailForPool>(), null);
        TrailForPool trail = pool.Get();
        trail.name = "Trail";
        trail.Init(5f, player.transform, pool);

        Transform title = Obj("Title").transform;
        var skin = Obj("TitleSkin", title, true).AddComponent<TitleSkin>();
        // Each Set comes before Fill(skin) on purpose. Fill only fills fields that are still null,
        // so it leaves these hand-made references alone and builds children only for the rest.
        Set(skin, "SkinSelectButtonPrefab", Obj("SkinSelectButton", assets.transform, true).transform, "ColorSelectButtonPrefab", color.AddComponent<EffectButton>());
        Set(skin, "leftBtn", Btn("LeftButton", skin.transform, skin.LeftBtnClick).gameObject, "rightBtn", Btn("RightButton", skin.transform, skin.RightBtnClick).gameObject);
        Set(skin, "SelectSkinButton", Btn("SelectSkinButton", skin.transform, () => skin.OnClickSelectSekinButton()));
        Fill(skin);
        var ui = Obj("TitleUI", title, true).AddComponent<TitleUI>();
        Transform t = ui.transform;
        // Reparenting after creation puts the skin screen under TitleUI, so Show prints its parts
        // with paths such as "TitleUI/TitleSkin/LeftButton".
        skin.transform.SetParent(t);
        Btn("StartButton", t, ui.OnClickStartButton);
        Transform sound = Btn("SoundButton", t, ui.SoundSwitch).transform;
        ui.soundOn = Obj("soundOn", sound, true);
        ui.soundOff = Obj("soundOff", sound, true);
        Btn("RandomNameButton", t, ui.RandomPlayerName);
        Btn("SkinButton", t, ui.OnClickSkinButton);
        ui.buyJSQBtn = Btn("BuyLifeButton", t, ui.BuyLifeCount).gameObject;
        ui.addLifePanelAtStart = Obj("AddLifePanel", t, true);
        Btn("WatchAdButton", ui.addLifePanelAtStart.transform, ui.AddLifeAtStart);
        Btn("SkipButton", ui.addLifePanelAtStart.transform, ui.JumpToStart);
        // The panel is hidden after its buttons are built, so Use refuses WatchAdButton and
        // SkipButton until game code activates the panel.
        ui.addLifePanelAtStart.SetActive(false);
        var field = Obj("PlayerNameField", t, true).AddComponent<InputField>();
        field.placeholder = Obj("Placeholder", field.transform, true).AddComponent<Text>();
        // TypeInto invokes onEndEdit itself, so this listener is the route by which typed names
        // reach OnChangedName.
        field.onEndEdit.AddListener(_ => ui.OnChangedName());
        Set(ui, "Player", player, "PlayerNameField", field);
        Fill(ui);
        Obj("RestoreButton", t, true).AddComponent<RestoreButton>();
        Fill(Obj("Tutorial", t, true).AddComponent<TutorialMovement>());
        Fill(Obj("RankGauge", null, true).AddComponent<RankGauge>());
        Fill(Obj("Wedge", Obj("Roulette").transform, true).AddComponent<RoulettePart>());

        Transform result = Obj("Result").transform;
        var res = Obj("ResultUI", result, true).AddComponent<ResultUI>();
        // A single column of 500 by 50 cells. Show reports this object as its child count plus the
        // cell size.
        var grid = Obj("OrderList", res.transform, true).AddComponent<ResizedGridLayoutGroup>();
        ((RectTransform)grid.transform).sizeDelta = new Vector2(600, 400);
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 1;
        grid.cellSize = new Vector2(500, 50);
        // The Order under Assets is the item template for the list. orderColor holds four colours
        // in the order given.
        Set(res, "player", player, "orderListBase", grid.transform, "orderItemPrefab", order,
            "ExpStarPrefab", Obj("Star", assets.transform, true).AddComponent<StarAnimation>(),
            "orderColor", new[] { Color.yellow, Color.gray, new Color(0.8f, 0.5f, 0.2f), new Color(0.4f, 0.6f, 1f) },
            "ContinueButton", Btn("ContinueButton", res.transform, res.OnClickContinueButton));
        Fill(res);
        var rate = Obj("RateUI", result, true).AddComponent<RateUI>();
        // Each pass builds a hidden panel with its own Rate and Cancel buttons and stores it in
        // the RateUI field of the same name. Both panels hold buttons named Rate, so Find picks
        // whichever panel is shown.
        foreach (string name in new[] { "panel", "panelSec" })
        {
            GameObject panel = Obj(name, rate.transform, true);
            Btn("Rate", panel.transform, rate.Rate);
            Btn("Cancel", panel.transform, rate.Cancel);
            panel.SetActive(false);
            Set(rate, name, panel);
        }
        rate.infoImage = Obj("infoImage", rate.panelSec.transform, true).AddComponent<Image>();
        rate.infoSprits = new[] { new Sprite("info1"), new Sprite("info2"), new Sprite("info3") };
        // Runs the first frame only after every reference above is in place.
        Host.Frame();
    }

    /// <summary>
    /// With a null parent the object stays at the scene root. rect adds a RectTransform for UI
    /// objects.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool rect = false)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        if (rect)
            go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// Returns the Button so callers can store it or its GameObject in a field.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var b = Obj(name, parent, true).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// pairs alternate field name and value, so Set(o, "a", 1, "b", 2) writes two fields. An
    /// unknown name makes GetField return null and SetValue throw, and an odd count throws when it
    /// reads past the end.
    /// </summary>
    static void Set(object o, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
            o.GetType().GetField((string)pairs[i], All).SetValue(o, pairs[i + 1]);
    }

    // Empty public/[SerializeField] references of a game component: a child named after the field, carrying its type.
    static void Fill(Component c)
    {
        // Walks from the runtime type up through base types while they come from the game's
        // assembly, stopping at the first engine base such as MonoBehaviour. Value-type fields are
        // never null and are skipped, and a null from Make leaves the field empty. For Order, the
        // private Text orderText becomes a child "orderText" carrying a Text, and playerMark
        // becomes a plain child GameObject.
        for (Type t = c.GetType(); t.Assembly == typeof(TitleUI).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(All))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null && Make(f.FieldType, f.Name, c.transform) is object v)
                    f.SetValue(c, v);
    }

    /// <summary>
    /// Sprites are created named after the field, and any type other than GameObject or a Component
    /// yields null. Otherwise a child named after the field is made, with a RectTransform when the
    /// type comes from UnityEngine.UI or is RectTransform itself.
    /// </summary>
    static object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(Sprite))
            return new Sprite(name);
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            return null;
        GameObject go = Obj(name, parent, type.Namespace == "UnityEngine.UI" || type == typeof(RectTransform));
        // Transform-typed fields get the new child's own transform, and no component is added.
        if (type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type))
            return type == typeof(GameObject) ? go : go.transform;
        Component k = go.AddComponent(type);
        // Fills the new component in turn, so nested references build a whole subtree of children.
        Fill(k);
        return k;
    }

    // The log lines that came out since the last call.
    public List<string> Take()
    {
        // Skips the entries returned before and records the new count, so every log line is
        // returned exactly once across calls.
        List<string> lines = Host.Log.Skip(logged).ToList();
        logged = Host.Log.Count;
        return lines;
    }

    // One typed command, then one frame after an action; returns the log lines, then notes or screen lines.
    public List<string> Run(string command)
    {
        // Splits into at most two words, the verb and the rest. For "type PlayerNameField Big
        // Bob", verb is "type", rest is "PlayerNameField Big Bob", and two is {"PlayerNameField",
        // "Big Bob"}.
        string[] w = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = w.Length > 0 ? w[0] : "", rest = w.Length > 1 ? w[1].Trim() : "";
        string[] two = rest.Split(' ', 2);
        // True only when a command reached the game. A failed lookup returns false through Say,
        // and no frame runs.
        bool acted = false;
        try
        {
            switch (verb)
            {
                case "click": acted = Click(rest); break;
                case "type": acted = TypeInto(two[0], two.Length > 1 ? two[1] : ""); break;
                case "wait":
                    // The invariant culture makes "0.5" parse with a dot on any machine. wait
                    // advances time through Host.Run and adds no extra frame.
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
                        Host.Run(s);
                    else
                        Say("wait SECONDS");
                    break;
                // "fall Bob by Ann" gives {"Bob", "Ann"}: Bob falls and Ann is credited with the
                // blow.
                case "fall": acted = Fall(rest.Split(" by ")); break;
                case "menu": acted = Menu(two); break;
                // Words in double quotes stay together and lose their quotes. For example, send X
                // M "a b" 3 gives ["X", "M", "a b", "3"]. JSON therefore has to be written without
                // spaces or inside quotes.
                case "send": acted = Send(Regex.Matches(rest, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToList()); break;
                case "swipe": acted = Swipe(); break;
                case "show": Show(); break;
                case "quit": case "": break;
                default: Say("unknown command: " + verb + " (click, type, wait, fall, menu, send, swipe, show, quit)"); break;
            }
        }
        catch (Exception e)
        {
            // Calls made through reflection wrap the game's exception in
            // TargetInvocationException, so the inner one is logged. A frame still follows, so
            // whatever the game changed before the throw gets its frame.
            Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            acted = true;
        }
        if (acted)
            Host.Frame();
        List<string> lines = Take();
        // The output is ordered log lines first, then notes.
        lines.AddRange(notes);
        notes.Clear();
        return lines;
    }

    /// <summary>
    /// Returns false so a handler can fail with return Say(...) and skip the frame.
    /// </summary>
    bool Say(string note)
    {
        notes.Add(note);
        return false;
    }

    // A "/" path (a number picks a child by index) from any object, or an object of that name; shown ones first.
    public GameObject Find(string path)
    {
        // The first part names the starting object, and each later part is either a child index in
        // range or a child name. "panelSec/0" reaches panelSec's first child, and "Assets/Order"
        // reaches the template.
        string[] parts = path.Split('/');
        var found = new List<GameObject>();
        foreach (GameObject go in Host.Objects.ToArray().Where(g => g.name == parts[0] && (g == assets || Root(g) != assets)))
        {
            Transform t = go.transform;
            foreach (string p in parts.Skip(1))
                t = t == null ? null : int.TryParse(p, out int i) && i >= 0 && i < t.childCount ? t.GetChild(i) : t.Find(p);
            if (t != null)
                found.Add(t.gameObject);
        }
        // An active match wins. Otherwise the first inactive one is returned, or null when nothing
        // matched.
        return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
    }

    /// <summary>
    /// Returns the first such component, active or not, in the order Host.Objects lists the
    /// objects.
    /// </summary>
    public T Get<T>() where T : Component => Scene().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);
    IEnumerable<GameObject> Scene() => Host.Objects.ToArray().Where(g => Root(g) != assets);

    /// <summary>
    /// A null object yields no components, so Methods(null) yields nothing and Menu and Send report
    /// a note instead of throwing.
    /// </summary>
    static Component[] Comps(GameObject go) => go == null ? new Component[0] : go.GetComponents(typeof(Component));

    // A button or field that a finger can use now (shown and interactable), else a note.
    T Use<T>(string name) where T : Selectable
    {
        // A missing object or a missing component gives "no Button X". A component that is
        // inactive, disabled or not interactable gives "can't be used now".
        T s = Find(name)?.GetComponent<T>();
        if (s != null && s.isActiveAndEnabled && s.interactable)
            return s;
        Say(s == null ? "no " + typeof(T).Name + " " + name : name + " can't be used now (hidden or disabled)");
        return null;
    }

    bool Click(string name)
    {
        Button b = Use<Button>(name);
        // Invokes the listeners directly, as a tap would, without any pointer events.
        b?.onClick.Invoke();
        return b != null;
    }

    bool TypeInto(string name, string text)
    {
        InputField f = Use<InputField>(name);
        if (f == null)
            return false;
        f.text = text;
        // The text is set first, so the listeners that onEndEdit triggers read the new value.
        f.onEndEdit.Invoke(text);
        return true;
    }

    bool Fall(string[] names)
    {
        // Matches players by PlayerName or object name after trimming, among all scene holders,
        // shown or not. The note names the first name that matched nobody.
        var all = Scene().Select(g => g.GetComponent<BallHolderController>()).Where(b => b != null);
        var players = names.Select(n => all.FirstOrDefault(b => b.PlayerName == n.Trim() || b.name == n.Trim())).ToList();
        if (players.Contains(null))
            return Say("no player " + names[players.IndexOf(null)]);
        // A single name clears lastBlowPlayer, so nobody gets a kill. Names after the second are
        // checked but unused, and Fall itself does nothing unless the holder is standing in the
        // Game state.
        players[0].lastBlowPlayer = players.Count > 1 ? players[1] : null;
        players[0].Fall();
        return true;
    }

    /// <summary>
    /// Lists component by component, each type's own methods of any access before its base type's,
    /// stopping below Component. "First" in Send therefore means the most derived match.
    /// </summary>
    static IEnumerable<(Component c, MethodInfo m)> Methods(GameObject go)
    {
        foreach (Component c in Comps(go))
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All))
                    yield return (c, m);
    }

    bool Menu(string[] w)
    {
        // The second word is the whole remaining text, so a menu item name may contain spaces. A
        // lone object name matches nothing.
        var (c, m) = Methods(Find(w[0])).FirstOrDefault(x => w.Length > 1 && x.m.GetCustomAttribute<ContextMenu>()?.menuItem == w[1]);
        if (m == null)
            return Say("no menu item " + string.Join(" ", w));
        m.Invoke(c, null);
        return true;
    }

    // SendMessage-style: the first method of that name (any access) whose parameters take the given words.
    bool Send(List<string> a)
    {
        // Tries overloads of that name in turn and calls the first whose parameters accept the
        // words.
        foreach (var (c, m) in Methods(a.Count > 1 ? Find(a[0]) : null).Where(x => x.m.Name == a[1]))
            if (Args(m, a.Skip(2).ToList()) is object[] args)
            {
                object r = m.Invoke(c, args);
                if (m.ReturnType != typeof(void))
                    Say(m.Name + " returned " + Str(r));
                return true;
            }
        // The count shown is the number of argument words, not counting the object and method
        // names.
        return Say(a.Count < 2 ? "send OBJECT METHOD [ARG...]" : "no method " + a[1] + " on " + a[0] + " for " + (a.Count - 2) + " argument(s)");
    }

    // Words as string/number/bool/enum, a static field of that name, or JSON; delegates log what they get; omitted optionals default.
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// k counts the words consumed; delegate and CallbackInfo parameters take none. A failed
    /// conversion, a missing required word or a leftover word returns null, which rejects the
    /// overload. For Foo(int a, int b = 2), the word "5" gives [5, 2], while "5 6 7" gives null.
    /// </summary>
    static object[] Args(MethodInfo m, List<string> given)
    {
        var args = new List<object>();
        int k = 0;
        foreach (ParameterInfo p in m.GetParameters())
        {
            Type t = p.ParameterType;
            if (typeof(Delegate).IsAssignableFrom(t) || t == typeof(CallbackInfo))
                args.Add(t == typeof(CallbackInfo) ? Callbacks() : Callback(t));
            else if (k < given.Count)
                try
                {
                    string s = given[k++];
                    // Looks for the word as a public static field, first on the parameter type and
                    // then on the method's class. For an int parameter, "MaxValue" finds
                    // int.MaxValue.
                    FieldInfo named = t.GetField(s, BindingFlags.Static | BindingFlags.Public) ?? m.DeclaringType.GetField(s, BindingFlags.Static | BindingFlags.Public);
                    // The order is: string as is, enum by case-insensitive name, a matching static
                    // field, a primitive through the invariant culture, and JSON for anything
                    // else, with public fields included.
                    args.Add(t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s, true)
                        : named != null && t.IsAssignableFrom(named.FieldType) ? named.GetValue(null)
                        : t.IsPrimitive ? Convert.ChangeType(s, t, CultureInfo.InvariantCulture) : JsonSerializer.Deserialize(s, t, Json));
                }
                catch (Exception)
                {
                    return null;
                }
            else if (p.IsOptional)
                args.Add(p.DefaultValue);
            else
                return null;
        }
        return k == given.Count ? args.ToArray() : null;
    }

    static Delegate Callback(Type type)
    {
        // Builds a delegate of exactly the requested type whose parameters are boxed into an
        // object array and passed to Called. Calling it from game code only logs what it received.
        ParameterExpression[] ps = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        Expression body = Expression.Call(typeof(Session).GetMethod(nameof(Called), BindingFlags.Static | BindingFlags.NonPublic),
            Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
        return Expression.Lambda(type, body, ps).Compile();
    }

    static void Called(object[] args) => Debug.Log("callback(" + string.Join(", ", args.Select(Str)) + ")");

    /// <summary>
    /// Collections print as "{1, 2}", strings are excluded although they are enumerable, and null
    /// prints as "null". Elements inside a collection use their own ToString.
    /// </summary>
    static string Str(object o) => o is IEnumerable e && !(o is string) ? "{" + string.Join(", ", e.Cast<object>()) + "}" : o?.ToString() ?? "null";

    static CallbackInfo Callbacks()
    {
        var cbi = new CallbackInfo();
        // The foreach variable is fresh on each pass, so each handler logs its own event type.
        foreach (VELMENEX.DevKit.EventType e in Enum.GetValues(typeof(VELMENEX.DevKit.EventType)))
            cbi.Add(e, () => Debug.Log("callback " + e));
        return cbi;
    }

    // Five fingers down, one frame, moved lower, one frame, lifted.
    static bool Swipe()
    {
        foreach (var (phase, y) in new[] { (TouchPhase.Began, 600f), (TouchPhase.Moved, 300f) })
        {
            // Fingers 0 to 4 sit at x = 0, 100, ..., 400 and first go down at y 600, then move to
            // y 300, with a frame after each step.
            Input.SetTouches(Enumerable.Range(0, 5).Select(i => new Touch { phase = phase, position = new Vector2(100 * i, y), fingerId = i }).ToArray());
            Host.Frame();
        }
        // An empty call lifts every finger. Run then adds one more frame, because Swipe returns
        // true.
        Input.SetTouches();
        return true;
    }

    // The screen: texts (grouped by parent), input fields, pictures, grids, buttons [marks], open panels, moving things.
    void Show()
    {
        // Only active objects outside Assets are shown. A state with no current value prints as an
        // empty name.
        var on = Scene().Where(g => g.activeInHierarchy).ToList();
        var standing = on.Select(g => g.GetComponent<BallHolderController>()).Where(b => b != null && b.IsStanding).Select(b => b.PlayerName);
        Say("state: " + StateManager.Instance.Current?.Name + (standing.Any() ? "; standing: " + string.Join(", ", standing) : ""));
        foreach (var g in on.Where(g => g.GetComponent<Text>()?.text.Length > 0 && g.transform.parent?.GetComponent<InputField>() == null).GroupBy(g => g.transform.parent))
            Say((g.Count() > 1 ? Path(g.Key.gameObject) : Path(g.First())) + ": " + string.Join(" | ", g.Select(x => x.GetComponent<Text>().text)));
        List<string> buttons = new List<string>(), open = new List<string>(), world = new List<string>();
        foreach (GameObject go in on)
        {
            Transform p = go.transform.parent;
            if (go.GetComponent<InputField>() is InputField f)
                Say(Path(go) + ": \"" + f.text + "\" (" + (f.placeholder as Text)?.text + ")");
            if (go.GetComponent<Image>() is Image img && img.sprite != null)
                Say(Path(go) + ": image " + img.sprite.name + (img.color == Color.white ? "" : " " + img.color));
            if (go.GetComponent<GridLayoutGroup>() is GridLayoutGroup grid)
                Say(Path(go) + ": " + go.transform.childCount + " cells " + grid.cellSize);
            if (go.GetComponent<Button>() is Button b)
            {
                // Marks are active children of the button that carry nothing but their transform,
                // shown in brackets after its label.
                var marks = on.Where(c => c.transform.parent == go.transform && Comps(c).Length == 1).Select(c => c.name);
                // Assumes every button has a parent. A button at the scene root would make p null
                // here.
                int index = Enumerable.Range(0, p.childCount).First(i => p.GetChild(i) == go.transform);
                // When siblings share a name, the label becomes parent/index. If a parent holds
                // three buttons named X, the second prints as "P/1", which Find resolves by index,
                // so the label can be passed straight to click.
                string label = Enumerable.Range(0, p.childCount).Count(i => p.GetChild(i).name == go.name) > 1 ? p.name + "/" + index : go.name;
                buttons.Add(label + (b.interactable ? "" : "(off)") + (marks.Any() ? "[" + string.Join(",", marks) + "]" : ""));
            }
            if (go.name is "Finger" or "Trail" or "RescueArm")
                world.Add(go.name + " at " + go.transform.position);
            else if (p != null && Comps(go).Length == 1 && p.GetComponent<Button>() == null)
                open.Add(go.name);
        }
        Say("buttons: " + string.Join(" ", buttons));
        Say("open: " + string.Join(" ", open));
        if (world.Count > 0)
            Say("world: " + string.Join(", ", world));
    }

    /// <summary>
    /// The scene root's name is left out. StartButton under Title/TitleUI prints as
    /// "TitleUI/StartButton", and Find accepts that path because it can start from any object named
    /// TitleUI.
    /// </summary>
    static string Path(GameObject go) => go.transform.parent?.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
}
