/*
 * Binds a Button's click to a reload request that PlayerData's current PlayerController carries
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReloadControl : MonoBehaviour
{
    private Button _btnReload;
    public static ReloadControl BuildBind(GameObject obj)
    {
        ReloadControl bind = obj.GetComponent<ReloadControl>();
        if (bind != null)
            return bind;
        bind = obj.AddComponent<ReloadControl>();
        bind.Init();
        return bind;
    }

    private void Init()
    {
        this._btnReload = transform.GetComponent<Button>();
        this._btnReload.onClick.AddListener(Reload);
    }

    public void Reload()
    {
        // A full magazine ends the request; ShootControl also calls this when a shot finds the
        // magazine empty.
        if(BaseSinglton<PlayerData>.Instance.BulletInfo.BulletIsFull)
        {
            return;
        }
        BaseSinglton<PlayerData>.Instance.CurPlayerController.Reload();
    }
}
