/*
 * Displays a full-screen in-house ad image as a stacked dialog. An `InHouseAdLargeImg` provides
 * the offer. The dialog reports a show on initialize and loads the cached image from a file URL. A
 * play click opens the store, reports the click and closes the dialog one second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class InHouseAdDialogContext : DialogContext
{    
    public InHouseAdLargeImg InHouseAdLargeImg { get; set; }

    public InHouseAdDialogContext():base(null)
    {
    }
}

public class InHouseAdDialog : DialogBase<InHouseAdDialogContext>
{

    public override DialogType DialogType
    {
        get { return DialogType.InHouseAdDialog; }
    }

    public static void ShowAd(InHouseAdLargeImg inHouseAdLargeImg)
    {
        DialogManager.ShowDialog(DialogType.InHouseAdDialog, new InHouseAdDialogContext { InHouseAdLargeImg = inHouseAdLargeImg }, DialogShowOption.STACK);
    }

    public Image largeImg;
    public Button playBtn;

    public const string L_CATE = "iha";
    public const string L_SHOW = "show";
    public const string L_CLICK = "click";

    private AdContent adContent;

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        // Assumes the context holds an `InHouseAdLargeImg` with a non-null `adContent`, as set by
        // `preload` returning true.
        adContent = dialogContext.InHouseAdLargeImg.adContent;
        Reg.PlatformAPI.ReportEvent(L_CATE, L_SHOW, adContent.appId + "_" + adContent.id);
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_all_level_recomm_show_" + adContent.appId);
    }

    void Start()
    {
        string imgUrl = dialogContext.InHouseAdLargeImg.GetImageUrl();
        StartCoroutine(LoadImage(imgUrl));
    }

    /// <summary>
    /// On a load error the image keeps its existing sprite.
    /// </summary>
    IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        // Pivot (0,0) puts the sprite's origin at its bottom-left corner.
        largeImg.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new UnityEngine.Vector2(0f, 0f));
    }


    public void OnPlayBtnClick()
    {
        SoundHelper.Button();
        Reg.PlatformAPI.OpenInMarket(adContent.link);
        Reg.PlatformAPI.ReportEvent(L_CATE, L_CLICK, adContent.appId + "_" + adContent.id);
        Reg.PlatformAPI.TrackTrVideoAdClickLog(string.Format("{0}", adContent.appId), adContent.pkg, L_CATE, string.Format("{0}", adContent.id));
        // The close is delayed by 1 s rather than done at once.
        Timer.Schedule(1.0f, () =>
        {
            Close();
        }, this);
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_all_level_recomm_click_" + adContent.appId);
    }

}
