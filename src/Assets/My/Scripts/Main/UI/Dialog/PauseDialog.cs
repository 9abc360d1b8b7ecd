/*
 * Runs the pause menu. Initialize reads GameOptions to set the music and sound switch visuals,
 * then wires six buttons; WillClose unwires them all. The navigation handlers open the level list
 * or go home after closing the dialog at once. The toggle handlers flip a GameOptions flag, the
 * switch visual and any playback together. Each handler records an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 按到时的暂停界面
/// </summary>
public class PauseDialog : DialogBase<DialogContext> {
    [SerializeField]
    private UnityEngine.UI.Button levelListButton; 
    [SerializeField]
    private UnityEngine.UI.Button homeButton;       // 回首页
    [SerializeField]
    private UnityEngine.UI.Button continueButton;   // 继续游戏
    [SerializeField]
    private UnityEngine.UI.Button audioButton;  //音效
    [SerializeField]
    private UnityEngine.UI.Button musicButton;  //音乐
    [SerializeField]
    private UnityEngine.UI.Button closeButton;  //关闭

    /// <summary>
    /// Taken from the music and audio buttons in InitialButtonSwitch; both stay null until
    /// Initialize runs.
    /// </summary>
    private Switch musicBtnSwitch;
    private Switch audioBtnSwitch;

    public override DialogType DialogType {
        get { return DialogType.PauseDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        // The switches are fetched before any listener is added, because the toggle handlers use
        // them.
        InitialButtonSwitch();
        InitialButton();
    }

    //初始化按钮状态
    void InitialButtonSwitch() {
        // Both buttons must carry a Switch component, or the Reset calls below fail.
        musicBtnSwitch = musicButton.GetComponent<Switch>();
        audioBtnSwitch = audioButton.GetComponent<Switch>();

        musicBtnSwitch.Reset(GameOptions.Instance.IsBgMusicOn);
        audioBtnSwitch.Reset(GameOptions.Instance.IsBtnSoundOn);
    }

    //初始化按钮点击事件
    private void InitialButton() {
        levelListButton.onClick.AddListener(OnLevelListClick);
        homeButton.onClick.AddListener(() => {
            OnHomeClick();
        });
        continueButton.onClick.AddListener(() => {
            OnContinueClick();
        });
        audioButton.onClick.AddListener(OnAudioClick);
        musicButton.onClick.AddListener(OnMusicClick);
        closeButton.onClick.AddListener(OnCloseClick);
    }

    protected override void WillClose() {
        RemoveAllButtonHandlers();
        base.WillClose();
    }

    private void RemoveAllButtonHandlers() {
        levelListButton.onClick.RemoveAllListeners();
        homeButton.onClick.RemoveAllListeners();
        continueButton.onClick.RemoveAllListeners();
        audioButton.onClick.RemoveAllListeners();
        musicButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
    }

    #region button Handle

    /// <summary>
    /// 打开levellist界面
    /// </summary>
    private void OnLevelListClick() {
        SoundHelper.Button();
        // isFinalLevel is true once the current level reaches the total count, so the list opens
        // past the last level page. Example: level 24 of 24 opens the coming-soon page.
        LevelListDialogContext listContext = new LevelListDialogContext(GameData.CurrentLevel >= GameData.GetLevelsCount());
        { SceneNavigator.ShowLevelListDialog(); };
        // The list is stacked first, and then the pause dialog is removed immediately with no
        // close animation.
        DialogManager.ShowDialog(DialogType.LevelListDialog, listContext, DialogShowOption.STACK);
        this.CloseImmediate();

        FirebaseAnalyticsUtil.recordUserBehavior("Pause_list");
    }

    /// <summary>
    /// 回首页
    /// </summary>
    private void OnHomeClick() {
        SoundHelper.Button();
        // Closes at once, before navigating home with a Blind transition.
        this.CloseImmediate();       
        SceneNavigator.GoHome(TransitionType.Blind);
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_home");
    }

    private void OnContinueClick() {
        SoundHelper.Button();
        // Resumes play by using the animated Close.
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_play");
    }

    /// <summary>
    /// 音乐按钮的点击事件
    /// </summary>
    private void OnMusicClick() {

        // Reads the current flag and sets the opposite in three places: the switch visual,
        // GameOptions, and background playback. The event name then reports the new state, for
        // example "Pause_music_off".
        if (GameOptions.Instance.IsBgMusicOn) {
            musicBtnSwitch.Reset(false);
            GameOptions.Instance.IsBgMusicOn = false;
            SoundHelper.StopBackgound();
        } else {
            musicBtnSwitch.Reset(true);
            GameOptions.Instance.IsBgMusicOn = true;
            SoundHelper.StartWordBackground();
        }
        SoundHelper.Button();
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_music_" + (GameOptions.Instance.IsBgMusicOn ? "on" : "off"));
    }
    /// <summary>
    /// 音效按钮的点击事件
    /// </summary>
    private void OnAudioClick() {
        // Same flip as music, but there is no playback to start or stop; only the stored flag and
        // the visual change.
        if (GameOptions.Instance.IsBtnSoundOn) {
            audioBtnSwitch.Reset(false);
            GameOptions.Instance.IsBtnSoundOn = false;
        } else {
            audioBtnSwitch.Reset(true);
            GameOptions.Instance.IsBtnSoundOn = true;
        }
        SoundHelper.Button();
        //收集用户选择设置音效的行为
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_sound" + (GameOptions.Instance.IsBtnSoundOn ? "_on" : "_off"));
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnCloseClick() {
        // Closes without the button sound that the other handlers play.
        Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Pause_close");
    }
    #endregion
}
