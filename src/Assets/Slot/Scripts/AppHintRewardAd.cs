/*
 * Wraps each rewarded-video placement as a fixed instance keyed by a numeric view id, and passes
 * the ad bridge's events for that id on to the actions assigned to the instance.
 * RegisterAllAdCallbacks must run once with a bridge so that each instance's wrappers are
 * registered. The actions can be swapped later, because each wrapper reads the property only when
 * the event fires. Load, show and status calls go straight to the shared bridge instance with the
 * same id.
 */
using System;
using UnityEngine;
using static Reg;

public class AppHintRewardAd
{
    /// <summary>
    /// The five instances are created here with ids 1, 4, 3, 5 and 6. The ids must stay distinct,
    /// because the bridge keys every callback, load and show by id.
    /// </summary>
    static AppHintRewardAd()
    {
        LevelClear = new AppHintRewardAd(1);
        FreeHint = new AppHintRewardAd(4);
        ChapterClear = new AppHintRewardAd(3);
        LuckySpin = new AppHintRewardAd(5);
        ShopAd = new AppHintRewardAd(6);
    }
		
	
    /// <summary>
    /// The constructor is private, so these five static instances are the only ones that exist.
    /// </summary>
    private AppHintRewardAd(int viewId)
    {
        ViewId = viewId;
    }
		
    public static AppHintRewardAd LevelClear { get; private set; }
    public static AppHintRewardAd FreeHint { get; private set; }
    public static AppHintRewardAd ChapterClear { get; private set; }
    public static AppHintRewardAd LuckySpin { get; private set; }
    public static AppHintRewardAd ShopAd { get; private set; }

    public Action OnVideoLoaded { get; set; }

    public Action OnVideoRewarded { get; set; }

    public Action OnVideoClosed { get; set; }

    public Action OnVideoClicked { get; set; }

    public Action OnVideoFailure { get; set; }
    
    public int ViewId { get; set; }

	public static void RegisterAllAdCallbacks(AndroidAdBridge adBridge)
	{
        AppHintRewardAd[] tAdObjs = new AppHintRewardAd[] {
            AppHintRewardAd.LevelClear,
            AppHintRewardAd.FreeHint,
            AppHintRewardAd.ChapterClear,
            AppHintRewardAd.LuckySpin,
            AppHintRewardAd.ShopAd
        };

        foreach (AppHintRewardAd tAd in tAdObjs)
        {
            tAd.RegisterCallbacks(adBridge);
        }
	}

    /// <summary>
    /// Each wrapper null-checks its action at call time, so an event that arrives before an action
    /// is set, or after it is cleared, does nothing.
    /// </summary>
    void RegisterCallbacks(AndroidAdBridge adBridge)
    {
        adBridge.RegisterAdLoaded(ViewId, () =>
        {
            if (null != OnVideoLoaded)
            {
                OnVideoLoaded();
            }
        });

        adBridge.RegisterAdRewarded(ViewId, () =>
        {
            if (null != OnVideoRewarded)
            {
                OnVideoRewarded();
            }
        });

        adBridge.RegisterAdClicked(ViewId, () =>
        {
            if (null != OnVideoClicked)
            {
                OnVideoClicked();
            }
        });

        adBridge.RegisterAdFailure(ViewId, () =>
        {
            if (null != OnVideoFailure)
            {
                OnVideoFailure();
            }
        });

        adBridge.RegisterAdClosed(ViewId, () =>
        {
            if (null != OnVideoClosed)
            {
                OnVideoClosed();
            }

            // After the closed action runs, the bridge decides for this id whether to load the
            // next ad, so a placement can be ready again without the caller asking.
            if (AndroidAdBridge.Instance.IsLoadAdOnVideoClose(ViewId))
            {
                adBridge.LoadAd(ViewId);
            }
        });
    }

    public void LoadAd()
    {
        AndroidAdBridge.Instance.LoadAd(ViewId);
    }

    public bool IsLoaded()
    {
        return AndroidAdBridge.Instance.IsAdLoaded(ViewId);
    }

    public bool IsLoadedWhenShow()
    {
        return AndroidAdBridge.Instance.IsAdLoadedWhenShow(ViewId);
    }

    public void ShowAd()
    {
        AndroidAdBridge.Instance.ShowAd(ViewId);
    }
}
