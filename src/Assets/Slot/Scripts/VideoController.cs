/*
 * Maps the source strings used by game code to the five rewarded-ad instances and forwards each
 * instance's loaded, rewarded, closed and clicked actions as app-wide events. Setup must run
 * before these events are needed, because until then the actions are unset and the bridge's events
 * are dropped. TryLookVideo shows an ad only if its placement reports ready, then records the
 * watch for level, purchase and analytics counters. The failure action is not assigned here.
 */
using UnityEngine;

public class VideoController
{
	/// <summary>
	/// The free-hint source string is "free_coins". These five strings are the only keys
	/// GetVideoInstance accepts.
	/// </summary>
	public const string freehint = "free_coins";
	public const string levelClear = "level_clear";
	public const string chapterClear = "chapter_clear";
	public const string luckyspin = "lucky_spin";
    public const string shopad = "shopad";

	static VideoController()
	{
		Instance = new VideoController();	
	}
	
	public VideoController()
	{

	}
	
	public static VideoController Instance { get; private set; }
	
	public void Setup()
	{
		Init(AppHintRewardAd.FreeHint, AppEventType.FreeHintLoaded, AppEventType.FreeHintRewarded, AppEventType.FreeHintClosed, AppEventType.FreeHintClicked);
		Init(AppHintRewardAd.LevelClear, AppEventType.LevelClearLoaded, AppEventType.LevelClearRewarded, AppEventType.LevelClearClosed, AppEventType.LevelClearClicked);
        Init(AppHintRewardAd.ChapterClear, AppEventType.ChapterClearLoaded, AppEventType.ChapterClearRewarded, AppEventType.ChapterClearClosed, AppEventType.ChapterClearClicked);
        Init(AppHintRewardAd.LuckySpin, AppEventType.LuckySpinLoaded, AppEventType.LuckySpinRewarded, AppEventType.LuckySpinClosed, AppEventType.LuckySpinClicked);
        Init(AppHintRewardAd.ShopAd, AppEventType.ShopAdLoaded, AppEventType.ShopAdRewarded, AppEventType.ShopAdClosed, AppEventType.ShopAdClicked);
	}
	
	public bool TryLookVideo(string sou)
	{
        bool isSuccess = false;
        // An unknown source reads as not loaded, so nothing is shown or counted, and true is
        // returned only when a show was requested.
        if (IsLoaded(sou))
        {
            isSuccess = true;
			GetVideoInstance(sou).ShowAd();
            UserBehaviour.Instance.RecordWacthVideoCnt(GameData.CurrentLevel);
            IapStrategy.AddVideoAdWactchCnt();
            RemoteAnalytics.LogVideoAdShow2();
		}

        return isSuccess;
	}
	
	public bool IsLoaded(string sou)
	{
        bool isLoaded = false;
        AppHintRewardAd tAd = GetVideoInstance(sou);
        if (tAd != null)
        {
            // Readiness uses the bridge's show-time check rather than IsLoaded.
            isLoaded = tAd.IsLoadedWhenShow();
        }

        return isLoaded;
    }

    private AppHintRewardAd GetVideoInstance(string sou)
    {
        switch (sou)
        {
            case freehint:
                return AppHintRewardAd.FreeHint;
            case levelClear:
                return AppHintRewardAd.LevelClear;
            case chapterClear:
                return AppHintRewardAd.ChapterClear;
            case luckyspin:
                return AppHintRewardAd.LuckySpin;
            case shopad:
                return AppHintRewardAd.ShopAd;
        }

        return null;
    }

	void OnDestroy()
	{
        Destroy(AppHintRewardAd.FreeHint);
        Destroy(AppHintRewardAd.LevelClear);
        Destroy(AppHintRewardAd.ChapterClear);
        Destroy(AppHintRewardAd.LuckySpin);
        Destroy(AppHintRewardAd.ShopAd);
	}

	/// <summary>
	/// Each lambda captures its own event type, so one call binds a separate event set to a shared
	/// static instance. Calling Setup again replaces the actions rather than adding to them.
	/// </summary>
	void Init(AppHintRewardAd ad, AppEventType video_loaded, AppEventType video_rewarded, AppEventType video_closed, AppEventType video_clicked)
	{
		ad.OnVideoLoaded = () =>
        {
            Reg.EventDispatcher.DispatchEvent(video_loaded);
        };
        
        ad.OnVideoRewarded = () =>
        {
            Reg.EventDispatcher.DispatchEvent(video_rewarded);
        };

        ad.OnVideoClosed = () =>
        {
            Reg.EventDispatcher.DispatchEvent(video_closed);
        };
        
        ad.OnVideoClicked = () =>
        {
            Reg.EventDispatcher.DispatchEvent(video_clicked);
        };
	}

	/// <summary>
	/// Clearing these actions makes later bridge events for the placement do nothing, since the
	/// wrappers null-check them. The failure action is left as it is.
	/// </summary>
	void Destroy(AppHintRewardAd ad)
    {
		ad.OnVideoLoaded = null;
        ad.OnVideoRewarded = null;
        ad.OnVideoClosed = null;
        ad.OnVideoClicked = null;
	}
}
