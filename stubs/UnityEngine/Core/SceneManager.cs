// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode; engine not available here):
// scenes are builders the host registers by name (Host.RegisterScene); loads take effect at the end of the frame.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int index;
        internal bool loaded = true;

        internal SceneData(string name, int index)
        {
            this.name = name;
            this.index = index;
        }
    }

    public struct Scene
    {
        internal readonly SceneData d;

        internal Scene(SceneData d)
        {
            this.d = d;
        }

        public int buildIndex { get { return d == null ? -1 : d.index; } }
        public bool isLoaded { get { return d != null && d.loaded; } }

        public GameObject[] GetRootGameObjects()
        {
            SceneData s = d;
            return Host.objects.Where(g => g.Live && g.transform.parent is null && g.sceneData == s && s != null).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>Fired after a loaded scene's objects ran Awake/OnEnable, before their Start.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(Host.activeScene);
        }

        /// <summary>Loaded scenes only; otherwise an invalid scene (buildIndex -1).</summary>
        public static Scene GetSceneByName(string name)
        {
            return new Scene(Host.loadedScenes.FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.QueueLoad(Host.SceneIndex(sceneName), mode, false);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.QueueLoad(sceneBuildIndex, mode, false);
        }

        /// <summary>progress stops at 0.9f until allowSceneActivation; then the scene loads and isDone is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Host.QueueLoad(Host.SceneIndex(sceneName), mode, true);
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    Host.LogException(e);
                }
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
