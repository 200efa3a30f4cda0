/*
 * Applies one texture, loaded from skinPath, to the first material of every renderer gathered from
 * child objects by the editor menu.
 */
using UnityEngine;

public class GunSkin : MonoBehaviour
{
    public Renderer[] Renders;

    public void SetSkin(string skinPath)
    {
        var cloth = UtilsTools.LoadTexture(skinPath);
        for (int i = 0; i < Renders.Length; i++)
        {
            // Reading materials gives each renderer its own material copy.
            Renders[i].materials[0].mainTexture = cloth;
        }
    }

    #region 编辑器功能

    [ContextMenu("获取组件")]
    private void InitSetInEditor()
    {
        Renders = transform.GetComponentsInChildren<Renderer>();
    }

    #endregion
}
