/*
 * BuildBind returns the component already on a GameObject, or adds one and runs Init; Init and
 * Update have empty bodies.
 */
using UnityEngine;


public class SelectLevelMark : MonoBehaviour
{
    public static SelectLevelMark BuildBind(UnityEngine.GameObject obj)
    {
        SelectLevelMark comp = obj.GetComponent<SelectLevelMark>();
        if (comp != null)
        {
            return comp;
        }

        comp = obj.AddComponent<SelectLevelMark>();
        comp.Init();
        return comp;
    }

    private void Init()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
