/*
 * Drives the in-game scene: Initialize sets up the HUD and the operation guide, subscribes its
 * handlers to the global event dispatcher and builds the current level's view from GameData.
 * Player actions arrive as events (hint, bomb, brain, next level). They are handled by spending
 * free items or coins and by updating levelView, gameHUD and the saved progress. When a level
 * ends, OnGameOver waits one second and records the win and analytics, then after a further 0.4 s
 * opens the level clear dialog with any preloaded ads. currentProgressInfo and levelView are
 * shared by all handlers and are replaced each time EnterLevel runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

/// <summary>
/// 主状态
/// </summary>
public class MainControlller : SceneBaseController<SceneContext>
{
    #region Inspector

    [SerializeField]
    private RectTransform levelViewContainer;

    [SerializeField]
    protected GameHUD gameHUD;

    /// <summary>
    /// 提示动画的预制体
    /// </summary>
    [SerializeField]
    private HintAnim hintAnimPrefab;

    /// <summary>
    /// 操作引导
    /// </summary>
    [SerializeField]
    protected OperationGuide operationGuide;

    /// <summary>
    /// 遮挡层
    /// </summary>
    [SerializeField]
    protected BlockLayer blockLayer;

    #endregion

    /// <summary>
    /// Replaced on every EnterLevel and read by the hint handlers and by the delayed game-over
    /// callback.
    /// </summary>
    private LevelView levelView;

    /** 当前正在玩的这一关的序号 **/
    private int currentLevelOrder;

    /** 当前正在玩的关卡的进度信息 **/
    private LevelProgressInfo currentProgressInfo;

    /// <summary>
    /// Display name from GameData.GetLevelName, used as the analytics label for level_finish and
    /// hint reports.
    /// </summary>
    private string currentLevelName;

    /// <summary>
    /// Handle of the pending one-second game-over callback, kept so a repeated GameOver or Dispose
    /// can stop it.
    /// </summary>
    private Coroutine coroutine;

    /** 插播视频广告 **/
    FloatVideoAd floatVideoAd;
    
    /// <summary>
    /// Created only when UserStrategy allows it and passed to the level clear dialog; otherwise it
    /// keeps any value set on an earlier level.
    /// </summary>
    InHouseAdLargeImg inHouseAdLargeImg;
    #region Method Override

    public override void Initialize(SceneContext context)
    {
        base.Initialize(context);

        gameHUD.Initialize();

        operationGuide.Init();

        // Registration comes before EnterLevel and the guide trigger, so the handlers are in place
        // when the first level starts.
        RegEvents();

        EnterLevel();
        
        GuideManager.TriggerGuide();
    }

    public override void Dispose()
    {
        RemoveEvents();

        // Stopping the pending game-over callback keeps it from calling levelView.OnGameOver after
        // the reference is cleared below.
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        if (null != InputDevicePanel.Instance)
        {
            InputDevicePanel.Instance.Dispose();
        }

        // Unlike EnterLevel, this only tells the view to dispose; its GameObject is not destroyed
        // here.
        if (null != levelView)
        {
            levelView.OnDispose();
            levelView = null;
        }

        AnimLayer.Instance.CurrentElement = null;

        gameHUD.Dispose();
        // Shows the block layer again, the opposite of the Hide at the end of EnterLevel, before
        // the base controller is disposed.
        blockLayer.Show();
        base.Dispose();
    }

    protected override void GoBack()
    {
        SceneNavigator.GoHome(TransitionType.Blind);
        UserBehaviorUtil.TrackUserBehavior("game", "back_key", true);
    }

    #endregion

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegEvents()
    {
        // Each listener is given as the name of a private handler in this class plus this
        // instance. RemoveEvents passes the same nine pairs, so a new listener needs a matching
        // line there.
        Reg.EventDispatcher.AddEventListener(AppEventType.GameWillFinish, "OnGameWillFinish", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.GameOver, "OnGameOver", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickHint, "OnHint", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickBomb, "OnBomb", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickBrain, "OnClickBrain", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.NextLevelClick, "OnGotoNextLevel", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.UseHintFree, "OnUseHintFree", this, false);

        Reg.EventDispatcher.AddEventListener(AppEventType.DialogOpened, "OnDialogOpened", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.DialogCleared, "OnDialogCleared", this, false);
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    private void RemoveEvents()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.GameWillFinish, "OnGameWillFinish", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.GameOver, "OnGameOver", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickHint, "OnHint", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickBomb, "OnBomb", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickBrain, "OnClickBrain", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.NextLevelClick, "OnGotoNextLevel", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.UseHintFree, "OnUseHintFree", this, false);

        Reg.EventDispatcher.RemoveEventListener(AppEventType.DialogOpened, "OnDialogOpened", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DialogCleared, "OnDialogCleared", this, false);
    }

    /// <summary>
    /// 进入下一关
    /// 
    /// 如果存在，则销毁上一关键盘
    /// 
    /// 销毁上一关的关卡视图
    /// 
    /// 清理动画层
    /// 
    /// 检查用户分组
    /// 
    /// 获取当前关的信息
    /// 
    /// 实例化当前关卡视图
    /// 
    /// 设置当前关卡信息
    /// 
    /// 重置操作引导，并显示操作引导
    /// 
    /// 隐藏遮挡层
    /// </summary>
    private void EnterLevel()
    {
        // The previous level's input panel and view are destroyed immediately rather than at the
        // end of the frame, so nothing from the old level remains when the new view is created
        // below.
        if (null != InputDevicePanel.Instance)
        {
            InputDevicePanel.Instance.Dispose();
            DestroyImmediate(InputDevicePanel.Instance.gameObject);
        }

        if (null != levelView)
        {
            levelView.OnDispose();
            DestroyImmediate(levelView.gameObject);
            levelView = null;
        }

        AnimLayer.Instance.Clear();

        // Runs before GameData.CurrentLevel and LevelProgressInfo are read below.
        GameData.CheckUserGroup(false);

        currentLevelOrder = GameData.CurrentLevel;

        currentProgressInfo = GameData.LevelProgressInfo;

        currentLevelName = GameData.GetLevelName(currentLevelOrder);
        
        levelView = InstantiateLevelView(currentProgressInfo.levelId);

        // worldPositionStays is false, so the prefab keeps its own local position, rotation and
        // scale inside the container.
        levelView.transform.SetParent(levelViewContainer, false);

        // The view, the HUD and the guide are all given the same progress object, so changes made
        // through one are seen by the others.
        levelView.OnCreate(currentProgressInfo);

        gameHUD.SetData(currentProgressInfo);
        gameHUD.StartAnimation(true);

        operationGuide.SetData(currentProgressInfo);
        operationGuide.IsActive = true;

        // The block layer hidden here is shown again by OnGameWillFinish when the level is about
        // to end.
        blockLayer.Hide();
        // Ads for the level clear dialog are prepared at level start, so they are available when
        // OnGameOver builds its context.
        PreLoadFloatVideoAds();
        PreLoadInHouseAdsInFinal();
        
        ShowIAPGuide();

        UserStrategy.ShowNotificationGuide();
    }

    /// <summary>
    /// 实例化关卡视图
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="defaultLevelId">预制体个数不足时的替代品</param>
    /// <returns></returns>
    private LevelView InstantiateLevelView(int levelId, int defaultLevelId = 1)
    {
        // Both paths follow Scenes/Level_{id}. For example, levelId 37 with the default gives
        // Scenes/Level_37 first and Scenes/Level_1 as the fallback.
        return UnityUtil.Instantiate<LevelView>(
                string.Format("Scenes/Level_{0}", levelId), string.Format("Scenes/Level_{0}", defaultLevelId));
    }

    #region EventHandler

    /// <summary>
    /// Blocks input and turns off the guide between the finishing move and the level clear dialog;
    /// the game-over callback hides the block layer again.
    /// </summary>
    private void OnGameWillFinish(AppEvent evt)
    {
        blockLayer.Show();
        operationGuide.IsActive = false;
    }

    private void OnGameOver(AppEvent<bool> evt)
    {
        // Computed before GameData.Win updates progress. With MaxPassedLevel 4 and level 5 just
        // won, 4 + 1 == 5 gives true, while replaying level 3 gives false.
        bool isFirstPassed = GameData.MaxPassedLevel + 1 == currentLevelOrder;

        gameHUD.StartAnimation(false);

        // Any earlier pending callback is stopped first, so only the latest GameOver event's
        // callback stays scheduled.
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        coroutine = Timer.Schedule(1.0f, () =>
        {
            levelView.OnGameOver();

            // On level 1, until is_all_guides_completed is set, the callback stops after
            // levelView.OnGameOver. No win is saved, nothing is reported and no dialog opens.
            if (currentLevelOrder == 1 && !CPlayerPrefs.GetBool("is_all_guides_completed", false))
            {
                return;
            }

            GameData.Win(currentLevelOrder);

            GameData.SaveProgress();

            // Packs the counts as illegal@hints, so 2 illegal moves and 1 hint give 2@1. Both
            // counts are read before UserBehaviour is reset below.
            string param_start = string.Format("{0}@{1}",
                UserBehaviour.Instance.GetIllegalCount(currentLevelOrder),
                UserBehaviour.Instance.GetUseHintCount(currentLevelOrder));

            Reg.PlatformAPI.ReportRealTimeEvent("level_finish", currentLevelName, param_start);

            JSONObject jsonObj = new JSONObject();
            jsonObj.Add("level_name", currentLevelName);
            jsonObj.Add("illegal", UserBehaviour.Instance.GetIllegalCount(currentLevelOrder));
            jsonObj.Add("use_hint_count", UserBehaviour.Instance.GetUseHintCount(currentLevelOrder));
            FirebaseAnalyticsUtil.SendEvent("level_finish", jsonObj.ToString());

            RemoteAnalytics.OnLevelFinish(currentLevelOrder);
            
            UserBehaviour.Instance.Reset();

            blockLayer.Hide();

            // This inner timer is not kept in coroutine, so the StopCoroutine calls in this class
            // do not affect it.
            Timer.Schedule(0.4f, () =>
            {
                // The context receives the values captured above plus whatever ads were preloaded;
                // either ad may still be null.
                var context = new LevelClearDialogContext(currentLevelOrder, currentLevelName,
                    GameData.IsLastLevel(currentLevelOrder), isFirstPassed, floatVideoAd, inHouseAdLargeImg);

                DialogManager.ShowDialog(DialogType.LevelClearDialog, context);
            }, this);
        }, this);
    }

    private void OnGotoNextLevel(AppEvent evt)
    {
        EnterLevel();
    }

    private void OnUseHintFree(AppEvent<Vector3> evt)
    {
        Vector3 hintPos = evt.Data;

        // Takes the free path, which still decrements the free hint count through AddHints(-1)
        // when a letter is revealed.
        UseHint(hintPos, true);
    }

    private void OnClickBrain(AppEvent<bool> evt)
    {
        // evt.Data tells whether the sender found enough coins; no coins are subtracted in this
        // handler.
        bool hasEnoughCoins = evt.Data;

        if (hasEnoughCoins)
        {
            // The use count is saved at once, and the HUD is refreshed from it.
            currentProgressInfo.useBrainCount++;

            GameData.SaveProgress();

            gameHUD.CheckBrain(currentProgressInfo);

            Reg.PlatformAPI.ReportEvent("game_page", "brain", GameData.GetLevelName(currentLevelOrder));

            UserBehaviorUtil.TrackUserBehavior("game", "use_brain", true);

            UserBehaviour.Instance.RecordUseHint(currentProgressInfo.LevelOrder);
            CPlayerPrefs.RecordUseHintOrBomb();
            CPlayerPrefs.CheckRecordFbEvent();
        }
        else
        {
            Reg.PlatformAPI.ReportEvent("game_page", "brain", "lack");

            DialogManager.ShowDialog(DialogType.ShopDialog, new DialogContext("main"));
        }
    }

    //炸弹提示
    private void OnBomb(AppEvent<Vector3> evt)
    {
        Vector3 hintPos = evt.Data;
        // A bomb reveals through the same path as a hint, with isFreeBomb set. No coins are
        // charged, and one free bomb is consumed on success.
        UseHint(hintPos, false, true);
    }

    /// <summary>
    /// 有免费提示时使用免费提示，否则消耗金币
    /// </summary>
    /// <param name="evt"></param>
    private void OnHint(AppEvent<Vector3> evt)
    {
        FirebaseAnalyticsUtil.recordUserBehavior("Play_hint");
        Vector3 hintPos = evt.Data;

        // Free hints are used first; coins are spent only once the free hint count is zero.
        if (CurrencyManager.GetFreeHintCount() > 0)
        {
            UseHint(hintPos, true);
        }
        else
        {
            UseHint(hintPos, false);
        }
    }

    #endregion

    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="isFree">是否是免费的</param>
    private void UseHint(Vector3 hintPos, bool isFree = false, bool isFreeBomb = false)
    {
        // Once HintLetter is as long as the answer, every position counts as revealed, so nothing
        // is charged or shown.
        if (currentProgressInfo.HintLetter.Length >= currentProgressInfo.LengthOfAnswer)
        {
            return;
        }

        int costCoins = 0;
        if (!isFree && !isFreeBomb)
        {
            // The price is checked up front but subtracted only after a letter is actually
            // appended below.
            costCoins = ConfigController.GetHintCoinCount();

            if (CurrencyManager.CoinCount < costCoins)
            {
                Reg.PlatformAPI.ReportEvent("game_page", "hint", "lack");
                DialogManager.ShowDialog(DialogType.ShopDialog, new DialogContext("main"));
                return;
            }
        }

        Vector3 screenPos = hintPos;
        // Finds the first position whose letter has fewer copies in HintLetter than occurrences in
        // Answer up to that position. For Answer APPLE and HintLetter AP: A gives count 1, total
        // 1; the first P gives 1, 1; the second P gives count 2, total 1, so position 2 is chosen.
        for (int i = 0; i < currentProgressInfo.LengthOfAnswer; i++)
        {
            var letter = currentProgressInfo.Answer[i];
            var count = currentProgressInfo.Answer.Substring(0, i + 1).Count(c => c == letter);
            var total = currentProgressInfo.HintLetter.Count(c => c == letter);

            if (total < count)
            {
                // The animation and the item or coin deduction happen only when AppendHintLetter
                // returns true.
                var canAppended = levelView.AppendHintLetter(i, letter);
                if (canAppended)
                {
                    var hintAnim = Instantiate<HintAnim>(hintAnimPrefab);
                    hintAnim.MyTransform.SetParent(levelView.transform, false);

                    levelView.RevealHint(hintAnim, i, screenPos);
                    if (!isFree && !isFreeBomb)
                    {
                        CurrencyManager.SubCoins(costCoins);
                        CPlayerPrefs.RecordUseHintOrBomb();
                        CPlayerPrefs.CheckRecordFbEvent();
                    }

                    if (isFreeBomb)
                    {
                        CurrencyManager.Subfreecount();
                    }

                    if (isFree)
                    {
                        CurrencyManager.AddHints(-1);
                    }
                }

                // Reporting runs for coin and bomb uses whenever a candidate position was found.
                if (!isFree)
                {
                    Reg.PlatformAPI.ReportEvent("game_page", "hint", GameData.GetLevelName(currentLevelOrder));

                    UserBehaviorUtil.TrackUserBehavior("game", "use_hint", true);

                    UserBehaviour.Instance.RecordUseHint(currentProgressInfo.LevelOrder);
                }

                // Only one letter is handled per call; the loop stops at the first candidate
                // whether or not it was appended.
                break;
            }
        }
    }

    private void OnDialogOpened(AppEvent<DialogType> evt)
    {
        // The guide is paused while a dialog is open and resumed on DialogCleared.
        operationGuide.Paused = true;
    }

    private void OnDialogCleared(AppEvent evt)
    {
        operationGuide.Paused = false;
    }

    private void OnBackClicked()
    {
        GoBack();
    }

    private void OnApplicationQuit()
    {
        UserBehaviour.Instance.RecordCurrentStatus();
    }

    private void OnApplicationPause(bool pause)
    {
        // Unity calls this on both pause and resume; status is recorded only on pause, as it is on
        // quit.
        if (pause)
        {
            UserBehaviour.Instance.RecordCurrentStatus();
        }
    }

    //显示iapguide
    private void ShowIAPGuide()
    {
        // Skipped when UserStrategy says the rate-us prompt applies to this level.
        if (TestHelper.ShouldShowIAPGuide(false) && !UserStrategy.IsShowRateUs(currentLevelOrder))
        {
            Timer.Schedule(0.5f, () =>
            {
                // After a 0.5 s delay the unit's LimitTime is recorded as the guide's end time,
                // the dialog opens, and the Off value is broadcast for the floating guide.
                var payableUnit = TestHelper.GetIAPGuidePayableUnit();
                IapStrategy.RecordIAPGuideEndTime(payableUnit.LimitTime);
                var context = new IAPGuideDialogContext("home", payableUnit);
                DialogManager.ShowDialog(DialogType.IAPGuideDialog, context);
                Reg.EventDispatcher.DispatchEvent(AppEventType.ShowFloatIAPGuide, payableUnit.Off);
                
            }, this);
        }
    }

    void PreLoadFloatVideoAds()
    {
        // A float video ad is created only when no interstitial should be shown for this level or
        // none is loaded. The check uses GameData.CurrentLevel, which EnterLevel has just copied
        // into currentLevelOrder.
        if (!UserStrategy.ShouldShowInterstialAd(GameData.CurrentLevel) || !AppInterstialAd.isAdLoadedWhenShow(2))
        {
            GameObject fvad = FloatVideoAd.createObject(transform.gameObject);
            // If creation returns nothing, floatVideoAd keeps whatever value it already held.
            if (fvad)
            {
                floatVideoAd = fvad.GetComponent<FloatVideoAd>();
            }
        }
    }

    void PreLoadInHouseAdsInFinal()
    {
        if (UserStrategy.IsShowInHouseAdInFinal())
        {
            inHouseAdLargeImg = new InHouseAdLargeImg();
            inHouseAdLargeImg.preload();
        }
    }
}
