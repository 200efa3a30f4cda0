/*
 * Pool wrapper with no component binding: Reset and BeforeRecyle do nothing, and both New and
 * CallPoolRecyle go through TestPoolManager's TestObjPool.
 */
using UnityEngine;

/*
 * 
 * Test 封装池对象         
 * 
 */

public class TestObj : BasePoolObj
{
    public static TestObj New()
    {
        return TestPoolManager.Instance.TestObjPool.GetPoolObj();
    }

    public override void Init(GameObject obj)
    {
        base.Init(obj);
    }

    public override void Reset()
    {
    }

    public override void BeforeRecyle()
    {
    }

    public override void CallPoolRecyle()
    {
        TestPoolManager.Instance.TestObjPool.RecylePoolObj(this);
    }
}
