/*
 * Plays scenes frame by frame through Engine.Frame and checks menu texts, adverts, keyboard and
 * touch flight, spawning, scoring, the background, pausing and scene changes through object
 * counts, transforms, UI texts and PlayerPrefs. Load resets the shared input, time scale and
 * random seed before every scene, so no test depends on the one before it. Run turns seconds into
 * a whole number of fixed frames. Hit drops a prefab onto a target and advances one frame so the
 * collision resolves before the test reads the result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Every duration in these tests is a multiple of this frame length, so Run(1) is 50 frames.
    /// </summary>
    const float Step = 0.02f;

    // Loads and starts a scene with no input held; the level's first rock comes after startWait seconds.
    static void Load(string scene, bool touch = false, float startWait = 100)
    {
        Program.TouchControls = touch;
        // Called on every load, before the scene and the input resets, because Load is the only
        // setup each test gets.
        Program.Register();
        Time.timeScale = 1;
        Input.touches.Clear();
        SetAxis("Horizontal", 0);
        SetAxis("Vertical", 0);
        SetButtonUp("Jump");
        // A fixed seed makes spawn positions repeat from run to run, so range checks such as the
        // first rock's x staying in [-6, 6] give the same result every time.
        Random.InitState(1);
        SceneManager.LoadScene(scene);
        // LoadScene takes effect on the next frame, so the spawners only exist after this frame.
        // StartWait is then set and another frame runs. The default of 100 s keeps rocks out of
        // every test that does not ask for them.
        Engine.Frame(Step);
        Object.FindObjectsOfType<SpawnerControl>().ToList().ForEach(s => s.StartWait = startWait);
        Engine.Frame(Step);
    }

    static void Run(float seconds)
    {
        // Rounding rather than truncating keeps float error from losing a frame: 0.86 / 0.02 may
        // come out just under 43, and rounding still gives 43 frames.
        for (int i = (int)System.MathF.Round(seconds / Step); i > 0; i--)
        {
            Engine.Frame(Step);
        }
    }

    /// <summary>
    /// Returns the first object found and throws when there is none, so it is only used where one
    /// object is expected.
    /// </summary>
    static T One<T>() => Object.FindObjectsOfType<T>()[0];

    static int Count<T>() => Object.FindObjectsOfType<T>().Length;

    // A copy of the prefab where the target is, after one frame.
    static CrushEnd Hit(Component target, GameObject prefab)
    {
        // Returns null when the prefab has no CrushEnd, as with the explosion later on, whose
        // result is ignored.
        var copy = Object.Instantiate(prefab, target.transform.position, Quaternion.identity);
        Engine.Frame(Step);
        return copy.GetComponent<CrushEnd>();
    }

    [Fact]
    public void MenuShowsLastScoreAndHighScore()
    {
        PlayerPrefs.SetInt("Scorekayit", 35);
        PlayerPrefs.SetInt("HighScore", 120);
        Load("MainMenu");
        Assert.Equal(("SCORE  :  35", "HIGHSCORE : 120"), (One<MenuControl>().ScoreText.text, One<MenuControl>().HighScoreText.text));
    }

    [Fact]
    public void AdvertOnlyWhenRunCountIsTwo()
    {
        PlayerPrefs.SetInt("reklamSayaci", 0);
        int shown = Advertisement.shownCount;
        (int, int) Adverts() => (Advertisement.shownCount - shown, PlayerPrefs.GetInt("reklamSayaci"));
        Load("Level 1", true);
        Load("MainMenu");
        // One level run followed by the menu leaves the counter at 1 with no advert. The second
        // run brings it to two, which shows one advert and resets the counter to 0. A counter of 3
        // at the menu shows nothing and stays unchanged.
        Assert.Equal((0, 1), Adverts());
        Load("Level 1");
        Load("MainMenu");
        Assert.Equal((1, 0), Adverts());
        PlayerPrefs.SetInt("reklamSayaci", 3);
        Load("MainMenu");
        Assert.Equal((1, 3), Adverts());
    }

    [Fact]
    public void PlayStartsLevelWithTimeRunningAndQuitQuits()
    {
        Load("MainMenu");
        // The quit flag is static and outlives earlier tests, so it is cleared before checking.
        Application.quitAsked = false;
        One<MenuControl>().GameQuit();
        Assert.True(Application.quitAsked);
        // Time is stopped first, so the later check proves that GamePlay restarts it. One frame
        // lets the scene switch finish.
        Time.timeScale = 0;
        One<MenuControl>().GamePlay();
        Engine.Frame(Step);
        Assert.Equal((0, 1, 1f), (Count<MenuControl>(), Count<SpawnerControl>(), Time.timeScale));
    }

    [Fact]
    public void KeysFlyRollAndFireOnlyWhileJumpHeld()
    {
        Load("Level 1");
        var ship = One<PlayerControl>().GetComponent<Rigidbody>();
        SetAxis("Horizontal", 1);
        SetAxis("Vertical", -1);
        Run(1);
        // Holding right and back for 50 frames takes x to 5 and rolls the ship -15 degrees about
        // z.
        Assert.Equal(5, ship.position.x, 1);
        // The bound holds the ship at each physics step, which then moves it once more.
        Assert.InRange(ship.position.z, -4.1f, -4);
        Assert.InRange(Quaternion.Angle(ship.rotation, Quaternion.Euler(0, 0, -15)), 0, 0.1f);
        // Without Jump held, no shot is fired and the ship stays on the y = 0 plane.
        Assert.Equal((0, 0f), (Count<BulletControl>(), ship.position.y));
        SetButtonDown("Jump");
        Run(1);
        Assert.InRange(ship.position.x, 6, 6.1f);
        // Firing for 50 frames gives 4 or 5 shots, depending on where the first shot falls on the
        // frame grid.
        Assert.InRange(Count<BulletControl>(), 4, 5);
    }

    [Fact]
    public void TouchSendsShipToPointStopsPastItAndFiresAlone()
    {
        Load("Level 1", true);
        var ship = One<MoveTouch>().GetComponent<Rigidbody>();
        Run(0.5f);
        // In touch mode the ship fires with no button held.
        Assert.InRange(Count<BulletControl>(), 2, 3);
        Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(9, 1) });
        Engine.Frame(Step);
        // The touch at screen (9, 1) stands for world point (9, 0, 1). On Began the ship heads
        // there at speed 4, and the direction (9, 0, 4) means it starts 4 units behind that point
        // in z.
        Assert.InRange((ship.velocity - new Vector3(9, 0, 4).normalized * 4).magnitude, 0, 0.01f);
        Input.touches[0] = new Touch { phase = TouchPhase.Moved, position = new Vector2(9, 1) };
        Engine.Frame(Step);
        // On Moved the speed becomes four times the remaining distance, so the ship slows as it
        // nears the point.
        Assert.Equal(4 * (new Vector3(9, 0, 1) - ship.position).magnitude, ship.velocity.magnitude, 3);
        Input.touches.Clear();
        Run(1);
        // With no touch the ship stops. Its x stays at 6, past the touch point's 9 being
        // unreachable.
        Assert.Equal((Vector3.zero, 6f, 0f), (ship.velocity, ship.position.x, ship.position.y));
        Assert.InRange(ship.position.z, 1, 2);
    }

    [Fact]
    public void WavesOfRocksThenEnemyShipsOverHundredUntilGameOver()
    {
        PlayerPrefs.SetInt("HighScore", 500);
        // The first rock is due after 1 s. The ship is removed so no collision can end the game
        // early.
        Load("Level 1", false, 1);
        var spawner = One<SpawnerControl>();
        Object.Destroy(One<PlayerControl>().gameObject);
        Run(0.9f);
        Assert.Equal(0, Count<Rotation>());
        Run(0.2f);
        // Between 0.9 and 1.1 s exactly one rock appears, inside x [-6, 6] and z [13, 14]. By 1.6
        // s there are two.
        Assert.InRange(One<Rotation>().transform.position.x, -6, 6);
        Assert.InRange(One<Rotation>().transform.position.z, 13, 14);
        Run(0.5f);
        Assert.Equal(2, Count<Rotation>());
        Run(3);
        Assert.Equal(0, Count<FacesPlayer>());
        // Enemy ships are checked only after the score passes 100, and one turns up within 2.3 s.
        spawner.ScoreUpgrade(101);
        Run(2.3f);
        Assert.Equal((1, 2), (Count<FacesPlayer>(), spawner.EnemyCount));
        spawner.GameOver();
        var before = Object.FindObjectsOfType<AsteroidMovement>();
        // 1.9 s stays short of the menu switch that ends the game at about 2 s, so any new rock
        // here would have been spawned after GameOver.
        Run(1.9f);
        Assert.Empty(Object.FindObjectsOfType<AsteroidMovement>().Except(before));
        // A high score that the run did not beat stays.
        Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void BackgroundTilesScrollAndLeapfrog()
    {
        Load("Level 1");
        var spawner = One<SpawnerControl>();
        float z = spawner.spaceBGtwo.transform.position.z;
        Run(1);
        // The tiles scroll 1 unit per second toward -z.
        Assert.Equal(z - 1, spawner.spaceBGtwo.transform.position.z, 3);
        // One frame takes the tile from -19.99 to -20.01. It then jumps 40 units ahead to 19.99.
        spawner.spaceBG.transform.position = new Vector3(0, 0, -19.99f);
        Engine.Frame(Step);
        Assert.Equal(19.99f, spawner.spaceBG.transform.position.z, 3);
    }

    [Fact]
    public void ShotRockLosesHealthThenExplodesAndScores()
    {
        PlayerPrefs.SetInt("Scorekayit", 0);
        Load("Level 1");
        var spawner = One<SpawnerControl>();
        // Entering the field it meets the border, which costs nothing.
        var rock = Hit(One<Pause>(), spawner.Enemies[0]);
        // Two bullet hits are needed, and the bullet is used up on the first one.
        Assert.Equal(2, rock.Health);
        Hit(rock, One<PlayerControl>().Bullet);
        Assert.Equal((1, 0), (rock.Health, Count<BulletControl>()));
        Hit(rock, One<PlayerControl>().Bullet);
        // The second hit removes the rock and leaves its explosion at the rock's position. It adds
        // 5 to both the display and Scorekayit.
        Assert.Equal((0, rock.transform.position), (Count<CrushEnd>(), One<EffectDel>().transform.position));
        Assert.Equal(("SCORE :5", "YOK EDİLEN ASTEROİD     1", 5), (spawner.ScoreText.text, spawner.AsteroidCountText.text, PlayerPrefs.GetInt("Scorekayit")));
    }

    [Fact]
    public void CrushEndScoresByTag()
    {
        Load("Level 1");
        var spawner = One<SpawnerControl>();
        var bullet = One<PlayerControl>().Bullet;
        // Enemies[1] dies to one bullet for 10 points. A ship forced to 1 health adds 20.
        Hit(Hit(One<Pause>(), spawner.Enemies[1]), bullet);
        Assert.Equal("SCORE :10", spawner.ScoreText.text);
        var enemy = Hit(One<Pause>(), spawner.EnemyShip);
        enemy.Health = 1;
        Hit(enemy, bullet);
        Assert.Equal(("SCORE :30", "YOK EDİLEN DÜŞMAN        1"), (spawner.ScoreText.text, spawner.EnemyCountText.text));
        // The enemy bullet carries CrushEnd but no scoring tag, so a hit takes its health to 0
        // without scoring or removing it.
        var untagged = Hit(One<Pause>(), spawner.EnemyShip.GetComponent<EnemyShooting>().EnemyBullet);
        Hit(untagged, bullet);
        Assert.Equal((0, "SCORE :30", 1), (untagged.Health, spawner.ScoreText.text, Count<CrushEnd>()));
    }

    [Fact]
    public void ShipHitEndsGameAndSavesBeatenHighScore()
    {
        PlayerPrefs.SetInt("HighScore", 10);
        Load("Level 1");
        var spawner = One<SpawnerControl>();
        spawner.ScoreUpgrade(15);
        var ship = One<PlayerControl>().transform;
        Hit(ship, spawner.Enemies[0]);
        // 15 beats the stored 10, so it is saved, the ship is removed and a PlayerExplosion is
        // left where the ship was.
        Assert.Equal(("GAME OVER", 15, 0), (spawner.GameOverText.text, PlayerPrefs.GetInt("HighScore"), Count<PlayerControl>()));
        Assert.Equal(("PlayerExplosion", ship.position), (One<EffectDel>().gameObject.name, One<EffectDel>().transform.position));
        // The menu loads between 1.9 and 2.1 s after the crash.
        Run(1.9f);
        Assert.Equal(0, Count<MenuControl>());
        Run(0.2f);
        Assert.Equal(1, Count<MenuControl>());
    }

    [Fact]
    public void RocksAndShotsFlyAlongSpawnForwardAndRocksSpin()
    {
        Load("Level 1");
        var turned = Quaternion.Euler(0, 90, 0);
        var rock = Object.Instantiate(One<SpawnerControl>().Enemies[0], new Vector3(0, 0, 5), turned).GetComponent<Rigidbody>();
        var shot = Object.Instantiate(One<PlayerControl>().Bullet, new Vector3(0, 0, -1), turned).GetComponent<Rigidbody>();
        Engine.Frame(Step);
        // Spawned turned 90 degrees about y, both bodies move along their own forward axis, which
        // is +x here. Rocks move at -5, shots at 20, and rocks get a small nonzero spin.
        Assert.Equal(-5, rock.velocity.x, 3);
        Assert.Equal(20, shot.velocity.x, 3);
        Assert.InRange(rock.angularVelocity.magnitude, 0.001f, 2);
    }

    [Fact]
    public void EnemyTurnsTowardPlayerAndFiresEveryTwoSeconds()
    {
        Load("Level 1");
        var player = One<PlayerControl>().transform;
        var enemy = Object.Instantiate(One<SpawnerControl>().EnemyShip, new Vector3(6, 0, 10), Quaternion.identity).transform;
        Engine.Frame(Step);
        // After one frame the ship is close to facing -z but not exactly, which shows a capped
        // turn rate of 90 degrees per second.
        Assert.InRange(Quaternion.Angle(enemy.rotation, Quaternion.Euler(0, 180, 0)), 0.1f, 90 * Step + 0.01f);
        Run(0.86f);
        // By 0.88 s the ship faces the player and has not fired yet.
        Assert.InRange((enemy.forward - (player.position - enemy.position).normalized).magnitude, 0, 0.05f);
        Assert.Equal(0, Count<BulletControl>());
        Object.Destroy(player.gameObject);
        Run(0.2f);
        // With the player gone, the rotation stays frozen.
        var facing = enemy.rotation;
        // The first shot comes before 1.08 s and the next one 2 s later.
        Assert.Equal(1, Count<BulletControl>());
        Run(1.8f);
        Assert.Equal((1, facing), (Count<BulletControl>(), enemy.rotation));
        Run(0.2f);
        Assert.Equal(2, Count<BulletControl>());
    }

    [Fact]
    public void EffectsExpireAndWhatLeavesBorderIsDestroyed()
    {
        Load("Level 1");
        // This bullet starts outside the border and is removed between 0.1 and 0.3 s.
        Object.Instantiate(One<PlayerControl>().Bullet, new Vector3(0, 0, 15), Quaternion.identity);
        Hit(One<Pause>(), One<SpawnerControl>().Enemies[0].GetComponent<CrushEnd>().Explosion);
        Run(0.1f);
        Assert.Equal(1, Count<BulletControl>());
        Run(0.2f);
        Assert.Equal(0, Count<BulletControl>());
        Run(2.6f);
        // The explosion's effect lasts between 2.92 and 3.12 s of frames.
        Assert.Equal(1, Count<EffectDel>());
        Run(0.2f);
        Assert.Equal(0, Count<EffectDel>());
    }

    [Fact]
    public void PauseFreezesTimeAndSwitchesPanels()
    {
        // With rocks due at 0.5 s, a paused second that still spawned rocks would fail the count
        // of zero.
        Load("Level 1", false, 0.5f);
        var pause = One<Pause>();
        var ship = One<PlayerControl>().transform;
        var place = ship.position;
        (bool, bool) Panels() => (pause.RaporPanel.activeSelf, pause.ExitPanel.activeSelf);
        SetAxis("Horizontal", 1);
        // While stopped, the held axis does not move the ship.
        pause.Stop();
        Run(1);
        Assert.Equal((place, 0, (true, false)), (ship.position, Count<Rotation>(), Panels()));
        pause.Exit();
        Assert.Equal((false, true), Panels());
        // Exit and Rapor each show one panel and hide the other.
        pause.Rapor();
        Assert.Equal((true, false), Panels());
        pause.Continued();
        Run(1);
        Assert.Equal(((false, false), true), (Panels(), Count<Rotation>() > 0));
        Assert.NotEqual(place, ship.position);
        pause.Exit();
        // Continued hides both panels, whichever one was showing.
        pause.Continued();
        Assert.Equal((false, false), Panels());
        pause.Menu();
        // One frame is needed before the loaded menu exists.
        Engine.Frame(Step);
        Assert.Equal(1, Count<MenuControl>());
    }
}
