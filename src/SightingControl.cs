/*
 * Wires a button to toggle the player's aim state and lets callers show or hide it; BuildBind adds
 * the component and hooks up the click listener only once.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 切换瞄准镜状态组件
/// </summary>
public class SightingControl : MonoBehaviour
{
    private Button _btnChangeSight;
    public SightingControl()
    {
    }
    public static SightingControl BuildBind(GameObject obj)
    {
        var result = obj.GetComponent<SightingControl>();
        if (result != null)
        {
            return result;
        }
        else
        {
            result = obj.AddComponent<SightingControl>();
            result.Init();
        }
        return result;
    }
    private void Init()
    {
        _btnChangeSight = transform.GetComponent<Button>();

        _btnChangeSight.onClick.AddListener(ChangeSighting);
    }
    private void ChangeSighting()
    {
        // A gun without a sight only logs a message and leaves the aim state unchanged.
        if (!BaseSinglton<PlayerData>.Instance.GunInfo.HaveSight)
        {
            Debug.Log("无法开镜");
            return;
        }
        BaseSinglton<PlayerData>.Instance.CurPlayerController.ChangeAimSate();
    }
    public void SetBtnActive(bool isActive)
    {
        // Hides or shows the whole button object, not just whether it can be clicked.
        _btnChangeSight.gameObject.SetActive(isActive);
    }
}
