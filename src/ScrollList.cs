/*
 * Builds the scrolling list of maps and drives loading, downloading and buying them. Start reads
 * MapData.json from streaming assets into loadedMaps, makes sure the DLC folder exists, waits for
 * the shop to be ready, runs checkBuyMap to set each map's unlock, bundle and downloaded flags,
 * and then ConstructMapList creates one cell per map in a grid. DefineCell wires each cell's
 * LoadButton from those flags to load a built-in scene, load a downloaded bundle, download it or
 * buy it. Downloads are saved in the DLC folder as donateID plus .dlc, with a .manifest beside
 * them. mapsToLoadList and loadedMaps.mapspool are indexed in parallel, so index i names the same
 * map in both.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using IO = System.IO;

public class ScrollList : MonoBehaviour
{
    public GameObject mapPrefab;
    public int columnCount = 1;
    private string fileName = "MapData.json";
    public int itemCount;
    public int numberofAllMaps;
    public MapsData loadedMaps;
    /// <summary>
    /// Cells in the same order as loadedMaps.mapspool, so every index-based lookup in this class
    /// depends on that order.
    /// </summary>
    public List<GameObject> mapsToLoadList;
    public Button[] nullMapButton;
    public string targetLang;
    public Text debugText;
    /// <summary>
    /// Set at the end of checkBuyMap; Start and Update wait on it before building the list.
    /// </summary>
    private bool allmapchecked;

    /// <summary>
    /// Bundle most recently loaded from the DLC folder, kept so the next load can unload it first.
    /// </summary>
    public AssetBundle singleassetbundle;
    public string[] asseturl;
    public string[] manifesturl;
    public string DLCFolderPath;
    public string[] DLCPath;
    public string[] MANIFESTPath;
    public AssetBundle assetBundle;
    public GameObject DownloadPanel;
    public Slider DownloadProgress;
    /// <summary>
    /// Filled by CheckForUpdate; u is the number of downloaded maps and is the total shown in the
    /// update progress text.
    /// </summary>
    public List<int> mapsForUpdate;
    public int u;
    public Text downloadtext;

    /// <summary>
    /// Points at the last instance whose Awake ran.
    /// </summary>
    public static ScrollList InstanceList { get; set; }
    private void Awake()
    {
        InstanceList = this;
    }

    /// <summary>
    /// Runs as a coroutine so it can wait across frames for the file read, the shop and the flag
    /// check, in that order.
    /// </summary>
    IEnumerator Start()
    {
        string filePath = IO.Path.Combine(Application.streamingAssetsPath, fileName);
        DLCFolderPath = Application.persistentDataPath+"/DLC/";
        
        // WWW can read streaming assets on platforms where they are packed inside the application
        // archive.
        WWW reader = new WWW(filePath);
        // Each yield waits one frame until the read finishes.
        while (!reader.isDone)
        {
            yield return false;
        }
        yield return reader;
        string dataAsJson = reader.text;
        reader.Dispose();
        // The folder must exist before any download writes into it.
        if (!IO.Directory.Exists(DLCFolderPath))
        {
            IO.Directory.CreateDirectory(DLCFolderPath);
        }
            // The JSON needs a top-level mapspool array; numberofAllMaps then bounds every loop
            // over maps.
            loadedMaps = JsonUtility.FromJson<MapsData>(dataAsJson);
        numberofAllMaps = loadedMaps.mapspool.Count;

        UnityEngine.Debug.Log("Loaded "+numberofAllMaps+" maps");


        // Purchase state can only be read once the shop reports ready, so checkBuyMap runs after
        // this wait.
        while (!Shopscript.Instance.readyShop)
        {
            yield return false;
        }
        checkBuyMap();


        // checkBuyMap runs synchronously and sets allmapchecked before returning, so this loop
        // normally passes at once.
        while (!allmapchecked)
        {
            yield return false;
        }

        ConstructMapList();
    }

    /// <summary>
    /// Refreshes per-map flags from the shop and the disk: paid maps with a store product take
    /// ifUnblocked from the purchase state, the two named maps are marked as scenes in the build
    /// and all others as bundles, and ifDownloaded is set when the map's .dlc file is found.
    /// </summary>
    public void checkBuyMap()
    {
            for (int i = 0; i < numberofAllMaps; i++)
            {

                // A shopID of none marks a paid map with no store product, whose ifUnblocked stays
                // as the JSON gave it.
                if (loadedMaps.mapspool[i].ifPaid && loadedMaps.mapspool[i].shopID != "none")
                {
                    bool bought = Shopscript.CheckBuyState(loadedMaps.mapspool[i].shopID);

                    if (bought)
                    {
                        loadedMaps.mapspool[i].ifUnblocked = true;
                    }
                    else if (!bought)
                    {
                        loadedMaps.mapspool[i].ifUnblocked = false;
                    }
                }

                // These two maps load as scenes by name; every other map loads from a downloaded
                // bundle.
                if (loadedMaps.mapspool[i].NameOfMap =="BigRussianMap" || loadedMaps.mapspool[i].NameOfMap == "EuropeanRussiaMap")
                {
                    loadedMaps.mapspool[i].ifBundle = false;
                }
                else
                {
                    loadedMaps.mapspool[i].ifBundle = true;
                }
                // Only the last segment of this URL is used, as the file name: a donateID of abc
                // gives DLCFolderPath plus abc.dlc.
                string asseturl = "http://maps.example/images/mapofrussia/assets/" + loadedMaps.mapspool[i].donateID + ".dlc";
                string dlcPath = DLCFolderPath + IO.Path.GetFileName(asseturl);
                // Only a found file changes the flag; a missing file leaves ifDownloaded as it
                // was.
                if (IO.File.Exists(dlcPath))
                {
                    loadedMaps.mapspool[i].ifDownloaded = IO.File.Exists(dlcPath);
                }

                if (loadedMaps.mapspool[i].MapBundle != null)
                {
                    Debug.Log("Bundle Name is " + loadedMaps.mapspool[i].MapBundle);
                }
            }
            // Lets Start and Update go on to build the list.
            allmapchecked = true;
    }

    /// <summary>
    /// Loads a map's downloaded bundle from the DLC folder, replacing the previous one, then loads
    /// the first scene in it by file name.
    /// </summary>
    private IEnumerator LoadAssetFromFile(int i, string asseturlone, AssetBundle singleassetbundle)
    {
        string dlcPath = DLCFolderPath + IO.Path.GetFileName(asseturlone);
        Debug.Log(asseturlone);
        
            Debug.Log(IO.File.Exists(dlcPath) + " - this file exist");
            if (singleassetbundle != null)
            {
                // Unloading with true also destroys objects loaded from the previous bundle.
                singleassetbundle.Unload(true);
            }
            // Stored in the field so the next load can unload it.
            this.singleassetbundle = singleassetbundle = AssetBundle.LoadFromFile(dlcPath);
            yield return singleassetbundle;
            // Example: a scene path ending in Maps/X.unity loads the scene named X; the bundle
            // must contain at least one scene.
            SceneManager.LoadScene(IO.Path.GetFileNameWithoutExtension(singleassetbundle.GetAllScenePaths()[0]));
        
        
    }

    /// <summary>
    /// Downloads a map's .dlc into the DLC folder with progress shown, then fetches its .manifest.
    /// The cell's LoadButton is disabled while the .dlc downloads and re-enabled when it ends; if
    /// the .dlc request fails, ifDownloaded is reset and the cell is rewired through DefineCell.
    /// </summary>
    private IEnumerator DownloadAsset(int i, string asseturl, AssetBundle singleassetbundle)
    {
        string dlcPath = DLCFolderPath + IO.Path.GetFileName(asseturl);
        // Example: a url ending in abc.dlc gives abc.dlc.manifest, saved as DLCFolderPath plus
        // abc.dlc.manifest.
        string manifesturl = asseturl + ".manifest";
        string manifestPath = DLCFolderPath + IO.Path.GetFileName(manifesturl);

        DownloadPanel.SetActive(true);
        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = false;
        
        using (WWW www = new WWW(asseturl))
        {

            // Copies progress, from 0 to 1, into the slider once per frame until the request is
            // done.
            while (!www.isDone)
            {
                DownloadProgress.value = www.progress;
                yield return null;
            }

            // Wait for download to complete
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error + " i = " + i);
                Debug.Log(asseturl);
                // DownloadAssetBundle set this flag to true right after starting the coroutine, so
                // resetting it here makes DefineCell show Download again.
                loadedMaps.mapspool[i].ifDownloaded = false;
                DefineCell(i);
                mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = true;
                DownloadPanel.SetActive(false);
                yield break;
            }


            // Save to disk
            System.IO.File.WriteAllBytes(dlcPath, www.bytes);
            // The panel is hidden once the .dlc is saved, before the manifest request starts.
            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = true;
            DownloadPanel.SetActive(false);
        }
        
        // A failed manifest request is only logged; the saved .dlc stays and no flags change.
        using (WWW www = new WWW(manifesturl))
        {
            
            while (!www.isDone)
            {
                DownloadProgress.value = www.progress;
                yield return null;
            }

            // Wait for download to complete
            yield return www;

            // Stops the coroutine here, so the button and panel lines below this check are
            // skipped.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error + " i = " + i);
                Debug.Log(asseturl);
                yield break;
            }


            // Save to disk
            System.IO.File.WriteAllBytes(manifestPath, www.bytes);
            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = true;
            DownloadPanel.SetActive(false);

        }
    }


    /// <summary>
    /// Sizes the container to hold all rows and creates one cell per map, placed left to right,
    /// then top to bottom.
    /// </summary>
    public  void ConstructMapList()
    {
        RectTransform rowRectTransform = mapPrefab.GetComponent<RectTransform>();
        RectTransform containerRectTransform = gameObject.GetComponent<RectTransform>();
        itemCount = numberofAllMaps;
        float width = containerRectTransform.rect.width / columnCount; //calculate the width and height of each child
        // Cells keep the prefab's aspect ratio: container width 600, 2 columns and a 200 by 100
        // prefab give width 300, ratio 1.5 and height 150.
        float ratio = width / rowRectTransform.rect.width;
        float height = rowRectTransform.rect.height * ratio;
        // Integer division: 5 maps in 2 columns give 2 rows, so a partial last row adds no scroll
        // height.
        int rowCount = itemCount / columnCount;

        float scrollHeight = height * rowCount;
        containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x,
            -scrollHeight / 2); //change the bottom offset to a negative value to increase scrollheight.
        containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x,
            scrollHeight / 2); //dont forget to set your pivot and achorpoint correctly if you are facing difficulties in anchoring of UI elements.

        int j = 0;
        for (int i = 0; i < numberofAllMaps; i++)
        {
            // A per-iteration copy for the lambda below; capturing i itself would give every
            // listener the loop's final value.
            int mapIndex = i;
            mapsToLoadList.Add(Object.Instantiate(mapPrefab,
                gameObject.transform, false));
            mapsToLoadList[i].name = loadedMaps.mapspool[i].NameOfMap;
            // The label is the translation text found under the map's name as key.
            mapsToLoadList[i].transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText(loadedMaps.mapspool[i].NameOfMap);


            DefineCell(i);

            if (loadedMaps.mapspool[i].donateID != "none")
            {
                mapsToLoadList[i].transform.Find("DonateButton").GetComponent<Button>().onClick.RemoveAllListeners();
                // Clearing first keeps one purchase action on the donate button.
                mapsToLoadList[i].transform.Find("DonateButton").GetComponent<Button>().onClick
                    .AddListener(() => Shopscript.Instance.BuyProductID(loadedMaps.mapspool[mapIndex].donateID));
            }
            else if (loadedMaps.mapspool[i].donateID == "none")
            {
                // Maps whose donateID is none get a disabled donate button.
                mapsToLoadList[i].transform.Find("DonateButton").GetComponent<Button>().interactable = false;
            }

            // The icon is a Sprite in Resources named after the map; without one, the prefab's
            // icon stays.
            if (Resources.Load(loadedMaps.mapspool[i].NameOfMap, typeof(Sprite)) != null)
            {
                Sprite createdSprite = Resources.Load(loadedMaps.mapspool[i].NameOfMap, typeof(Sprite)) as Sprite;
                mapsToLoadList[i].transform.Find("MapIcon").GetComponent<Image>().sprite = createdSprite;
            }

            // A count of zero leaves the prefab's text unchanged; the same holds for a rating of
            // zero below.
            if (loadedMaps.mapspool[i].numberParts != 0)
            {
                mapsToLoadList[i].transform.Find("NumberArticles").GetComponent<Text>().text =
                    loadedMaps.mapspool[i].numberParts.ToString();
            }
            

           
            if (loadedMaps.mapspool[i].donateRate != 0)
            {
                mapsToLoadList[i].transform.Find("Rating").GetComponent<Text>().text = loadedMaps.mapspool[i].donateRate + " %";
            }
            RectTransform rect = mapsToLoadList[i].GetComponent<RectTransform>();

            // Example with width 300, 2 columns, a 600 by 400 container and height 150: i = 3
            // gives column 1 and x = 0, row j = 2 and y = -100, so the cell spans (0, -100) to
            // (300, 50).
            float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
            j = i / columnCount + 1; // the row of this cell, counted from 1
            float y = containerRectTransform.rect.height / 2 - height * j; // Top y and bottom y

            rect.offsetMin = new Vector2(x, y); // this will unstretch and give it size delta as the original prefab.

            x = (rect.offsetMin.x + width);
                y = (rect.offsetMin.y + height);

            rect.offsetMax = new Vector2(x, y); //This is the important code that will stretch and set the width and height of the UI to the calculated values.
        }

        // Sets the container's y and z to zero once layout is done.
        transform.position = new Vector3(transform.position.x, 0, 0);
    }

    /// <summary>
    /// Switches the localization language and relabels each cell's map name; unfinished maps get
    /// comingSoon again, while other button labels keep the text DefineCell set.
    /// </summary>
    public void RedefineTranslation(string targetLang)
    {
        LeanLocalization.CurrentLanguage = targetLang;
        for (int i = 0; i < mapsToLoadList.Count; i++)
        {
            mapsToLoadList[i].transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText(loadedMaps.mapspool[i].NameOfMap);
            if (!loadedMaps.mapspool[i].ifCreated)
            {
                mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text").GetComponent<Text>().text=LeanLocalization.GetTranslationText("comingSoon");
            }
        }
    }

    /// <summary>
    /// Picks the LoadButton's action and label from the map's flags: a map not created gives a
    /// disabled comingSoon button; a non-bundle map loads the scene named NameOfMap; a bundle map
    /// that is free, or paid and unblocked, loads from its bundle when downloaded and downloads
    /// otherwise; a paid locked map with a non-null shopID starts the purchase, and with a null
    /// shopID the button is left as it was.
    /// </summary>
    public void DefineCell(int i)
    {
        if (loadedMaps.mapspool[i].ifCreated)
        {
            if (loadedMaps.mapspool[i].ifBundle)
            {
                if (loadedMaps.mapspool[i].ifPaid)
                {
                    
                    if (loadedMaps.mapspool[i].ifUnblocked)
                    {
                        
                        if (loadedMaps.mapspool[i].ifDownloaded)
                        {
                            // Clearing listeners first keeps one action when DefineCell runs again
                            // for the same cell, as it does after downloads and loads.
                            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick.RemoveAllListeners();
                            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick
                                .AddListener(() => LoadSceneFromBundle(i));
                            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText("Load");
                        }
                        else if (!loadedMaps.mapspool[i].ifDownloaded)
                        {
                            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick.RemoveAllListeners();
                            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick
                                .AddListener(() => DownloadAssetBundle(i));
                            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText("Download");


                        }
                        
                    }
                    else if (!loadedMaps.mapspool[i].ifUnblocked && loadedMaps.mapspool[i].shopID != null)
                    {
                        // Buying does not change flags here; checkBuyMap reads the purchase state
                        // again when it runs.
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick.RemoveAllListeners();
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick
                            .AddListener(() => Shopscript.Instance.BuyProductID(loadedMaps.mapspool[i].shopID));
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText("Buy");
                        
                    }
                }
                else if (!loadedMaps.mapspool[i].ifPaid)
                {
                    if (loadedMaps.mapspool[i].ifDownloaded)
                    {
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick
                            .RemoveAllListeners();
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick
                            .AddListener(() => LoadSceneFromBundle(i));
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text")
                            .GetComponent<Text>().text = LeanLocalization.GetTranslationText("Load");
                    }
                    else if (!loadedMaps.mapspool[i].ifDownloaded)
                    {
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick
                            .RemoveAllListeners();
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick.AddListener(
                            () => DownloadAssetBundle(i));
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text")
                            .GetComponent<Text>().text = LeanLocalization.GetTranslationText("Download");
                    }
                }
                
            }
            else if (!loadedMaps.mapspool[i].ifBundle)
            {
                // Loads a scene from the build by the map's name; this branch adds the listener
                // without clearing earlier ones.
                mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().onClick.AddListener(
                    () => SceneManager.LoadScene(loadedMaps.mapspool[i].NameOfMap));
            }
        }
        else if (!loadedMaps.mapspool[i].ifCreated)
        {
            // Disabled so a map that does not exist yet can't be opened.
            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = false;
            mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().transform.Find("Text").GetComponent<Text>().text = LeanLocalization.GetTranslationText("comingSoon");
        }
        
       
    }

    /// <summary>
    /// Starts the download coroutine, then marks the map downloaded and redraws the cell at once,
    /// so the button shows Load while the file is still downloading; DownloadAsset clears the flag
    /// again if the request fails.
    /// </summary>
    public void DownloadAssetBundle(int i)
    {
        string asseturl = "http://maps.example/images/mapofrussia/assets/" +
                          loadedMaps.mapspool[i].donateID+
                          ".dlc";
        StartCoroutine(DownloadAsset(i, asseturl, singleassetbundle));
        loadedMaps.mapspool[i].MapBundle = singleassetbundle;
        loadedMaps.mapspool[i].ifDownloaded = true;
        DefineCell(i);
    }

    /// <summary>
    /// Loads a map's bundle from disk and rewires its cell, without unloading the current bundle
    /// first as LoadSceneFromBundle does.
    /// </summary>
    public void LoadAssetBundleFromFile(int i)
    {
        string asseturl = "http://maps.example/images/mapofrussia/assets/" +
                          loadedMaps.mapspool[i].donateID+
                          ".dlc";
        Debug.Log(asseturl+" inner");
        StartCoroutine(LoadAssetFromFile(i, asseturl, singleassetbundle));
        DefineCell(i);
    }

    /// <summary>
    /// Frees the previous bundle and the objects loaded from it, then loads this map's .dlc from
    /// the DLC folder and opens its first scene.
    /// </summary>
    public void LoadSceneFromBundle(int i)
    {
        string url = "http://maps.example/images/mapofrussia/assets/" +
                     loadedMaps.mapspool[i].donateID+
                     ".dlc";
        Debug.Log(url+" inner");
        if (singleassetbundle != null)
        {
            singleassetbundle.Unload(true);
        }
        StartCoroutine(LoadAssetFromFile(i, url, singleassetbundle));
        DefineCell(i);
    }

    /// <summary>
    /// Loads the map if its .dlc is already in the DLC folder, otherwise downloads it, then
    /// refreshes the cell.
    /// </summary>
    public void BuyMap(int i)
    {
        string asseturl = "http://maps.example/images/mapofrussia/assets/" +
                          loadedMaps.mapspool[i].donateID+
                          ".dlc";
        string dlcPath = DLCFolderPath + IO.Path.GetFileName(asseturl);
        Debug.Log(dlcPath+ " DLCPath [i], i = "+i);

        if (IO.File.Exists(dlcPath))
        {
            LoadSceneFromBundle(i);
            Debug.Log("LoadSceneFromBundle");
        }
        else
        {
            DownloadAssetBundle(i);
            Debug.Log("DownloadAssetBundle");
        }
        DefineCell(i);
    }

    /// <summary>
    /// Counts the downloaded maps in u, adding the running count to mapsForUpdate, then starts
    /// CheckUpdate to download them again; with u starting at 0, three downloaded maps add 0, 1 and
    /// 2 and leave u at 3.
    /// </summary>
    public void CheckForUpdate()
    {
        for (int i = 0; i < numberofAllMaps; i++)
        {
            if (loadedMaps.mapspool[i].ifDownloaded)
            {
                mapsForUpdate.Add(u);
                u++;
            }
        }
        StartCoroutine(CheckUpdate());
    }
    
    /// <summary>
    /// Downloads every downloaded map's .dlc again in catalog order, replacing the file on disk and
    /// showing current of u with the progress slider; the first failed request ends the loop, and
    /// the panel, text and counters are reset afterwards either way.
    /// </summary>
    private IEnumerator CheckUpdate()
    {
        string[] DLCPath = new string[loadedMaps.mapspool.Count];
        string[] asseturl = new string[loadedMaps.mapspool.Count];
        int current = 1;
        DownloadPanel.SetActive(true);

        for (int i = 0; i < numberofAllMaps; i++)
        {
            if (loadedMaps.mapspool[i].ifDownloaded)
            {
                

                asseturl[i] = "http://maps.example/images/mapofrussia/assets/" + loadedMaps.mapspool[i].donateID + ".dlc";
                DLCPath[i] = DLCFolderPath + IO.Path.GetFileName(asseturl[i]);
                    // Example: the second of three downloaded maps shows 2 of 3.
                    downloadtext.text = current + " of " + u;
                    using (WWW www = new WWW(asseturl[i]))
                    {

                        while (!www.isDone)
                        {
                            DownloadProgress.value = www.progress;
                            
                            yield return null;
                        }

                        // Wait for download to complete
                        yield return www;
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            Debug.Log(www.error + " i = " + i);
                            Debug.Log(asseturl);
                            // Leaves the for loop over maps, not only this download, so later maps
                            // are not checked.
                            break;
                        }


                        // Save to disk
                        IO.File.Delete(DLCPath[i]);
                        IO.File.WriteAllBytes(DLCPath[i], www.bytes);
                        mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = true;
                        yield return null;
                    }

                    mapsToLoadList[i].transform.Find("LoadButton").GetComponent<Button>().interactable = true;
                    current++;
                
            }
        }
        // Runs after the loop ends normally or through the break above.
        DownloadPanel.SetActive(false);
        downloadtext.text = LeanLocalization.GetTranslationText("Download");
        mapsForUpdate.Clear();
        u = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Start builds the list in the same step that sets allmapchecked, so this fires only while
        // the list is still empty after the check, as with a catalog of zero maps.
        if (mapsToLoadList.Count == 0 && allmapchecked)
        {
            checkBuyMap();
            ConstructMapList();
        }
    }
    
}
