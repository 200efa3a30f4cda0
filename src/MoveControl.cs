/*
 * Turns two on-screen hold buttons into continuous sideways movement. Pointer down and up events
 * set a flag for each button, and each physics step calls Move on PlayerData's current
 * PlayerController for every held button. Input can be switched off and on, and both switches also
 * clear the held buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveControl : MonoBehaviour
{
    private const float MOVRE_LEFT_AXIS = -1;
    private const float MOVRE_RIGHT_AXIS = 1;

    private const float AXIS_SPEED = 1;

    //UI部分
    private PointerHandleEvent _pointerBtnMoveL;
    private PointerHandleEvent _pointerBtnMoveR;

    private bool _moveLDown;
    private bool _moveRDown;

    private bool _isActive;

    public static MoveControl BuildBind(GameObject obj)
    {
        MoveControl bind = obj.GetComponent<MoveControl>();
        if (bind != null)
            return bind;
        bind = obj.AddComponent<MoveControl>();
        bind.Init();
        return bind;
    }

    private void Init()
    {
        // Requires children named BtnMoveL and BtnMoveR, each carrying a PointerHandleEvent.
        this._pointerBtnMoveL = transform.Find("BtnMoveL").GetComponent<PointerHandleEvent>();
        this._pointerBtnMoveR = transform.Find("BtnMoveR").GetComponent<PointerHandleEvent>();

        this._moveLDown = false;
        this._moveRDown = false;

        this._isActive = true;

        this._pointerBtnMoveL.OnDown += OnPointerMoveLeftDown;
        this._pointerBtnMoveL.OnUp += OnPointerMoveLeftUp;
        this._pointerBtnMoveR.OnDown += OnPointerMoveRightDown;
        this._pointerBtnMoveR.OnUp += OnPointerMoveRightUp;
    }

    private void FixedUpdate()
    {
        if (!this._isActive)
            return;
        // With no controller yet, the held state is kept but nothing moves.
        if (BaseSinglton<PlayerData>.Instance.CurPlayerController == null)
            return;
        //固定移动判定的方向只有左右两个方向,如果不想控制前后移动请将Y轴值设置为0
        if (this._moveRDown)
        {
            // With both buttons held, both calls run in the same step: in free movement they
            // cancel, and in fixed movement each pushes toward its own edge point.
            BaseSinglton<PlayerData>.Instance.CurPlayerController.Move(MOVRE_RIGHT_AXIS, 0);
        }

        if (this._moveLDown)
        {
            BaseSinglton<PlayerData>.Instance.CurPlayerController.Move(MOVRE_LEFT_AXIS, 0);
        }
    }

    private void OnPointerMoveLeftDown(PointerEventData eventData)
    {
        this._moveLDown = true;
    }

    private void OnPointerMoveLeftUp(PointerEventData eventData)
    {
        this._moveLDown = false;
    }

    private void OnPointerMoveRightDown(PointerEventData eventData)
    {
        this._moveRDown = true;
    }

    private void OnPointerMoveRightUp(PointerEventData eventData)
    {
        this._moveRDown = false;
    }

    /// <summary>
    /// Clears both held flags so movement does not carry on from a press made before closing or
    /// opening input.
    /// </summary>
    public void ResetInput()
    {
        this._moveLDown = false;
        this._moveRDown = false;
    }

    public void CloseInput()
    {
        this.ResetInput();
        this._isActive = false;
    }

    public void OpenInput()
    {
        this.ResetInput();
        this._isActive = true;
    }
}
