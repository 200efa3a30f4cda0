using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes a UI element's pointer down and up on to whoever subscribed (move buttons, the view
/// area, the zoom dial).
/// </summary>
public class PointerHandleEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public event Action<PointerEventData> OnDown;
    public event Action<PointerEventData> OnUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnUp != null)
        {
            OnUp(eventData);
        }
    }
}
