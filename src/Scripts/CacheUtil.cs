/*
 * Saves and loads objects as JSON under Application.persistentDataPath. Save creates the folder
 * and overwrites the file, and Load returns default(T) when the file is missing.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 把对象以json存到persistentDataPath下的文件
/// </summary>
public static class CacheUtil
{
    public static void Save<T>(T obj, string file)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(file), JsonUtility.ToJson(obj));
    }

    /// <summary>
    /// 没有文件时返回默认值
    /// </summary>
    public static T Load<T>(string file)
    {
        string path = GetPath(file);
        if (!File.Exists(path))
        {
            return default(T);
        }
        // JsonUtility rules apply, so only fields it can serialize survive a save and load.
        return JsonUtility.FromJson<T>(File.ReadAllText(path));
    }

    private static string GetPath(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }
}
