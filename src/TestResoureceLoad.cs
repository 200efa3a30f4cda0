/*
 * Loading test that builds a file URL to the StreamingAssets folder, logs every frame, and has
 * callbacks and a coroutine that fetch and instantiate a gun prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestResoureceLoad : MonoBehaviour
{

    public static string PathURL = string.Empty;

    void Start()
    {
        PathURL = "file://" + Application.dataPath + "/StreamingAssets/";
    }

    void Update()
    {
        Debug.Log("更新！");
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log("开始加载");
        }
    }

    void CompleteLoad(UnityEngine.Object asset)
    {
        Debug.Log("完成加载");
        GameObject.Instantiate(asset as GameObject);
    }

    void InCompleteLoad(GameObject asset)
    {
        Debug.Log("完成加载");
    }


    IEnumerator IeloadGun()
    {
        Debug.Log(PathURL + "/Resources/Test/Gun_Test.prefab");
        WWW www = new WWW(PathURL + "Gun_Test");
        // Polls once per frame until the download finishes.
        while (!www.isDone)
        {
            yield return null;
        }
        Debug.Log(www.bytes.Length);
        yield return null;
    }
}
