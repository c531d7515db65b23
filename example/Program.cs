/*
 * Registers builders for a menu scene and a level, then plays the game from code. Main loads the
 * menu; on the first two passes it calls the menu's GamePlay and lets Play drive the level until a
 * MenuControl is live again, first with keys and then with touches. A later pass prints the advert
 * count and calls GameQuit. BuildLevel makes inactive prefabs and wires them into the spawner,
 * enemy and player scripts. All time passes through Engine.Frame at a fixed step. TouchControls
 * must be set before a level is built, because BuildLevel reads it.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using static UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

// Does the engine's part through the stand-in in stubs/: builds the two scenes and plays them.
public static class Program
{
    /// <summary>
    /// At 0.02 s a frame, 50 frames make one second of game time at timeScale 1. That is why Play
    /// works in blocks of 50 frames and pauses at frame 150, three seconds in.
    /// </summary>
    const float Step = 0.02f;
    /// <summary>
    /// Register makes this layer ignore itself, so enemy ships and enemy bullets, both on it, never
    /// trigger each other.
    /// </summary>
    const int EnemyLayer = 8;

    /// <summary>
    /// Read only when BuildLevel picks the player's control script, so a change affects the next
    /// level built, not the running one.
    /// </summary>
    public static bool TouchControls;

    public static void Register()
    {
        // SceneManager.LoadScene only records a name. Engine.Frame calls the builder registered
        // here at the end of that frame, after destroying every object of the old scene.
        SceneManager.builders["MainMenu"] = BuildMenu;
        SceneManager.builders["Level 1"] = BuildLevel;
        Physics.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
    }

    /// <summary>
    /// Objects start at x 0, y 0 and the given z. An inactive one is skipped by the frame loop, by
    /// trigger checks and by FindObjectsOfType.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", float z = 0, bool active = true)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(0, 0, z);
        g.SetActive(active);
        return g;
    }

    // A prefab: kept inactive, with a body that moves and meets others.
    static GameObject Prefab(string name, string tag = "Untagged", int layer = 0)
    {
        // Being inactive, a prefab neither updates nor collides. Object.Instantiate returns an
        // active copy with fresh components, and any field that pointed at the prefab or its parts
        // points at the copy instead.
        var g = Make(name, tag, 0, false);
        g.layer = layer;
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>();
        return g;
    }

    /// <summary>
    /// Shared with Crush. BuildLevel sets them before any Crush call, so each CrushEnd gets this
    /// level's effects rather than null or a destroyed earlier scene's.
    /// </summary>
    static GameObject explosion, playerExplosion;

    static void Crush(GameObject g, int health)
    {
        var crush = g.AddComponent<CrushEnd>();
        crush.Health = health;
        crush.Explosion = explosion;
        crush.PlayerExplosion = playerExplosion;
    }

    static void BuildMenu()
    {
        var menu = Make("Menu").AddComponent<MenuControl>();
        menu.ScoreText = menu.gameObject.AddComponent<Text>();
        menu.HighScoreText = menu.gameObject.AddComponent<Text>();
        Make("Reklam", "reklamtag").AddComponent<Reklam>();
    }

    static void BuildLevel()
    {
        var camera = Make("Main Camera", "MainCamera");
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();

        explosion = Make("Explosion", active: false);
        explosion.AddComponent<EffectDel>();
        playerExplosion = Make("PlayerExplosion", active: false);
        playerExplosion.AddComponent<EffectDel>();

        var bullet = Prefab("Bullet");
        bullet.AddComponent<BulletControl>().Speed = 20;

        var asteroid = Prefab("Asteroid", "asteroidtag");
        var miniAsteroid = Prefab("MiniAsteroid", "miniasteroidtag");
        foreach (var rock in new[] { asteroid, miniAsteroid })
        {
            rock.AddComponent<AsteroidMovement>().Speed = -5;
            rock.AddComponent<Rotation>().Speed = 2;
            Crush(rock, rock == asteroid ? 2 : 1);
        }

        var enemyBullet = Prefab("EnemyBullet", "Untagged", EnemyLayer);
        enemyBullet.AddComponent<BulletControl>().Speed = 10;
        Crush(enemyBullet, 1);

        var enemy = Prefab("EnemyShip", "Enemy", EnemyLayer);
        enemy.AddComponent<AsteroidMovement>().Speed = -3;
        enemy.AddComponent<FacesPlayer>();
        var shooting = enemy.AddComponent<EnemyShooting>();
        shooting.EnemyBullet = enemyBullet;
        // This is the prefab's own transform. When a ship is copied, Instantiate remaps it to the
        // copy's transform, so each ship fires from its own position.
        shooting.EnemyBulletPos = enemy.transform;
        Crush(enemy, 3);

        var spawner = Make("Spawner", "spawnertag").AddComponent<SpawnerControl>();
        spawner.RandomPos = new Vector3(6, 0, 14);
        spawner.Enemies = new[] { asteroid, miniAsteroid };
        spawner.EnemyShip = enemy;
        spawner.spaceBG = Make("Background");
        spawner.spaceBGtwo = Make("Background 2", z: 20);
        foreach (var tile in new[] { spawner.spaceBG, spawner.spaceBGtwo })
        {
            // A Rigidbody lets Engine.Frame move a tile by its velocity; with no Collider, a tile
            // triggers nothing.
            tile.AddComponent<Rigidbody>();
            tile.transform.localScale = new Vector3(12, 20, 1);
        }
        spawner.ScoreText = spawner.gameObject.AddComponent<Text>();
        spawner.GameOverText = spawner.gameObject.AddComponent<Text>();
        spawner.AsteroidCountText = spawner.gameObject.AddComponent<Text>();
        spawner.EnemyCountText = spawner.gameObject.AddComponent<Text>();
        spawner.StartWait = 1;
        spawner.CreateWait = 0.5f;
        spawner.NexCreateWait = 1;
        spawner.EnemyCount = 1;

        var player = Make("Player", "Player", -3);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<AudioSource>();
        // Set as Unity's loader sets serialized fields; each control script takes the ones it has.
        MonoBehaviour control = TouchControls ? player.AddComponent<MoveTouch>() : player.AddComponent<PlayerControl>();
        // The list covers both control scripts. GetField returns null for a field the chosen
        // script lacks, and ?. then skips it.
        foreach (var (field, value) in new (string, object)[] { ("BulletPos", player.transform), ("Bullet", bullet), ("MinX", -6f), ("MaxX", 6f),
            ("MinZ", -4f), ("MaxZ", 8f), ("FireNTime", 0.25f), ("moveSpeed", 4f), ("KarakterHiz", 5f), ("Eğim", 3f) })
        {
            control.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(control, value);
        }

        var border = Make("Border", "bordertag", 2);
        // A sphere of radius 16 around z 2; an object that leaves it gets OnTriggerExit from
        // Engine.Frame.
        border.AddComponent<Collider>().radius = 16;
        border.AddComponent<BorderControl>();

        var pause = Make("Pause").AddComponent<Pause>();
        pause.RaporPanel = Make("RaporPanel", active: false);
        pause.ExitPanel = Make("ExitPanel", active: false);
    }

    static int Count<T>() => Object.FindObjectsOfType<T>().Length;

    public static void Main()
    {
        // A fixed seed gives the same Random.Range draws on every run of the program, so the
        // output repeats.
        Random.InitState(10);
        Register();
        SceneManager.LoadScene("MainMenu");
        for (int run = 1; !Application.quitAsked; run++)
        {
            // One frame loads the menu, the next starts it.
            Engine.Frame(Step);
            Engine.Frame(Step);
            // Throws if no MenuControl is live, since FindObjectsOfType then returns an empty
            // array.
            var menu = Object.FindObjectsOfType<MenuControl>()[0];
            Console.WriteLine($"menu: {menu.ScoreText.text} | {menu.HighScoreText.text}");
            if (run < 3)
            {
                // Set before the level is built, so run 1 gets PlayerControl and run 2 gets
                // MoveTouch.
                TouchControls = run == 2;
                menu.GamePlay();
                Play();
            }
            else
            {
                // Run 3 plays no level; the loop goes on until Application.quitAsked is set.
                Console.WriteLine("adverts shown: " + Advertisement.shownCount);
                menu.GameQuit();
            }
        }
        Console.WriteLine("quit");
    }

    static void Play()
    {
        // A requested load is built only at the end of a frame, so the spawner and pause objects
        // are looked up after one frame.
        Engine.Frame(Step);
        Console.WriteLine(TouchControls ? "run 2, touches" : "run 1, keys and Jump held");
        var spawner = Object.FindObjectsOfType<SpawnerControl>()[0];
        var pause = Object.FindObjectsOfType<Pause>()[0];
        float start = Time.time, next = 1;
        SetButtonDown("Jump");
        // Ends once a MenuControl is live, that is, when the menu scene has been loaded again.
        for (int frame = 0; Count<MenuControl>() == 0; frame++)
        {
            float t = Time.time - start;
            // Horizontal sweeps between -1 and 1, one full swing about every 6.3 s of game time.
            SetAxis("Horizontal", MathF.Sin(t));
            // Run 2: every second a touch begins, then moves on for a few frames.
            Input.touches.Clear();
            if (TouchControls && frame % 50 < 5)
            {
                var phase = frame % 50 == 0 ? TouchPhase.Began : TouchPhase.Moved;
                Input.touches.Add(new Touch { phase = phase, position = new Vector2(5 * MathF.Sin(t * 1.7f), 2 * MathF.Cos(t) - 1) });
            }
            if (!TouchControls && frame == 150)
            {
                pause.Stop();
                for (int i = 0; i < 25; i++)
                {
                    Engine.Frame(Step);
                }
                // Time.time grows by Step times Time.timeScale each frame. The printed time
                // therefore shows whether Stop held game time over these 25 frames, which are 0.5
                // s at scale 1.
                Console.WriteLine($"paused 25 frames: game time still {Time.time - start:0.00} s, report panel shown: {pause.RaporPanel.activeSelf}");
                pause.Continued();
            }
            Engine.Frame(Step);
            // next counts whole seconds from 1, so one line prints per second of game time; while
            // time stands still, nothing prints.
            if (Time.time - start >= next)
            {
                next++;
                Console.WriteLine($"{Time.time - start,4:0} s  {spawner.ScoreText.text}  |  {spawner.AsteroidCountText.text}  |  {spawner.EnemyCountText.text}  |  "
                    + $"rocks {Count<Rotation>()}, enemy ships {Count<FacesPlayer>()}, bullets {Count<BulletControl>()} {spawner.GameOverText.text}");
            }
        }
    }
}
