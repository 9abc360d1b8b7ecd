// Stand-in for UnityEngine.Video.VideoPlayer (headless): holds its settings; nothing is decoded. Prepare() of a url that
// names an existing file sends prepareCompleted on the next frame; it never reaches a loop point.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

#pragma warning disable 67
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
#pragma warning restore 67

        public string url { get; set; }
        public bool isLooping { get; set; }
        public RenderTexture targetTexture { get; set; }

        public void Prepare()
        {
            if (System.IO.File.Exists(url))
            {
                EngineHost.RunOnNextFrame(() => prepareCompleted?.Invoke(this));
            }
        }
        public void Play() { }
        public void Stop() { }
    }
}
