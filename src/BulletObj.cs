/*
 * Pool wrapper used by BulletObjPool. Init binds a Bullet component and hands it CallPoolRecyle as
 * its recycle handle. Reset enables the component on each hand-out, and BeforeRecyle disables it
 * on each return.
 */
using UnityEngine;

/*
 * 
 * BulletInside 封装池对象         
 * 
 */

public class BulletObj : BasePoolObj
{
    public Bullet Bullet;

    public static BulletObj New()
    {
        return BulletPoolManager.Instance.BulletObjPool.GetPoolObj();
    }

    public override void Init(GameObject obj)
    {
        base.Init(obj);
        Bullet = Bullet.BuildBind(obj);
        Bullet.RecyleHandle = CallPoolRecyle;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Reset()
    {
        Bullet.enabled = true;
    }

    public override void BeforeRecyle()
    {
        Bullet.enabled = false;
    }

    public override void CallPoolRecyle()
    {
        BulletPoolManager.Instance.BulletObjPool.RecylePoolObj(this);
    }
}
