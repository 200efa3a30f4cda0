/*
 * Shows a splash sprite loaded from resources and loads the saved language. After a delay of 3 on
 * the timer manager, it asks for the MainMenu scene.
 */
using SceneMoudle;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstIn : MonoBehaviour
{
    private const string LORROFEN_SPLASH_PATH = "UISprites/LorroFenSplash";

    public Image ImgSplash;

    private void Start()
    {
        ImgSplash.sprite = UtilsTools.LoadSprite(LORROFEN_SPLASH_PATH);

        LanguageManager.Instance.LoadSavedLanguage();
        TimerManager.Instance.AddDelayInvoke(3f, () =>
           {
               // Fully qualified because UnityEngine.SceneManagement, also imported, has its own
               // SceneManager.
               SceneMoudle.SceneManager.Instance.LoadSceneBySceneName("MainMenu");
           });
    }
}
