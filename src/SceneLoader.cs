/*
 * Loads a scene asynchronously with activation held back and exposes a smoothed progress value for
 * a loading bar. BindScene starts the async load and StartLoading lets Update run. Update then
 * steps through stages: it follows real progress until 0.9, eases the bar to exactly 1, then
 * reports complete. ShowScene allows activation after a half-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    AsyncOperation _asyncOperation;

    float _curProcess;

    public float CurProcess
    {
        get
        {
            return _curProcess;
        }
    }
    float _aimProcess;

    Stage _stage;
    enum Stage
    {
        One = 0,
        Two,
        Three,

        Complete
    }

    public bool IsLoadComplete
    {
        get
        {
            return _stage == SceneLoader.Stage.Complete;
        }
    }

    float _proVelocity;
    bool _isInit;

    float _smoothTime = 1f;

    public void BindScene(string nextSceneName)
    {
        _curProcess = 0f;
        _aimProcess = 0f;
        _stage = SceneLoader.Stage.One;

        _asyncOperation = SceneMoudle.SceneManager.Instance.LoadSceneAsync(nextSceneName);
        // With activation disallowed, Unity holds progress at 0.9 and keeps the loaded scene
        // inactive until ShowScene.
        _asyncOperation.allowSceneActivation = false;
    }

    public void StartLoading()
    {
        if(_asyncOperation == null)
        {
            Debug.LogError("加载的场景为NULL,检查是否未绑定场景索引。请调用BingScene函数");
            return;
        }

        _isInit = true;

    }



    void Update()
    {
        if (!_isInit)
            return;

        switch (_stage)
        {
            case SceneLoader.Stage.One:

                _curProcess = Mathf.SmoothDamp(_curProcess, _aimProcess, ref _proVelocity, _smoothTime);
               

                // The bar eases toward the previous frame's progress before the new value is read,
                // so it trails real progress by a frame.
                _aimProcess = _asyncOperation.progress;


                // 0.9 is where progress stops while activation is held, so waiting for 1 would
                // never end.
                if (_aimProcess >= 0.9f)
                {
                    _stage = SceneLoader.Stage.Two;
                }

                break;
            case SceneLoader.Stage.Two:
                // Aiming past 1 lets SmoothDamp, which only approaches its target, cross 1 in
                // finite time; the value is then clamped to exactly 1.
                _curProcess = Mathf.SmoothDamp(_curProcess, 1.1f, ref _proVelocity, _smoothTime);
                if (_curProcess >= 1)
                {
                    _curProcess = 1f;
                    _stage = SceneLoader.Stage.Three;
                }

                break;

            case SceneLoader.Stage.Three:

                // Always true after Stage Two's clamp, so Complete follows on the next frame.
                if (_curProcess == 1f)
                {

                    _stage = SceneLoader.Stage.Complete;
                }
                break;
        }
    }



    public void ShowScene()
    {
        StartCoroutine(WaitToShowScene(0.5f));      
    }

    IEnumerator WaitToShowScene(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        _asyncOperation.allowSceneActivation = true;
    }

}
