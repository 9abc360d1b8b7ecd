/// <summary>
/// Sound effects and background music, gated by GameOptions' switches
/// </summary>
public static class SoundHelper
{
    /// <summary>
    /// A sound name x becomes the resource path Sound/x.
    /// </summary>
    private const string SOUND_PATH = "Sound/{0}";

    public static void Button()
    {
        PlaySound(SoundConstants.BUTTON);
    }

    public static void DialogAppear()
    {
        PlaySound(SoundConstants.OPEN);
    }

    public static void Collect()
    {
        PlaySound(SoundConstants.DIAMANDCOLLECT);
    }

    public static void Illegal()
    {
        PlaySound(SoundConstants.ERROR);
    }

    public static void CorrectWord()
    {
        // CORRECT is used as a format string, filled here with 1.
        PlaySound(string.Format(SoundConstants.CORRECT, 1));
    }

    public static void Win()
    {
        PlaySound(SoundConstants.CLEAR);
    }

    /// <summary>
    /// Starts the background music when the music switch is on
    /// </summary>
    public static void StartWordBackground()
    {
        AudioManager audio = AudioManager.Instance;
        // The AudioManager null test comes first, so the options are read only when audio exists.
        if (audio != null && GameOptions.Instance.IsBgMusicOn)
        {
            audio.PlayWordBackgroundMusic();
        }
    }

    public static void StopBackgound()
    {
        // Stopping ignores the music switch, so music can be stopped even while it is switched
        // off.
        AudioManager audio = AudioManager.Instance;
        if (audio != null)
        {
            audio.StopWordBackgroundMusic();
        }
    }

    private static void PlaySound(string name)
    {
        AudioManager audio = AudioManager.Instance;
        // Every effect above comes through here, so the button-sound switch mutes all of them, not
        // only buttons.
        if (audio != null && GameOptions.Instance.IsBtnSoundOn)
        {
            audio.PlaySound(string.Format(SOUND_PATH, name));
        }
    }
}
