// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): the host registers
// a builder for each scene name; the scene asked for replaces the current one at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
