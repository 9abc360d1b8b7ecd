/*
 * Shows a free-coins reward that is granted however the dialog is dismissed: both the collect and
 * the close button add the coins with an animation and then close. Initialize takes the amount and
 * the wording variant from the context, falling back to 25 coins when there is no context.
 * DoOpenAction starts an endless rotation of the light image behind the reward.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsClamDialogContext : DialogContext
{
    public int coins { get; set; }
    public FreeCoinsType type { get; set; }
    public FreeCoinsClamDialogContext() : base(null)
    {

    }
}
public class FreeCoinsClamDialog : DialogBase<FreeCoinsClamDialogContext>
{
    [SerializeField] Button clamButton;
    [SerializeField] Button closeButton;

    [SerializeField] private Text titleText;
    [SerializeField] Text coinText;
    [SerializeField] private Text msgText;
    [SerializeField] private Image lightImage;
    
    
    int coins;

    public override DialogType DialogType
    {
        get { return DialogType.FreeCoinsClamDialog; }
    }
    
    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        // With a null context the amount is 25, and the title and message keep the text set in the
        // prefab.
        coins = dialogContext != null ? dialogContext.coins : 25;
        coinText.text = $"+{coins}";
        if (dialogContext != null)
        {
            // Only the Welcomback type gets the reward wording; every other type gets the video
            // wording.
            msgText.text = dialogContext.type == FreeCoinsType.Welcomback ? "Congratulations!" : "Thank you for watching!";
            titleText.text = dialogContext.type == FreeCoinsType.Welcomback ? "REWARD" : "FREE COINS";
        }

        clamButton.onClick.AddListener(OnClamClicked);
        closeButton.onClick.AddListener(OnCloseClicked);
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint_popup_show");
    }

    protected override void WillClose()
    {
        base.WillClose();
        clamButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
    }

    protected override void DoOpenAction()
    {
        base.DoOpenAction();
        LightImageAnim();
    }

    void OnClamClicked()
    {
        // 领取
        AddCoinsAnimate.AddCoins(coins, true, true);
        this.Close();
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint_popup_collect");
    }

    void OnCloseClicked()
    {
        // Closing grants the same coins as collecting; only the analytics event differs.
        AddCoinsAnimate.AddCoins(coins, true, true);
        Close();
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint_popup_close");
    }
    
    void LightImageAnim()
    {
        // Stored in the inherited tweener field rather than in a local.
        tweener = DOTween.Sequence();
        // Turns to 180 degrees on z over 3.8 s at constant speed; SetLoops(-1) repeats it without
        // end, each loop restarting from the initial rotation.
        tweener.Append(lightImage.transform.DORotate(new Vector3(0, 0, 180), 3.8f, RotateMode.Fast)
            .SetEase(Ease.Linear));
        tweener.SetLoops(-1);
    }
}
