// Stand-in for the Unity engine (headless): scenes, built by the builders registered with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A load destroys the roots not kept with DontDestroyOnLoad and runs the scene's builder at the
    /// end of a frame; an async load reaches 0.9 over three frames and waits for allowSceneActivation.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = LoadSceneAsync(sceneName);
            if (op != null)
            {
                op.progress = 0.9f;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { _scene = sceneName };
            Engine.RequestLoad(op);
            return op;
        }
    }
}
