/*
 * Holds the user's background-music, button-sound, haptic and notification switches in a lazily
 * created singleton. The first three are loaded from and saved to CPlayerPrefs and default to on.
 * The notification state is read from and written to the platform API. Each setter writes only
 * when the value actually changes.
 */
using UnityEngine;
public class GameOptions
{
    private static GameOptions instance = null;

    private GameOptions()
    {
        this._isBgMusicOn = CPlayerPrefs.GetBool("options_bg_muisc_on", true);      
        this._isBtnSoundOn = CPlayerPrefs.GetBool("options_button_sound_on", true);
        this._isHapticOn = CPlayerPrefs.GetBool("options_haptic_on", true);
        this.isNotificationOn = Reg.PlatformAPI.IsNotificationOn();
    }
     
    public static GameOptions Instance
    {
        get
        {
            // Creation on first access is when the stored values and the platform notification
            // state are read.
            return instance ?? (instance = new GameOptions());
        }
    }
    /// BG music on or off.
    private bool _isBgMusicOn;
    public bool IsBgMusicOn
    {
        get
        {
            return _isBgMusicOn;
        }
        set
        {
            if (_isBgMusicOn != value)
            {
                _isBgMusicOn = value;
                CPlayerPrefs.SetBool("options_bg_muisc_on", _isBgMusicOn);
            }
        }
    }
    /// Button sound on or off.
    private bool _isBtnSoundOn;
    public bool IsBtnSoundOn
    {
        get
        {
            return _isBtnSoundOn;
        }
        set
        {
            if (_isBtnSoundOn != value)
            {
                _isBtnSoundOn = value;
                CPlayerPrefs.SetBool("options_button_sound_on", _isBtnSoundOn);
            }
        }
    }

    /// <summary>
    /// Each flag is flipped on its own rather than both being set to one value. For example, music
    /// on with sound off becomes music off with sound on.
    /// </summary>
    public void ToggleSound()
    {
        this.IsBgMusicOn = !this._isBgMusicOn;
        this.IsBtnSoundOn = !this._isBtnSoundOn;
    }

    /// Notification on or off.
    private bool isNotificationOn;
    public bool IsNotificationOn
    {
        get
        {
            return isNotificationOn;
        }
        set
        {
            if (isNotificationOn != value)
            {
                isNotificationOn = value;
                // The change is pushed to the platform instead of CPlayerPrefs, and the
                // constructor reads it back from there.
                Reg.PlatformAPI.SetIsNotificationOn(isNotificationOn);
            }
        }
    }

    /// Haptic on or off
    private bool _isHapticOn;
    public bool IsHapticOn
    {
        get
        {
            return _isHapticOn;
        }
        set
        {
            if (_isHapticOn != value)
            {
                _isHapticOn = value;
                CPlayerPrefs.SetBool("options_haptic_on", _isHapticOn);
            }
        }
    }

}
