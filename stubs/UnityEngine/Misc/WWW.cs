// Stand-in for UnityEngine.WWW (headless): no network, so a request is done at once; a file:// URL of an existing file
// loads (nothing is decoded: its texture is blank, 8x8), any other request ends with an error and Unity's error texture (8x8).
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
            bool found = System.Uri.TryCreate(url, System.UriKind.Absolute, out var uri) && uri.IsFile && System.IO.File.Exists(uri.LocalPath);
            error = found ? null : "Cannot connect to destination host";
        }

        public string error { get; }

        public Texture2D texture => new Texture2D(8, 8);
    }
}
