/*
 * Exercises the player end to end. Commands go through Player.Command, which runs frames after
 * each one, and results are read back through GameObject.Find, the captured console and a few
 * public fields. The player, engine, store and localisation keep static state, so tests run one at
 * a time, and the constructor resets receipts, language and output before starting the menu. A
 * null from Find means the object is hidden, since Find sees only objects active in the hierarchy.
 */
using System;
using System.IO;
using System.Linq;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player afresh, with a persistentDataPath of its own, and drives it as a user does.
public class PlayerTests
{
    /// <summary>
    /// Catalogue rows are named after their maps under this prefix, as in Cells +
    /// "SiberiaMap/LoadButton".
    /// </summary>
    const string Cells = "Canvas/MapsMenu/Content/";
    readonly StringWriter log = new StringWriter();

    public PlayerTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Receipts are static, so a receipt added by an earlier test would otherwise unlock its
        // map here.
        Store.receipts.Clear();
        LeanLocalization.CurrentLanguage = "English";
        // Redirected before Start, so the first scene line and the menu's startup logs are
        // captured.
        Console.SetOut(log);
        Player.Start();
    }

    static void Do(params string[] commands)
    {
        Array.ForEach(commands, Player.Command);
    }

    static string TextOf(string path)
    {
        // A hidden or missing object gives null from Find, so this throws and fails the test.
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    static bool Interactable(string path)
    {
        return GameObject.Find(path).GetComponent<Button>().interactable;
    }

    static string Dlc(string name)
    {
        return Path.Combine(Application.persistentDataPath, "DLC", name);
    }

    bool Logged(string line)
    {
        return log.ToString().Split('\n').Contains(line);
    }

    [Fact]
    public void CatalogueListsEachMapOnItsOwnRowWithTheLabelDefineCellGives()
    {
        Do("click Canvas/FirstMenu/Maps");
        // The count appears only once Maps is shown, since the list under MapsMenu starts then.
        Assert.True(Logged("Loaded 5 maps"));
        var cells = new[] { ("BigRussianMap", "Russia", "Load"), ("EuropeanRussiaMap", "European Russia", "Load"), ("SiberiaMap", "Siberia", "Download"), ("FarEastMap", "Far East", "Buy"), ("UralMap", "Ural", "coming soon") };
        for (int i = 0; i < cells.Length; i++)
        {
            var (map, name, label) = cells[i];
            Assert.Equal(name, TextOf(Cells + map + "/Text"));
            Assert.Equal(label, TextOf(Cells + map + "/LoadButton/Text"));
            // Only the coming-soon row is closed to clicks.
            Assert.Equal(label != "coming soon", Interactable(Cells + map + "/LoadButton"));
            // Rows stand 100 apart, the template's height: offsetMin.y runs 150, 50, -50, -150 and
            // -250 for i from 0 to 4.
            Assert.Equal(150 - 100 * i, ((RectTransform)GameObject.Find(Cells + map).transform).offsetMin.y);
        }
        Assert.False(Interactable(Cells + "BigRussianMap/DonateButton"));
        Assert.True(Interactable(Cells + "EuropeanRussiaMap/DonateButton"));
        Assert.Equal("85", TextOf(Cells + "BigRussianMap/NumberArticles"));
        Assert.Equal("15.5 %", TextOf(Cells + "FarEastMap/Rating"));

        // A store that answers after the catalogue has loaded: the list is still built once.
        Player.Start();
        // Start rebuilds the menu, whose shop this store readies at once. Clearing readyShop
        // mimics a store that answers only after the catalogue has been opened.
        Shopscript.Instance.readyShop = false;
        Do("click Canvas/FirstMenu/Maps");
        Shopscript.Instance.readyShop = true;
        Player.Run();
        Assert.Equal(5, ScrollList.InstanceList.mapsToLoadList.Count);
        // No active object keeps the clone name, so no row of a second build is left over.
        Assert.DoesNotContain(Engine.Active(), g => g.name == "MapCell(Clone)");
    }

    [Fact]
    public void BuyAndDonateAskTheStoreWhichAnswersUnpaid()
    {
        // The store holds no receipt here, so both the Buy click and the Donate click fail as
        // unpaid, and the label stays Buy.
        Do("click Canvas/FirstMenu/Maps", "click " + Cells + "FarEastMap/LoadButton", "click " + Cells + "SiberiaMap/DonateButton");
        Assert.True(Logged("Purchase of fareast_map failed: unpaid"));
        Assert.True(Logged("Purchase of siberia failed: unpaid"));
        Assert.Equal("Buy", TextOf(Cells + "FarEastMap/LoadButton/Text"));
    }

    [Fact]
    public void RecordedReceiptUnlocksThePaidMapAtStart()
    {
        // Added before Start, so the receipt is already there when the catalogue reads purchase
        // states.
        Store.receipts.Add("fareast_map");
        Player.Start();
        Do("click Canvas/FirstMenu/Maps");
        Assert.Equal("Download", TextOf(Cells + "FarEastMap/LoadButton/Text"));
    }

    [Fact]
    public void CompletedPurchaseTurnsTheCellToDownloadAtOnce()
    {
        Do("click Canvas/FirstMenu/Maps");
        // Added after the catalogue is built, so only the completed purchase, through OnPurchase
        // redefining every cell, can change the label.
        Store.receipts.Add("fareast_map");
        Do("click " + Cells + "FarEastMap/LoadButton");
        Assert.Equal("Download", TextOf(Cells + "FarEastMap/LoadButton/Text"));
    }

    [Fact]
    public void LanguageSwitchTranslatesNamesAndComingSoon()
    {
        Do("click Canvas/FirstMenu/Maps", "click Canvas/MapsMenu/Chinese");
        Assert.Equal("西伯利亚", TextOf(Cells + "SiberiaMap/Text"));
        Assert.Equal("即将推出", TextOf(Cells + "UralMap/LoadButton/Text"));
        Do("click Canvas/MapsMenu/English");
        Assert.Equal("Siberia", TextOf(Cells + "SiberiaMap/Text"));
    }

    [Fact]
    public void MainMenuSwapsMenusLoadsMapScenesAndExits()
    {
        Do("click Canvas/FirstMenu/Maps");
        Assert.Null(GameObject.Find("Canvas/FirstMenu"));
        Do("click Canvas/MapsMenu/Back");
        Assert.Null(GameObject.Find("Canvas/MapsMenu"));
        Do("click Canvas/FirstMenu/EuropeanRussiaMap");
        Assert.True(Logged("Scene EuropeanRussiaMap"));
        // Exit must reach Application.Quit, because only its quitting event sets Player.quit.
        Do("click GUI/Back", "click Canvas/FirstMenu/Exit");
        Assert.True(Player.quit);
    }

    [Fact]
    public void CellOpensBuiltInMapAndItCountsItsArticles()
    {
        Do("click Canvas/FirstMenu/Maps", "click " + Cells + "BigRussianMap/LoadButton");
        Assert.True(Logged("Scene BigRussianMap"));
        Assert.True(Logged("This Map contains 2 Articles"));
    }

    [Fact]
    public void NextSwapsTheLayersAndBackLoadsTheMenu()
    {
        Do("click Canvas/FirstMenu/BigRussianMap", "click GUI/Layer1/Next");
        Assert.Null(GameObject.Find("GUI/Layer1"));
        Do("click GUI/Layer2/Next");
        Assert.Null(GameObject.Find("GUI/Layer2"));
        Do("click GUI/Back");
        Assert.NotNull(GameObject.Find("Canvas/FirstMenu"));
    }

    [Fact]
    public void EachRegionPutsItsNameIntoGuiName()
    {
        Do("click Canvas/FirstMenu/BigRussianMap");
        var regions = new[] { ("AltaiRepublic", "阿尔泰共和国"), ("Irkutsk", "伊尔库茨克州"), ("Kemerovskaya", "科麦罗沃州"), ("Khakassia", "哈卡斯共和国"), ("Krasnoyarsk", "克拉斯诺亚尔斯克边疆区"), ("Tiva", "图瓦共和国"), ("Yakutiya", "萨哈共和国") };
        foreach (var (region, name) in regions)
        {
            // A region has no Button, so the click sends it OnMouseDown and OnMouseUp.
            Do("click Map/" + region);
            Assert.Equal(name, TextOf("GUI/Name"));
        }
    }

    [Fact]
    public void DragMovesTheMapByTheWorldDistanceWithinTheBounds()
    {
        // The camera's unit is 2 × 5 / 1080 = 1/108 world per pixel, so a move of (108, -108)
        // pixels from the screen centre gives (1, -1). The huge drags show the bounds: x stays
        // within ±21 and y within ±8.
        Do("click Canvas/FirstMenu/BigRussianMap", "drag Map 960 540 1068 432");
        Assert.Equal("(1.00, -1.00, 0.00)", GameObject.Find("Map").transform.position.ToString());
        Do("drag Map 960 540 9000 -9000");
        Assert.Equal("(21.00, -8.00, 0.00)", GameObject.Find("Map").transform.position.ToString());
        Do("drag Map 960 540 -9000 9000");
        Assert.Equal("(-21.00, 8.00, 0.00)", GameObject.Find("Map").transform.position.ToString());
    }

    [Fact]
    public void ArticleOpensOneInfoWindowWhichAClickCloses()
    {
        Do("click Canvas/FirstMenu/BigRussianMap", "click Map/Article1", "click Map/Article2");
        Assert.Single(Engine.Active(), g => g.name == "InfoWindow(Clone)");
        // The window has no Button, so this click arrives as mouse messages.
        Do("click GUI/InfoWindow(Clone)");
        Assert.Null(GameObject.Find("GUI/InfoWindow(Clone)"));
        Do("click Map/Article2");
        Assert.NotNull(GameObject.Find("GUI/InfoWindow(Clone)"));
    }

    [Fact]
    public void DownloadSavesTheBundleAndTurnsTheButtonToLoad()
    {
        Do("click Canvas/FirstMenu/Maps", "click " + Cells + "SiberiaMap/LoadButton");
        Assert.True(File.Exists(Dlc("siberia.dlc")));
        Assert.True(File.Exists(Dlc("siberia.dlc.manifest")));
        Assert.Null(GameObject.Find("Canvas/DownloadPanel"));
        Assert.Equal("Load", TextOf(Cells + "SiberiaMap/LoadButton/Text"));
        Assert.True(Interactable(Cells + "SiberiaMap/LoadButton"));
    }

    [Fact]
    public void BundleTheServerLacksIsLoggedAndItsCellOffersDownloadAgain()
    {
        Do("click Canvas/FirstMenu/Maps");
        // Row 2 is Siberia. Its donateID names the bundle file, so 'missing' sends the download to
        // a file the server lacks.
        ScrollList.InstanceList.loadedMaps.mapspool[2].donateID = "missing";
        Do("click " + Cells + "SiberiaMap/LoadButton");
        Assert.True(Logged("404 File not found i = 2"));
        Assert.Null(GameObject.Find("Canvas/DownloadPanel"));
        Assert.Equal("Download", TextOf(Cells + "SiberiaMap/LoadButton/Text"));
        Assert.True(Interactable(Cells + "SiberiaMap/LoadButton"));
        Assert.False(File.Exists(Dlc("missing.dlc")));
    }

    [Fact]
    public void DownloadedMapOpensAndReadsLoadAfterARestart()
    {
        // The second click, now on Load, opens the bundle's scene, which Map builds like the
        // built-in maps.
        Do("click Canvas/FirstMenu/Maps", "click " + Cells + "SiberiaMap/LoadButton", "click " + Cells + "SiberiaMap/LoadButton");
        Assert.True(Logged("Scene SiberiaMap"));
        Assert.True(Logged("This Map contains 2 Articles"));
        // The data folder survives Start, so the saved bundle keeps the label at Load.
        Player.Start();
        Do("click Canvas/FirstMenu/Maps");
        Assert.Equal("Load", TextOf(Cells + "SiberiaMap/LoadButton/Text"));
    }

    [Fact]
    public void BuyMapDownloadsThenLoadsAsLoadAssetBundleFromFileDoes()
    {
        Do("click Canvas/FirstMenu/Maps");
        ScrollList.InstanceList.BuyMap(2);
        // Run lets the frames the download needs pass before the file is checked.
        Player.Run();
        Assert.True(File.Exists(Dlc("siberia.dlc")));
        ScrollList.InstanceList.LoadAssetBundleFromFile(2);
        Player.Run();
        Assert.True(Logged("Scene SiberiaMap"));
        Player.Start();
        Do("click Canvas/FirstMenu/Maps");
        // Cleared so the next assertion sees only the scene line of the second BuyMap.
        log.GetStringBuilder().Clear();
        // With the bundle already on disk, BuyMap now loads the scene instead of downloading it.
        ScrollList.InstanceList.BuyMap(2);
        Player.Run();
        Assert.True(Logged("Scene SiberiaMap"));
    }

    [Fact]
    public void UpdateFetchesEachDownloadedMapAgainOverItsOldFile()
    {
        Do("click Canvas/FirstMenu/Maps", "click " + Cells + "SiberiaMap/LoadButton");
        File.WriteAllText(Dlc("siberia.dlc"), "old");
        // Invoking onClick directly runs no frames, so the panel still shows its first step, '1 of
        // 1', until Run lets the fetch finish.
        GameObject.Find("Canvas/MapsMenu/Update").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("1 of 1", ScrollList.InstanceList.downloadtext.text);
        Player.Run();
        // The fresh bundle is the server's one-line list of its scene path.
        Assert.Equal("Assets/Scenes/SiberiaMap.unity\n", File.ReadAllText(Dlc("siberia.dlc")));
        Assert.Null(GameObject.Find("Canvas/DownloadPanel"));
        Assert.Equal("Download", ScrollList.InstanceList.downloadtext.text);

        // A fetch that fails keeps the old bundle and still hides the panel.
        ScrollList.InstanceList.loadedMaps.mapspool[2].donateID = "missing";
        File.WriteAllText(Dlc("missing.dlc"), "old");
        Do("click Canvas/MapsMenu/Update");
        Assert.Equal("old", File.ReadAllText(Dlc("missing.dlc")));
        Assert.Null(GameObject.Find("Canvas/DownloadPanel"));
        Assert.Equal("Download", ScrollList.InstanceList.downloadtext.text);
    }

    [Fact]
    public void BundleObjectLogsTheScenesOfItsBundleOrTheError()
    {
        // The menu's Bundle object loaded siberia.dlc at start and logged its scene's name, which
        // the console captured because output was redirected first.
        Assert.True(Logged("SiberiaMap"));
        new GameObject("Bad").AddComponent<AssetBundleScript>().url = Player.Server + "missing.dlc";
        Player.Run();
        Assert.True(Logged("404 File not found"));
    }
}
