// The host's part (see README): builds the three scenes in code, loads TitleScreen and plays it from
// typed commands, printing what a player would see.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Reads one command a line and prints what is visible after each; an optional first argument
    /// seeds UnityEngine.Random so runs repeat. The loop ends at end of input, or once
    /// Application.Quit has set Engine.quit, and then prints "quit" instead of the state.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        Start();
        Show();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                // A method run by "click" is called through reflection, which wraps what it
                // throws, so the inner message is printed; a bad command costs only this message
                // and the loop goes on.
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
            if (Engine.quit) Console.WriteLine("quit");
            else Show();
        }
    }

    /// <summary>
    /// Can be called again to start over: Engine.Load removes every object of the running scene,
    /// and clearing quit lets frames run again.
    /// </summary>
    public static void Start()
    {
        Engine.scenes["TitleScreen"] = TitleScreen;
        Engine.scenes["Game"] = Game;
        Engine.scenes["DeathScreen"] = DeathScreen;
        Engine.quit = false;
        Engine.Load("TitleScreen");
    }

    // "N [w] [a] [s] [d] [fire] [esc]", "mouse X Y", "click METHOD" or "slider V".
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "mouse")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
        }
        else if (words[0] == "click")
        {
            // As the button's event does: the menu controller's public method, then the frame goes on.
            var menu = Engine.Live<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(words[1]) != null)
                ?? throw new InvalidOperationException("no button " + words[1] + " here");
            menu.GetType().GetMethod(words[1]).Invoke(menu, null);
            // SceneManager.LoadScene takes effect only at the end of Engine.Frame, so this frame
            // is what makes "click startGame" leave Game loaded, with its scripts not yet started.
            Frames(1);
        }
        else if (words[0] == "slider")
        {
            // FindObjectOfType looks only at active objects, so this works while the options panel
            // is shown; otherwise options is null and the command prints an error.
            var options = (OptionsMenuController)UnityEngine.Object.FindObjectOfType(typeof(OptionsMenuController));
            options.volumeSlider.value = float.Parse(words[1]);
            options.SetVolume();
        }
        else
        {
            // Any other first word must be a frame count and the rest are held keys; "30 a s"
            // holds a and s for 30 frames.
            Frames(int.Parse(words[0]), words[1..]);
        }
    }

    static void Frames(int n, params string[] inputs)
    {
        // held is emptied after the run, so keys never carry over to the next command, while
        // Engine.Frame clears keysDown at each frame's end, so esc counts as pressed on the first
        // frame only.
        Input.held.UnionWith(inputs);
        if (inputs.Contains("esc")) Input.keysDown.Add(KeyCode.Escape);
        for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
        Input.held.Clear();
    }

    static void Show()
    {
        Console.WriteLine($"{Engine.scene} at {Time.time:0.00} s");
        // One line per active object: name, tag, world position and turn, then only the parts that
        // apply, since null parts are dropped before joining. The mixer part shows only once
        // masterVol has been set, as GetFloat fails before then.
        foreach (var o in Engine.Active())
        {
            var p = o.transform.position;
            var options = o.GetComponent<OptionsMenuController>();
            var sounds = o.GetComponents<AudioSource>();
            var parts = new[]
            {
                $"  {o.name} [{o.tag}] ({p.x:0.00}, {p.y:0.00}, {p.z:0.00}) {o.transform.rotation.eulerAngles.z:0}°",
                o.GetComponent<TextMeshProUGUI>() is { } text ? $"\"{text.text}\"" : null,
                o.GetComponent<Image>() is { } bar ? $"fill {bar.fillAmount:0.000}" : null,
                o.GetComponent<Slider>() is { } slider ? $"slider {slider.value}" : null,
                options != null && options.mixer.GetFloat("masterVol", out var volume) ? $"masterVol {volume:0.0} dB" : null,
                o.GetComponent<Animator>() is { } anim ? "triggers: " + string.Join(", ", anim.triggers) : null,
                sounds.Length > 0 ? "plays: " + string.Join("/", sounds.Select(s => s.plays)) : null,
            };
            Console.WriteLine(string.Join("  ", parts.Where(s => s != null)));
        }
    }

    /// <summary>
    /// The options panel is built with its slider and controller wired, then hidden so only the
    /// main panel shows at first; SetActive(false) sends it OnDisable.
    /// </summary>
    static void TitleScreen()
    {
        var menu = (MainMenuController)new GameObject("Menu").AddComponent(typeof(MainMenuController));
        menu.MainMenu = new GameObject("MainMenu");
        menu.OptionsMenu = new GameObject("OptionsMenu", typeof(Slider), typeof(OptionsMenuController));
        var options = menu.OptionsMenu.GetComponent<OptionsMenuController>();
        (options.volumeSlider, options.mixer) = (options.GetComponent<Slider>(), new AudioMixer());
        menu.OptionsMenu.SetActive(false);
    }

    static void Game()
    {
        new GameObject("Main Camera", typeof(Camera), typeof(CameraController)).transform.position = new Vector3(0, 0, -10);

        var player = new GameObject("Player", typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator), typeof(AudioSource), typeof(Player));
        // Placed at (1, 0) while the player is still at the origin; SetParent keeps that world
        // place, so the spawn point rides one unit along the player's right, e.g. (0, 1) when the
        // player faces 90°.
        var spawnPos = new GameObject("BulletSpawnPos");
        spawnPos.transform.position = new Vector3(1, 0);
        spawnPos.transform.SetParent(player.transform);
        // Prefabs stay out of the scene list, so they get no Start, Update or physics until
        // Instantiate clones them.
        var bullet = Engine.Prefab("Bullet", typeof(Rigidbody2D), typeof(Collider2D), typeof(Bullet));
        (bullet.GetComponent<Collider2D>().radius, bullet.GetComponent<Collider2D>().isTrigger) = (0.2f, true);
        (player.GetComponent<Player>().GameObjectBullet, player.GetComponent<Player>().GameObjectBulletSpawnPos) = (bullet, spawnPos);

        // The bar is made first: UIControl.Start fills it.
        new GameObject("InfectionBar", typeof(Image), typeof(InfectionBar));
        var ui = (UIControl)new GameObject("GameUI", typeof(TextMeshProUGUI)).AddComponent(typeof(UIControl));
        (ui.TimerText, ui.infectionPerSecond) = (ui.GetComponent<TextMeshProUGUI>(), 2);
        new GameObject("LevelManager", typeof(LevelManager));

        var enemies = new GameObject("Enemies");
        var (enemy, special) = (Enemy("Enemy", Pickup("Power")), Enemy("SpecialEnemy", Pickup("Clock")));
        foreach (var place in new[] { new Vector3(8, 6), new Vector3(-8, -6) })
        {
            var spawner = new GameObject("Spawner", typeof(Spawner_Script)).GetComponent<Spawner_Script>();
            spawner.transform.position = place;
            (spawner.spawned, spawner.specialSpawn, spawner.parent) = (enemy, special, enemies);
            (spawner.numberToSpawn, spawner.rate, spawner.limit) = (3, 5, 10);
        }
    }

    static GameObject Enemy(string name, GameObject drop)
    {
        var enemy = Engine.Prefab(name, typeof(Rigidbody2D), typeof(Collider2D), typeof(Animator),
            typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(Enemy));
        enemy.tag = "enemy";
        (enemy.GetComponent<Enemy>().movespeed, enemy.GetComponent<Enemy>().drop) = (2, drop);
        return enemy;
    }

    static GameObject Pickup(string tag)
    {
        var pickup = Engine.Prefab(tag, typeof(Rigidbody2D), typeof(Collider2D), typeof(dropScript));
        pickup.tag = tag;
        // With a trigger on either side, Engine.Physics reports an overlap as OnTriggerEnter2D to
        // both objects rather than as a collision.
        pickup.GetComponent<Collider2D>().isTrigger = true;
        return pickup;
    }

    static void DeathScreen()
    {
        var menu = new GameObject("GameOverMenu", typeof(TextMeshProUGUI), typeof(GameOverMenuController));
        menu.GetComponent<GameOverMenuController>().ScoreText = menu.GetComponent<TextMeshProUGUI>();
    }
}
