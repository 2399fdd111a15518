// Engine stand-in (not Unity): SceneManager - LoadScene at the end of the frame runs what Host.AddScene registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_name;
        internal int m_index;
        public string name { get { return m_name; } }
        public int buildIndex { get { return m_name == null ? -1 : m_index; } }
        public bool isLoaded { get { return m_name != null; } }
        public bool IsValid() { return m_name != null; }
        public GameObject[] GetRootGameObjects()
        {
            var l = new List<GameObject>();
            foreach (GameObject go in Host.s_objects)
                if (!go.m_destroyed && go.m_transform.m_parent == null) l.Add(go);
            return l.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_name == b.m_name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_name != b.m_name; }
        public override bool Equals(object o) { return o is Scene && (Scene)o == this; }
        public override int GetHashCode() { return m_name == null ? 0 : m_name.GetHashCode(); }
    }

    public static class SceneManager
    {
        static string s_active;
        static string s_pending;

        public static int sceneCount { get { return s_active == null ? 0 : 1; } }
        public static int sceneCountInBuildSettings { get { return Host.s_sceneNames.Count; } }
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { m_name = s_active, m_index = Host.s_sceneNames.IndexOf(s_active ?? "") }; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// This stub ignores mode and always replaces the scene, destroying root objects not marked
        /// DontDestroyOnLoad; Unity keeps the loaded scenes on Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Host.s_scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings (Host.AddScene).");
                return;
            }
            s_pending = sceneName;
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.s_sceneNames.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
                return;
            }
            s_pending = Host.s_sceneNames[sceneBuildIndex];
        }

        internal static void RunPendingLoad()
        {
            if (s_pending == null) return;
            string name = s_pending;
            s_pending = null;
            foreach (GameObject go in Host.s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy) Host.DestroyNow(go, false);
            s_active = name;
            Time.s_levelLoadTime = Time.s_time;
            Host.Build(Host.s_scenes[name]);
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void ResetState() { s_active = null; s_pending = null; sceneLoaded = null; }
    }
}
