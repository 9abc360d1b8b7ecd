/*
 * Keeps arbitrary objects keyed by a format string.
 */
using System.Collections.Generic;

/// <summary>
/// 存放数据的类
/// </summary>
public class DataSource
{
    protected Dictionary<string, object> dict;

    public DataSource()
    {
        dict = new Dictionary<string, object>();
    }

    public void AddData(string format, object data)
    {
        // Uses the indexer, so a repeated format replaces the earlier value.
        dict[format] = data;
    }

    public object DataForFormat(string format)
    {
        // Missing formats give null, the same result as a stored null.
        return HasFormat(format) ? dict[format] : null;
    }

    public bool HasFormat(string format)
    {
        return dict.ContainsKey(format);
    }

    public void Clear()
    {
        dict.Clear();
    }
}
