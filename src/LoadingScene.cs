/*
 * Drives the loading screen. On Start it creates a SceneLoader for the scene named in
 * SceneManager.NextScene and starts it. Each frame it then copies the loader's smoothed progress
 * into the fill image, and once the loader reports complete it requests ShowScene a single time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    Image _imgProcess;
    Text _txtLoading;
    SceneLoader _loader;

    private bool _showDone;

    void Start()
    {
        _loader = SceneMoudle.SceneManager.Instance.CreateSceneLoader();
        _loader.BindScene(SceneMoudle.SceneManager.NextScene);
        _loader.StartLoading();

        _imgProcess = transform.Find("ImgProcess").GetComponent<Image>();
        _imgProcess.fillAmount = 0f;

        _txtLoading = transform.Find("").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        _imgProcess.fillAmount = _loader.CurProcess;

        // _showDone keeps ShowScene, which starts a coroutine, from being called again on later
        // frames.
        if (_showDone == false && _loader.IsLoadComplete)
        {
            _loader.ShowScene();
            _showDone = true;
        }
    }
}
