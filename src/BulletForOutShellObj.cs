/*
 * Pool wrapper used by BulletForOutShellPool. Init binds a BulletForShellOut component and gives
 * it CallPoolRecyle as its recycle handle, so the component can return itself. Reset enables that
 * component and BeforeRecyle disables it.
 */
using UnityEngine;

public class BulletForOutShellObj : BasePoolObj
{
    public BulletForShellOut BulletForShellOut;

    public static BulletForOutShellObj New()
    {
        return BulletPoolManager.Instance.BulletForOutShellPool.GetPoolObj();
    }

    public override void Init(GameObject obj)
    {
        base.Init(obj);
        BulletForShellOut = BulletForShellOut.BuildBind(obj);
        BulletForShellOut.RecyleHandle = CallPoolRecyle;
    }

    public override void Reset()
    {
        BulletForShellOut.enabled = true;
    }

    public override void BeforeRecyle()
    {
        BulletForShellOut.enabled = false;
    }

    public override void CallPoolRecyle()
    {
        BulletPoolManager.Instance.BulletForOutShellPool.RecylePoolObj(this);
    }
}
