/*
 * Holds one character's controller, animation, state and gun-skin components, filled from the same
 * object by an editor context-menu action, and starts them for play with a gun's content.
 */
using UnityEngine;

public class CharacterData : MonoBehaviour
{
    public PlayerController PlayerController;
    public PlayerAnimController AnimController;
    public PlayerState PlayerState;
    public GunSkin GunSkin;
    [ContextMenu("初始化设置组件")]
    void InitSettingCom()
    {
        PlayerController = transform.GetComponent<PlayerController>();
        AnimController = transform.GetComponent<PlayerAnimController>();
        PlayerState = transform.GetComponent<PlayerState>();
        GunSkin = transform.GetComponent<GunSkin>();
    }

    public void InitForPlay(GunContent content)
    {
        // State and animation receive the content before the controller is initialised without it;
        // every referenced field must already be set.
        PlayerState.InitSetCom(content);

        AnimController.InitSetCom(content);

        PlayerController.InitSetCom();
    }

}
