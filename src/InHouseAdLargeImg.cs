using UnityEngine;

public class InHouseAdLargeImg
{    
    public AdContent adContent;
    private bool isLocalFileDownloaded;
    private bool isDownloadCurrently;

    /// <summary>
    /// Returns true once a download has started or a cached copy was found. It returns false when
    /// the strategy disables the ad, the offers are missing, or no uninstalled offer has weight.
    /// </summary>
    public bool preload()
    {
        if (UserStrategy.IsShowInHouseAdInFinal())
        {
            string transferAds = AndroidAdBridge.Instance.GetTransferFlowAds();
            if (!string.IsNullOrEmpty(transferAds))
            {
                TransferFlowAd transferFlowAd = JsonUtility.FromJson<TransferFlowAd>(transferAds);
                if (transferFlowAd != null && transferFlowAd.offers != null && transferFlowAd.offers.Length > 0)
                {
                    adContent = AdContentManager.randomAdContent(transferFlowAd.offers);
                    if(adContent == null)
                    {
                        return false;
                    }
                    new DownloadManager().DownloadFile(adContent.imgUrl, OnDownloadCompleted);
                    return true;
                }
            }
        }


        return false;
    }

    void OnDownloadCompleted(bool isDownload)
    {
        isLocalFileDownloaded = true;
        isDownloadCurrently = isDownload;
    }

    /// <summary>
    /// Points at the cache path; the file exists only after `OnDownloadCompleted` has fired.
    /// </summary>
    public string GetImageUrl()
    {
        return string.Format("file://{0}", DownloadManager.GetLocalFile(adContent.imgUrl));
    }

    /// <summary>
    /// True once the download callback has fired, whether from the cache or from a fresh download.
    /// </summary>
    public bool IsLoaded()
    {
        return isLocalFileDownloaded || isDownloadCurrently; 
    }
}
