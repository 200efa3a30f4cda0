// Stand-in for the Odin Inspector editor plug-in: its attributes do nothing here; SerializedMonoBehaviour is a MonoBehaviour.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small = 0,
        Medium = 22,
        Large = 31,
        Gigantic = 62
    }

    /// <summary>
    /// This is a plain MonoBehaviour here, without Odin's serializer. Instantiate therefore copies
    /// only Unity-style fields, and a field such as a Dictionary stays shared with the original
    /// instead of being rebuilt.
    /// </summary>
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name) { }
        public ButtonAttribute(string name, ButtonSizes buttonSize) { }
    }

    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName) { }
    }

    public class GUIColorAttribute : Attribute
    {
        public GUIColorAttribute(string getColor) { }
        public GUIColorAttribute(float r, float g, float b, float a = 1f) { }
    }

    public class HorizontalGroupAttribute : Attribute
    {
    }

    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text) { }
    }

    public class LabelWidthAttribute : Attribute
    {
        public LabelWidthAttribute(float width) { }
    }

    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool HideAddButton { get; set; }
        public bool HideRemoveButton { get; set; }
        public bool Expanded { get; set; }
    }

    public class OnInspectorGUIAttribute : Attribute
    {
        public OnInspectorGUIAttribute(string action, bool append) { }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class RequiredAttribute : Attribute
    {
        public RequiredAttribute() { }
        public RequiredAttribute(string errorMessage) { }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, bool animate) { }
        public ShowIfAttribute(string condition, object optionalValue) { }
    }

    public class ShowInInspectorAttribute : Attribute
    {
    }

    public class TabGroupAttribute : Attribute
    {
        public TabGroupAttribute(string group, string tab) { }
    }

    public class ValueDropdownAttribute : Attribute
    {
        public ValueDropdownAttribute(string valuesGetter) { }
    }
}
