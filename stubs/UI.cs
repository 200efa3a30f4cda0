// Stand-in for the Unity engine (headless): uGUI components that keep the values set on them (draw nothing).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Off also when an enabled CanvasGroup on the object or a parent has interactable off.</summary>
        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                if (t._gameObject.FindComponent(typeof(CanvasGroup)) is CanvasGroup g && g.enabled && !g.interactable)
                {
                    return false;
                }
            }
            return interactable;
        }
    }

    /// <summary>Clicked by the device stand-in through IPointerClickHandler.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Checks only IsInteractable and ignores eventData; Unity's Button also needs the
        /// component active and the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn { get; set; }

        /// <summary>
        /// Flips isOn with no value-changed event, unlike Unity's Toggle, which raises
        /// onValueChanged.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) isOn = !isOn;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>Holds a triangle stream of vertices.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();

        public void Clear() => _vertices.Clear();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_vertices);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => _vertices.AddRange(verts);
    }
}
