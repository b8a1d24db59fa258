// The host's part of the start: it builds a scene in code, as the editor's scene and prefabs would
// hold it, runs its frames on the stand-in engine and plays it from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene objects for one fight or for the lobby, advances frames through Host, and turns
/// each typed command into a hit box, a text edit, a click or a call on a script. The properties
/// keep the objects that State reports.
/// </summary>
public class Stage
{
    /// <summary>
    /// The floor sits on GroundLayer, and each player's body sits on FirstLayer or SecondLayer.
    /// Build fills LayerMask fields from these: las gets the ground, and every other mask gets the
    /// opposing player's layer.
    /// </summary>
    public const int GroundLayer = 8, FirstLayer = 9, SecondLayer = 10;
    /// <summary>
    /// The number of frames run after each build and after every command except wait, before the
    /// state line is produced.
    /// </summary>
    const int SettleFrames = 5;

    // Every fighter class: the ones with a button for attack.
    public static readonly Type[] Fighters = typeof(PlayerNetwork).Assembly.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && t.GetMethod("ATTACKK") != null)
        .OrderBy(t => t.Name, StringComparer.Ordinal).ToArray();

    /// <summary>
    /// Set only by Lobby. State adds the rooms part only when it is non-null.
    /// </summary>
    public PlayerNetwork Network { get; private set; }
    /// <summary>
    /// Set only by Fight. It is either a built fighter that is not mine or the bare object from
    /// Remote.
    /// </summary>
    public GameObject Opponent { get; private set; }
    public ResMulti Result { get; private set; }
    /// <summary>
    /// Created only for offline fighters, so State can tell never created apart from created.
    /// </summary>
    public GameObject Remover { get; private set; }
    /// <summary>
    /// The TenRoom object. The type command writes into its Text, and it exists only in the lobby.
    /// </summary>
    GameObject text;

    public static Type FighterType(string name)
    {
        // ChopEne is not in Fighters, so it is appended here to let it be named as an opponent. An
        // unknown name gives null, which Main checks for the opponent argument.
        return Fighters.Concat(new[] { typeof(ChopEne) }).FirstOrDefault(t => t.Name == name);
    }

    // Second player's classes: XOnE, XJ, XJo, XJoi, XJoin.
    public static bool IsSecond(Type fighter)
    {
        // Goes by name suffix only. For example, AlongJ ends in J and counts as second, while
        // AlongH counts as first. The match is case-sensitive, so a name ending in On is first and
        // one ending in OnE is second.
        return System.Text.RegularExpressions.Regex.IsMatch(fighter.Name, "(OnE|J|Jo|Joi|Join)$");
    }

    // Offline fighters keep their health in HealthPla and HealthEne, not in a mau field.
    static bool IsOffline(Type fighter)
    {
        // Offline means there is no public field named mau. Crocodil is offline, while AlongH,
        // which has a mau field, is not.
        return fighter.GetField("mau") == null;
    }

    public static Type PanelType(Type fighter)
    {
        // Finds the first type with a public field named player whose type is exactly this
        // fighter. It gives null when there is none, and Fight then builds no panel.
        return typeof(PlayerNetwork).Assembly.GetTypes().FirstOrDefault(t => t.GetField("player")?.FieldType == fighter);
    }

    public static Stage Fight(string fighter, string opponent)
    {
        // Main has already checked the name against Fighters, so type is not null here.
        Type type = FighterType(fighter);
        bool second = IsSecond(type);
        Stage stage = new Stage();
        // Arena starts with Host.Reset, so it must run before anything else is built.
        Arena(IsOffline(type));
        // The own fighter is built with mine set to true. The Fighter property finds it again by
        // that flag, so the returned object is not kept.
        Build(type, second, true);
        // A named opponent is used as given. Without one, an offline fighter faces ChopEne, and an
        // online one faces the bare remote object. For example, fight Crocodil meets ChopEne,
        // while fight AlongH meets a tagged object with no script.
        Type other = opponent != null ? FighterType(opponent) : IsOffline(type) ? typeof(ChopEne) : null;
        // The opponent goes on the other side and is not mine, so Fighter never picks it.
        stage.Opponent = other != null ? Build(other, !second, false) : Remote(!second);
        Type panel = PanelType(type);
        if (panel != null)
        {
            BuildPanel(panel);
        }
        if (IsOffline(type))
        {
            stage.Remover = new GameObject("HuyDk");
            stage.Remover.AddComponent<HuyDk>();
        }
        GameObject result = new GameObject("ResMulti");
        stage.Result = result.AddComponent<ResMulti>();
        // These three result children start inactive, and State prints each as on or off.
        stage.Result.Hwin = Child(result, "Hwin", false);
        stage.Result.Jwin = Child(result, "Jwin", false);
        stage.Result.thoat = Child(result, "thoat", false);
        stage.Settle(SettleFrames);
        return stage;
    }

    // The lobby with every online fighter and its panel as prefabs; k stands for the fighter
    // chosen on the select screen.
    public static Stage Lobby(int k)
    {
        Stage stage = new Stage();
        Arena(false);
        List<string> pla = new List<string>(), ene = new List<string>(), cont = new List<string>(), cont1 = new List<string>();
        // Each fighter ending in On is paired with the class of the same name plus E. When that
        // class is missing, Prefab returns an empty name, so the four arrays stay aligned by
        // index.
        foreach (Type first in Fighters.Where(t => t.Name.EndsWith("On")))
        {
            Type second = FighterType(first.Name + "E");
            pla.Add(Prefab(first, false));
            cont.Add(Prefab(PanelType(first), false));
            ene.Add(Prefab(second, true));
            cont1.Add(Prefab(second == null ? null : PanelType(second), true));
        }
        // The chosen fighter index is written before the PlayerNetwork component is added.
        PlayerPrefs.SetInt("pla1", k);
        GameObject lobby = new GameObject("PlayerNetwork");
        stage.Network = lobby.AddComponent<PlayerNetwork>();
        stage.text = new GameObject("TenRoom");
        stage.text.AddComponent<Text>();
        stage.Network.TenRoom = stage.text;
        stage.Network.Canv = new GameObject("Canv");
        // Spawn points h and j are at x -3 and 3 and y -3.8, the same places where Build puts the
        // first and second player.
        stage.Network.h = new GameObject("h").transform;
        stage.Network.h.position = new Vector3(-3, -3.8f, 0);
        stage.Network.j = new GameObject("j").transform;
        stage.Network.j.position = new Vector3(3, -3.8f, 0);
        stage.Network.pla = pla.ToArray();
        stage.Network.ene = ene.ToArray();
        stage.Network.cont = cont.ToArray();
        stage.Network.cont1 = cont1.ToArray();
        stage.Settle(SettleFrames);
        return stage;
    }

    static string Prefab(Type type, bool second)
    {
        // A missing type registers nothing and returns an empty name.
        if (type == null)
        {
            return "";
        }
        // A type with a public player field is a panel. Everything else is built as a fighter that
        // is not mine.
        GameObject go = type.GetField("player") != null ? BuildPanel(type) : Build(type, second, false);
        Host.RegisterPrefab(type.Name, go);
        return type.Name;
    }

    // A floor on the ground layer, on which a fighter stands at y = -3.8 as the scripts expect, walls
    // tagged "wall" high enough to keep a fighter thrown upward in the arena, the bars tagged "Mau"
    // and "Mau1", and offline the HealthPla and HealthEne bars.
    static void Arena(bool offline)
    {
        Host.Reset();
        // The floor spans y -6.8 to -4.8. A fighter at y -3.8 has a 0.5-high box scaled by 4, so
        // its bottom is at -4.8. Its ce, at local y -0.25 times 4, also lands at -4.8, inside the
        // 0.1 ground-check circle.
        Solid("floor", new Vector3(0, -5.8f, 0), new Vector2(40, 2)).layer = GroundLayer;
        // Each wall is 2 wide and spans y -5 to 195, at x -13 and 13.
        Solid("wall", new Vector3(-13, 95, 0), new Vector2(2, 200)).tag = "wall";
        Solid("wall", new Vector3(13, 95, 0), new Vector2(2, 200)).tag = "wall";
        // The bars are bare objects found by tag. AlongH looks up Mau and scales its x.
        new GameObject("Mau").tag = "Mau";
        new GameObject("Mau1").tag = "Mau1";
        if (offline)
        {
            // Each health bar's maximum is set to 100.
            HealthBar<HealthPla>().mauMax = 100;
            HealthBar<HealthEne>().mauMax = 100;
        }
    }

    static T HealthBar<T>() where T : Component
    {
        GameObject bar = new GameObject(typeof(T).Name);
        // The view is added and marked mine before the bar script itself.
        bar.AddComponent<NetworkView>().isMine = true;
        return bar.AddComponent<T>();
    }

    static GameObject Solid(string name, Vector3 position, Vector2 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<Collider2D>().size = size;
        return go;
    }

    // A fighter as its prefab holds it: body, box, animator, sound, views, ce at its feet, its
    // other Transform fields as children one unit apart ahead of it (each with the sound the
    // scripts play there), blank prefabs for its GameObject fields (sprite, animator and sound) and
    // the inspector numbers.
    static GameObject Build(Type type, bool second, bool mine)
    {
        GameObject go = new GameObject(type.Name);
        // The tag marks the side. AlongH starts its t1 to t3 timers only once an object tagged ene
        // exists.
        go.tag = second ? "ene" : "pla";
        go.layer = second ? SecondLayer : FirstLayer;
        go.transform.position = new Vector3(second ? 3 : -3, -3.8f, 0);
        // A negative x scale faces left, so the second player starts facing the first. The
        // scripts' Left and Right later replace this scale with their own sizes.
        go.transform.localScale = new Vector3(second ? -4 : 4, 4, 1);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().size = new Vector2(0.25f, 0.5f);
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        // Both view kinds are added, so Fighter finds a mine fighter whichever view its script
        // checks.
        go.AddComponent<PhotonView>().isMine = mine;
        go.AddComponent<NetworkView>().isMine = mine;
        // The script is added after the body, animator and views, so its GetComponent lookups find
        // them.
        Component script = go.AddComponent(type);
        int ahead = 0;
        foreach (FieldInfo field in type.GetFields())
        {
            if (field.FieldType == typeof(Transform))
            {
                Transform child = new GameObject(field.Name).transform;
                // Each child gets a sound because the scripts play sounds there, as AudiSk1 does
                // on ce.
                child.gameObject.AddComponent<AudioSource>();
                child.parent = go.transform;
                // ce is placed at the feet. Every other Transform goes ahead at x 0, 1, 2 and so
                // on, in the order GetFields returns them.
                child.localPosition = field.Name == "ce" ? new Vector3(0, -0.25f, 0) : new Vector3(ahead++, 0, 0);
                field.SetValue(script, child);
            }
            else if (field.FieldType == typeof(GameObject))
            {
                GameObject art = new GameObject(field.Name);
                art.AddComponent<SpriteRenderer>();
                art.AddComponent<Animator>();
                art.AddComponent<AudioSource>();
                // The blank object is registered under the name Type.field, for example
                // AlongH.MMa.
                Host.RegisterPrefab(type.Name + "." + field.Name, art);
                field.SetValue(script, art);
            }
            else if (field.FieldType == typeof(LayerMask))
            {
                // las gets 1<<8, which is 256. Any other mask gets the opposing layer: 1<<10
                // (1024) for the first player and 1<<9 (512) for the second.
                field.SetValue(script, (LayerMask)(1 << (field.Name == "las" ? GroundLayer : second ? FirstLayer : SecondLayer)));
            }
        }
        // Set skips names the script lacks. For example, MauMax 100 makes AlongH start with mau
        // 100.
        Set(script, "speed", 10f);
        Set(script, "jumpHigh", 12f);
        Set(script, "MauMax", 100f);
        Set(script, "max1", 2f);
        Set(script, "max2", 4f);
        Set(script, "max3", 6f);
        Set(script, "MaxAttTimer", 0.3f);
        Set(script, "hu1", 1f);
        Set(script, "hu2", 1f);
        return go;
    }

    // Where no opponent is named, the remote player is a plain object with its tag.
    static GameObject Remote(bool second)
    {
        // This object carries only a tag, a position and an Animator, with no body, collider or
        // fighter script.
        GameObject go = new GameObject("remote");
        go.tag = second ? "ene" : "pla";
        go.transform.position = new Vector3(second ? 3 : -3, -3.8f, 0);
        go.AddComponent<Animator>();
        return go;
    }

    static GameObject BuildPanel(Type type)
    {
        GameObject go = new GameObject(type.Name);
        go.AddComponent<PhotonView>().isMine = true;
        go.AddComponent<NetworkView>().isMine = true;
        Component panel = go.AddComponent(type);
        foreach (string name in new[] { "b1", "b2", "b3", "Chan" })
        {
            // A child is assigned only where the panel has a public GameObject field of that name.
            Set(panel, name, Child(go, name, true));
        }
        return go;
    }

    static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    static void Set(object target, string name, object value)
    {
        FieldInfo field = target.GetType().GetField(name);
        // The match needs the exact type, so 10f fits only a float field. value must not be null,
        // because its type is read.
        if (field != null && field.FieldType == value.GetType())
        {
            field.SetValue(target, value);
        }
    }

    // A fighter's mau, else the static health it drains: HealthEne for ChopEne, HealthPla for the
    // offline fighters.
    public static float Health(MonoBehaviour fighter)
    {
        // Field gives null when there is no mau field, and the cast then falls back to the shared
        // health. For example, Crocodil reports HealthPla.Mau.
        return (float?)Field(fighter, "mau") ?? (fighter is ChopEne ? HealthEne.Mau : HealthPla.Mau);
    }

    public static object Field(object target, string name)
    {
        // Gives null when the target has no public field of that name.
        return target.GetType().GetField(name)?.GetValue(target);
    }

    void Settle(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
    }

    // The fighter this run plays: the one whose view is mine.
    public MonoBehaviour Fighter
    {
        get
        {
            // The search runs on every access. It gives null until a mine fighter with ATTACKK
            // exists, as in the lobby before one is spawned.
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod("ATTACKK") != null
                && (s.GetComponent<PhotonView>()?.isMine == true || s.GetComponent<NetworkView>()?.isMine == true));
        }
    }

    // The opponent's script when it is a fighter or ChopEne; none for the plain remote object.
    public MonoBehaviour Rival
    {
        get { return Opponent ? Opponent.GetComponent<MonoBehaviour>() : null; }
    }

    public MonoBehaviour Panel
    {
        get { return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetField("player") != null); }
    }

    // Runs one command and the frames after it, and answers with the state line.
    public string Run(string line)
    {
        // Only the first space splits the line. For example, hit danh stone gives the command hit
        // and the rest danh stone.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Seconds become frames by dividing by Host.FrameTime, rounded. For a frame time
                // of 0.02, wait 0.5 runs 25 frames. The state is returned at once, with no extra
                // settle.
                Settle((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Host.FrameTime));
                return State();
            case "hit":
                // With no fighter, this throws. Main prints the exception, and the loop goes on.
                Hit(rest.Split(' '), Fighter.gameObject);
                break;
            case "strike":
                // A bare remote opponent has no script, so strike does nothing, but frames still
                // run.
                if (Rival != null)
                {
                    Hit(rest.Split(' '), Opponent);
                }
                break;
            case "type":
                text.GetComponent<Text>().text = rest;
                break;
            case "click":
                Host.Click(rest);
                break;
            default:
                // Any other word is tried as a method name. Only when nothing matches is the
                // answer an error line, and no frames run.
                if (!Call(words[0]))
                {
                    return "unknown command: " + words[0];
                }
                break;
        }
        Settle(SettleFrames);
        return State();
    }

    // A trigger box with the tag (and sorting layer) meets the target for one frame.
    void Hit(string[] args, GameObject target)
    {
        // The box takes its tag from the first word and its sorting layer from the optional
        // second. For example, hit danh stone sets hurt, hurt1 and stone on AlongH.
        GameObject box = new GameObject("hit");
        box.tag = args[0];
        box.transform.position = target.transform.position;
        box.AddComponent<Collider2D>().isTrigger = true;
        box.AddComponent<SpriteRenderer>().sortingLayerName = args.Length > 1 ? args[1] : "Default";
        // The box lives for exactly one frame. Tags that act only while overlapping, such as giu,
        // apply for that frame, and their drain then runs on through the hurt flags for hu1 or hu2
        // seconds.
        Host.Frame();
        UnityEngine.Object.Destroy(box);
    }

    bool Call(string name)
    {
        // The order is Panel, then Fighter, then Network, and the first public parameterless
        // method with that exact name wins. Null targets are skipped. Invoke wraps a script's
        // exception in TargetInvocationException, which Main unwraps.
        foreach (object target in new object[] { Panel, Fighter, Network })
        {
            MethodInfo method = target?.GetType().GetMethod(name, Type.EmptyTypes);
            if (method != null)
            {
                method.Invoke(target, null);
                return true;
            }
        }
        return false;
    }

    public string State()
    {
        List<string> parts = new List<string>();
        foreach (MonoBehaviour fighter in new[] { Fighter, Rival }.Where(f => f != null))
        {
            Rigidbody2D body = fighter.GetComponent<Rigidbody2D>();
            // Only public bool fields that are true are listed, for example [ground att]. The
            // private L and R are never shown.
            IEnumerable<string> flags = fighter.GetType().GetFields().Where(f => f.FieldType == typeof(bool) && (bool)f.GetValue(fighter)).Select(f => f.Name);
            // A fighter without t1 to t3 fields prints empty slots, because string.Format writes
            // null as nothing.
            parts.Add(string.Format(CultureInfo.InvariantCulture, "{0} pos {1} vel {2} mau {3:0.##} t {4:0.##}/{5:0.##}/{6:0.##} [{7}]",
                fighter.GetType().Name, (Vector2)fighter.transform.position, body.velocity, Health(fighter),
                Field(fighter, "t1"), Field(fighter, "t2"), Field(fighter, "t3"), string.Join(" ", flags)));
        }
        MonoBehaviour panel = Panel;
        if (panel != null)
        {
            parts.Add(panel.GetType().Name + " " + string.Join(" ", new[] { "Chan", "b1", "b2", "b3" }
                .Select(n => n + (((GameObject)Field(panel, n)).activeSelf ? " on" : " off"))));
        }
        // Each bar's value is its x scale. For AlongH with mau 25 of 100, this shows Mau 0.25.
        parts.Add("bars " + string.Join(" ", new[] { "Mau", "Mau1" }.Select(tag => GameObject.FindGameObjectWithTag(tag))
            .Concat(new MonoBehaviour[] { UnityEngine.Object.FindObjectOfType<HealthPla>(), UnityEngine.Object.FindObjectOfType<HealthEne>() }.Where(b => b != null).Select(b => b.gameObject))
            .Select(bar => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.##}", bar.name, bar.transform.localScale.x))));
        if (Network != null)
        {
            parts.Add(string.Format("rooms [{0}] room {1} master {2} InGame {3}", string.Join(", ", Host.Labels),
                PhotonNetwork.room?.name ?? "none", PhotonNetwork.isMasterClient, Network.InGame));
        }
        if (Result != null)
        {
            // The cast to object tests whether Remover was ever assigned, separately from the
            // object's own truth test, which decides between on and off.
            parts.Add(string.Join(" ", new[] { Result.Hwin, Result.Jwin, Result.thoat }.Select(p => p.name + (p.activeSelf ? " on" : " off")))
                + ((object)Remover == null ? "" : Remover ? " HuyDk on" : " HuyDk off"));
        }
        return string.Join(" | ", parts);
    }
}
