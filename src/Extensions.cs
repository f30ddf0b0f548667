using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
    /// <summary>
    /// Steps index on by one, back to 0 after the last item, and returns the item there.
    /// </summary>
    public static T CircularNext<T>(this IList<T> list, ref int index)
    {
        index++;
        if (index >= list.Count)
            index = 0;
        return list[index];
    }

    /// <summary>
    /// Puts the items in a random order, in place.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}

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
