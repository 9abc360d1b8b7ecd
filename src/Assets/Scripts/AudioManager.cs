/*
 * Plays one-shot effects through the soundEffect source and starts or stops a separate
 * background-music source. Effect clips are loaded from Resources by path, and the spin clip is
 * loaded once and reused.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    [SerializeField] private  AudioSource soundEffect;
 

    [SerializeField] private AudioSource wordBgmAudioSource;

    AudioClip clipLasttime;


    public void PlaySound(string path)
    {
        PlaySound(path, 1);
    }

    public void PlaySound(string path, float volume)
    {
        AudioClip clip = null;
        // Only the spin path is cached in clipLasttime; every other path calls Resources.Load on
        // each play.
        if ("Sound/Spin".Equals(path))
        {
            if (clipLasttime == null)
            {
                clipLasttime = Resources.Load<AudioClip>(path);
            }
            clip = clipLasttime;
        }
        else
        {
            clip = Resources.Load<AudioClip>(path);
        }
        // The volume is set on the AudioSource that GetComponent finds on this object, not through
        // the soundEffect field.
        GetComponent<AudioSource>().volume = volume;
       PlaySound(clip);
    }

    public void PlaySound(AudioClip clip)
    {  
       soundEffect.PlayOneShot(clip);
        
    }

    public void StopSound()
    {
        soundEffect.Stop();
    }

    public void PauseSound()
    {
        soundEffect.Pause();
    }

    public void ResumeSound()
    {
        soundEffect.UnPause();
    }

    /// <summary>
    /// Muting goes through the global AudioListener volume, so background music and effects are
    /// silenced together.
    /// </summary>
    public void MuteSound(bool muted)
    {
        if (muted)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayWordBackgroundMusic()
    {
        // The isPlaying check keeps repeated calls from restarting the track from its beginning.
        if (this.wordBgmAudioSource != null && !this.wordBgmAudioSource.isPlaying)
        {
            this.wordBgmAudioSource.Play();
        }
    }

    public void StopWordBackgroundMusic()
    {
        if (this.wordBgmAudioSource != null && this.wordBgmAudioSource.isPlaying)
        {
            this.wordBgmAudioSource.Stop();
        }
    }
}
