/*
 * Binds the shoot Button to firing through PlayerData's current PlayerController and keeps a lock
 * overlay's alpha in step with the gun's state. An empty magazine turns a tap into a ReloadControl
 * request instead of a shot, and a locked shot input drops the tap. The overlay refreshes whenever
 * the gun's lock changes and when AfterShow is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootControl : MonoBehaviour
{
    private Button _btnShoot;
    private CanvasGroup _canvasGroupLockShoot;

    public static ShootControl BuildBind(GameObject obj)
    {
        ShootControl bind = obj.GetComponent<ShootControl>();
        if (bind != null)
            return bind;
        bind = obj.AddComponent<ShootControl>();
        bind.Init();
        return bind;
    }

    private void Init()
    {
        this._btnShoot = transform.GetComponent<Button>();

        // Requires a child named UILcok that carries a CanvasGroup.
        this._canvasGroupLockShoot = transform.Find("UILcok").GetComponent<CanvasGroup>();

        this._btnShoot.onClick.AddListener(Shoot);

        BaseSinglton<PlayerData>.Instance.GunInfo.OnLockShootInputChangeEvent += SyncUIActiveShootInput;
    }

    private bool IsLockShootInput
    {
        get
        {
            return BaseSinglton<PlayerData>.Instance.GunInfo.LockShootInput;
        }
    }

    private bool IsNoBullet
    {
        get
        {
            return BaseSinglton<PlayerData>.Instance.BulletInfo.BulletIsEmpty;
        }
    }
    //射击 
    private void Shoot()
    {
        // The empty check comes first, so an empty magazine triggers a reload request even while
        // input is locked.
        if (this.IsNoBullet)
        {
            BaseDialog<GameDialog>.Instance.ReloadControl.Reload();
            return;
        }

        if (this.IsLockShootInput)
        {
            return;
        }
        BaseSinglton<PlayerData>.Instance.CurPlayerController.Fire();
    }

    //辅助同步显示
    public void AfterShow()
    {
        this.SyncUIActiveShootInput();
    }

    //同步开枪输入相关的UI显示
    private void SyncUIActiveShootInput()
    {
        // The overlay shows when the magazine is empty or input is locked, and hides only when
        // neither holds.
        if (this.IsNoBullet)
        {
            this._canvasGroupLockShoot.alpha = 1;
            return;
        }
        if(this.IsLockShootInput)
        {
            this._canvasGroupLockShoot.alpha = 1;
        }
        else
        {
            this._canvasGroupLockShoot.alpha = 0;
        }
    }
    

    //测试连枪射速
    public void TestShootSpeed(ref int count)
    {
        {
            if (this.IsNoBullet)
            {
                BaseDialog<GameDialog>.Instance.ReloadControl.Reload();
                return;
            }

            if (this.IsLockShootInput)
            {
                return;
            }
            BaseSinglton<PlayerData>.Instance.CurPlayerController.Fire();

            // count rises only for a tap that reached Fire.
            count++;
        }
    }
}
