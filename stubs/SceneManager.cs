// Stand-in for the Unity engine's SceneManager: a scene is the builder that the host registered
// under its name; loading one destroys the running scene's objects and builds the new one at the
// start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "", pending;

        /// <summary>Registers the builder that makes the objects of a scene.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            PlayerLoop.Unload();
            active = name;
            PlayerLoop.loading = true;
            try { builders[name](); }
            finally { PlayerLoop.Awaken(); }
        }
    }
}
