/*
 * Writes bytes to a file after creating any missing folders. On failure it logs the message and
 * returns false instead of throwing.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 文件工具
/// </summary>
public static class FileUtil
{
    /// <summary>
    /// 写二进制文件，成功返回true
    /// </summary>
    public static bool SaveBin(string path, byte[] data)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
    }
}
