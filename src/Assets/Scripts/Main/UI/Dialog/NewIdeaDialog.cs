/*
 * Collects a player's word idea and email for a level. Initialize fills the email field from the
 * "feedback_user_email" pref. Submit checks the email, saves it, and sends the idea only when the
 * word isn't blank and the level id is positive. Once the email passes, the dialog always closes
 * with a thank-you toast.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;

public class NewIdeaDialogContext : DialogContext {
    public int LevelId { get; private set; }

    public NewIdeaDialogContext(int levelId, string from = null)
        : base(from) {
        LevelId = levelId;
    }
}

public class NewIdeaDialog : DialogBase<NewIdeaDialogContext> {
    [SerializeField]
    private InputField wordInputField;
    [SerializeField]
    private InputField nameInputField;
    [SerializeField]
    private Button submitButton;
    [SerializeField]
    private Button closeButton;

    public override DialogType DialogType {
        get { return DialogType.NewIdeaDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        // 本地获取用户邮箱填在nameInputField里。
        string userEmail = CPlayerPrefs.GetString("feedback_user_email", null);
        if (!string.IsNullOrEmpty(userEmail)) {
            nameInputField.text = userEmail;
        }
        submitButton.onClick.AddListener(OnSubmitClicked);
        closeButton.onClick.AddListener(OnCloseClicked);
    }

    protected override void WillClose() {
        submitButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    void OnSubmitClicked() {
        SoundHelper.Button();
        string word = wordInputField.text;
        string userEmail = nameInputField.text;
        // An empty or invalid email shows a toast and returns, leaving the dialog open.
        if (string.IsNullOrEmpty(userEmail)) {
            Reg.PlatformAPI.ShowToast("Please input a email address.");
            return;
        }
        if (!IsValidEmail(userEmail)) {
            Reg.PlatformAPI.ShowToast("Email format is incorrect。");
            return;
        }
        //记住本地
        CPlayerPrefs.SetString("feedback_user_email", userEmail);
        // The email is saved before the word is checked, so it is remembered even when no idea is
        // sent.
        CPlayerPrefs.Save();
        // A blank word skips sending but still closes with the thank-you toast.
        if (!IsInvalid(word)) {
            int levelId = dialogContext.LevelId;
            if (levelId > 0) {
                FeedbackUtils.NewIdeaFeedbackj(levelId.ToString(), userEmail, word);
            }
        }
        Close();
        Reg.PlatformAPI.ShowToast("Thank you for your feedback!");
    }

    private bool IsInvalid(string text) {
        // True for null, empty, or whitespace-only text.
        return string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim());
    }

    //验证邮箱
    private bool IsValidEmail(string email) {
        return Regex.IsMatch(email, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
    }

    public void OnCloseClicked() {
        SoundHelper.Button();
        Close();
    }
}
