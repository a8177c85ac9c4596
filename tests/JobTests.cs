/*
 * Plays the example's scenes through Example.Command, the same text commands the console host
 * reads, and checks what the engine stubs then hold. Engine, Input, PlayerPrefs and the random
 * generator are static, so the constructor, which xUnit runs before each test, reseeds and reloads
 * the title screen. Helpers read state by finding active objects by name or tag. Frames are fixed
 * at 1/60 s, so frame counts stand for times: 60 frames are one second, 30 half a second.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, then the rules they rest on; each plays the example's scenes.
public class JobTests
{
    public JobTests()
    {
        // Seed 1 fixes which enemies spawn and what they roll, so every test sees the same waves.
        UnityEngine.Random.InitState(1);
        Example.Start();
        // disableSpawns is static and survives a reload; Escape sets it, as
        // QuitEndsTheRunFromEachScene checks, so it is cleared here.
        LevelManager.disableSpawns = false;
        // (400, 300) is the screen centre, which ScreenToWorldPoint maps onto the camera's own
        // place.
        Run("mouse 400 300");
    }

    static void Run(params string[] commands)
    {
        foreach (var c in commands) Example.Command(c);
    }

    static GameObject Player => GameObject.Find("Player");
    static int Shots => Player.GetComponent<AudioSource>().plays;
    static float Bar => GameObject.Find("InfectionBar").GetComponent<Image>().fillAmount;
    static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;
    static bool Has(GameObject o, string trigger) => o.GetComponent<Animator>().triggers.Contains(trigger);
    static float Distance(GameObject o)
    {
        var d = o.transform.position - Player.transform.position;
        return MathF.Sqrt(d.x * d.x + d.y * d.y);
    }

    static GameObject Nearest() => GameObject.FindGameObjectsWithTag("enemy").OrderBy(Distance).First();

    // Runs frames until done, for a minute of play at most; returns how many.
    static int Until(Func<bool> done)
    {
        int frames = 0;
        // The cap of 3600 frames ends a test whose condition is never met instead of looping
        // forever.
        for (; !done() && frames < 3600; frames++) Run("1");
        return frames;
    }

    // Stands still until the death screen has loaded and started; returns the frames played in Game.
    static int Die()
    {
        int frames = Until(() => Engine.scene != "Game");
        // Engine.Frame loads the next scene at a frame's end, and the new scene's scripts start
        // only on the frame after, hence this one more frame.
        Run("1");
        return frames;
    }

    // Puts the mouse on that place and lets the player turn to it.
    static void Aim(Vector3 target)
    {
        var eye = GameObject.Find("Main Camera").transform.position;
        // The inverse of Camera.ScreenToWorldPoint, 60 pixels a unit from (400, 300); a target 2
        // units right of the camera gives x = 520. The frame lets the player turn.
        Run($"mouse {400 + (target.x - eye.x) * 60} {300 + (target.y - eye.y) * 60}", "1");
    }

    // A pickup of the kind that the scene's enemies leave, at that offset from the player.
    static GameObject Drop(string tag, Vector3 offset)
    {
        var spawner = (Spawner_Script)UnityEngine.Object.FindObjectOfType(typeof(Spawner_Script));
        var enemy = tag == "Power" ? spawner.spawned : spawner.specialSpawn;
        // FindObjectOfType gives the first active spawner; both were given the same two prefabs.
        return UnityEngine.Object.Instantiate(enemy.GetComponent<Enemy>().drop, Player.transform.position + offset, Quaternion.identity);
    }

    static void Give(string tag, int n)
    {
        for (int i = 0; i < n; i++) Drop(tag, new Vector3(0, 0));
        // Each pickup starts on the player, and this frame lets the overlaps be reported.
        Run("1");
    }

    // Holds fire: the first shot comes at once; returns the frames until the next.
    static int FireInterval()
    {
        // The first held frame shoots at once; the loop then counts held frames until plays
        // changes, 30 at the start tier.
        Run("1 fire");
        int shots = Shots, frames = 0;
        for (; Shots == shots; frames++) Run("1 fire");
        return frames;
    }

    static float Speed()
    {
        float x = Player.transform.position.x;
        // 60 frames of d are one second, so the result is units a second, 10 at the start.
        Run("60 d");
        return Player.transform.position.x - x;
    }

    [Fact]
    public void StartGameLoadsGame()
    {
        Run("click startGame");
        Assert.Equal("Game", Engine.scene);
        Assert.NotNull(Player);
    }

    [Fact]
    public void OptionsPanelTakesTheMainPanelsPlace()
    {
        Run("click loadOptions");
        Assert.Null(GameObject.Find("MainMenu"));
        Assert.NotNull(GameObject.Find("OptionsMenu"));
        Run("click backToMain");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("OptionsMenu"));
    }

    [Fact]
    public void VolumeSetsTheMixerAndIsRestoredAfterAGame()
    {
        Run("click loadOptions", "slider 0.5");
        var options = (OptionsMenuController)UnityEngine.Object.FindObjectOfType(typeof(OptionsMenuController));
        Assert.True(options.mixer.GetFloat("masterVol", out float volume));
        Assert.Equal(20 * Math.Log10(0.5), volume, 0.001);
        Run("click backToMain", "click startGame");
        Die();
        Run("click returnToTitle", "click loadOptions");
        Assert.Equal(0.5f, GameObject.Find("OptionsMenu").GetComponent<Slider>().value);
    }

    [Fact]
    public void QuitEndsTheRunFromEachScene()
    {
        Run("click exitGame");
        Assert.True(Engine.quit);
        Example.Start();
        Run("click startGame", "1 esc");
        Assert.True(Engine.quit);
        Assert.True(LevelManager.disableSpawns);
        Example.Start();
        Run("click startGame");
        Die();
        Run("click exitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void WasdMovesThePlayerAndTheCameraFollows()
    {
        // 60 frames at 10 units a second take each axis to 10. Main Camera was made before Player,
        // so its Update runs first each frame and lags one frame; the idle frame lets it catch up.
        Run("click startGame", "60 d w", "1");
        Assert.Equal(10, Player.transform.position.x, 0.001);
        Assert.Equal(10, Player.transform.position.y, 0.001);
        var p = Player.transform.position;
        Assert.Equal(new Vector3(p.x, p.y, -10), GameObject.Find("Main Camera").transform.position);
        Run("30 a s");
        Assert.Equal(5, Player.transform.position.x, 0.001);
        Assert.Equal(5, Player.transform.position.y, 0.001);
    }

    [Fact]
    public void ThePlayerFacesTheMouseAndShootsEveryHalfSecond()
    {
        // Mouse (400, 600) is 300 pixels, 5 units, straight above the centre, so the player turns
        // to 90°.
        Run("click startGame", "mouse 400 600", "1");
        Assert.Equal(90, Player.transform.rotation.eulerAngles.z, 0.001);
        Run("1 fire");
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(1, bullet.transform.position.y, 0.001);
        Assert.True(Has(Player, "shoot"));
        Assert.Equal(1, Shots);
        // 29 held frames give no shot and the 30th does. Meanwhile the first bullet went from y 1
        // to 16, half a unit a frame.
        Run("29 fire");
        Assert.Equal(1, Shots);
        Run("1 fire");
        Assert.Equal(2, Shots);
        Assert.Equal(16, bullet.transform.position.y, 0.001);
        // 298 frames after the shot the bullet is still there, and two frames later it is gone:
        // about five seconds.
        Run("268 d");
        Assert.Contains(bullet, Engine.Active());
        Run("2 d");
        Assert.DoesNotContain(bullet, Engine.Active());
    }

    [Fact]
    public void SpawnersSendWavesOfEnemiesThatChaseThePlayer()
    {
        // No enemy in the first 180 frames; on the 181st each of the two spawners sends three.
        Run("click startGame", "180");
        Assert.Equal(0, GameObject.Find("Enemies").transform.childCount);
        Run("1");
        var enemies = GameObject.FindGameObjectsWithTag("enemy");
        Assert.Equal(6, enemies.Length);
        // special_chance left at 0 means one in five
        Assert.Contains(enemies, e => e.name == "Enemy(Clone)");
        var before = enemies.Select(Distance).ToArray();
        // In 30 frames each enemy comes 1 unit nearer, 2 units a second as its movespeed, and
        // faces the player, who stays at the origin.
        Run("30");
        for (int i = 0; i < enemies.Length; i++)
        {
            var p = enemies[i].transform.position;
            Assert.Equal(before[i] - 1, Distance(enemies[i]), 0.01);
            Assert.Equal((Math.Atan2(-p.y, -p.x) * 180 / Math.PI + 360) % 360, enemies[i].transform.rotation.eulerAngles.z, 0.01);
        }
        // A seed whose first rolls squeak with the second sound; this frame's first rolls are the enemies'.
        int seed = -1;
        do UnityEngine.Random.InitState(++seed);
        while (UnityEngine.Random.Range(0, 1000000) >= 5 || UnityEngine.Random.Range(0, 2) != 1);
        UnityEngine.Random.InitState(seed);
        Run("1");
        Assert.Contains(enemies, e => e.GetComponents<AudioSource>()[1].plays == 1);
    }

    [Fact]
    public void ABulletKillsAnEnemyThatLeavesItsPickupAndIsGoneThreeSecondsLater()
    {
        Run("click startGame", "181");
        var enemy = Nearest();
        Aim(enemy.transform.position);
        Run("1 fire");
        Until(() => Has(enemy, "Death"));
        Assert.DoesNotContain(Engine.Active(), o => o.name == "Bullet(Clone)");
        // Plain enemies carry Power and special ones Clock, so exactly one pickup of the matching
        // kind exists.
        Assert.Single(GameObject.FindGameObjectsWithTag(enemy.name == "Enemy(Clone)" ? "Power" : "Clock"));
        var place = enemy.transform.position;
        // The body stays put for 179 frames while the player walks and is removed on the 180th:
        // three seconds.
        Run("179 w a");
        Assert.Equal(place, enemy.transform.position);
        Run("1");
        Assert.DoesNotContain(enemy, Engine.Active());
    }

    [Fact]
    public void APickupHomesInWhileThePlayerStandsStill()
    {
        Run("click startGame", "60");
        var clock = Drop("Clock", new Vector3(3, 0));
        Run("1");
        var place = clock.transform.position;
        // After one frame the clock has moved toward the player at the origin and turned 1°.
        Assert.True(place.x < 3);
        Assert.Equal(1, clock.transform.rotation.eulerAngles.z, 0.001);
        Run("20 w");
        Assert.Equal(place, clock.transform.position);
        Until(() => !Engine.Active().Contains(clock));
        // Image clamps fillAmount at 1, so a clock taken on a nearly full bar reads exactly 1.
        Assert.Equal(1, Bar);
    }

    [Fact]
    public void TheInfectionDrainsAndKillsWhenTheTimeRunsOut()
    {
        Run("click startGame", "60 d");
        // infectionPerSecond 2 drains 0.02 of the bar in 60 frames.
        Assert.Equal(0.98, Bar, 0.0001);
        Assert.Equal("Time Until Ratification: 49", Text("GameUI"));
        // 2960 frames, about 49.3 seconds, still show 1; at 2980 the text shows 0 and the player
        // has died.
        Run("2900 d");
        Assert.Equal("Time Until Ratification: 1", Text("GameUI"));
        Assert.False(Has(Player, "Dead"));
        Run("20 d");
        Assert.Equal("Time Until Ratification: 0", Text("GameUI"));
        Assert.True(Has(Player, "Dead"));
        var place = Player.transform.position;
        Run("10 d");
        Assert.Equal(place, Player.transform.position);
    }

    [Fact]
    public void TouchingAnEnemyKillsThePlayerAndTheDeathScreenFollows()
    {
        Run("click startGame");
        // 600 frames, ten seconds: with spawns on, enemies reach the still player before then.
        Assert.True(Until(() => Has(Player, "Dead")) < 600);
        var place = Player.transform.position;
        // After death neither moving nor firing does anything, and the 30th frame after the death
        // loads DeathScreen.
        Run("29 d fire");
        Assert.Equal(place, Player.transform.position);
        Assert.Equal(0, Shots);
        Assert.Equal("Game", Engine.scene);
        Run("1");
        Assert.Equal("DeathScreen", Engine.scene);
    }

    [Fact]
    public void TheDeathScreenShowsEachGamesTimeAndLeadsOn()
    {
        Run("click startGame");
        int frames = Die();
        // Math.Round rounds halves to even, as MathF.Round behind the stub's Mathf.Round does.
        Assert.Equal($"You have survived: {Math.Round(frames / 60.0)} seconds", Text("GameOverMenu"));
        Run("click resetGame");
        frames = Die();
        Assert.Equal($"You have survived: {Math.Round(frames / 60.0)} seconds", Text("GameOverMenu"));
        Run("click returnToTitle");
        Assert.Equal("TitleScreen", Engine.scene);
    }

    // The rules that the jobs rest on.

    [Fact]
    public void TheCooldownChargesOnlyOnceAndAlsoWhileFireIsReleased()
    {
        // Shot on frame 1; frames 2 to 21, idle then held, give none; after 10 more idle frames
        // the held 32nd frame shoots, so the 30-frame cooldown ran while fire was released.
        Run("click startGame", "1 fire", "10", "10 fire");
        Assert.Equal(1, Shots);
        Run("10", "1 fire");
        Assert.Equal(2, Shots);
    }

    [Fact]
    public void EverySixthPowerRaisesTheTierUpToFive()
    {
        Run("click startGame");
        Give("Power", 5);
        // Five powers leave speed 10 and interval 30; the sixth adds 0.1 and cuts the interval to
        // 24 or 25 frames; 36 give 10.5 and 17, and 42 change nothing more.
        Assert.Equal(10, Speed(), 0.001);
        Assert.Equal(30, FireInterval());
        Give("Power", 1);
        Assert.Equal(10.1, Speed(), 0.001);
        Assert.InRange(FireInterval(), 24, 25);
        Give("Power", 30);
        Assert.Equal(10.5, Speed(), 0.001);
        Assert.Equal(17, FireInterval());
        Give("Power", 6);
        Assert.Equal(10.5, Speed(), 0.001);
        Assert.Equal(17, FireInterval());
    }

    [Fact]
    public void AClockRefillsHalfTheBar()
    {
        Run("click startGame", "1800 d");
        float fill = Bar;
        Give("Clock", 1);
        // The frame drains the bar first, then the pickup adds to what is left.
        Assert.Equal(fill - 0.02 / 60 + 0.5, Bar, 0.00001);
    }

    [Fact]
    public void SpawnersWaitWhileTheirParentHoldsTheLimit()
    {
        Run("click startGame", "490 d");
        // 490 frames bring 12 enemies, and 330 more frames add none.
        Assert.Equal(12, GameObject.Find("Enemies").transform.childCount);
        Run("330 d");
        Assert.Equal(12, GameObject.Find("Enemies").transform.childCount);
    }

    [Fact]
    public void ADeadEnemysBodyTouchesNothing()
    {
        Run("click startGame", "181");
        var enemy = Nearest();
        Until(() => Distance(enemy) <= 1.5);
        Aim(enemy.transform.position);
        Run("1 fire");
        Assert.True(Has(enemy, "Death"));
        var d = enemy.transform.position - Player.transform.position;
        // At 10 units a second the player covers 1/6 unit a frame, so |d| × 6 frames, cut to a
        // whole number, close each axis; d.x = 1.2 gives 7 frames, 1.17 units.
        Run($"{(int)(Math.Abs(d.x) * 6)} {(d.x > 0 ? "d" : "a")}", $"{(int)(Math.Abs(d.y) * 6)} {(d.y > 0 ? "w" : "s")}");
        // Both colliders keep the default radius 0.5, so a distance under 1 is an overlap that
        // Engine.Physics would report if the dead body still took part.
        Assert.True(Distance(enemy) < 1);
        Assert.False(Has(Player, "Dead"));
    }
}
