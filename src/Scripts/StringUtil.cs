/*
 * Two string helpers: ordinal case-insensitive equality and removal of repeated characters.
 */
using System;
using System.Linq;

/// <summary>
/// 字符串工具
/// </summary>
public static class StringUtil
{
    public static bool IsEqualToIgnoreCase(this string text, string other)
    {
        return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 去掉重复字母（保留首次出现的顺序）
    /// </summary>
    public static string UniqueLetters(string text)
    {
        // Characters are compared exactly, so the check is case-sensitive: "Aabb" gives "Aab". A
        // null text throws.
        return new string(text.Distinct().ToArray());
    }
}
