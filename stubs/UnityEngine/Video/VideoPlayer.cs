// Stand-in for UnityEngine.Video.VideoPlayer (headless): holds its settings; nothing is decoded, so it never gets prepared or reaches a loop point.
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

        public void Prepare() { }
        public void Play() { }
        public void Stop() { }
    }
}
