/*
 * Counts unscaled seconds since the left mouse button was last held and requests an interstitial
 * once that passes 30; Init deactivates the persistent object when the SDK flag is off, which
 * stops Update.
 */
using UnityEngine;

public class AutoPopUpAdInMain : BaseSinglton<AutoPopUpAdInMain>
{
    private const int POP_DELAY_TIME = 30;

    public float NextPopTime;
    private float _lastTIme;

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);//throw this object to dont destroy on loadl
        if (LorroFenSdkManager.ENABLE)
        {
            Open();
        }
        else
        {
            Close();
        }

        NextPopTime = 0;
        _lastTIme = Time.realtimeSinceStartup;
    }

    public override void Build()
    {
        base.Build();

    }

    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            NextPopTime = 0;
        }

        // Realtime ignores Time.timeScale, so setting timeScale to zero does not stop the count.
        float intervalTime = Time.realtimeSinceStartup - _lastTIme;
        NextPopTime += intervalTime;
        // The check is strictly greater and the count resets after showing, so ads repeat roughly
        // every 30 idle seconds.
        if (NextPopTime > POP_DELAY_TIME)
        {
            Debug.Log("弹出插屏！");
            LorroFenAdManager.Instance.ShowInterstitial("noaction");
            NextPopTime = 0;
        }

        _lastTIme = Time.realtimeSinceStartup;
    }

    private void Open()
    {
        gameObject.SetActive(true);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }
}
