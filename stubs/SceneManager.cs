// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): the host registers a builder for each scene
// of the build, in build order, and one for the scenes that a loaded asset bundle holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, Action<string> build)> scenes = new List<(string, Action<string>)>();
        public static Action<string> buildBundleScene;
        public static event Action<string> sceneLoaded;
        static string next;
        static Action<string> nextBuild;

        internal static bool loading => nextBuild != null;

        public static void AddScene(string name, Action<string> build)
        {
            scenes.Add((name, build));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(scenes[sceneBuildIndex].name);
        }

        // The scene replaces the current one at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Action<string> build = scenes.Find(s => s.name == sceneName).build ?? (AssetBundle.Holds(sceneName) ? buildBundleScene : null);
            if (build == null)
            {
                Debug.LogError("Scene '" + sceneName + "' is neither in the build nor in a loaded asset bundle");
                return;
            }
            next = sceneName;
            nextBuild = build;
        }

        internal static void Load()
        {
            if (nextBuild == null)
            {
                return;
            }
            Action<string> build = nextBuild;
            nextBuild = null;
            Engine.roots.ToList().ForEach(Engine.Remove);
            build(next);
            sceneLoaded?.Invoke(next);
        }
    }
}
