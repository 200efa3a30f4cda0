/*
 * Manager whose Init returns without calling base.Init, so it builds no pools.
 */
using UnityEngine;

/// <summary>
/// 
/// 道具对象池管理类         
/// 
/// </summary>
public class PropPoolManager : BasePoolManager<PropPoolManager>
{
    public override void Init()
    {
        return;
    }

    public override void Build()
    {
        base.Build();
    }
}
