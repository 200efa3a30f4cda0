using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The drag area over the level map: a finger held on it slides the map camera sideways, by the
/// finger's movement as a fraction of the screen width (dragging left moves the view right).
/// The object must carry a PointerHandleEvent.
/// </summary>
public class UiBtnDragSelectLevel
{
    private PointerHandleEvent _pointerEvent;
    private bool _isDragging;
    private int _fingerId;

    public UiBtnDragSelectLevel(Transform tran)
    {
        _pointerEvent = tran.GetComponent<PointerHandleEvent>();
        _pointerEvent.OnDown += OnPointerDown;
        _pointerEvent.OnUp += OnPointerUp;
    }

    /// <summary>
    /// Paired with OnAfterHide, which stops the per-frame drag check.
    /// </summary>
    public void OnAfterShow()
    {
        TimerManager.Instance.UpdateEvent += Update;
    }

    public void OnAfterHide()
    {
        _isDragging = false;
        TimerManager.Instance.UpdateEvent -= Update;
    }

    /// <summary>
    /// The touch is matched to the pointer by position, as the shooting view does.
    /// </summary>
    private void OnPointerDown(PointerEventData eventData)
    {
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].position == eventData.position)
            {
                _fingerId = Input.touches[i].fingerId;
                _isDragging = true;
            }
        }
    }

    private void OnPointerUp(PointerEventData eventData)
    {
        _isDragging = false;
    }

    private void Update()
    {
        if (!_isDragging)
        {
            return;
        }
        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (Input.touches[i].fingerId == _fingerId)
            {
                float dragPercent = -Input.touches[i].deltaPosition.x / Screen.width;
                if (dragPercent != 0)
                {
                    BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.Move(dragPercent);
                }
                return;
            }
        }
        // The finger was lifted without an up event reaching this area.
        _isDragging = false;
    }
}
