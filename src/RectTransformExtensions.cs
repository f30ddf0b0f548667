using UnityEngine;

public static class RectTransformExtensions
{
    public static Vector2 GetSize(this RectTransform rt)
    {
        return rt.rect.size;
    }

    public static float GetWidth(this RectTransform rt)
    {
        return rt.rect.width;
    }

    /// <summary>
    /// Resizes the rect by its sizeDelta, whatever its anchors are.
    /// </summary>
    public static void SetSize(this RectTransform rt, Vector2 size)
    {
        rt.sizeDelta += size - rt.rect.size;
    }

    public static void SetWidth(this RectTransform rt, float width)
    {
        rt.SetSize(new Vector2(width, rt.rect.height));
    }
}
