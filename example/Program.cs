/*
 * Runs a small Unity-style level without an editor. The static constructor hooks Build to scene
 * loading, so every loaded scene gets its objects laid out in code. Main loads the menu and passes
 * each input line to Play. Play steps the engine with the parsed axes, handles a click, then
 * reports the state. The positions dictionary is kept across frames, so an object is printed the
 * first time it is seen and afterwards only when it moves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the editor's and the player's part: builds each scene's objects, plays a frame for each line of
// input and prints what happened.
public static class Game
{
    // The layers of the ground and of the wall
    private const int ground = 8, wall = 9;
    /// <summary>
    /// Incremented before it is printed, so the first reported frame is 1.
    /// </summary>
    private static int frame;
    /// <summary>
    /// Last printed position of each root object, compared as formatted strings; entries are never
    /// removed.
    /// </summary>
    private static Dictionary<GameObject, string> positions = new Dictionary<GameObject, string>();

    static Game()
    {
        // Runs before Main, because Main is a static member of this class; this is what lets the
        // "Menu" load below build its button.
        SceneManager.sceneLoaded += Build;
    }

    public static void Main()
    {
        SceneManager.LoadScene("Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    // Runs one frame with the axes of a line such as "Horizontal=1, Jump=1"; "click" clicks the menu's
    // button. Returns the frame, the scene, what moved, and the player's velocity and sprite.
    public static string Play(string line)
    {
        // "Horizontal=1, Jump=1" gives {Horizontal: 1, Jump: 1}; "click" has no '=', so it gives
        // an empty dictionary. A repeated axis name makes ToDictionary throw, and a non-numeric
        // value makes float.Parse throw.
        var axes = line.Split(',').Select(p => p.Split('=')).Where(p => p.Length == 2)
            .ToDictionary(p => p[0].Trim(), p => float.Parse(p[1], CultureInfo.InvariantCulture));
        // Runs for "click" as well, so a click also advances a frame, with no axes.
        Engine.Step(axes);
        if (line.Trim() == "click")
        {
            // Only the menu builds "button", so in a level scene a click does nothing.
            GameObject.Find("button")?.GetComponent<Button>().onClick.Invoke();
        }
        var text = $"{++frame} {SceneManager.GetActiveScene().name}";
        foreach (var o in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            var position = o.transform.position.ToString();
            if (!positions.TryGetValue(o, out var last) || last != position)
            {
                text += $" {o.name} {position}";
            }
            positions[o] = position;
        }
        var player = GameObject.Find("player");
        // The menu scene has no player.
        if (player != null)
        {
            text += $" velocity {player.GetComponent<Rigidbody2D>().velocity} {player.GetComponent<SpriteRenderer>().sprite.name}";
        }
        return text;
    }

    // The menu has the play button; every other scene is the same small level.
    private static void Build(Scene scene)
    {
        if (scene.name == "Menu")
        {
            var menu = new GameObject("button");
            menu.AddComponent<playbutton>().yourButton = menu.AddComponent<Button>();
            return;
        }
        // This ground spans x from -10 to 50 and y from -1 to 0, so the 1×1 player centred at y
        // 0.5 starts resting on its top face.
        var tilemap = Box("tilemap", 20, -0.5f, 60, 1, ground);
        Box("wall", -3.5f, 20, 1, 40, wall);

        var player = Box("player", 0, 0.5f, 1, 1, 0);
        player.AddComponent<Rigidbody2D>();
        var incannon = new Sprite { name = "incannon" };
        player.AddComponent<SpriteRenderer>().sprite = incannon;
        var item = new GameObject("resetcannon", false);
        item.AddComponent<BoxCollider2D>().isTrigger = true;
        item.AddComponent<resetcannon>();
        var movement = player.AddComponent<bettermovement>();
        movement.speed = 10;
        movement.jumpHeight = 10;
        movement.resetcannon = item;
        movement.incannonpic = incannon;
        movement.outofcannon = new Sprite { name = "outofcannon" };
        // The layer numbers become bit masks: 1 << 8 = 256 for the ground and 1 << 9 = 512 for the
        // wall.
        Set(movement, "jumpableGround", (LayerMask)(1 << ground));
        Set(movement, "walljumpableGround", (LayerMask)(1 << wall));

        new GameObject("camera").AddComponent<camera>().player = player;
        var belt = Box("conveyor", 4, -0.5f, 4, 1, ground).AddComponent<conveyor>();
        belt.player = player;
        belt.leftorright = -3;
        var jumper = Box("jumpmodplat", 8, -0.5f, 2, 1, ground).AddComponent<jumpmodplat>();
        jumper.player = player;
        jumper.newjumpforce = 20;
        var falling = Platform("fallingplat", 12, 2.25f).AddComponent<fallingplat>();
        falling.player = player;
        falling.tilemap = tilemap;
        Moving("movingplatform", 16, 4.25f, "right", true, player);
        // Only the second moving platform is built with passive false, and this trigger is handed
        // that platform to start.
        var start = Trigger("starttrigger", 19, 1, 2).AddComponent<startmovement>();
        start.player = player;
        start.thingtomove = Moving("movingplatform2", 22, 2.25f, "left", false, player).gameObject;
        Trigger("killzone", 26, 3.5f, 1).AddComponent<killplayer>().player = player;
        var exit = Trigger("exit", 30, 1, 2).AddComponent<exitlevel>();
        exit.player = player;
        exit.nextlvl = "Tutorialpt2";
    }

    // An object with a box collider, laid out as in the editor.
    private static GameObject Box(string name, float x, float y, float width, float height, int layer)
    {
        // Non-ground objects are placed on layer 0, so layer-masked casts for ground or wall do
        // not find them.
        var o = new GameObject(name) { layer = layer };
        o.transform.position = new Vector3(x, y, 0);
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return o;
    }

    private static GameObject Trigger(string name, float x, float y, float height)
    {
        var o = Box(name, x, y, 1, height, 0);
        o.GetComponent<BoxCollider2D>().isTrigger = true;
        return o;
    }

    // A kinematic platform that the player can stand on.
    private static GameObject Platform(string name, float x, float y)
    {
        // Being kinematic, the platform moves by its velocity alone and is never stopped by other
        // colliders.
        var o = Box(name, x, y, 2, 0.5f, ground);
        o.AddComponent<Rigidbody2D>().isKinematic = true;
        return o;
    }

    private static moveingplatform Moving(string name, float x, float y, string direction, bool passive, GameObject player)
    {
        var platform = Platform(name, x, y).AddComponent<moveingplatform>();
        platform.player = player;
        platform.direction = direction;
        platform.speed = 2;
        platform.whenturnaround = 4;
        platform.passivemove = passive;
        return platform;
    }

    // Sets a private [SerializeField] field, as the Inspector does.
    private static void Set(object script, string field, object value)
    {
        // If no private instance field has this name, GetField returns null and the SetValue call
        // throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
