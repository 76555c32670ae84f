// The host's part, played by one short console program: it builds the menu (scene 0) and the level
// (scene 1) from the project's scripts, reads typed keys and button names, runs frames, prints the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        // Boot leaves the menu built; after that each typed line goes to Command and the scene is
        // printed again, until input ends or Command returns false.
        Boot();
        for (string line; (line = Console.ReadLine()) != null && Command(line);)
            Console.Write(Show());
    }

    /// <summary>
    /// Boot can run again, as the tests do. It sets the builders and ignored layer pairs anew and
    /// queues scene 0. The old scene's enabled behaviours still get this frame's FixedUpdate and
    /// Update before the load at its end, and Time.time is not reset.
    /// </summary>
    public static void Boot()
    {
        SceneManager.builders[0] = BuildMenu;
        SceneManager.builders[1] = BuildLevel;
        // the layer matrix: bullets (8) pass zones (9) and bullets
        Physics2D.IgnoreLayerCollision(8, 9);
        Physics2D.IgnoreLayerCollision(8, 8);
        SceneManager.LoadScene(0);
        // LoadScene only queues the index, so this frame builds the menu at its end and sends
        // Awake; Start waits for the next frame.
        Application.RunFrame();
    }

    public static bool Command(string line)
    {
        // Appending "1" gives a count of 1 when none is typed. "A" runs one frame holding A, and
        // "- 30" runs thirty frames with no keys. A blank line becomes the single word "1", which
        // cannot be a method name, so it reports no button.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("1").ToArray();
        // A key chord is a lone "-" or a word made only of A, D, F, S and W. "SA" holds S and A
        // together, and the dash is trimmed, so "-" holds nothing.
        if (words[0] == "-" || words[0].All("ADFSW".Contains))
        {
            Input.Hold(words[0].Trim('-').Select(c => Enum.Parse<KeyCode>(c.ToString())));
            for (int i = int.Parse(words[1]); i > 0; i--)
                Application.RunFrame();
            // Releasing every key also empties Input.last, so the next chord's keys count as
            // freshly pressed. "F" then "F" give two GetKeyDown presses even with no idle frame
            // between them.
            Input.Hold([]);
            return true;
        }
        // The button is the first MonoBehaviour in the active scene, in parent-before-children
        // order, whose own class declares a public instance method of that name. DeclaredOnly
        // keeps inherited members such as Invoke from matching.
        var button = All().SelectMany(g => g.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
        if (button == null)
            Console.WriteLine($"no button {words[0]} here");
        else
        {
            // clicked within the frame, after Start, as in Unity
            button.Invoke(words[0], 0);
            // Invoke with 0 queues a call due at the current time. This frame advances Time.frame,
            // so its routine pass after Update makes the call, and a scene the call loads is built
            // at the end of the same frame.
            Application.RunFrame();
        }
        // Key chords return true whatever happened. Only a button line reports quitRequested,
        // which nothing here ever clears.
        return !Application.quitRequested;
    }

    /// <summary>
    /// Lists the active scene's roots and every active descendant, parents before children. An
    /// inactive object hides its whole subtree, and prefabs are absent because AsPrefab took them
    /// off the roots.
    /// </summary>
    public static IEnumerable<GameObject> All() => SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

    /// <summary>
    /// Prints one line per listed object, indented two spaces per parent, then each component after
    /// the Transform, which is always components[0] because the GameObject constructor adds it
    /// first. A renderer shows its sprite name, flipX and any non-white color, and an Animator
    /// shows its parameters.
    /// </summary>
    static string Show() => $"scene {SceneManager.GetActiveScene().buildIndex} t={Time.time:0.00}\n" + string.Concat(All().Select(g =>
        $"{"".PadLeft(2 * Depth(g.transform))}{g.name} ({g.transform.position.x:0.00}, {g.transform.position.y:0.00})"
        + string.Concat(g.GetComponents<Component>().Skip(1).Select(c => " " + c switch
        {
            SpriteRenderer r => $"[{r.sprite?.name}{(r.flipX ? " flipX" : "")}{(r.color != new Color(1, 1, 1, 1) ? $" {r.color}" : "")}]",
            Animator a => "{" + string.Join(" ", a.parameters.Select(p => $"{p.Key}={p.Value}")) + "}",
            Behaviour { enabled: false } => c.GetType().Name + "(off)",
            _ => c.GetType().Name,
        })) + "\n"));

    static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

    static void BuildMenu()
    {
        var menu = Make("Menu", 0).AddComponent<Menu>();
        menu.MenuPanel = Make("MenuPanel", 0, 0, menu.gameObject);
        menu.OptionsPanel = Make("OptionsPanel", 0, 0, menu.gameObject);
        menu.LevelPanel = Make("LevelPanel", 0, 0, menu.gameObject);
        menu.LevelPanel.AddComponent<LevelController>();
    }

    /// <summary>
    /// Shot and AsPrefab detach the bullet, blaster bullet, sitting enemy and heart from the scene
    /// roots. They are neither listed nor simulated, and scripts reach them only through the fields
    /// set below.
    /// </summary>
    static void BuildLevel()
    {
        var bullet = Shot("Bullet", 0.2f);
        bullet.AddComponent<Bullet>();
        // The bullet's renderer is on its Sprite child, so RunFrame's OnBecameVisible and
        // OnBecameInvisible messages go to VisibleBullet there, not to Bullet.
        Look(Make("Sprite", 0, 0, bullet), Art("bullet")).gameObject.AddComponent<VisibleBullet>();
        var blast = Shot("BlasterBullet", 0.3f);
        blast.AddComponent<BlasterBulleltMove>();
        Look(blast, Art("blast"));
        var sit = Art("sit");
        var enemySit = Enemy("EnemySit", 0, sit, sit, bullet).AsPrefab();
        var heart = Make("Heart", 0).AsPrefab().AddComponent<Image>();

        Box(Make("Ground", 25, -0.5f), 90, 1);
        var lives = Make("LivesPanel", 0);
        var player = Box(Body(Make("Player", 0, 1)), 1.2f, 2);
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<PlayerMove>();
        Look(Make("Body", 0, 1, player), Art("body"));
        Look(Make("Gun", 0, 1, player), Art("gun"));
        // FireSlot is made at world (1.34, 1.37) under the player at (0, 1), so its localPosition
        // becomes (1.34, 0.37).
        Set(player.AddComponent<PlayerAnimation>(), "FireSlot", Make("FireSlot", 1.34f, 1.37f, player).transform, "originBullet", bullet);
        Set(player.AddComponent<PlayerHp>(), "LivesPanel", lives, "Heart", heart);
        var camera = Make("Main Camera", 0, 2);
        camera.tag = "MainCamera";
        Set(camera.AddComponent<CameraMove>(), "Target", player);

        var door = Look(Box(Make("Door", 4, 1.5f), 0.5f, 3), Art("closed"));
        Set(Switch("DoorSwitch", 3).AddComponent<UseDoor>(), "Door", door).openDoorSprite = Art("open");
        var blaster = Make("Blaster", 9.5f, 8);
        blaster.AddComponent<Animator>();
        Look(blaster, Art("blaster"));
        var blasterZone = Zone("BlasterZone", 9.5f, 0.25f, 1, 0.5f);
        Set(blasterZone.AddComponent<UseBlaster>(), "Blaster", blaster, "BlasterBullet", blast);
        Set(Switch("BlasterSwitch", 7).AddComponent<DestroyBlaster>(), "Object", blaster, "BlasterTrigger", blasterZone);

        var enemy = Enemy("Enemy", 21, Art("stand"), sit, bullet).GetComponent<EnemyController>();
        var fireZone = Zone("FireZone", 18.5f, 1.5f, 9, 3);
        Set(fireZone.AddComponent<FireTrigger>(), "Enemy", enemy);
        Set(enemy, "ObjectBoundTrigget", fireZone);
        var scene = Make("SceneController", 0).AddComponent<SceneController>();
        Set(scene, "enemySit", enemySit, "spawnPoints", new[] { Make("SpawnPoint1", 31, 1), Make("SpawnPoint2", 33, 1) });
        Zone("SpawnZone", 26, 1.5f, 1, 3).AddComponent<ActicateSpawnEnemy>().scene = scene;
    }

    static GameObject Enemy(string name, float x, Sprite look, Sprite sit, GameObject bullet)
    {
        var enemy = Box(Make(name, x, 1), 1, 2);
        enemy.AddComponent<Animator>();
        var script = enemy.AddComponent<EnemyController>();
        Look(Make("Sprite", x, 1, enemy), look, true).gameObject.AddComponent<isActive>();
        return Set(script, "OriginBullet", bullet, "FireSlot", Look(Make("FireSlot", x - 0.5f, 1, enemy), Art("flash")).gameObject, "sitSprite", sit).gameObject;
    }

    /// <summary>
    /// The trigger box makes Physics2D.Step skip the shot's body, so gravity and collisions never
    /// move it. Layer 8 keeps it from meeting zones and other bullets.
    /// </summary>
    static GameObject Shot(string name, float size) => Box(Body(Make(name, 0, 0, null, 8).AsPrefab()), size, size, true);

    static GameObject Make(string name, float x, float y = 0, GameObject parent = null, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        if (parent != null)
            g.transform.SetParent(parent.transform);
        g.transform.position = new Vector3(x, y);
        return g;
    }

    static GameObject Body(GameObject g) => g.AddComponent<Rigidbody2D>().gameObject;

    static GameObject Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(width, height), trigger);
        return g;
    }

    static GameObject Zone(string name, float x, float y, float width, float height) => Box(Make(name, x, y, null, 9), width, height, true);

    static GameObject Switch(string name, float x) => Look(Box(Make(name, x, 1.37f), 0.3f, 0.3f, true), Art("switch")).gameObject;

    static Sprite Art(string name) => new() { name = name };

    static SpriteRenderer Look(GameObject g, Sprite sprite, bool flipX = false)
    {
        var r = g.AddComponent<SpriteRenderer>();
        (r.sprite, r.flipX) = (sprite, flipX);
        return r;
    }

    // [SerializeField] fields, as Unity's serializer sets them
    static T Set<T>(T script, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        return script;
    }
}
