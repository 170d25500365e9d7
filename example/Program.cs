// The host: does the Unity engine's part for the game's scripts. It builds the scenes and prefabs as
// their files would, runs the frames, and plays the commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Builds the persistent objects first; the --cheat argument only sets MainConfig.CheatMode before
// Main wakes.
Host.Start(args.Contains("--cheat"));
// ReadLine gives null at end of input, which ends the loop; each line is one command, and an error
// in it is printed without stopping the loop.
while (Console.ReadLine() is string line)
    Host.Run(line);

/// <summary>
/// Creates each scene's objects by hand with the fields their scene files would set, and turns text
/// commands into frames, key presses, reflective calls and a printout, finding objects by name in
/// Engine.Objects.
/// </summary>
public static class Host
{
    static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// Outside Engine.Build, AddComponent runs the new behaviour's Awake at once, before the caller
    /// sets any field; inside Build, Awake waits until the build ends.
    /// </summary>
    static T Add<T>(string name, Component parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();
    static RectTransform Rect(string name) => (RectTransform)Obj(name).transform;
    /// <summary>
    /// Dialogs start hidden and carry the CanvasGroup that Dialogs.ShowDialog fades; hiding one
    /// that has not woken yet calls no OnDisable.
    /// </summary>
    static Dialog Dlg(string name, Component parent = null)
    {
        Dialog d = Add<Dialog>(name, parent);
        d.gameObject.AddComponent<CanvasGroup>();
        d.gameObject.SetActive(false);
        return d;
    }

    /// <summary>Builds the objects kept across scenes (Main, Loading) and registers the scenes and prefabs.</summary>
    public static void Start(bool cheat)
    {
        // Clears every persistent flag first, so objects from an earlier Start are unloaded too,
        // and drops all running tweens.
        Engine.Reset();
        // Keys are the names given to load and to Application.LoadLevel; a name not registered
        // loads an empty scene.
        Application.Scenes["intro"] = IntroScene;
        Application.Scenes["level"] = LevelScene;
        Application.Scenes["level2player"] = TwoPlayerScene;
        // Both objective prefab paths share one builder, so one- and two-player counters are built
        // alike.
        Resources.Prefabs["Prefabs/LevelObjective"] = Resources.Prefabs["Prefabs/LevelObjective2Players"] = Counter;
        // Awake of Main and Loading waits until every field below is set, so Main.Awake already
        // finds MainConfig and BlackScreen; wake order follows creation order.
        Engine.Build(() =>
        {
            Main m = Add<Main>("Main");
            // MainConfig is not null here because AddComponent fills serializable class fields
            // with new instances.
            m.MainConfig.CheatMode = cheat;
            m.MainConfig.BuildVersion = Add<TextMeshProUGUI>("BuildVersion", m);
            m.MainConfig.BuildVersion.text = "build 1.0";
            m.BlackScreen = Add<Image>("BlackScreen", m);
            m.formOptions = Dlg("formOptions", m);
            m.formQuitGame = Dlg("formQuitGame", m);
            Add<Loading>("Loading");
        });
    }

    static void IntroScene()
    {
        Intro i = Add<Intro>("Intro");
        i.Black = Add<SpriteRenderer>("Black");
        i.Intro01 = Add<SpriteRenderer>("Intro01").gameObject;
        i.Intro02 = Add<SpriteRenderer>("Intro02").gameObject;
        i.Intro03 = Add<SpriteRenderer>("Intro03").gameObject;
        i.Intro04 = Add<SpriteRenderer>("Intro04").gameObject;
        i.Intro05 = Add<SpriteRenderer>("Intro05").gameObject;
        i.btSkip = Obj("btSkip");
        i.labelText = Add<TextMeshProUGUI>("labelText");
        i.ParticleWrite = Add<ParticleSystem>("ParticleWrite");
    }

    static void LevelScene()
    {
        Add<Level>("Level").btBackToEditor = Obj("btBackToEditor");
        // Creation order is wake order, so Level's Awake runs before Board's Awake sets
        // Board.board.
        BoardAndPool();
        Panel("LevelObjectives", 0);
        LevelInterface li = Add<LevelInterface>("LevelInterface");
        li.CameraInterface = Add<tk2dCamera>("CameraInterface");
        li.CameraInterface.ScreenCamera = li.CameraInterface.gameObject.AddComponent<Camera>();
    }

    static void TwoPlayerScene()
    {
        Level2Players l = Add<Level2Players>("Level2Players");
        l.btBackToEditor = Obj("btBackToEditor");
        // A bare RectTransform whose object carries a Dialog, which
        // Dialogs.ShowDialog(RectTransform) finds; unlike Dlg it has no CanvasGroup and starts
        // active.
        l.formStartGame = Rect("formStartGame");
        l.formStartGame.gameObject.AddComponent<Dialog>();
        l.Player1 = SelectPlayer("Player1");
        l.Player2 = SelectPlayer("Player2");
        l.Player1Level = Banner("Player1Level");
        l.Player2Level = Banner("Player2Level");
        l.Player1Won = Add<Image>("Player1Won");
        l.Player2Won = Add<Image>("Player2Won");
        l.Player1WonText = Add<TextMeshProUGUI>("Player1WonText");
        l.Player2WonText = Add<TextMeshProUGUI>("Player2WonText");
        // Two level buttons numbered 1 and 2; the suffix in each object name keeps them apart for
        // Find.
        for (int n = 1; n <= 2; n++)
        {
            SelectLevel s = Add<SelectLevel>("SelectLevel" + n);
            s.Level = n;
            s.LabelLevel = Add<TextMeshProUGUI>("LabelLevel" + n, s);
            s.Selected = Obj("Selected" + n, s);
        }
        LevelInterface2Players i = Add<LevelInterface2Players>("LevelInterface2Players");
        i.formMenu = Dlg("formMenu");
        i.HintArrow = Add<HintArrow>("HintArrow");
        i.HintArrow.Arrow = Add<tk2dSprite>("Arrow", i.HintArrow);
        i.HintArrow.gameObject.SetActive(false);
        i.LevelStartText = Add<TextMeshProUGUI>("LevelStartText");
        i.LevelStartImage = Add<Image>("LevelStartImage");
        i.SoundGroudCreator = Add<DynamicSoundGroupCreator>("SoundGroudCreator");
        i.CanvasFront = Rect("CanvasFront");
        i.CameraInterface = Add<tk2dCamera>("CameraInterface");
        // Player 1 and player 2 each get an objectives panel; the one-player scene uses player 0.
        Panel("LevelObjectives1", 1);
        Panel("LevelObjectives2", 2);
        // Board and pool come last here, so unlike the one-player scene they wake after the
        // interface and the level objects.
        BoardAndPool();
    }

    /// <summary>
    /// Child names carry the player prefix, e.g. Player1Char1, so both players' slots stay
    /// distinct.
    /// </summary>
    static SelectPlayer SelectPlayer(string name)
    {
        SelectPlayer s = Add<SelectPlayer>(name);
        s.Char1 = Obj(name + "Char1", s);
        s.Char2 = Obj(name + "Char2", s);
        s.Char3 = Obj(name + "Char3", s);
        s.labelName = Add<TextMeshProUGUI>(name + "labelName", s);
        return s;
    }

    /// <summary>
    /// The three children, e.g. Player1LevelChar1, are kept in no field; they are reached only
    /// through the transform.
    /// </summary>
    static RectTransform Banner(string name)
    {
        RectTransform r = Rect(name);
        for (int n = 1; n <= 3; n++) Obj(name + "Char" + n, r);
        return r;
    }

    /// <summary>
    /// ObjectivesPanel is a separate root object, not a child, so hiding the LevelObjectives object
    /// leaves the panel as it is.
    /// </summary>
    static void Panel(string name, int player)
    {
        LevelObjectives o = Add<LevelObjectives>(name);
        o.Player = player;
        o.ObjectivesPanel = Obj(name + "Panel");
    }

    /// <summary>
    /// poolName must be set before SpawnPool.Awake registers the pool; that holds because scene
    /// builders run inside Engine.Build, which defers Awake until the builder returns.
    /// </summary>
    static void BoardAndPool()
    {
        Add<Board>("Board").BoardCamera = Add<Camera>("BoardCamera");
        SpawnPool pool = Add<SpawnPool>("BoardItems");
        pool.poolName = "BoardItems";
        Add<BonusPowerUp>("BonusPowerUp", pool);
    }

    /// <summary>
    /// Called by Instantiate outside any build, so LevelObjective's Awake runs inside AddComponent,
    /// before any field below is set.
    /// </summary>
    static GameObject Counter()
    {
        LevelObjective o = Add<LevelObjective>("LevelObjective");
        o.ObjectiveSprite = Add<Image>("ObjectiveSprite", o);
        o.label = Add<TextMeshProUGUI>("label", o);
        o.Completed = Obj("Completed", o, false);
        o.Help = Add<CanvasGroup>("Help", o);
        o.Help.gameObject.SetActive(false);
        o.HelpText = Add<TextMeshProUGUI>("HelpText", o.Help);
        return o.gameObject;
    }

    /// <summary>The object of that name; NAME#k is the k-th of several (from 0), as show lists them.</summary>
    public static GameObject Find(string name)
    {
        string[] p = name.Split('#');
        return Engine.Objects.Where(o => o.name == p[0]).ElementAtOrDefault(p.Length > 1 ? int.Parse(p[1]) : 0);
    }

    /// <summary>Follows OBJECT.member.member...: fields are read, the last member may be a method called with args.</summary>
    static object Walk(string[] path, string[] args)
    {
        // The first segment names an object or, when no object matches, a type in the game's
        // assembly whose static members the rest of the path reads; if neither exists, the field
        // lookup below throws.
        object current = Find(path[0]);
        Type type = current == null ? typeof(Main).Assembly.GetType(path[0]) : null;
        for (int i = 1; i < path.Length; i++)
        {
            // A step on a GameObject whose member GameObject itself lacks moves to the first
            // component that declares it, so "Main.Save" calls Save on the Main component.
            if (current is GameObject g && typeof(GameObject).GetMember(path[i]).Length == 0) current = g.GetComponents<Component>().First(c => c.GetType().GetMember(path[i]).Length > 0);
            // A null current keeps the previous type, which is how a static first segment reaches
            // its static fields and methods.
            type = current?.GetType() ?? type;
            // Only public fields are read; a property is not a field and falls through to the
            // method search.
            var field = type.GetField(path[i]);
            if (field != null) { current = field.GetValue(current); continue; }
            // Methods match by name and argument count only; the first overload GetMethods lists
            // wins, and no match throws.
            var method = type.GetMethods().First(m => m.Name == path[i] && m.GetParameters().Length == args.Length);
            current = method.Invoke(current, method.GetParameters().Select((p, j) => Arg(args[j], p.ParameterType)).ToArray());
        }
        return current;
    }

    /// <summary>
    /// Converts one command word to a parameter type: strings as they are, enums by member name,
    /// primitives with invariant culture so "0.5" parses in any locale, Vector3 as "x,y,z"
    /// ("1,2.5,0" gives (1, 2.5, 0)).
    /// </summary>
    static object Arg(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        if (t == typeof(Vector3))
        {
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        // Any other type is read as an object path; a GameObject found that way is swapped for its
        // first component of the parameter type, so "Board" passes the Board component.
        object o = Walk(s.Split('.'), new string[0]);
        return o is GameObject g ? g.GetComponents<Component>().First(t.IsInstanceOfType) : o;
    }

    public static void Run(string line)
    {
        // Echoing each command keeps the output a transcript, with the command's results printed
        // under it.
        Console.WriteLine("> " + line);
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: break;
                // LoadLevel loads at once outside a frame; the extra Step runs Start and the first
                // Update of the new scene.
                case "load": Application.LoadLevel(w[1]); Engine.Step(); break;
                case "wait":
                    // Seconds become whole frames of Time.deltaTime: 1 second at 0.02 gives 50
                    // steps, while 0.01 gives 0.5, which Math.Round takes to 0, so no frame runs.
                    for (int n = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Time.deltaTime); n > 0; n--) Engine.Step();
                    break;
                // The key counts as down for this one frame only, since Step clears the pressed
                // keys at its end.
                case "key": Input.Press(w[1]); Engine.Step(); break;
                case "click":
                    // OBJECT may itself be a dotted path and the words after METHOD are its
                    // arguments; a component result prints as its object's label, a null result,
                    // as from a void method, prints nothing.
                    object r = Walk((w[1] + "." + w[2]).Split('.'), w.Skip(3).ToArray());
                    if (r != null) Console.WriteLine("= " + (r is Component c ? Label(c.gameObject) : r));
                    break;
                // Calls every matching handler on the object directly with an empty event; no
                // frame is stepped.
                case "enter": foreach (var h in Find(w[1]).GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData()); break;
                case "exit": foreach (var h in Find(w[1]).GetComponents<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData()); break;
                case "show": Show(); break;
                default: Console.WriteLine("commands: load SCENE, wait SECONDS, key K, click OBJECT METHOD [ARG...], enter OBJECT, exit OBJECT, show"); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown by called methods, so the inner message is
            // printed when there is one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Inverse of Find: the first object of a name gets no suffix and the k-th gets #k; an object
    /// no longer in Engine.Objects gives index -1 and the plain name.
    /// </summary>
    static string Label(GameObject g)
    {
        int k = Engine.Objects.Where(o => o.name == g.name).ToList().IndexOf(g);
        return g.name + (k > 0 ? "#" + k : "");
    }

    /// <summary>Prints every active object with what it would draw.</summary>
    static void Show()
    {
        // Objects print in Engine.Objects order, and only those active in the hierarchy.
        foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string s = Label(g) + " at " + g.transform.position + " scale " + g.transform.localScale;
            // Text is cut to maxVisibleCharacters so only the revealed part shows; alphas keep at
            // most two decimals, and a sprite prints by its name, empty when null.
            foreach (Component c in g.GetComponents<Component>())
                s += c switch
                {
                    TextMeshProUGUI t => $" text \"{t.text.Substring(0, Math.Min(t.text.Length, t.maxVisibleCharacters))}\" alpha {t.color.a:0.##}",
                    Image i => $" sprite {i.sprite} alpha {i.color.a:0.##}",
                    SpriteRenderer r => $" sprite {r.sprite} alpha {r.color.a:0.##}",
                    tk2dSprite t => $" sprite {t.spriteName} alpha {t.color.a:0.##}",
                    CanvasGroup cg => $" alpha {cg.alpha:0.##}",
                    _ => ""
                };
            Console.WriteLine(s);
        }
    }
}
