/*
 * Holds the current gun type, which is Awm unless set in the inspector or replaced from a
 * GunContent by InitSetCom.
 */
using UnityEngine;

/// <summary>
/// 玩家状态类
/// </summary>
public class PlayerState : MonoBehaviour
{
    [SerializeField]
    private GunType _curGunType = GunType.Awm;

    //武器类型
    public GunType CurGunType
    {
        get
        {
            return this._curGunType;
        }
    }

    public void InitSetCom(GunContent content)
    {
        this._curGunType = content.GunType;
    }
}
