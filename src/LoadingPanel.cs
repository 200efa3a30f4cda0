/*
 * Loading screen that fills its title text and logo image from localized values on Start, using
 * the logo value as a sprite path.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public Text TxtLoading;
    public Image ImgIcon;

    private void Start()
    {
        TxtLoading.text = LanguageManager.Instance.GetValue(1021001);
        ImgIcon.sprite = UtilsTools.LoadSprite(LanguageManager.Instance.GetValue(1021002));
    }

    [ContextMenu("初始化")]
    private void InitInEditor()
    {
        TxtLoading = transform.Find("TxtTitle").GetComponent<Text>();
        ImgIcon = transform.Find("ImgLogo").GetComponent<Image>();
    }
}
