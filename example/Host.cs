// The engine's part, which Unity plays for the real game: builds the two scenes in code as their
// scene files would hold them, loads the first and runs frames from commands typed one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    const float FrameTime = 1 / 60f;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Boot();
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "click": Click(string.Join(" ", words.Skip(1))); break;
                    case "axis": Input.SetAxis(string.Join(" ", words[1..^1]), float.Parse(words[^1])); break;
                    case "pads": Input.ConnectPads(int.Parse(words[1])); break;
                    case "wait": Wait(float.Parse(words[1])); break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
            {
                Console.WriteLine("commands: click NAME, axis NAME VALUE, pads N, wait SECONDS");
                continue;
            }
            Print();
        }
        Console.WriteLine(quit ? "The game quit." : "End of input.");
    }

    /// <summary>
    /// Starts an empty engine with the two scenes and loads the main menu.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        SceneManager.AddScene("MainMenu", MainMenu);
        SceneManager.AddScene("GameScene", GameScene);
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Clicks the button of that name on screen, as the event system would, within one frame.
    /// </summary>
    public static void Click(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            Console.WriteLine("No button " + name + " on screen.");
        }
        else
        {
            button.Click();
        }
        Engine.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    static void Print()
    {
        Console.WriteLine("screen: " + string.Join(", ", Object.FindObjectsOfType<UIBaseScreen>().Select(s => s.GetType().Name)));
        foreach (var p in Object.FindObjectsOfType<PlayerController>())
        {
            var bar = (HealthBar)Field(typeof(BaseUnit), "healthBar").GetValue(p);
            Console.WriteLine($"  {p.name} {p.PlayerId + 1} {p.PlayerColor} at {p.transform.position} hp {p.currentHp}/{p.hp} lives {p.life} bar {bar.bar.fillAmount:0.00}");
        }
        foreach (var home in Object.FindObjectsOfType<Home>())
        {
            Console.WriteLine($"  Home at {home.transform.position} {home.GetComponent<MeshRenderer>().material.color} meter {home.GetComponentInChildren<Image>().fillAmount:0.00}");
        }
    }

    static void MainMenu()
    {
        var manager = Make("UIManager");
        manager.AddComponent<UIManager>();
        var menu = Make("MainMenu", manager);
        Add<UIMainMenu>(menu, ("playBtn", MakeButton("Play", menu)), ("quitBtn", MakeButton("Quit", menu)));
        var setup = Make("Setup", manager);
        var counts = new[] { "1", "2", "3", "4" }.Select(n => MakeButton(n, setup)).ToArray();
        Add<UISetup>(setup, ("playerAmountBtn", counts), ("startBtn", MakeButton("Start", setup)), ("backBtn", MakeButton("Back", setup)));
        Make("Game", manager).AddComponent<UIGame>();
    }

    static void GameScene()
    {
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var bullet = Make("Bullet", prefabs);
        Add<Collider>(bullet, ("isTrigger", true), ("radius", 0.2f));
        bullet.AddComponent<MeshRenderer>();
        var bar = Make("HealthBar", prefabs);
        var healthBar = Add<HealthBar>(bar, ("bar", bar.AddComponent<Image>()));
        var player = Make("Player", prefabs);
        var playerPrefab = Add<PlayerController>(player, ("healthBarPrefab", healthBar));
        player.AddComponent<ControlInputs>();
        Add<Attack>(player, ("bulletPrefab", bullet.AddComponent<Bullet>()));
        player.AddComponent<Dash>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<MeshRenderer>();
        player.AddComponent<TrailRenderer>();
        var model = Make("Model", player);
        model.AddComponent<BobAnimateController>();
        Add<BobScript>(model, ("hatObject", Make("Hat", model)), ("capObject", Make("Cap", model)));

        var spawns = new[] { (-2f, 0f), (2f, 0f), (0f, -2f), (0f, 2f) }.Select(p => Make("Spawn", null, p.Item1, p.Item2).transform).ToArray();
        Add<GameManager>(Make("GameManager"), ("playerPrefab", playerPrefab), ("spawnPoints", spawns),
            ("playerColors", new[] { Color.red, Color.blue, Color.green, Color.yellow }));
        Add<Collider>(Make("Stage"), ("radius", 8f));
        foreach (var (x, z) in new[] { (-5f, 0f), (5f, 0f), (0f, 5f) })
        {
            var home = Make("Home", null, x, z);
            Add<Collider>(home, ("isTrigger", true), ("radius", 1f));
            home.AddComponent<MeshRenderer>();
            var meter = Make("Meter", home);
            var fill = meter.AddComponent<Image>();
            fill.fillAmount = 0;
            Add<Home>(home, ("meterFill", Add<HomeOwnershipMeter>(meter, ("fillBarImage", fill))));
        }
        foreach (float z in new[] { -3f, -6f })
        {
            var pickup = Make("Health", null, -2, z);
            pickup.AddComponent<Collider>();
            pickup.AddComponent<MeshRenderer>();
            pickup.AddComponent<IncreaseHealth>();
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static Button MakeButton(string name, GameObject screen)
    {
        var go = Make(name, screen);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    // Sets fields as the scene file holds them, private [SerializeField] ones too.
    static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            Field(typeof(T), name).SetValue(component, value);
        }
        return component;
    }

    static FieldInfo Field(Type type, string name)
    {
        return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);
    }
}
