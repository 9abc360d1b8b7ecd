/*
 * Downloads a remote file once into the app's persistent data folder and reports completion
 * through a callback. The cache file name is derived from the URL, so repeat requests find the
 * file on disk. A call returns at once through the callback with `false` when the file is already
 * cached. Otherwise the oldest cached files are trimmed, and the file is fetched to a temporary
 * name and renamed when done.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.ComponentModel;
using UnityEngine;

public class DownloadManager
{
    /// <summary>
    /// Every cache file starts with this prefix, which `DeleteOldFiles` uses to find them.
    /// </summary>
    public static string PREFIX = "vdad_";
    public static string TMP = ".tmp";
    public static int MAX_CACHE_NUM = 20;

    private string localFile;
    private Action<bool> onCompletedAction;
    private string url;

    /// <summary>
    /// An empty or null url returns without ever invoking `onCompletedAction`.
    /// </summary>
    public void DownloadFile(string url, Action<bool> onCompletedAction)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        this.url = url;
        this.localFile = GetLocalFile(url);
        this.onCompletedAction = onCompletedAction;
        if (File.Exists(localFile))
        {
            // Cache hit: the callback runs synchronously, before `DownloadFile` returns.
            NotifyCompleted(false);
        } else
        {
            // Trimming runs before the new file exists, so the new file is not counted.
            DeleteOldFiles();
            DoDownload();
        }
    }

    void DoDownload()
    {
        var client = new WebClient();
        client.DownloadFileCompleted += OnDownloadCompleted;
        // Writing to the `.tmp` name keeps a partial download from passing the `File.Exists` check
        // in `DownloadFile`.
        client.DownloadFileAsync(new Uri (url), localFile + TMP);
    }

    public void OnDownloadCompleted (object sender, AsyncCompletedEventArgs e)
    {
        ((WebClient)sender).Dispose();
        // On a download error the rename and the callback are both skipped, and the `.tmp` file
        // stays.
        if (e == null || e.Error == null)
        {
            File.Move(localFile + TMP, localFile);
            NotifyCompleted (true);
        }       
    }

    /// <summary>
    /// Base64 of the UTF-8 url, with '/' replaced because it would act as a path separator, plus
    /// the url's extension. Example: a url ending in ".mp4" maps to
    /// "&lt;persistentDataPath&gt;/vdad_&lt;base64&gt;.mp4".
    /// </summary>
    public static string GetLocalFile (string url)
    {
        string extension = Path.GetExtension (url);
        var urlBytes = Encoding.UTF8.GetBytes (url);
        string filename = Convert.ToBase64String (urlBytes).Replace('/', '_');
        return Application.persistentDataPath + "/" + PREFIX + filename  + extension;
    }

    public static bool IsFileExit (string url)
    {
        string localFile = GetLocalFile (url);
        return File.Exists (localFile);
    }

    public void NotifyCompleted (bool isDownload)
    {
        if (onCompletedAction != null)
        {
            onCompletedAction (isDownload);
        }
    }

    /// <summary>
    /// Example: with 23 prefixed files, the 3 with the oldest LastWriteTime are deleted, leaving
    /// 20. `.tmp` files match the prefix and count too.
    /// </summary>
    public void DeleteOldFiles()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] files = dir.GetFiles(PREFIX +"*");

        if (files.Length > MAX_CACHE_NUM)
        {
            var sortedFiles = from f in files orderby f.LastWriteTime select f;

            var enumerator = sortedFiles.GetEnumerator();
            for (int i=0; i<sortedFiles.Count() - MAX_CACHE_NUM; i ++)
            {
                if (enumerator.MoveNext())
                {
                    enumerator.Current.Delete();
                }
            }
        }       
    }
}
