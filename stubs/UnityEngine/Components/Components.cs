// Stand-in for UnityEngine.Canvas, CanvasGroup, Camera, Animator, AudioSource, AudioListener, ParticleSystem and Screen (headless): state holders.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first live Camera, or a blank one made on first use.</summary>
        public static Camera main => FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();
    }

    /// <summary>No animation clips headless: states and parameters change nothing.</summary>
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        public void Play(string stateName) { }
    }

    /// <summary>No sound output headless; a clip plays until stopped.</summary>
    public class AudioSource : Behaviour
    {
        bool paused;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= paused; paused = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        /// <summary>No particles headless.</summary>
        public void Play() { }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }
}
