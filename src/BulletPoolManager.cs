/*
 * Singleton manager whose Init builds two pools from Resources prefab paths. Auto clearing is left
 * off for both, so they never trim themselves.
 */
using UnityEngine;

public class BulletPoolManager : BasePoolManager<BulletPoolManager>
{
    public ObjPool<BulletForOutShellObj> BulletForOutShellPool;

    public ObjPool<BulletObj> BulletObjPool;

    public override void Init()
    {
        base.Init();

        BulletForOutShellPool = ObjPool<BulletForOutShellObj>.BuildPool(this, "Bullet/BulletForShellOut");
        BulletObjPool = ObjPool<BulletObj>.BuildPool(this, "Bullet/Bullet");
    }

    public override void Build()
    {
        base.Build();
    }
}
