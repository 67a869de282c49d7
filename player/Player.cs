// The start: does what Unity and the scene files would do. It builds the scenes, runs the frames and feeds the
// user's commands from standard input, one a line: click PATH, drag PATH X1 Y1 X2 Y2, show.
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Base address of the bundles. The menu's Bundle object appends siberia.dlc to it, and a test
    /// appends a name the server lacks.
    /// </summary>
    public const string Server = "http://maps.example/images/mapofrussia/assets/";
    /// <summary>
    /// Set by Application.quitting when Application.Quit runs. Main then stops reading commands,
    /// and Start clears it.
    /// </summary>
    public static bool quit;

    /// <summary>
    /// Scenes register in build order, so index 0, which Start loads, is the menu. Map builds both
    /// built-in maps and any scene a loaded bundle holds, so a downloaded map gets the same
    /// objects.
    /// </summary>
    static Player()
    {
        Application.quitting += () => quit = true;
        SceneManager.sceneLoaded += name => Console.WriteLine("Scene " + name);
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("BigRussianMap", Map);
        SceneManager.AddScene("EuropeanRussiaMap", Map);
        SceneManager.buildBundleScene = Map;
        LeanLocalization.Languages["English"] = Phrases("Load", "Download", "Buy", "coming soon", "Russia", "European Russia", "Siberia", "Far East", "Ural");
        LeanLocalization.Languages["Chinese"] = Phrases("加载", "下载", "购买", "即将推出", "俄罗斯", "欧俄", "西伯利亚", "远东", "乌拉尔");
    }

    static Dictionary<string, string> Phrases(params string[] texts)
    {
        string[] names = { "Load", "Download", "Buy", "comingSoon", "BigRussianMap", "EuropeanRussiaMap", "SiberiaMap", "FarEastMap", "UralMap" };
        // Pairs by position, so the texts must follow the order of the names: for English,
        // 'comingSoon' gets 'coming soon'. Zip stops at the shorter array, which would leave the
        // later names out.
        return names.Zip(texts).ToDictionary(p => p.First, p => p.Second);
    }

    public static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start()
    {
        quit = false;
        // Only queues the menu. Run's first frame builds it at the frame's end, and later frames
        // start its scripts.
        SceneManager.LoadScene(0);
        Run();
    }

    // Frames run until no coroutine waits, 100 at most.
    public static void Run()
    {
        // The do-while always runs at least one frame, so a queued scene always loads. The cap
        // ends an endless coroutine: the 100th frame makes frames 100 and the loop stops.
        int frames = 0;
        do
        {
            Engine.Frame();
        }
        while (Engine.busy && ++frames < 100);
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find gives only objects active in the hierarchy, so a hidden target falls through to 'No
        // active object'.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (words.Length == 1 && words[0] == "show")
        {
            foreach (GameObject g in Engine.Active())
            {
                Console.WriteLine(PathOf(g.transform) + " " + Describe(g));
            }
        }
        else if (words.Length == 2 && words[0] == "click" && target != null)
        {
            // Objects without a Button, such as map regions and articles, take the click as
            // OnMouseDown then OnMouseUp, sent to every script on the object.
            Button button = target.GetComponent<Button>();
            if (button == null)
            {
                Mouse(target, "OnMouseDown", "OnMouseUp");
            }
            else if (button.interactable)
            {
                button.onClick.Invoke();
            }
            else
            {
                Console.WriteLine(words[1] + " is not interactable");
            }
        }
        else if (words.Length == 6 && words[0] == "drag" && target != null)
        {
            // The position is set before each message, so OnMouseDown reads the start point and
            // OnMouseDrag the end point. The whole move arrives as one drag step.
            Input.mousePosition = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
            Mouse(target, "OnMouseDown");
            Input.mousePosition = new Vector3(float.Parse(words[4]), float.Parse(words[5]), 0);
            Mouse(target, "OnMouseDrag", "OnMouseUp");
        }
        else
        {
            // 'show all' has two words and no active object named all, so it prints 'No active
            // object all'. In a map scene, 'drag Map 1 2' finds Map but has four words, so it
            // prints the usage.
            Console.WriteLine(target == null && words.Length > 1 ? "No active object " + words[1] : "Commands: click PATH, drag PATH X1 Y1 X2 Y2, show");
        }
        // Every line, even a rejected one, runs frames afterwards, so scene loads, new scripts'
        // Start and coroutines settle before the next command.
        Run();
    }

    static void Mouse(GameObject target, params string[] messages)
    {
        foreach (string message in messages)
        {
            target.SendMessage(message);
        }
    }

    static string PathOf(Transform t)
    {
        // Builds the path root first, in the form GameObject.Find takes, so a path printed by show
        // can be given to click.
        return (t.parent == null ? "" : PathOf(t.parent) + "/") + t.gameObject.name;
    }

    static string Describe(GameObject g)
    {
        // Checked in this order: text, button state, slider value, then rect offsets or world
        // position.
        if (g.GetComponent<Text>() is Text text)
        {
            return text.text;
        }
        if (g.GetComponent<Button>() is Button button)
        {
            return button.interactable ? "interactable" : "not interactable";
        }
        if (g.GetComponent<Slider>() is Slider slider)
        {
            return slider.value.ToString();
        }
        return g.transform is RectTransform rect ? rect.offsetMin + " " + rect.offsetMax : g.transform.position.ToString();
    }

    static GameObject Obj(string name, GameObject parent, bool rect = false)
    {
        // The GameObject constructor already made the object a root. SetParent moves it under the
        // parent, or with null removes it from the roots and adds it back.
        GameObject g = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        g.transform.SetParent(parent?.transform);
        return g;
    }

    static UnityEvent AddButton(GameObject parent, string name)
    {
        return Obj(name, parent).AddComponent<Button>().onClick;
    }

    // A prefab stands outside the scene.
    static GameObject Prefab(string name, bool rect = false)
    {
        GameObject g = Obj(name, null, rect);
        // Out of Engine.roots, the prefab escapes Find, show and frames. Only clones made by
        // Instantiate join the scene.
        Engine.roots.Remove(g);
        return g;
    }

    static void Menu(string scene)
    {
        // AddComponent wakes an active object at once, so the shop's Awake sets
        // Shopscript.Instance and readies the store before the rest of the menu exists.
        Obj("Shop", null).AddComponent<Shopscript>();
        LoadMap menu = Obj("Menu", null).AddComponent<LoadMap>();
        Obj("Bundle", null).AddComponent<AssetBundleScript>().url = Server + "siberia.dlc";
        GameObject canvas = Obj("Canvas", null);
        GameObject first = Obj("FirstMenu", canvas);
        GameObject maps = Obj("MapsMenu", canvas);
        // Hidden before their children get scripts, so the ScrollList under MapsMenu neither wakes
        // nor starts until MapsMenu is shown.
        maps.SetActive(false);
        GameObject panel = Obj("DownloadPanel", canvas);
        panel.SetActive(false);
        menu.firstmenu = first;
        AddButton(first, "Maps").AddListener(() => menu.SetMenu(maps));
        AddButton(first, "BigRussianMap").AddListener(() => menu.LoadMapScene("BigRussianMap"));
        AddButton(first, "EuropeanRussiaMap").AddListener(() => menu.LoadMapScene("EuropeanRussiaMap"));
        AddButton(first, "Exit").AddListener(menu.ExitMap);

        // The row template is 800 by 100. Its children's names are the paths by which each row is
        // read, such as LoadButton/Text.
        GameObject cell = Prefab("MapCell", true);
        ((RectTransform)cell.transform).offsetMax = new Vector2(800, 100);
        Obj("Text", cell).AddComponent<Text>();
        Obj("DonateButton", cell).AddComponent<Button>();
        GameObject load = Obj("LoadButton", cell);
        load.AddComponent<Button>();
        Obj("Text", load).AddComponent<Text>().text = "Load";
        Obj("MapIcon", cell).AddComponent<Image>();
        Obj("NumberArticles", cell).AddComponent<Text>();
        Obj("Rating", cell).AddComponent<Text>();

        GameObject content = Obj("Content", maps, true);
        ((RectTransform)content.transform).offsetMin = new Vector2(-400, 0);
        ((RectTransform)content.transform).offsetMax = new Vector2(400, 0);
        ScrollList list = content.AddComponent<ScrollList>();
        // These are filled while MapsMenu is hidden, so they are in place before the list's Awake
        // and Start run.
        list.mapPrefab = cell;
        list.loadedMaps = new MapsData { mapspool = new List<OneMap>() };
        list.mapsToLoadList = new List<GameObject>();
        list.mapsForUpdate = new List<int>();
        list.DownloadPanel = panel;
        list.DownloadProgress = Obj("Slider", panel).AddComponent<Slider>();
        list.downloadtext = Obj("Text", panel).AddComponent<Text>();
        AddButton(maps, "Update").AddListener(list.CheckForUpdate);
        AddButton(maps, "English").AddListener(() => list.RedefineTranslation("English"));
        AddButton(maps, "Chinese").AddListener(() => list.RedefineTranslation("Chinese"));
        AddButton(maps, "Back").AddListener(() => menu.SetMenu(maps));
    }

    static void Map(string scene)
    {
        Obj("Main Camera", null).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        GameObject gui = Obj("GUI", null);
        Text name = Obj("Name", gui).AddComponent<Text>();
        GameObject place = Obj("InfoPlace", gui);
        GameObject layer1 = Obj("Layer1", gui);
        GameObject layer2 = Obj("Layer2", gui);
        layer2.SetActive(false);
        GUI layers = gui.AddComponent<GUI>();
        layers.currentlayer = layer1;
        AddButton(layer1, "Next").AddListener(() => layers.SwithLayer(layer2));
        AddButton(layer2, "Next").AddListener(() => layers.SwithLayer(layer1));
        AddButton(gui, "Back").AddListener(layers.Fanhui);

        GameObject window = Prefab("InfoWindow");
        window.AddComponent<InfoWindow>();
        window.AddComponent<Text>();
        GameObject map = Obj("Map", null);
        map.AddComponent<MoveMap>();
        // Each region type needs a public field named NameOfObject. Reflection gives every region
        // the same GUI/Name text.
        Type[] regions = { typeof(AltaiRepublic), typeof(Irkutsk), typeof(Kemerovskaya), typeof(Khakassia), typeof(Krasnoyarsk), typeof(Tiva), typeof(Yakutiya) };
        foreach (Type region in regions)
        {
            region.GetField("NameOfObject").SetValue(Obj(region.Name, map).AddComponent(region), name);
        }
        foreach (string article in new[] { "Article1", "Article2" })
        {
            GameObject g = Obj(article, map);
            g.tag = "Articles";
            OpenInfo info = g.AddComponent<OpenInfo>();
            info.InfoWindow = window;
            info.InfoPlace = place.transform;
            info.guiLayer = gui.transform;
        }
        Obj("Articles", null).AddComponent<NumberArticles>();
    }
}
