/*
 * Turns touches that start on this area into camera control: one finger rotates the player's view,
 * and two fingers pinch to zoom the sight while sighting. The PointerHandleEvent down callback
 * records the ids of fingers that began here, and AutoCheckFingerList drops ids that are no longer
 * touching. Update reads the list each frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 射击视角输入操作区域
/// </summary>
public class ShootViewControl : MonoBehaviour
{
    private PointerHandleEvent _pointerEvent;
    private bool _isPressDown;
    private float _lastFingerDis;
    /// <summary>
    /// Ids of fingers that pressed down on this area, in press order; the first two drive the
    /// pinch.
    /// </summary>
    private List<int> _listFingerId = new List<int>();
    public ShootViewControl()
    {
    }
    /// <summary>
    /// A component that is already present is returned as it is, so Init runs only when this call
    /// adds one.
    /// </summary>
    public static ShootViewControl BuildBind(GameObject obj)
    {
        var result = obj.GetComponent<ShootViewControl>();
        if(result != null)
        {
            return result;
        }else
        {
            result = obj.AddComponent<ShootViewControl>();
            result.Init();
        }
        return result;
    }

    private void Init()
    {
        // Needs a PointerHandleEvent on the same object to receive presses.
        _pointerEvent = transform.GetComponent<PointerHandleEvent>();
        _pointerEvent.OnDown += OnViewControlDown;
        _pointerEvent.OnUp += OnViewControlUp;
    }
    private void Update()
    {
        AutoCheckFingerList();

        //单点时的旋转方式
        if (_listFingerId.Count == 1)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].fingerId == _listFingerId[0])
                {
                    // Dividing by screen height makes the turn follow the fraction of the screen
                    // swiped: 54 pixels to the right on a screen 1080 pixels high gives (0.05, 0).
                    Vector2 fingerMoveValue = Input.touches[i].deltaPosition / Screen.height;
                    if (fingerMoveValue.x != 0 || fingerMoveValue.y != 0)
                    {
                        BaseSinglton<PlayerData>.Instance.CurPlayerController.Rota(fingerMoveValue);
                    }
                }
            }
        }
        else if (_listFingerId.Count >= 2)
        {
            //双指滑动操作
            Vector2 fingerOnePos = Vector2.zero;
            Vector2 fingerTwoPos = Vector2.zero;
            Vector2 fingerOneDelta = Vector2.zero;
            Vector2 fingerTwoDelta = Vector2.zero;
            int foundFingerCount = 0;
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].fingerId == _listFingerId[0])
                {
                    fingerOnePos = Input.touches[i].position;
                    fingerOneDelta = Input.touches[i].deltaPosition;
                    foundFingerCount++;
                }
                if (Input.touches[i].fingerId == _listFingerId[1])
                {
                    fingerTwoPos = Input.touches[i].position;
                    fingerTwoDelta = Input.touches[i].deltaPosition;
                    foundFingerCount++;
                }
            }
            // Zoom applies only when both tracked fingers are still among this frame's touches.
            if (foundFingerCount == 2)
            {


                //记录X和Y上的变化
                float disX;
                if (fingerOnePos.x < fingerTwoPos.x)
                {
                    // disX is the change in the horizontal gap between the fingers, the right
                    // finger's move minus the left finger's. If the left finger moves -10 and the
                    // right +15, disX is 25, so spreading gives a positive value and pinching a
                    // negative one. disY does the same vertically.
                    disX = -fingerOneDelta.x + fingerTwoDelta.x;

                }
                else
                {
                    disX = -fingerTwoDelta.x + fingerOneDelta.x;
                }
                float disY;
                if (fingerOnePos.y < fingerTwoPos.y)
                {
                    disY = -fingerOneDelta.y + fingerTwoDelta.y;
                }
                else
                {
                    disY = -fingerTwoDelta.y + fingerOneDelta.y;
                }
                float curDis;
                // The axis with the larger change wins, and it is then scaled by screen height, as
                // rotation is.
                if (Mathf.Abs(disX) > Mathf.Abs(disY))
                {
                    curDis = disX;
                }
                else
                {
                    curDis = disY;
                }
                if (BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting)
                {
                    BaseDialog<GameDialog>.Instance.Sighting.Zooming(curDis / Screen.height);
                }
            }
        }
    }

    private void OnViewControlDown(PointerEventData eventData)
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            // The pointer event carries no finger id, so the touch at exactly the event's position
            // is taken as the one that pressed.
            if (Input.touches[i].position == eventData.position)
            {
                TryAddFinger(Input.touches[i].fingerId);
            }
        }
        AutoCheckFingerList();
    }
    private void OnViewControlUp(PointerEventData eventData)
    {
        AutoCheckFingerList();
    }

    private void TryAddFinger(int fingerId)
    {
        if (_listFingerId.Contains(fingerId))
        {
            return;
        }
        else
        {
            _listFingerId.Add(fingerId);
        }
    }
    private void AutoCheckFingerList()
    {
        if (Input.touchCount == 0)
        {
            _listFingerId.Clear();
            return;
        }
        // Walks backwards so that RemoveAt does not skip the next entry. An id is removed when the
        // scan reaches the last touch without finding it.
        for (int i = _listFingerId.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < Input.touches.Length; j++)
            {
                if (Input.touches[j].fingerId == _listFingerId[i])
                {
                    break;
                }
                if (j == Input.touches.Length-1)
                {
                    _listFingerId.RemoveAt(i);
                }
            }
        }
    }
}
