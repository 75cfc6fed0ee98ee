// Stand-in for the game engine's scene loading (UnityEngine.SceneManagement): there are no scene
// files; the host registers the builder of each scene by its build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>
        /// Builds the scene at sceneBuildIndex with its builder, in place of every object of the
        /// scene before.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.objects.Clear();
            builders[sceneBuildIndex]();
        }
    }
}
