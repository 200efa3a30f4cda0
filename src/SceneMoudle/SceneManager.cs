/*
 * Lazily created singleton for scene changes. LoadSceneBySceneName hides dialogs, records the
 * target in the static NextScene and switches to the Loading scene, whose LoadingScene reads
 * NextScene to load the real target. LoadSceneWithOutLoadingScene skips that scene and returns a
 * running SceneLoader, on which the caller calls ShowScene once IsLoadComplete is true. SceneNames
 * holds the scene name constants.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace SceneMoudle
{
    public class SceneManager
    {

        static SceneManager _instance = null;
        static readonly object _lyLock = new object();
        public static SceneManager Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only while no instance exists, and the
                // inner check stops two threads that both passed the outer one from each creating
                // an instance.
                if (_instance == null)
                {
                    lock (_lyLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new SceneManager();
                        }
                    }
                }

                return _instance;
            }
        }


        public static string NextScene;
        public void LoadSceneBySceneName(string strNextScene)
        {

            UIManager.Instance.HideAllDialog();

            // Must be set before the Loading scene starts, because LoadingScene reads it in Start.
            NextScene = strNextScene;

            UnityEngine.SceneManagement.SceneManager.LoadScene(SceneNames.Loading);
        }

        public SceneLoader LoadSceneWithOutLoadingScene(string sceneName)
        {
            SceneLoader sceneLoader = CreateSceneLoader();
            sceneLoader.BindScene(sceneName);
            sceneLoader.StartLoading();

            return sceneLoader;
        }



        public void SetNextScene(string sceneName)
        {
            NextScene = sceneName;
        }

        public AsyncOperation LoadSceneAsync(string nextSceneName)
        {

            return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextSceneName);
        }

        public SceneLoader CreateSceneLoader()
        {
            // Each call creates a new GameObject holding a fresh loader.
            GameObject go = new GameObject("SceneLoader");
            return go.AddComponent<SceneLoader>();
        }
    }


}

public class SceneNames
{
    public const string FirstIn = "FirstIn";
    public const string Loading = "Loading";
    public const string MainMenu = "MainMenu";

    public const string MapForest = "Map_Forest";
}
