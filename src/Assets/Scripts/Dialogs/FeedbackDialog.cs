/*
 * Collects a feedback message and an optional name for a level. The name field is prefilled from
 * the saved "feedback_user_name" preference. Submitting saves the name back, and sends the message
 * through FeedbackUtils only when it is non-blank and the level id is positive. It then closes and
 * shows a thank-you toast. Analytics events are recorded on show, submit and close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackDialogContext : DialogContext
{
    /// <summary>
    /// A levelId of zero or below makes submit skip sending, though the name is still saved.
    /// </summary>
    public FeedbackDialogContext(int levelId, string from = null) : base(from)
    {
        this.LevelId = levelId;
    }

    public int LevelId { get; private set; }
}

public class FeedbackDialog : DialogBase<FeedbackDialogContext>
{
    [SerializeField]
    private InputField wordInputField;

    [SerializeField]
    private InputField nameInputField;

    [SerializeField]
    private Button submitButton;

    [SerializeField]
    private Button closeButton;

    public override DialogType DialogType
    {
        get { return DialogType.FeedbackDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        string userName = CPlayerPrefs.GetString("feedback_user_name", null);
        if (!string.IsNullOrEmpty(userName))
        {
            nameInputField.text = userName;
        }

        submitButton.onClick.AddListener(OnSubmitClicked);
        closeButton.onClick.AddListener(OnCloseClicked);

        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_submit_show");
    }

    protected override void WillClose()
    {
        submitButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        base.WillClose();
    }

    private void OnSubmitClicked()
    {
        SoundHelper.Button();
        string word = wordInputField.text;
        string name = nameInputField.text;
        // A whitespace-only name is stored as empty, so the next open leaves the name field
        // unfilled.
        if (IsInvalid(name))
        {
            name = string.Empty;
        }
        CPlayerPrefs.SetString("feedback_user_name", name);
        CPlayerPrefs.Save();
        if (!IsInvalid(word))
        {
            int levelId = dialogContext.LevelId;
            if (levelId > 0)
            {
                FeedbackUtils.Feedback(levelId.ToString(), name, word);
            }
        }
        this.Close();
        // The toast appears even when nothing was sent, for example with a blank message.
        Reg.PlatformAPI.ShowToast("Thank you for your feedback!");
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_submit_click");
    }

    private bool IsInvalid(string text)
    {
        // True for null, "" and whitespace-only text such as "   ".
        return string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim());
    }

    public void OnCloseClicked()
    {
        SoundHelper.Button();
        this.Close();
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_submit_close");
    }
}
