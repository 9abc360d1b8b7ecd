/*
 * Runs the level-clear dialog end to end: Initialize reads the level from the context, sets up the
 * labels and rewarded-video button, subscribes to ad events and awards first-clear diamonds, while
 * DoOpenAction plays the entry tweens. The rewarded video follows one chain: OnWatchAdClicked
 * starts the video, the Rewarded event sets isAdRewarded, and the Closed event lets AdClosed grant
 * coins or open the spin dialog. The next-level button then moves on and may show an in-house or
 * interstitial ad. WillClose sets isDestroy first, which makes late timer callbacks and ad events
 * do nothing, then removes handlers and kills the tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


public class LevelClearDialog : DialogBase<LevelClearDialogContext>
{
    [SerializeField]
    private Button feedbackButton;
    [SerializeField]
    private Image lightImage;
    [SerializeField]
    private GameObject levelImage;
    [SerializeField]
    private Button nextLevelButton;
    [SerializeField]
    private Button levelListButton;
    [SerializeField]
    private Text nextLevelText;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text explainText;
    [SerializeField]
    private ParticleSystem levelClearParticle;

    [Header("Video ad")]
    [SerializeField]
    public Button watchVideoBtn;
    [SerializeField]
    public Image videoImage;
    [SerializeField]
    public Image watchVideoLoading;
    [SerializeField]
    public Text coinText;
    [SerializeField]
    public Image coinImageInVideoBtn;
    [SerializeField]
    private Text reminderTextInVideoBtn;
    [SerializeField]
    private GameObject flashShadow;
    [SerializeField]
    private GameObject luckySpinContainer;
    [SerializeField]
    private LuckySpinButton luckySpin;
    [SerializeField]
    private Sprite boxIcon;
    /// <summary>
    /// Only a starting value: SetVideoButtonType replaces it, and it decides both the button layout
    /// and what AdClosed grants.
    /// </summary>
    private GiftType mCurGiftType = GiftType.Coin_25;
    [SerializeField]
    protected ParticleSystem videoImageParticle;
    private int diamondCount = 1;
    /// <summary>
    /// Holds diamondCount until Initialize has played the first-clear animation, then is reset to
    /// 0, which tells the DoOpenAction callback not to play it a second time.
    /// </summary>
    private int willAddDiamonds;
    private int currentLevelOrder;
    private string currentLevelName;
    /// <summary>
    /// Set by the Rewarded event and checked by AdClosed; only a video that ended with a reward
    /// grants anything when it closes.
    /// </summary>
    private bool isAdRewarded = false;
    private bool isAdButtonClicked = false;
    private bool isShowAdBtn = false;
    private bool isChapterEnd = false;
    private bool isLoaded = false;
    private bool isLastLevel = false;
    private Sequence animTweener;
    private Sequence buttonSeq;
    private Sequence watchVideo;
    private Sequence lightTweener;
    /// <summary>
    /// Set first thing in WillClose so that timer callbacks and ad events arriving after closing
    /// return early instead of touching the UI.
    /// </summary>
    private bool isDestroy = false;


    [Header("Float Video ad")]
    [SerializeField]
    public GameObject[] floatVideoAdPositions;

    #region Properties
    bool isInHouseAdShown = false;

    public override DialogType DialogType { get { return DialogType.LevelClearDialog; } }
    #endregion


    #region Public methods
    /// <summary>
    /// The order of steps matters: the level order, chapter-end flag and diamond count must be set
    /// before SetViewStatus and RegEvents, because both read them.
    /// </summary>
    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        currentLevelOrder = dialogContext.LevelOrder;
        currentLevelName = dialogContext.LevelName;
        // Decides between the chapter-clear and level-clear ad events and the double-coin reward
        // in every later step.
        isChapterEnd = UserStrategy.IsChapterEnd(currentLevelOrder);
        isLastLevel = dialogContext.IsLastLevel;
        diamondCount = RewardsManager.GetRewardDiamondsByLevel(currentLevelOrder);
        willAddDiamonds = diamondCount;
        SetViewStatus();

        RegEvents();

        explainText.text = GameData.GetLevelInfoByOrder(currentLevelOrder).Explain;

        ShowAdsIfNeeded();



        // On a first clear the reward label is shown and the diamond animation runs now; 0.6 s
        // after it finishes, the label scales and fades out over 0.5 s, unless the dialog has
        // closed in the meantime.
        if (dialogContext.IsFirstPassed)
        {
            rewardText.gameObject.SetActive(true);

            PlayAddDiamondsAnim(willAddDiamonds, () =>
                {
                    if (!isDestroy)
                    {
                        Timer.Schedule(0.6f, () =>
                        {
                            if (rewardText != null)
                            {
                                rewardText.rectTransform.DOScale(0, 0.5f);
                                rewardText.DOFade(0, 0.5f);
                            }
                        }, this);
                    }
                }
            );

        }
        else
        {
            rewardText.gameObject.SetActive(false);
        }
        // Resetting to 0 here makes the DoOpenAction callback return early, so the diamonds
        // animate only once.
        willAddDiamonds = 0;


        FirebaseAnalyticsUtil.recordUserBehavior("Finish_show");
    }

    private void SetViewStatus()
    {
        levelText.text = string.Format("{0}", currentLevelOrder);
        // Immediately replaced below by "ALL LEVELS CLEARED" or "NEXT".
        nextLevelText.text = string.Format("{0}", currentLevelOrder - 1);
        rewardText.text = string.Format("+{0}", diamondCount);

        isShowAdBtn = UserStrategy.ShouldShowLevelClearAd(currentLevelOrder);
        // The ad source follows the chapter-end flag. When no video is loaded yet, the button
        // stays visible but disabled and shows the loading image until AdLoaded switches it on.
        isLoaded = isChapterEnd ? AppHintRewardAd.ChapterClear.IsLoadedWhenShow() : AppHintRewardAd.LevelClear.IsLoadedWhenShow();

        if (isShowAdBtn)
        {
            watchVideoBtn.gameObject.SetActive(true);
            watchVideoBtn.interactable = isLoaded;
            watchVideoLoading.gameObject.SetActive(!isLoaded);
            videoImage.gameObject.SetActive(isLoaded);
            Reg.PlatformAPI.ReportEvent("level_clear", "show_adbtn", isChapterEnd.ToString());
        }
        else
        {
            watchVideoBtn.gameObject.SetActive(false);
        }

        SetVideoButtonType();

        // Listeners are added on each Initialize; RemoveAllButtonHandlers in WillClose clears them
        // again.
        nextLevelButton.onClick.AddListener(OnNextButtonClicked);
        watchVideoBtn.onClick.AddListener(OnWatchAdClicked);
        levelListButton.onClick.AddListener(OnLevelListClicked);
        feedbackButton.onClick.AddListener(OnFeedbackClicked);

        if (isLastLevel)
        {
            nextLevelText.text = "ALL LEVELS CLEARED";
            nextLevelButton.gameObject.SetActive(true);
        }
        else
        {
            nextLevelText.text = "NEXT";
        }
    }

    /// <summary>
    /// Picks the gift for the video button and arranges its icon, text and spin container to match.
    /// A chapter end always gives DoubleCoins; any other level asks GiftManager.
    /// </summary>
    private void SetVideoButtonType()
    {
        if (isChapterEnd)
        {
            mCurGiftType = GiftType.DoubleCoins;
        }
        else
        {
            mCurGiftType = GiftManager.Instance.GetWinpageGiftType();
        }

        RectTransform btn_layout = luckySpinContainer.GetComponent<RectTransform>();
        RectTransform img_btn_layout = coinImageInVideoBtn.GetComponent<RectTransform>();


        switch (mCurGiftType)
        {
            case GiftType.SpinReward:
                if (luckySpin)
                {
                    luckySpin.SetLoop(true);
                }
                reminderTextInVideoBtn.text = "SPIN";
                coinImageInVideoBtn.gameObject.SetActive(false);
                coinText.gameObject.SetActive(false);
                luckySpinContainer.SetActive(true);
                // The spin container takes the coin image's x and is raised to y 40, while the
                // coin image and text are hidden.
                btn_layout.anchoredPosition = new Vector2(img_btn_layout.anchoredPosition.x, 40f);
                break;


            case GiftType.SpinReward_Box:
                if (luckySpin)
                {
                    luckySpin.SetLoop(true);
                }
                reminderTextInVideoBtn.text = "OPEN";
                luckySpinContainer.SetActive(false);
                coinText.gameObject.SetActive(false);

                // The box variant reuses the coin image slot with the box sprite, at 172x171 and y
                // 40.
                coinImageInVideoBtn.sprite = boxIcon;
                img_btn_layout.sizeDelta = new Vector2(172f, 171f);
                img_btn_layout.anchoredPosition = new Vector2(img_btn_layout.anchoredPosition.x, 40f);
                break;


            case GiftType.Coin_25:
            case GiftType.DoubleCoins:
                coinImageInVideoBtn.gameObject.SetActive(true);
                coinText.gameObject.SetActive(true);
                luckySpinContainer.SetActive(false);

                RectTransform coinText_layout = coinText.GetComponent<RectTransform>();
                coinText_layout.anchoredPosition = new Vector2(0f, coinText_layout.anchoredPosition.y);
                // For a chapter end the label shows twice the clear reward, e.g. diamondCount 3
                // gives "+6"; otherwise it shows the level-clear reward count from UserStrategy.
                coinText.text = string.Format("+{0}", isChapterEnd ? diamondCount * 2 : UserStrategy.GetLevelClearRewardCount());

                reminderTextInVideoBtn.text = "CLAIM";
                img_btn_layout.sizeDelta = new Vector2(130f, 130f);
                img_btn_layout.anchoredPosition = new Vector2(img_btn_layout.anchoredPosition.x, 65f);
                break;
        }
    }

    /// <summary>
    /// Maps the current gift type to its action: spin gifts open the spin dialog, coin gifts start
    /// the matching rewarded video, but only when that video is loaded.
    /// </summary>
    private void OnGiftGot()
    {
        switch (mCurGiftType)
        {
            case GiftType.SpinReward:
            case GiftType.SpinReward_Box:
                DialogManager.ShowDialog(DialogType.SpinRewardDialog, new SpinRewardDialogContext("level_clear"));
                break;

            case GiftType.Coin_25:
                if (AppHintRewardAd.LevelClear.IsLoadedWhenShow())
                {
                    VideoController.Instance.TryLookVideo("level_clear");
                }
                break;

            case GiftType.DoubleCoins:
                if (AppHintRewardAd.ChapterClear.IsLoadedWhenShow())
                {
                    VideoController.Instance.TryLookVideo("chapter_clear");
                }
                break;
        }
    }

    /// <summary>
    /// isDestroy is set before anything else so that callbacks arriving during teardown are
    /// ignored; after that the handlers, the floating ad and all four sequences are removed.
    /// </summary>
    protected override void WillClose()
    {
        isDestroy = true;

        RemoveAllButtonHandlers();
        UnRegEvents();

        if (dialogContext.FloatVideoAd != null)
        {
            dialogContext.FloatVideoAd.Destroy();
        }
        animTweener.Kill(false);
        animTweener = null;
        buttonSeq.Kill(false);
        buttonSeq = null;
        watchVideo.Kill(false);
        watchVideo = null;
        lightTweener.Kill(false);
        lightTweener = null;
        base.WillClose();
    }

    /// <summary>
    /// Left empty, so the back or escape key does not close this dialog.
    /// </summary>
    public override void OnEscapeClose()
    {
    }
    #endregion

    #region Events
    /// <summary>
    /// Subscribes to only one set of ad events, chosen by isChapterEnd. Each handler is given by
    /// name as a string that matches a method of this class below, so renaming one of those methods
    /// means changing its string here and in UnRegEvents.
    /// </summary>
    private void RegEvents()
    {
        if (isChapterEnd)
        {
            Reg.EventDispatcher.AddEventListener(AppEventType.ChapterClearLoaded, "OnChapterClearLoaded", this);
            Reg.EventDispatcher.AddEventListener(AppEventType.ChapterClearRewarded, "OnChapterClearRewarded", this);
            Reg.EventDispatcher.AddEventListener(AppEventType.ChapterClearClosed, "OnChapterClearClosed", this);
        }
        else
        {
            Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearLoaded, "OnLevelClearLoaded", this);
            Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearRewarded, "OnLevelClearRewarded", this);
            Reg.EventDispatcher.AddEventListener(AppEventType.LevelClearClosed, "OnLevelClearClosed", this);
        }
    }

    /// <summary>
    /// Removes both sets whichever one was added, so it can be called from WillClose and from
    /// either Closed handler without tracking which set is active.
    /// </summary>
    private void UnRegEvents()
    {
        // Level
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearLoaded, "OnLevelClearLoaded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearRewarded, "OnLevelClearRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearClosed, "OnLevelClearClosed", this);

        // Chapter
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChapterClearLoaded, "OnChapterClearLoaded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChapterClearRewarded, "OnChapterClearRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ChapterClearClosed, "OnChapterClearClosed", this);
    }

    private void RemoveAllButtonHandlers()
    {
        nextLevelButton.onClick.RemoveAllListeners();
        watchVideoBtn.onClick.RemoveAllListeners();
        levelListButton.onClick.RemoveAllListeners();
        feedbackButton.onClick.RemoveAllListeners();
    }
    #endregion
    /// <summary>
    /// Setting the scale to Vector3.forward (0,0,1) collapses the buttons and level image in x and
    /// y, so they start invisible and the tweens below grow them to full size.
    /// </summary>
    protected override void DoOpenAction()
    {
        base.DoOpenAction();
        nextLevelButton.transform.localScale = Vector3.forward;
        levelListButton.transform.localScale = Vector3.forward;
        feedbackButton.transform.localScale = Vector3.forward;
        levelImage.GetComponent<CanvasGroup>().alpha = 0;
        levelImage.transform.localScale = Vector3.forward;
        UnityUtil.SetAlpha(lightImage, 0);

        CanvasGroup nextBtnCanvasGroup = nextLevelButton.GetComponent<CanvasGroup>();
        nextBtnCanvasGroup.alpha = 0;

        CanvasGroup levelBtnCanvasGroup = levelListButton.GetComponent<CanvasGroup>();
        levelBtnCanvasGroup.alpha = 0;

        // animation
        levelClearParticle.gameObject.SetActive(true);
        levelClearParticle.Play();
        // Fades the buttons in, pops in the level image, starts the light rotation, then shows the
        // reward text and counts the level number up; the total length grows with willAddDiamonds.
        animTweener = DOTween.Sequence();
        animTweener.Append(nextBtnCanvasGroup.DOFade(1f, 0.25f));
        animTweener.Join(levelBtnCanvasGroup.DOFade(1f, 0.25f));

        animTweener.Append(levelImage.transform.DOScale(1f, 0.55f).SetEase(Ease.OutBack));
        animTweener.Join(levelImage.GetComponent<CanvasGroup>().DOFade(1f, 0.2f));
        animTweener.AppendCallback(() =>
        {
            LightImageAnim();
        });
        animTweener.Append(lightImage.DOFade(1f, 0.15f));
        animTweener.Join(feedbackButton.transform.DOScale(Vector3.one, 0.1f));
        animTweener.AppendCallback(() =>
        {
            // willAddDiamonds is normally 0 by the time this callback runs, because Initialize has
            // already animated the diamonds.
            if (willAddDiamonds == 0)
            {
                return;
            }
            PlayAddDiamondsAnim(willAddDiamonds, () =>
                {
                    if (rewardText != null)
                    {
                        rewardText.rectTransform.DOScale(1f, 0.25f);
                    }
                }
            );

        });
        animTweener.Append(rewardText.transform.GetComponent<CanvasGroup>().DOFade(1f, 0.25f));    
             
        animTweener.AppendInterval(1);
        // Counts the label from the previous level to the current one over 0.6 s, e.g. level 5
        // shows 4 and then 5; this runs alongside the 1 s interval.
        var number = currentLevelOrder - 1;
        animTweener.Join(
            DOTween.To(() => { return number; },
                       (x) => { number = x; levelText.text = number.ToString(); },
                       currentLevelOrder, 0.6f));

        // Evaluated once, when the sequence is built, not when it plays, so it uses whatever
        // willAddDiamonds holds at that moment.
        animTweener.AppendInterval(this.willAddDiamonds * 0.1f);
        animTweener.Append(rewardText.transform.GetComponent<CanvasGroup>().DOFade(0, 0.3f));

        // Starts at once, in parallel with animTweener. With the ad button, the particles and the
        // endless double pulse start first, and the next and list buttons grow in only after 3 s,
        // which gives the video button a head start.
        buttonSeq = DOTween.Sequence();

        if (isShowAdBtn)
        {
            buttonSeq.AppendCallback(() =>
            {
                videoImageParticle.gameObject.SetActive(true);
                videoImageParticle.Play();
            });
            buttonSeq.AppendCallback(() =>
            {
                watchVideo = DOTween.Sequence();
                watchVideo.AppendInterval(0.5f);
                watchVideo.Append(watchVideoBtn.gameObject.transform.DOScale(1.1f, 0.2f));
                watchVideo.Append(watchVideoBtn.gameObject.transform.DOScale(1f, 0.2f));
                watchVideo.AppendInterval(0.1f);
                watchVideo.Append(watchVideoBtn.gameObject.transform.DOScale(1.1f, 0.2f));
                watchVideo.Append(watchVideoBtn.gameObject.transform.DOScale(1f, 0.2f));
                watchVideo.AppendInterval(0.1f);
                // -1 loops the pulse forever; OnWatchAdClicked or WillClose kills it.
                watchVideo.SetLoops(-1);
            });

            buttonSeq.AppendInterval(3.0f);
            buttonSeq.Append(nextLevelButton.transform.DOScale(1f, 0.3f));
            buttonSeq.Join(levelListButton.transform.DOScale(1f, 0.3f));
            buttonSeq.Join(nextBtnCanvasGroup.DOFade(1f, 0.5f));
            buttonSeq.Join(levelBtnCanvasGroup.DOFade(1f, 0.5f));
        }
        else
        {
            buttonSeq.Append(nextLevelButton.transform.DOScale(1f, 0.5f));
            buttonSeq.Join(levelListButton.transform.DOScale(1f, 0.5f));
            buttonSeq.Join(nextBtnCanvasGroup.DOFade(1f, 0.5f));
            buttonSeq.Join(levelBtnCanvasGroup.DOFade(1f, 0.5f));
        }
    }

    /// <summary>
    /// Closes straight away, with no exit animation.
    /// </summary>
    protected override void DoCloseAction()
    {
        DidClose();
    }

    #region Button Events
    private void OnLevelListClicked()
    {
        SoundHelper.Button();
        Close();
        // The level-list context is true when the cleared level is at or beyond the last level.
        SceneNavigator.ShowLevelListDialog(delegate ()
        {
            int levelCounts = GameData.GetLevelsCount();
            LevelListDialogContext context = new LevelListDialogContext(currentLevelOrder >= levelCounts);
            DialogManager.ShowDialog(DialogType.LevelListDialog, context);
        });

        Reg.PlatformAPI.ReportEvent("level_clear", "click_list", string.Empty);
        UserBehaviorUtil.TrackUserBehavior("level_clear", "click_list", currentLevelName);
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_list_click");
    }

    private void OnNextButtonClicked()
    {
        SoundHelper.Button();
        Close();
        int allLevelCount = GameData.GetLevelsCount();
        // After the final level, an in-house large-image ad is tried first; only if none is shown
        // does the level list open. Any other level loads the next game.
        if (allLevelCount == currentLevelOrder)
        {
            bool isShow = ShowInHouseAd();
            if (!isShow)
            {
                SceneNavigator.ShowLevelListDialog(delegate ()
                {
                    LevelListDialogContext levelContext = new LevelListDialogContext(currentLevelOrder >= allLevelCount);
                    DialogManager.ShowDialog(DialogType.LevelListDialog, levelContext);
                });
            }
        }
        else
        {
            SceneNavigator.GoGame(TransitionType.Blind);
        }

        // The interstitial is skipped if the player already pressed the video button or an
        // in-house ad was shown, including one shown a moment ago by ShowInHouseAd above.
        if (!isAdButtonClicked && !isInHouseAdShown)
        {
            TryShowAd();
        }

        Reg.EventDispatcher.DispatchEvent(AppEventType.NextLevelClick);

        Reg.PlatformAPI.ReportEvent("level_clear", "click_next", string.Empty);
        UserBehaviorUtil.TrackUserBehavior("level_clear", "next_level", currentLevelName);

        FirebaseAnalyticsUtil.recordUserBehavior("Finish_continue");
    }

    private void OnWatchAdClicked()
    {
        isAdButtonClicked = true;
        // Loading is checked again at click time, because the state read in SetViewStatus may be
        // out of date. When no video is ready nothing plays, but the tracking calls at the end
        // still run.
        isLoaded = isChapterEnd ? AppHintRewardAd.ChapterClear.IsLoadedWhenShow() : AppHintRewardAd.LevelClear.IsLoadedWhenShow();
        Reg.PlatformAPI.ReportEvent("level_clear", "click_adbtn", isChapterEnd.ToString());
        if (isLoaded)
        {
            // The flag is cleared before the video starts, so only this video's Rewarded event can
            // set it again.
            isAdRewarded = false;
            watchVideoBtn.interactable = false;
            // Stops the endless pulse so it does not keep animating a button that is now disabled.
            watchVideo.Kill(false);
            watchVideo = null;
            VideoController.Instance.TryLookVideo(isChapterEnd ? "chapter_clear" : "level_clear");

            string analyticsTagName = string.Empty;
            if (mCurGiftType == GiftType.SpinReward)
            {
                analyticsTagName = "Finish_luckyspin_click";
            }
            else if (mCurGiftType == GiftType.SpinReward_Box)
            {
                analyticsTagName = "Finish_luckybox_click";
            }
            else
            {
                analyticsTagName = "Finish_double_click";
            }
            FirebaseAnalyticsUtil.recordUserBehavior(analyticsTagName);
            
            
        }
        UserBehaviorUtil.TrackUserBehavior("level_clear", "watch_video", currentLevelName);

        RemoteAnalytics.LogLFVideoAdShow();
    }

    private void OnFeedbackClicked()
    {
        SoundHelper.Button();
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_feedback_click");
        DialogManager.ShowDialog(DialogType.PreferDialog,
            new PreferDialogContext(currentLevelOrder, "level_clear"));

        Reg.PlatformAPI.ReportEvent("game_page", "feedback",
            currentLevelOrder.ToString());

        UserBehaviorUtil.TrackUserBehavior("game", "feedback", true);
    }
    #endregion

    #region Events

    /// <summary>
    /// Acts only for the level-clear set; a chapter end listens to the chapter events.
    /// </summary>
    private void OnLevelClearLoaded(AppEvent data)
    {
        if (!isChapterEnd)
        {
            AdLoaded();
        }
    }

    private void OnLevelClearRewarded(AppEvent data)
    {
        AdRewarded();
    }

    private void OnLevelClearClosed(AppEvent data)
    {
        // Listeners are removed before the reward is granted, so further Loaded or Closed events
        // cannot show the button again or grant the reward twice.
        UnRegEvents();
        AdClosed();
    }

    private void OnChapterClearLoaded(AppEvent data)
    {
        if (isChapterEnd)
        {
            AdLoaded();
        }
    }

    private void OnChapterClearRewarded(AppEvent data)
    {
        AdRewarded();
    }

    private void OnChapterClearClosed(AppEvent data)
    {
        UnRegEvents();
        AdClosed();
    }
    #endregion

    #region Ad

    private void AdLoaded()
    {
        // Does nothing after closing, after a reward, or when this level has no ad button.
        if (isDestroy || isAdRewarded || !isShowAdBtn)
        {
            return;
        }
        watchVideoBtn.gameObject.SetActive(true);
        watchVideoBtn.interactable = true;
        watchVideoLoading.gameObject.SetActive(false);
        videoImage.gameObject.SetActive(true);
    }

    private void AdRewarded()
    {
        isAdRewarded = true;
        HideAdButton();
        Reg.PlatformAPI.ReportEvent("level_clear", "ad_rewarded", isChapterEnd.ToString());
    }


    /// <summary>
    /// Grants the reward only for a rewarded video on a dialog that is still open.
    /// </summary>
    private void AdClosed()
    {
        if(isDestroy)
			return;
        if (!isAdRewarded)
        {
            return;
        }
        HideAdButton();
        if(watchVideoBtn == null)
			return;
		if(isChapterEnd){
			// Chapter end: double diamonds, then the next-level step is scheduled after
			// diamondCount × 0.35 s, e.g. 3 diamonds gives 1.05 s.
			PlayAddDiamondsAnim(diamondCount * 2);
			this.InvokeRepeating("OnNextButtonClicked", (float)(diamondCount * 0.35), 0);
		}else{

			switch(mCurGiftType){
				case GiftType.Coin_25:{
														// Coin gift: the level-clear reward is animated, and
														// the next-level step follows after 0.1 s per coin.
														// Spin and box gifts open the spin dialog instead.
														PlayAddDiamondsAnim(UserStrategy.GetLevelClearRewardCount());
														this.InvokeRepeating("OnNextButtonClicked", (float)(UserStrategy.GetLevelClearRewardCount() * 0.1), 0);
												}
												break;
				
				default:{
					DialogManager.ShowDialog(DialogType.SpinRewardDialog, new SpinRewardDialogContext("level_clear"));
				}break;
			}
		}
		Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearLoaded, "OnLevelClearLoaded", this);
		Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearRewarded, "OnLevelClearRewarded", this);
		Reg.EventDispatcher.RemoveEventListener(AppEventType.LevelClearClosed, "OnLevelClearClosed", this);
	}

    private void HideAdButton()
    {
        // Null check guards against the button having already been destroyed when an ad event
        // arrives late.
        if (watchVideoBtn != null)
        {
            watchVideoBtn.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Utils
    private void LightImageAnim()
    {
        // Turns the light to -180 degrees at constant speed over 2.8 s, repeating forever until
        // WillClose kills it.
        lightTweener = DOTween.Sequence();
        lightTweener.Append(lightImage.transform.DORotate(new Vector3(0, 0, -180), 2.8f, RotateMode.Fast).SetEase(Ease.Linear));
        lightTweener.SetLoops(-1);
    }

    /// <summary>
    /// Every diamond or coin gain on this dialog goes through AddCoinsAnimate, and the callback
    /// runs when that animation calls it.
    /// </summary>
    private void PlayAddDiamondsAnim(int diamonds, TweenCallback callback = null)
    {
        AddCoinsAnimate.AddCoins(diamonds, callback);
    }

    void TryShowAd()
    {
        // Shows the interstitial only when UserStrategy allows it for this level. If none is
        // loaded, a load is requested for later instead. The same argument 2 is passed to the
        // check, the show and the load calls.
        if (UserStrategy.ShouldShowInterstialAd(currentLevelOrder))
        {
            if (AppInterstialAd.isAdLoadedWhenShow(2))
            {
                AppInterstialAd.ShowAd(2);
                // Records that an interstitial was shown and when, for use by code outside this
                // dialog.
                Reg.IsShowInterstitialAd = true;
                CPlayerPrefs.RecordInterstialShowTime();
                Reg.PlatformAPI.ReportEvent("level_clear", "inters", isChapterEnd.ToString());
                UserBehaviorUtil.TrackUserBehavior("level_clear", "intertitial_show", currentLevelName);
                FirebaseAnalyticsUtil.recordUserBehavior("Finish_interstitial_ad_show");
            }
            else
            {
                AppInterstialAd.LoadAd(2);
            }
        }
    }


    /// <summary>
    /// The floating video ad appears at once; the large-image in-house ad is tried 3 s later, on a
    /// timer tied to this dialog.
    /// </summary>
    void ShowAdsIfNeeded()
    {
        // Show HouseAd Float Video Ad
        ShowFloatVideoAd();

        // Show HouseAd Large Image Ad
        Timer.Schedule(3f, () =>
        {
            ShowInHouseAd();
        }, this);
    }

    bool ShowInHouseAd()
    {
        // Allows one showing per dialog; the return value tells OnNextButtonClicked whether an ad
        // is now on screen.
        if (isInHouseAdShown) return false;

        if (dialogContext != null && dialogContext.InHouseAdLargeImg != null && dialogContext.InHouseAdLargeImg.IsLoaded())
        {
            // Show Ad
            InHouseAdDialog.ShowAd(dialogContext.InHouseAdLargeImg);
            isInHouseAdShown = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    void ShowFloatVideoAd()
    {
        if (dialogContext.FloatVideoAd != null)
        {
            // Places the floating ad at one of the serialized anchor objects chosen at random.
            dialogContext.FloatVideoAd.ShowAtRandomPosition(floatVideoAdPositions);
        }
    }
    #endregion
}
