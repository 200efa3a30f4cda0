using System;
using UnityEngine;

/// <summary>
/// The 3D loot box shown in the loot box dialog: its camera draws into the dialog's render texture,
/// the box wears the selected box's texture, and OpenBox plays the opening and calls back at its
/// end. Expects a child Camera and a child "LootBox" with a Renderer and an Animation.
/// </summary>
public class LootBoxForExhibition : MonoBehaviour
{
    private const string ANIM_NAME_SHOW = "LootBox_Show";
    private const string ANIM_NAME_OPEN = "LootBox_Open";

    private Camera _camera;
    private Renderer _boxRenderer;
    private Animation _anim;
    private Action _onOpened;

    /// <summary>
    /// Returns an existing component, so Init runs only once per object.
    /// </summary>
    public static LootBoxForExhibition BuildBind(GameObject obj)
    {
        LootBoxForExhibition result = obj.GetComponent<LootBoxForExhibition>();
        if (result != null)
        {
            return result;
        }
        result = obj.AddComponent<LootBoxForExhibition>();
        result.Init();
        return result;
    }

    private void Init()
    {
        _camera = transform.GetComponentInChildren<Camera>();
        Transform box = transform.Find("LootBox");
        _boxRenderer = box.GetComponent<Renderer>();
        _anim = box.GetComponent<Animation>();
        // The clips are copied first, so the open event stays on this box's clips.
        AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim, true);
        loader.AddEvent(_anim.GetClip(ANIM_NAME_OPEN), 1f, OnOpenEnd);
        // Starts hidden with the camera off.
        AfterUIHide();
    }

    public void AfterUIShow(RenderTexture renderTex)
    {
        _camera.targetTexture = renderTex;
        _camera.enabled = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Lets go of the render texture and hides the box; an opening in progress calls nothing back.
    /// </summary>
    public void AfterUIHide()
    {
        _onOpened = null;
        _camera.targetTexture = null;
        _camera.enabled = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the box of the selected loot box item, closed, with its texture.
    /// </summary>
    public void ShowByChange(ItemData itemData)
    {
        LootBoxContent content = UtilsTools.FindLootBoxContentContent(itemData.ItemId);
        // materials[0] gives an instanced material, so only this box's texture changes.
        _boxRenderer.materials[0].mainTexture = UtilsTools.LoadTexture(content.TexturePath);
        _anim.Stop();
        _anim.Play(ANIM_NAME_SHOW);
    }

    /// <summary>
    /// Plays the opening; onOpened runs once when it ends.
    /// </summary>
    public void OpenBox(Action onOpened)
    {
        _onOpened = onOpened;
        _anim.Stop();
        _anim.Play(ANIM_NAME_OPEN);
    }

    private void OnOpenEnd()
    {
        if (_onOpened == null)
        {
            return;
        }
        Action onOpened = _onOpened;
        _onOpened = null;
        onOpened();
    }
}
