/*
 * Opens the new-idea dialog for the current level with source "shop" on click, then reports the
 * click to the platform, user-behaviour tracking and Firebase analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewIdeaItem : MonoBehaviour
{
    [SerializeField]
    private Button feedbackButton;
    public RectTransform MyTransform;
    public void OnFeedbackClicked()
    {
        SoundHelper.Button();
        int currentLevel = GameData.CurrentLevel;
        var context = new NewIdeaDialogContext(currentLevel, "shop");
        DialogManager.ShowDialog(DialogType.NewIdeaDialog, context);
        Reg.PlatformAPI.ReportEvent("game_page", "new_idea", currentLevel.ToString());
        UserBehaviorUtil.TrackUserBehavior("game", "newidea", true);
        FirebaseAnalyticsUtil.recordUserBehavior("Store_feedback_click");
    }

}
