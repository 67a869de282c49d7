// Stand-in for Unity's data access (UnityEngine): Application's folders, WWW, asset bundles, JsonUtility and
// Resources. An asset bundle here is a text file listing the paths of the scenes it holds, one a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Assignable here, unlike Unity's read-only property; the tests point it at a fresh
        /// folder.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MapApp");
        public static event Action quitting;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only raises quitting here, whereas a built Unity player closes on Quit.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    // Fetches an http URL or a local file at once.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Starts done because the constructor fetches synchronously; Unity's WWW starts with
        /// isDone false and downloads in the background.
        /// </summary>
        public bool isDone = true;
        public float progress = 1;
        public string error;
        public byte[] bytes = new byte[0];

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http"))
                {
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                {
                    bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);

        public AssetBundle assetBundle => AssetBundle.Load(text);

        public void Dispose()
        {
        }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string[] scenePaths;

        internal static AssetBundle Load(string text)
        {
            AssetBundle bundle = new AssetBundle { scenePaths = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries) };
            loaded.Add(bundle);
            return bundle;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? Load(File.ReadAllText(path)) : null;
        }

        internal static bool Holds(string sceneName)
        {
            return loaded.Any(b => b.scenePaths.Any(p => Path.GetFileNameWithoutExtension(p) == sceneName));
        }

        public string[] GetAllScenePaths()
        {
            return scenePaths;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The flag is ignored here; in Unity, true also unloads the objects loaded from the
            // bundle.
            loaded.Remove(this);
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class Sprite : Object
    {
    }

    // No resources ship: nothing is found.
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            return null;
        }
    }
}
