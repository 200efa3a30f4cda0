using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-level alert gauge: its UIProgress/Value image fills with the highest alert among the
/// animals (0 to 1).
/// </summary>
public class UiAlertInfo : MonoBehaviour
{
    private Image _imgValue;

    /// <summary>
    /// Returns an existing component, so Init runs only once per object.
    /// </summary>
    public static UiAlertInfo BuildBind(GameObject obj)
    {
        UiAlertInfo result = obj.GetComponent<UiAlertInfo>();
        if (result != null)
        {
            return result;
        }
        result = obj.AddComponent<UiAlertInfo>();
        result.Init();
        return result;
    }

    private void Init()
    {
        _imgValue = transform.Find("UIProgress/Value").GetComponent<Image>();
    }

    /// <summary>
    /// Shows the gauge empty.
    /// </summary>
    public void AfterShow()
    {
        SetFillAmount(0f);
        gameObject.SetActive(true);
    }

    public void AfterHide()
    {
        gameObject.SetActive(false);
    }

    public void SetFillAmount(float per)
    {
        _imgValue.fillAmount = per;
    }
}
