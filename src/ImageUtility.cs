using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers for UI images.
/// </summary>
public static class ImageUtility
{
    /// <summary>
    /// Changes only the alpha. The tint stays.
    /// </summary>
    public static void SetAlpha(Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
