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
