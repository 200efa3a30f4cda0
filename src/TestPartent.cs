/*
 * Test base class holding a panel GameObject; its constructor stores the panel and then calls the
 * virtual Init.
 */
using UnityEngine;

public class TestPartent
{
    private GameObject panel;

    public TestPartent(GameObject obj)
    {
        panel = obj;
        Debug.Log("父类构造");
        // A derived override of Init runs here, before the body of the derived constructor.
        Init();
    }

    public GameObject Panel
    {
        get
        {
            return panel;
        }
    }

    public GameObject _btn
    {
        get
        {
            return panel;
        }
    }


    public virtual void Init()
    {
        Debug.Log("父类初始化！-开始");
       
        Debug.Log("父类初始化！-结束");
    }
}
