// Stand-in for UnityEngine.WWW (headless): no network, so every request is done at once with an error and Unity's error texture (8x8).
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { }
        public Texture2D texture => new Texture2D(8, 8);
    }
}
