using UnityEngine;

/// <summary>
/// Helpers for UI transforms.
/// </summary>
public static class UITools
{
    /// <summary>
    /// Copies source's anchors, pivot, size, anchored position, rotation and scale onto target, so
    /// target covers the same rect when both share a parent.
    /// </summary>
    public static void CopyRectTransformParam(RectTransform target, RectTransform source)
    {
        target.anchorMin = source.anchorMin;
        target.anchorMax = source.anchorMax;
        target.pivot = source.pivot;
        target.sizeDelta = source.sizeDelta;
        target.anchoredPosition3D = source.anchoredPosition3D;
        target.localRotation = source.localRotation;
        target.localScale = source.localScale;
    }
}
