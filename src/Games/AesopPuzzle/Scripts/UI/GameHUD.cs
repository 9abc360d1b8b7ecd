/*
 * Runs the in-level heads-up display. Initialize wires button clicks and dispatcher events,
 * SetData fills the HUD for one level, and Dispose undoes both, so the calls go Initialize,
 * SetData for each level, then Dispose. The brain hint button charges coins only for a level's
 * first hint and then opens the hint dialog. The free hint button plays a rewarded video; the
 * reward flag set by one event is consumed by the close event to show a claim dialog. The hint
 * handlers read currentProgressInfo, so SetData must run before any hint click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class GameHUD : MonoBehaviour
{
    
    [SerializeField]
    private Button pauseButton;

    [SerializeField]
    private Button shopButton;
    
    [SerializeField]
    private Button askButton;
    
    [SerializeField]
    private Button feedbackButton;

    [SerializeField]
    private ExtendHintButton extendHintButton;

    [SerializeField]
    private Text brainCostText;
    
    [SerializeField]
    private FreeHintButton freeHintButton;
    
    [SerializeField]
    private Text missionText;

    [SerializeField]
    private HintWarnAnimation hintWarnAnimation;
    
    [SerializeField]
    private Image brainIcon;
    
    [SerializeField]
    private GameObject specialOfferEntry;
    
    private string screenshotPath = string.Empty;

    
    /// <summary>
    /// Set only by the FreeHintRewarded event. It is cleared by SetData, by clicks that open the
    /// free-coins dialog or start a video, and when the close event consumes it, so a claim needs a
    /// reward raised after the latest such click.
    /// </summary>
    private bool isFreeCoinRewarded = false;
    private LevelProgressInfo currentProgressInfo;

    private int currentLevelOrder;
    private int screenshotWidth;
    private int screenshotHeight;

    private Texture2D texture;

    public void Initialize()
    {
        pauseButton.onClick.AddListener(OnPauseClicked);
        shopButton.onClick.AddListener(OnShopClicked);
        askButton.onClick.AddListener(AskFriend);
        extendHintButton.BrainHintButton.onClick.AddListener(OnBrainClicked);

        freeHintButton.MyButton.onClick.AddListener(OnFreeHintClicked);
        feedbackButton.onClick.AddListener(OnFeedbackClicked);

        
        // Screenshot settings are read once here, and Screenshot uses the stored width and height,
        // so a later change in screen size is not picked up.
        screenshotPath = Reg.ImgSavedPath;
        screenshotWidth = Screen.width;
        screenshotHeight = Screen.height;
        
        // Handlers are registered by a string that matches each private method name below, so
        // renaming one of those methods means changing its string here and in Dispose as well.
        Reg.EventDispatcher.AddEventListener(AppEventType.UseBrain, "OnUseBrain", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.InputDeviceCollapse, "OnInputDeviceCollapse", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.FreeHintLoaded, "OnFreeHintLoaded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.FreeHintRewarded, "OnFreeHintRewarded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.FreeHintClosed, "OnFreeHintClosed", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ShowFloatIAPGuide, "ShowFloatIAPGuide", this);
    }

    public void Dispose()
    {
        // RemoveAllListeners clears every runtime listener on these buttons, not just the ones
        // added in Initialize.
        pauseButton.onClick.RemoveAllListeners();
        shopButton.onClick.RemoveAllListeners();
        extendHintButton.BrainHintButton.onClick.RemoveAllListeners();
        freeHintButton.MyButton.onClick.RemoveAllListeners();
        askButton.onClick.RemoveAllListeners();
        feedbackButton.onClick.RemoveAllListeners();

        Reg.EventDispatcher.RemoveEventListener(AppEventType.UseBrain, "OnUseBrain", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceExpand, "OnInputDeviceExpand", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.InputDeviceCollapse, "OnInputDeviceCollapse", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.FreeHintLoaded, "OnFreeHintLoaded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.FreeHintRewarded, "OnFreeHintRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.FreeHintClosed, "OnFreeHintClosed", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ShowFloatIAPGuide, "ShowFloatIAPGuide", this);
        // Released here, so SetData must run again before the hint handlers are used.
        currentProgressInfo = null;
    }

    /// <summary>
    /// Handles ShowFloatIAPGuide by revealing the special-offer entry and logging the show; the
    /// event's int data is not read.
    /// </summary>
    private void ShowFloatIAPGuide(AppEvent<int> evt)
    {
        specialOfferEntry.SetActive(true);
        FirebaseAnalyticsUtil.recordUserBehavior("iap_float_btn_show");
        IapEvent.LogFloatShow();
    }
    
    public void SetData(LevelProgressInfo progressInfo)
    {
        // Each level starts with no pending video reward.
        isFreeCoinRewarded = false;
        
        currentProgressInfo = progressInfo;
        currentLevelOrder = progressInfo.LevelOrder;

        // The ask-friend button appears from level 2 on and is hidden on level 1.
        askButton.gameObject.SetActive(currentLevelOrder > 1);
        extendHintButton.gameObject.SetActive(UserStrategy.ShouldShowHintBtn(currentLevelOrder));
        freeHintButton.gameObject.SetActive(UserStrategy.ShouldShowFreeHintBtn(currentLevelOrder));
        missionText.text = $"Level {currentLevelOrder}";
        LevelVO levelInfo = GameData.GetLevelInfoByOrder(currentProgressInfo.LevelOrder);
        // A level without clues gets a disabled brain button and no cost label. Otherwise the
        // label shows the cost for the current use count, and CheckBrain then adjusts the icon and
        // label.
        if (CollectionHelper.IsNullOrEmpty(levelInfo.Clues))
        {
            extendHintButton.BrainHintButton.interactable = false;
            brainCostText.gameObject.SetActive(false);
        }
        else
        {
            extendHintButton.BrainHintButton.interactable = true;
            brainCostText.gameObject.SetActive(true);
            brainCostText.text = $"{ConfigController.GetBrainHintCoinCount(currentProgressInfo.useBrainCount)}";
            CheckBrain(progressInfo);

        }
        // The special-offer entry follows the IAP guide time window, and the ShowFloatIAPGuide
        // event can turn it on later.
        specialOfferEntry.SetActive(IapStrategy.IsInIAPGuideShowTime());
    }

    /// <summary>
    /// Shows the brain icon and coin cost only before any brain hint is used, matching UseBrain,
    /// which charges only the first use. For example, useBrainCount 0 shows the icon and
    /// GetBrainHintCoinCount(0), while 2 hides the icon and empties the label.
    /// </summary>
    public void CheckBrain(LevelProgressInfo progressInfo)
    {
        brainIcon.gameObject.SetActive(progressInfo.useBrainCount <= 0);
        
        if (progressInfo.useBrainCount <= 0)
        {
            brainCostText.text = $"{ConfigController.GetBrainHintCoinCount(currentProgressInfo.useBrainCount)}";
        }
        else
        {
            brainCostText.text = string.Empty;
        }

    }
    
    /// <summary>
    /// Moves the hint buttons in or out; on entry it also rechecks whether the free hint button may
    /// be pressed.
    /// </summary>
    public void StartAnimation(bool isEnter)
    {
        DoAnimWith(extendHintButton.gameObject, isEnter);
        DoAnimWith(freeHintButton.gameObject, isEnter);


        if (isEnter)
        {
            TryShowFreeButton();
        }
    }

    /// <summary>
    /// Only active objects that carry a MoveAnimation are animated, and Dismiss gets no completion
    /// callback.
    /// </summary>
    private void DoAnimWith(GameObject go, bool isEnter)
    {
        if(go.activeSelf)
        {
            var moveAnimation = go.GetComponent<MoveAnimation>();
            if(moveAnimation != null)
            {
                if (isEnter)
                {
                    moveAnimation.Show();
                }
                else
                {
                    moveAnimation.Dismiss(null);
                }
            }
        }
    }
    
    private void OnPauseClicked()
    {
        SoundHelper.Button();
        var context = new DialogContext("main");
        DialogManager.ShowDialog(DialogType.PauseDialog, context, DialogShowOption.STACK);
        
        Reg.PlatformAPI.ReportEvent("game_page", "back", GameData.GetLevelName(GameData.CurrentLevel));
        UserBehaviorUtil.TrackUserBehavior("game", "back_home", true);
        FirebaseAnalyticsUtil.recordUserBehavior("Play_head_pause");
    }

    private void OnSettingsClicked()
    {
        SoundHelper.DialogAppear();
        
        var context = new DialogContext("main");
        DialogManager.ShowDialog(DialogType.SettingsDialog, context, DialogShowOption.STACK);
        
        UserBehaviorUtil.TrackUserBehavior("game", "setting", true);
    }

    private void OnShopClicked()
    {
        SoundHelper.Button();
        
        FirebaseAnalyticsUtil.recordUserBehavior("Play_head_coins");

        var context = new DialogContext("main");
        DialogManager.ShowDialog(DialogType.ShopDialog, context, DialogShowOption.STACK);
        
        Reg.PlatformAPI.ReportEvent("game_page", "click_shop", GameData.GetLevelName(GameData.CurrentLevel));
        UserBehaviorUtil.TrackUserBehavior("game", "coin_shop", true);
    }

    private void OnBrainClicked()
    {
        FirebaseAnalyticsUtil.recordUserBehavior("Play_brain_click");
        
        UseBrain(false);
    }
    
    /// <summary>
    /// The brain button calls this with isFree false, and OnUseBrain passes the event's flag.
    /// useCount keeps the count from before ClickBrain is dispatched, while the dialog also gets
    /// useBrainCount read afterwards, so it receives both values.
    /// </summary>
    private void UseBrain(bool isFree)
    {
        int useCount = currentProgressInfo.useBrainCount;
        bool use = true;
        
        LevelVO levelInfo = GameData.GetLevelInfoByOrder(currentProgressInfo.LevelOrder);
        if (isFree)
        {
            // On the free path, a level with no clues gets a toast and no dialog. ClickBrain is
            // dispatched only while clues remain: with 3 clues and useCount 3 the dispatch is
            // skipped, but the dialog still opens.
            if (levelInfo.Clues.Length == 0)
            {
                use = false;
                Reg.PlatformAPI.ShowToast("Can not find available clue.");
                return;
            }
            
            if (useCount < levelInfo.Clues.Length)
                Reg.EventDispatcher.DispatchEvent(AppEventType.ClickBrain, use);
        }
        else
        {
            // On the paid path, coins are taken only when no hint has been used in this level yet.
            // With useBrainCount above 0, nothing is charged or dispatched and the dialog opens
            // directly.
            if (currentProgressInfo.useBrainCount == 0)
            {
                var coinCost = ConfigController.GetBrainHintCoinCount(0);
                // Example: if the cost is 60 and the player has 40 coins, use becomes false,
                // ClickBrain carries false and no dialog opens. With 100 coins and clues present,
                // 60 are subtracted before the dispatch.
                if (CurrencyManager.CoinCount >= coinCost)
                {
                    if (levelInfo.Clues.Length == 0)
                    {
                        use = false;
                        Reg.PlatformAPI.ShowToast("Can not find available clue.");
                        return;
                    }
                    else
                        CurrencyManager.SubCoins(coinCost);
                }
                else
                {
                    use = false;
                }

                Reg.EventDispatcher.DispatchEvent(AppEventType.ClickBrain, use);
            }
        }
         
        if (use)
        {
            DialogManager.ShowDialog(DialogType.HintDialog, new HintDialogContext(levelInfo.Clues, currentProgressInfo.useBrainCount, useCount, "main"), DialogShowOption.STACK);

        }
    }

    private void OnFreeHintClicked()
    {
        SoundHelper.Button();
        // This preference, which defaults to true, decides whether the free-coins dialog opens
        // instead of a video.
        if (CPlayerPrefs.GetBool("is_clue_free_coin_show", true))
        {
            var context = new DialogContext("game");
            DialogManager.ShowDialog(DialogType.FreeCoinsDialog, context, DialogShowOption.STACK);
            isFreeCoinRewarded = false;
        }
        else
        {
            // A video plays only if the ad is loaded. The reward counter is adjusted before it
            // starts, and the flag is cleared so only a reward event raised after this click
            // counts.
            if (AppHintRewardAd.FreeHint.IsLoadedWhenShow())
            {
                MonoSingleton<FreeCoinRewardUtil>.Instance.AdjustCounterOnWatching();
                isFreeCoinRewarded = false;
                
                VideoController.Instance.TryLookVideo("free_coins");
                
                Reg.PlatformAPI.ReportEvent("game_page", "freehint", "click_success");
                UserBehaviorUtil.TrackUserBehavior("game", "free_coins", true);
                FirebaseAnalyticsUtil.SendEvent("free_coin_click", string.Empty);
                FirebaseAnalyticsUtil.recordUserBehavior("Play_freehint");
            }
            else
            {
                Reg.PlatformAPI.ShowToast("Ads Not Ready!");
            }
        }
        // The button is disabled after every click, whichever branch ran. TryShowFreeButton
        // re-enables it on FreeHintLoaded or when StartAnimation enters.
        freeHintButton.SetInteractable(false);
    }

    private void OnFeedbackClicked()
    {
        SoundHelper.Button();
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_click");
        
        DialogManager.ShowDialog(DialogType.PreferDialog, new PreferDialogContext(currentLevelOrder, "level_clear"), DialogShowOption.STACK);
        
        Reg.PlatformAPI.ReportEvent("game_page", "feedback", currentLevelOrder.ToString());
        UserBehaviorUtil.TrackUserBehavior("game", "feedback", true);

    }

    public void TryShowFreeButton()
    {
        // Both checks must pass, an ad loaded and the user strategy allowing free hints, and the
        // show is reported only when the button is enabled.
        if (AppHintRewardAd.FreeHint.IsLoadedWhenShow() && UserStrategy.ShouldLoadFreeHint())
        {
            freeHintButton.SetInteractable(true);            
            Reg.PlatformAPI.ReportEvent("game_page", "freehint", "show");
        }
        else
        {
            freeHintButton.SetInteractable(false);
        }
    }
    
    /// <summary>
    /// The event data picks the free or paid path of UseBrain.
    /// </summary>
    private void OnUseBrain(AppEvent<bool> evt)
    {
        UseBrain(evt.Data);
    }
    
    private void OnInputDeviceExpand(AppEvent evt)
    {

    }
    
    private void OnInputDeviceCollapse(AppEvent evt)
    {
    }
    
    private void AskFriend()
    {
        // Passes the level id for GameData.CurrentLevel rather than currentLevelOrder.
        Reg.PlatformAPI.AskFriend(GameData.GetLevelIdByOrder(GameData.CurrentLevel).ToString());
        
        Reg.PlatformAPI.ReportEvent("game_page", "askFriend", String.Empty);
        FirebaseAnalyticsUtil.recordUserBehavior("Play_ask_friend");
    }

    /// <summary>
    /// Waits 0.2 s, then waits for the end of the frame so ReadPixels reads the finished frame, and
    /// copies the whole screen into an RGB24 texture. After a further 0.8 s it applies the texture,
    /// encodes it as JPG and saves it as level_&lt;n&gt;.png under the saved-image path. A saved
    /// file is shared; if saving fails, the app is shared instead.
    /// </summary>
    private IEnumerator Screenshot()
    {
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForEndOfFrame();
        texture = new Texture2D(screenshotWidth, screenshotHeight, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, screenshotWidth, screenshotHeight), 0, 0, false);
        yield return new WaitForSeconds(0.8f);
        texture.Apply();
        yield return null;
        var name = $"level_{GameData.CurrentLevel}.png";
        var path = Path.Combine(screenshotPath, name);
        var img = texture.EncodeToJPG();
        yield return null;
        var isSuccess = FileUtil.SaveBin(path, img);
        if (isSuccess)
        {
            Reg.PlatformAPI.ShareImg(path);
        }
        else
        {
            Reg.PlatformAPI.ShareApp();
        }
    }
    
    /// <summary>
    /// Rechecks the free hint button once an ad has loaded.
    /// </summary>
    private void OnFreeHintLoaded(AppEvent evt)
    {
        Reg.PlatformAPI.PrintLog("OnFreeHintLoaded");
        TryShowFreeButton();
    }

    /// <summary>
    /// Only records the reward; the claim dialog waits for OnFreeHintClosed.
    /// </summary>
    private void OnFreeHintRewarded(AppEvent evt)
    {
        isFreeCoinRewarded = true;
    }
    
    private void OnFreeHintClosed(AppEvent evt)
    {
        // The claim dialog appears once per rewarded video, because the flag is cleared and a
        // later close without a new reward shows nothing.
        if (isFreeCoinRewarded)
        {
            isFreeCoinRewarded = false;
            
            DialogManager.ShowDialog(DialogType.FreeCoinsClamDialog, 
                new FreeCoinsClamDialogContext()
                {
                    coins = MonoSingleton<FreeCoinRewardUtil>.Instance.GetRewardNum(),
                    type= FreeCoinsType.VideoReward
                }, DialogShowOption.STACK);
            isFreeCoinRewarded = false;
        }
    }
}
