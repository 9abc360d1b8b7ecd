/*
 * Array and list helpers: an Array.Find wrapper, a null-or-empty test for string arrays and an
 * in-place Fisher–Yates shuffle.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 集合工具
/// </summary>
public static class CollectionHelper
{
    public static T Find<T>(T[] array, Predicate<T> match)
    {
        return Array.Find(array, match);
    }

    public static bool IsNullOrEmpty(string[] array)
    {
        return array == null || array.Length == 0;
    }

    /// <summary>
    /// 原地打乱
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // The int Range excludes its upper bound, so j runs from 0 to i and an element may
            // stay put. With 3 items, i takes 2 and then 1.
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
