/*
 * Builds one auto-clearing pool for "Test/TestObj" with a cache size of 5 and 20 as the delay
 * between trim checks.
 */
using UnityEngine;

/*
 * 
 * 测试用对象池管理类         
 * 
 */

public class TestPoolManager : BasePoolManager<TestPoolManager>
{
    public ObjPool<TestObj> TestObjPool;

    public override void Init()
    {
        base.Init();

        TestObjPool = ObjPool<TestObj>.BuildPool(this, "Test/TestObj", true, 5, 20);
    }

    public override void Build()
    {
        base.Build();
    }
}
