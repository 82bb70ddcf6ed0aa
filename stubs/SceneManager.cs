// Plain stand-in of the Unity engine's scene loading, not the engine: a scene is a builder that the host
// registers under its build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();

        public static void Register(int buildIndex, Action build) => _builders[buildIndex] = build;

        // Destroys every object in the scene, then builds the scene again.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            _builders[sceneBuildIndex]();
        }
    }
}
