/*
 * Shows a small looping video ad at one of several given positions. Awake picks an uninstalled
 * offer and keeps the object at zero scale. Start hides the object if no offer was picked;
 * otherwise it starts caching the offer's video. The download callback only sets flags, and Update
 * then loads the cached file into the `VideoPlayer`. The object appears only after preparation has
 * finished and `ShowAtRandomPosition` has supplied positions, in whichever order those two happen.
 * A pop-in tween then plays the video and starts an endless shake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Linq;
using System;

public class FloatVideoAd : MonoBehaviour
{
    #region serialize

    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private RawImage videoView;
    [SerializeField]
    private Button callToAction;
    [SerializeField]
    private Text callToActionTxt;
    [SerializeField]
    private Text title;
    #endregion

    public static string CATE = "ig_float_ads";
    public static string ACT_SHOW = "show";
    public static string ACT_CLICK = "click";

    private bool isShowAd;
    private bool isPrepared;
    private GameObject[] floatVideoAdPositions;

    private bool isLocalFileDownloaded;
    private bool isLoadedVideoOnPlayer;
    private bool isDownloadCurrently;
    private float rotation;
    private AdContent adContent;


    #region life cycle

    /// <summary>
    /// Returns null when the user strategy disables float ads or the prefab is missing. The caller
    /// must handle that.
    /// </summary>
    public static GameObject createObject(GameObject container)
    {        
        if (UserStrategy.IsShowFloatAd())
        {
            GameObject floatVideoAdPrefab = Resources.Load<GameObject>("Prefabs/Ads/FloatVideoAd");
            if (floatVideoAdPrefab != null)
            {
                return Instantiate<GameObject>(floatVideoAdPrefab);
            }
        }

        return null;
    }

    void Awake()
    {

        gameObject.SetActive(true);
        // Zero scale keeps the ad invisible until `ShowWithAnim` grows it.
        gameObject.transform.localScale = Vector3.zero;
        string transferAds = AndroidAdBridge.Instance.GetTransferFlowAds();
        if (!string.IsNullOrEmpty(transferAds))
        {
            TransferFlowAd transferFlowAd = JsonUtility.FromJson<TransferFlowAd>(transferAds);
            if (transferFlowAd != null && transferFlowAd.offers != null && transferFlowAd.offers.Length > 0)
            {
                adContent = AdContentManager.randomAdContent(transferFlowAd.offers);
            }
        }
    }

    /// <summary>
    /// The labels are filled right away; the video follows once the download callback fires.
    /// </summary>
    void Start()
    {
        if (adContent == null)
        {
            gameObject.SetActive(false);
            return;
        }
        new DownloadManager().DownloadFile(adContent.videoUrl, OnDownloadCompleted);

        title.text = adContent.title;
        callToActionTxt.text = adContent.callToAction;
    }

    /// <summary>
    /// Player setup is done here in the frame loop, not inside the download callback;
    /// `isLoadedVideoOnPlayer` makes it happen once.
    /// </summary>
    void Update()
    {
        if (isLocalFileDownloaded && !isLoadedVideoOnPlayer)
        {
            isLoadedVideoOnPlayer = true;
            LoadVideoOnPlayer();
            if (isDownloadCurrently)
            {
                isDownloadCurrently = false;
            }
        }
    }

    void LoadVideoOnPlayer()
    {
        if (adContent == null)
        {
            return;
        }
        // The 360x360 texture with a 16-bit depth buffer is created here and released in
        // `OnDestroy`.
        videoPlayer.targetTexture = new RenderTexture(360, 360, 16);
        videoView.texture = videoPlayer.targetTexture;
        videoPlayer.url = DownloadManager.GetLocalFile(adContent.videoUrl);
        videoPlayer.prepareCompleted += OnVideoPrepared;
        videoPlayer.loopPointReached += OnEndReached;
        videoPlayer.isLooping = true;
        videoPlayer.Prepare();
    }

    void OnDestroy()
    {
        if (videoPlayer != null)
        {
            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.loopPointReached -= OnEndReached;
            Destroy(videoPlayer.targetTexture);
        }       
    }
    #endregion
    /// <summary>
    /// `isDownload` is false when the video came from the cache.
    /// </summary>
    void OnDownloadCompleted(bool isDownload)
    {
        isLocalFileDownloaded = true;
        isDownloadCurrently = isDownload;
    }

    /// <summary>
    /// If positions have not been given yet, showing waits for `ShowAtRandomPosition`.
    /// </summary>
    void OnVideoPrepared(VideoPlayer player)
    {
        isPrepared = true;
        if (floatVideoAdPositions != null)
        {
            ShowWithAnim();            
        }
    }

    /// <summary>
    /// Picks one position uniformly. If the video is already prepared, it shows after 0.1 s and
    /// logs the show event here. Otherwise `OnVideoPrepared` shows it later, without that Firebase
    /// event.
    /// </summary>
    public void ShowAtRandomPosition(GameObject[] floatVideoAdPositions)
    {
        this.floatVideoAdPositions = floatVideoAdPositions;
        int index = UnityEngine.Random.Range(0, floatVideoAdPositions.Length);
        GameObject random = floatVideoAdPositions[index];
        transform.position = random.transform.position;
        if (isPrepared)
        {
            Timer.Schedule(0.1f, () =>
                {
                    ShowWithAnim();
                }, this);
            FirebaseAnalyticsUtil.recordUserBehavior("Finish_Recomm_show_"+adContent.appId);
        }
    }

    void OnEndReached(VideoPlayer player)
    {
    }

    void ResumePlaying()
    {
        videoPlayer.Play();
    }

    void ShowWithAnim()
    {       
        // Starting scale is 1/500 = 0.002; the tween grows it to 0.01 while fading alpha 0 to 1
        // and tilting to ±8 degrees.
        gameObject.transform.localScale = Vector3.one / 5f / 100f;
        // Requires a `CanvasGroup` on this object, or the fade below fails.
        CanvasGroup selfCanvas = gameObject.GetComponent<CanvasGroup>();
        selfCanvas.alpha = 0;
        float duration = 0.35f;
        rotation = UnityEngine.Random.Range (0, 2) == 0 ? 8 : -8;
        Sequence animSeq = DOTween.Sequence();
        animSeq.Append(transform.DOScale(0.01f, duration).SetEase(Ease.OutBack));
        animSeq.Join(selfCanvas.DOFade(1, duration).SetEase(Ease.OutBack));
        animSeq.Join(transform.DOLocalRotate(new Vector3(0, 0, rotation), duration).SetEase(Ease.OutBack));
        animSeq.OnComplete(() =>
        {
            ResumePlaying();
            ShakeAnim();
        });
        // Independent update lets the tween run on unscaled time, so it still plays if
        // `Time.timeScale` is zero.
        animSeq.SetUpdate(true);
        //report
        if (adContent != null)
        {
            Reg.PlatformAPI.ReportEvent(CATE, ACT_SHOW, adContent.appId + "_" + adContent.id);
        }
    }

    /// <summary>
    /// For a tilt of 8, the angles run -11.2, 8.96, -6.72, 5.6 and back to 8. Each cycle is a 1 s
    /// pause plus 0.76 s of motion, repeated forever.
    /// </summary>
    void ShakeAnim()
    {
        float shakeAngle = rotation * 1.4f;
        Sequence animSeq = DOTween.Sequence();
        animSeq.AppendInterval(1.0f);
        animSeq.Append(transform.DOLocalRotate(new Vector3(0, 0, -shakeAngle), 0.1f));
        animSeq.Append(transform.DOLocalRotate(new Vector3(0, 0, shakeAngle * 0.8f), 0.12f));
        animSeq.Append(transform.DOLocalRotate(new Vector3(0, 0, -shakeAngle * 0.6f), 0.16f));
        animSeq.Append(transform.DOLocalRotate(new Vector3(0, 0, shakeAngle * 0.5f), 0.18f));
        animSeq.Append(transform.DOLocalRotate(new Vector3(0, 0, rotation), 0.2f));
        animSeq.SetLoops(-1);
        animSeq.SetUpdate(true);
    }

    /// <summary>
    /// Opens the store link, then reports the click to three analytics paths.
    /// </summary>
    public void OnAdClick()
    {
        if (adContent == null)
        {
            return;
        }
        Reg.PlatformAPI.OpenInMarket(adContent.link);
        Reg.PlatformAPI.ReportEvent(CATE, ACT_CLICK, adContent.appId + "_" + adContent.id);
        Reg.PlatformAPI.TrackTrVideoAdClickLog(string.Format("{0}", adContent.appId), adContent.pkg, CATE, string.Format("{0}", adContent.id));
        FirebaseAnalyticsUtil.recordUserBehavior("Finish_Recomm_click_"+adContent.appId);

    }

    /// <summary>
    /// Stops playback and hides the object; the GameObject is not destroyed.
    /// </summary>
    public void Destroy()
    {
        if (videoPlayer != null)
        {
            videoPlayer.Stop();
        }
        gameObject.SetActive(false);
    }

}
