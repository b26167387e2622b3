// Stand-in for the Unity engine: scene loading. The game's own code builds each scene; the host
// hands those builders to the stand-in by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> itsBuilders = new Dictionary<string, Action>();
        internal static string itsActiveScene = "";

        // The load happens at the end of the frame: the old scene's objects go, then the new one
        // is built.
        public static void LoadScene(string sceneName)
        {
            Engine.itsPendingScene = sceneName;
        }

        internal static void Build(string sceneName)
        {
            if (!itsBuilders.TryGetValue(sceneName, out Action build))
            {
                Host.Report("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.ClearScene();
            itsActiveScene = sceneName;
            Host.Report("> scene " + sceneName);
            build();
        }
    }
}
