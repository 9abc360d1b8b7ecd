/*
 * Instantiates a Resources prefab with a fallback path, and sets only the alpha of a Graphic's
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity工具
/// </summary>
public static class UnityUtil
{
    /// <summary>
    /// 从Resources实例化path处的预制体，没有时用fallbackPath处的
    /// </summary>
    public static T Instantiate<T>(string path, string fallbackPath) where T : Object
    {
        T prefab = Resources.Load<T>(path);
        if (prefab == null)
        {
            prefab = Resources.Load<T>(fallbackPath);
        }
        // When neither path loads, prefab is null and Object.Instantiate throws.
        return Object.Instantiate(prefab);
    }

    public static void SetAlpha(this Graphic graphic, float alpha)
    {
        // Color is a struct, so it is copied, changed and assigned back. Assigning graphic.color.a
        // directly would not compile.
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }
}
