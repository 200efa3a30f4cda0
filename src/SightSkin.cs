/*
 * Swaps the texture on a sight model's renderer; BuildBind attaches the component once and caches
 * the Renderer that SetSkin writes to.
 */
using UnityEngine;

public class SightSkin : MonoBehaviour
{

    public Renderer SkinRenderer;

    public SightSkin()
    {
    }

    public static SightSkin BuildBind(GameObject obj)
    {
        var result = obj.GetComponent<SightSkin>();
        if(result != null)
        {
            return result;
        }
        else
        {
            result = obj.AddComponent<SightSkin>();
            result.Init();
        }
        return result;
    }
    private void Init()
    {
        SkinRenderer = transform.GetComponent<Renderer>();
    }

    /// <summary>
    /// 刷新皮肤
    /// </summary>
    /// <param name="skinPath"></param>
    public void SetSkin(string skinPath)
    {
        Texture texture = UtilsTools.LoadTexture(skinPath);
        // Only the renderer's first material receives the new texture.
        SkinRenderer.materials[0].mainTexture = texture;
    }
}
