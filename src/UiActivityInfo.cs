using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The activeness bar on the level map; it follows the saved activeness while shown.
/// </summary>
public class UiActivityInfo
{
    /// <summary>
    /// Same bar end width as the settlement dialogs' activeness bars.
    /// </summary>
    private const float BAR_LOCK_WIDTH = 22f;

    private FilledHorizontalImgBar _barActiveness;

    public UiActivityInfo(Transform tran)
    {
        Image img = tran.Find("UIProgress/Value").GetComponent<Image>();
        _barActiveness = new FilledHorizontalImgBar(img, img.rectTransform.sizeDelta.x, BAR_LOCK_WIDTH);
    }

    /// <summary>
    /// Paired with AfterHide, which drops the subscription.
    /// </summary>
    public void AfterShow()
    {
        RefreshActiveness();
        SaveDataManager.Instance.OnActivenessChangeEvent += RefreshActiveness;
    }

    public void AfterHide()
    {
        SaveDataManager.Instance.OnActivenessChangeEvent -= RefreshActiveness;
    }

    private void RefreshActiveness()
    {
        _barActiveness.SetFillAmount(SaveDataManager.Instance.GetActivenessPercent());
    }
}
