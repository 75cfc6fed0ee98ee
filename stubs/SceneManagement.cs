// Stand-in for the game engine's scene loading (UnityEngine.SceneManagement): there are no scene
// files; the host registers the builder of each scene by its build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            builders[sceneBuildIndex]();
        }
    }
}
