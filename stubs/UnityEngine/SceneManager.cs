// Stand-in for the Unity engine, written for this project: scene management. No scene files exist,
// so loading a scene records it as the active scene and nothing more.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The host's part: the build's scene list, by index.</summary>
        public static readonly List<string> scenesInBuild = new List<string>();
        static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName, buildIndex = scenesInBuild.IndexOf(sceneName) };
        public static void LoadScene(int sceneBuildIndex) =>
            active = new Scene { name = sceneBuildIndex < scenesInBuild.Count ? scenesInBuild[sceneBuildIndex] : "", buildIndex = sceneBuildIndex };
    }
}
