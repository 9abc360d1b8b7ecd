/*
 * Collects like or dislike feedback after a level is finished. The context carries a level order,
 * and Initialize turns it into a LevelVO through GameData, which the handlers read the Id from.
 * Like sends the feedback and shows a thank-you toast. Dislike sends the feedback and stacks a
 * FeedbackDialog for details. Close only records the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using static Reg;

public class PreferDialogContext : DialogContext {
    public int LevelOrder { get; private set; }

    public PreferDialogContext(int levelOrder, string from = null)
        : base(from) {

        LevelOrder = levelOrder;
    }
}

public class PreferDialog : DialogBase<PreferDialogContext> {
    [SerializeField]
    private Button dislikeButton;
    [SerializeField]
    private Button likeButton;
    [SerializeField]
    private Button closeButton;

    /// <summary>
    /// Resolved once in Initialize; each handler reads only its Id.
    /// </summary>
    private LevelVO levelVo;

    public override DialogType DialogType {
        get { return DialogType.PreferDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        // The dialogContext is dereferenced here, so this dialog needs a PreferDialogContext.
        levelVo = GameData.GetLevelInfoByOrder(dialogContext.LevelOrder);
        dislikeButton.onClick.AddListener(OnDislikeClicked);
        likeButton.onClick.AddListener(OnLikeClicked);
        closeButton.onClick.AddListener(OnCloseClicked);
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_show");     //完成关卡后反馈窗口出现
    }

    protected override void WillClose() {
        dislikeButton.onClick.RemoveAllListeners();
        likeButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    void OnDislikeClicked() {
        int levelId = levelVo.Id;
        // An Id of zero or below skips the feedback call, but the dialog still closes and the
        // tracking still runs.
        if (levelId > 0) {
            FeedbackUtils.Dislike(levelId.ToString());
        }
        Close();
        // The follow-up dialog gets the level Id, even a non-positive one, and is marked as coming
        // from "prefer".
        DialogManager.ShowDialog(DialogType.FeedbackDialog, new FeedbackDialogContext(levelId, "prefer"), DialogShowOption.STACK);
        //userbehavior
        UserBehaviorUtil.TrackUserBehavior("feedback", "dislike", allowRepeat: true);

        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_unlike");
    }

    void OnLikeClicked() {
        SoundHelper.Button();
        int levelId = levelVo.Id;
        if (levelId > 0) {
            // Same guard as dislike: no feedback is sent for an Id of zero or below.
            FeedbackUtils.Like(levelId.ToString());
        }
        Close();
        Reg.PlatformAPI.ShowToast("Thank you for your feedback!");
        UserBehaviorUtil.TrackUserBehavior("feedback", "like", allowRepeat: true);

        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_like");
    }

    void OnCloseClicked() {
        SoundHelper.Button();
        Close();
        UserBehaviorUtil.TrackUserBehavior("feedback", "close", allowRepeat: true);

        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_close");
    }

}
