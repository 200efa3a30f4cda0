/*
 * Muzzle part skin that reuses or adds itself on a GameObject and swaps its first material's main
 * texture for one loaded by path.
 */
using UnityEngine;

/// <summary>
/// 枪口零件皮肤
/// </summary>
public class MuzzlePartsSkin : MonoBehaviour
{
    public Renderer SkinRenderer;

    public static MuzzlePartsSkin BuildBind(GameObject obj)
    {
        MuzzlePartsSkin ins = obj.GetComponent<MuzzlePartsSkin>();

        if (ins != null)
        {
            return ins;
        }
        else
        {
            // Init runs only for a newly added component; an existing one keeps its current
            // SkinRenderer.
            ins = obj.AddComponent<MuzzlePartsSkin>();
            ins.Init();
        }

        return ins;
    }


    private void Init()
    {
        SkinRenderer = transform.GetComponent<Renderer>();
    }

    public void SetSkin(string skinPath)
    {
        Texture texture = UtilsTools.LoadTexture(skinPath);
        SkinRenderer.materials[0].mainTexture = texture;
    }
}
