// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager): loading a scene ends, on the next
// frame, every object not kept with DontDestroyOnLoad. Scenes are not written: the loaded scene is empty.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation();
            EngineLoop.sLoads.Add(load);
            return load;
        }
    }
}
